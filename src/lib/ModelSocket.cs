using System;

namespace SCAN.lib
{
    /// <summary>
    /// Data sent to a server through SocketUtil: where it goes and the text it sends.
    /// </summary>
    abstract class ModelSocket
    {
        private String _serverIP;
        public String ServerIP
        {
            get
            {
                return _serverIP;
            }
            set
            {
                _serverIP = value;
            }
        }

        private String _portNo;
        public String PortNo
        {
            get
            {
                return _portNo;
            }
            set
            {
                _portNo = value;
            }
        }

        public abstract String GetContent();
    }
}

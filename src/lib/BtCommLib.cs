using System;
using Bt.CommLib;

namespace SCAN.lib
{
    /// <summary>
    /// クレードル経由の PC 通信
    /// </summary>
    class BtCommLib
    {
        public static void openUsb()
        {
            Comm.btCommOpenUsb();
        }

        // 1 = クレードル上
        public static int checkUsbStatus()
        {
            return Comm.btCommGetUsbStatus();
        }

        // PC から端末向けのファイルを受信する
        public static void listen(string settingsFile)
        {
            Comm.btCommListen(settingsFile);
        }

        // 0 = 接続済み
        public static int connect(int timeout)
        {
            return Comm.btCommConnect(timeout);
        }

        // The file is always sent as binary, so only overwrite is handed on.
        public static bool uploadFile(string local, string remote, bool overwrite, bool binary)
        {
            return Comm.btCommPutFile(local, remote, overwrite) == 0;
        }

        public static void disconnect(int timeout)
        {
            Comm.btCommDisconnect(timeout);
        }
    }
}

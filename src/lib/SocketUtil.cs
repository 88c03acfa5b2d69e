/*
 * Sends a ModelSocket's content to a TCP server at its ServerIP and PortNo and returns the reply.
 * The text is sent as ASCII, and one Receive of up to 1024 bytes is decoded as ASCII before the
 * socket is shut down and closed.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;

namespace SCAN.lib
{
    class SocketUtil {

        /// <summary>
        /// サーバーに送信
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string Send(ModelSocket obj)
        {
            byte[] buffer = new byte[1024];

            // IPアドレスを取得する
            IPAddress ip = IPAddress.Parse(obj.ServerIP);

            // IPエンドポイントを作成する
            IPEndPoint endPoint = new IPEndPoint(ip, int.Parse(obj.PortNo));

            // ソケットを作成し、接続する
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(endPoint);

            string strSendMessage = obj.GetContent();

            // ソケット通信
            string message = strSendMessage;

            byte[] sendBytes = Encoding.ASCII.GetBytes(message);
            int sentNum = socket.Send(sendBytes);
            // Only one Receive call is made, so the reply is whatever arrived in that call, at
            // most 1024 bytes.
            int recvNum = socket.Receive(buffer);

            // バイト配列を文字列に変換
            string getString = Encoding.ASCII.GetString(buffer, 0, recvNum);

            // 切断する
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();

            return getString;
        }
    }
}

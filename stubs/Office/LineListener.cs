// Stand-in for the label printer and the display: takes each connection, writes each line it
// receives to the console under its label, and answers "OK".
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Office
{
    public class LineListener
    {
        private readonly string label;

        /// <summary>Every line received, oldest first.</summary>
        public readonly List<string> Lines = new List<string>();

        public LineListener(string label)
        {
            this.label = label;
        }

        public void Start(IPAddress ip, int port)
        {
            Program.Listen(ip, port, client =>
            {
                using (client)
                {
                    try { Serve(client.GetStream()); }
                    catch (Exception e) { Console.Error.WriteLine(label + ": " + e.Message); }
                }
            });
        }

        // One line ends at "\n" (or when the sender closes); each is answered.
        private void Serve(NetworkStream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b != '\n')
                {
                    line.Append((char)b);
                    continue;
                }
                Receive(line.ToString());
                line.Length = 0;
                byte[] answer = Encoding.ASCII.GetBytes("OK");
                stream.Write(answer, 0, answer.Length);
            }
            if (line.Length > 0) Receive(line.ToString());
        }

        private void Receive(string text)
        {
            Console.WriteLine(label + ": " + text);
            lock (Lines) Lines.Add(text);
        }
    }
}

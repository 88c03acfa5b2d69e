// Stand-in for Microsoft.WindowsCE.Forms (MessageWindow, Message) on the desktop.
// A MessageWindow owns a hidden control made on the thread that creates it; messages that the
// terminal's libraries post reach WndProc on that (UI) thread.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd;
        public int Msg;
        public IntPtr WParam;
        public IntPtr LParam;
    }

    public class MessageWindow
    {
        private static readonly List<MessageWindow> windows = new List<MessageWindow>();
        private readonly System.Windows.Forms.Control control = new System.Windows.Forms.Control();

        public MessageWindow()
        {
            IntPtr handle = control.Handle; // made now, on this thread
            lock (windows) windows.Add(this);
        }

        public IntPtr Hwnd
        {
            get { return control.Handle; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        /// <summary>
        /// Posts the message to every live MessageWindow; each receives it on its own thread.
        /// </summary>
        internal static void PostToAll(int msg, IntPtr wParam, IntPtr lParam)
        {
            MessageWindow[] targets;
            lock (windows) targets = windows.ToArray();
            foreach (MessageWindow w in targets)
            {
                Message m = new Message { HWnd = w.Hwnd, Msg = msg, WParam = wParam, LParam = lParam };
                w.control.BeginInvoke((Action)(() => w.WndProc(ref m)));
            }
        }
    }
}

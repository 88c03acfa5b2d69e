using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCAN.Tests
{
    /// <summary>
    /// One UI thread with a message loop for the whole run, as the program has; tests hand work
    /// to it and wait for it.
    /// </summary>
    static class Ui
    {
        private static readonly Control invoker;

        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control made = null;
            Thread thread = new Thread(() =>
            {
                made = new Control();
                IntPtr handle = made.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            invoker = made;
        }

        public static T Run<T>(Func<T> work)
        {
            return (T)invoker.Invoke(work);
        }

        public static void Run(Action work)
        {
            invoker.Invoke(work);
        }

        /// <summary>Starts work that opens a modal dialog; End waits for it.</summary>
        public static IAsyncResult Begin(Action work)
        {
            return invoker.BeginInvoke(work);
        }

        public static void End(IAsyncResult started)
        {
            Assert.True(started.AsyncWaitHandle.WaitOne(30000), "UI work did not finish");
            invoker.EndInvoke(started);
        }

        /// <summary>Puts a read into the scanner's folder and waits until the program has handled it.</summary>
        public static void Scan(string text)
        {
            string dir = Bt.ScanLib.Control.ScanDir;
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, DateTime.Now.Ticks + ".txt");
            File.WriteAllText(file, text);
            Wait(() => !File.Exists(file), "scan not read: " + text);
            Run(() => { });
        }

        /// <summary>Waits for an open form that fits, and gives it.</summary>
        public static Form WaitForm(Func<Form, bool> fits)
        {
            Form found = null;
            Wait(() => (found = Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f)))) != null, "form not shown");
            return found;
        }

        public static void Wait(Func<bool> done, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 30000, what);
                Thread.Sleep(50);
            }
        }

        /// <summary>A private field of the form (its controls and state).</summary>
        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }
    }
}

// Stand-in for the terminal's scanner library Bt.ScanLib.
// While the scanner is enabled, each file put into the scan folder is one read: its bytes are the
// result, the file is removed, and message 848 (WParam 0) goes to the MessageWindow.
// The scan folder is BT_SCAN_DIR, or "scan" beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bt.LibDef;
using Microsoft.WindowsCE.Forms;

namespace Bt.ScanLib
{
    public static class Control
    {
        private const int WM_SCAN = 848;
        private static readonly Queue<byte[]> reads = new Queue<byte[]>();
        private static Timer watcher;

        public static string ScanDir
        {
            get
            {
                return Environment.GetEnvironmentVariable("BT_SCAN_DIR")
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scan");
            }
        }

        public static int btScanEnable()
        {
            lock (reads)
            {
                Directory.CreateDirectory(ScanDir);
                if (watcher == null) watcher = new Timer(Watch, null, 100, 100);
            }
            return 0;
        }

        public static int btScanDisable()
        {
            lock (reads)
            {
                if (watcher != null) watcher.Dispose();
                watcher = null;
            }
            return 0;
        }

        private static void Watch(object state)
        {
            lock (reads)
            {
                if (watcher == null || !Directory.Exists(ScanDir)) return;
                FileInfo file = new DirectoryInfo(ScanDir).GetFiles().OrderBy(f => f.Name).FirstOrDefault();
                if (file == null) return;
                try
                {
                    reads.Enqueue(File.ReadAllBytes(file.FullName));
                }
                catch (IOException)
                {
                    return; // still being written
                }
                MessageWindow.PostToAll(WM_SCAN, IntPtr.Zero, IntPtr.Zero);
                file.Delete();
            }
        }

        public static int btScanGetResultCount()
        {
            lock (reads) return reads.Count > 0 ? 1 : 0;
        }

        public static int btScanGetDataSize(uint index)
        {
            lock (reads) return reads.Count > index ? reads.Peek().Length : -1;
        }

        /// <summary>Copies the oldest read into data and takes it off the queue.</summary>
        public static int btScanGetData(uint index, byte[] data, ref BT_SCAN_REPORT report, ref BT_SCAN_QR_REPORT qr)
        {
            lock (reads)
            {
                // Unlike the terminal's library, which returns the read at index, this stub uses
                // index only in the bounds check and always takes the oldest read. It also sets
                // only keta and leaves qr untouched.
                if (reads.Count <= index) return -1;
                byte[] read = reads.Dequeue();
                Array.Copy(read, data, Math.Min(read.Length, data.Length));
                report.keta = read.Length;
                return 0;
            }
        }

        public static int btScanGetOCRData(ref BT_SCAN_OCR_REPORT report, ref BT_SCAN_OCR_REPORT_IMAGE image)
        {
            // Always fails here and leaves both reports unchanged, whereas the terminal's library
            // returns the OCR result in them.
            return -1;
        }

        public static int btScanGetStringSize()
        {
            return btScanGetDataSize(0);
        }

        public static int btScanGetString(byte[] data, ref ushort codeId)
        {
            BT_SCAN_REPORT report = new BT_SCAN_REPORT();
            BT_SCAN_QR_REPORT qr = new BT_SCAN_QR_REPORT();
            return btScanGetData(0, data, ref report, ref qr);
        }
    }

    public static class Utility
    {
        public static int btScanSetServiceEnable(int enable)
        {
            return 0;
        }
    }
}

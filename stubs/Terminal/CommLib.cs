// Stand-in for the terminal's cradle link to the office PC (Bt.CommLib).
// The PC is a folder on this machine: BT_PC_DIR, or "pc" beside the program. The terminal is on
// the cradle while that folder exists. What the PC puts out for the terminal is in its "send"
// folder; what the terminal uploads lands in the folder itself.
using System;
using System.IO;
using System.Linq;

namespace Bt.CommLib
{
    public static class Comm
    {
        public static string PcDir
        {
            get
            {
                return Environment.GetEnvironmentVariable("BT_PC_DIR")
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pc");
            }
        }

        public static int btCommOpenUsb()
        {
            return 0;
        }

        /// <summary>1 while the terminal is on the cradle, 0 otherwise.</summary>
        public static int btCommGetUsbStatus()
        {
            return Directory.Exists(PcDir) ? 1 : 0;
        }

        /// <summary>
        /// Copies every file that the PC put out for the terminal into the folder named on the
        /// first line of the settings file. Gives the number of files, or -1.
        /// </summary>
        public static int btCommListen(string settingsFile)
        {
            if (btCommGetUsbStatus() != 1) return -1;
            string target = File.ReadAllLines(settingsFile).First(l => l.Trim().Length > 0).Trim();
            Directory.CreateDirectory(target);
            string send = Path.Combine(PcDir, "send");
            if (!Directory.Exists(send)) return 0;
            string[] files = Directory.GetFiles(send);
            foreach (string file in files)
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            return files.Length;
        }

        /// <summary>0 when connected to the PC.</summary>
        public static int btCommConnect(int timeout)
        {
            return btCommGetUsbStatus() == 1 ? 0 : -1;
        }

        /// <summary>Copies local into the PC's folder under remote. 0 on success.</summary>
        public static int btCommPutFile(string local, string remote, bool overwrite)
        {
            try
            {
                File.Copy(local, Path.Combine(PcDir, remote), overwrite);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("btCommPutFile: " + e.Message);
                return -1;
            }
        }

        public static int btCommDisconnect(int timeout)
        {
            return 0;
        }
    }
}

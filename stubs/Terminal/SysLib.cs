// Stand-in for the terminal's Bt.SysLib: the buzzer and vibrator say on the console what they
// were asked; terminal parameters are kept in memory and given back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bt.LibDef;

namespace Bt.SysLib
{
    public static class Device
    {
        public static int btBuzzer(int ctrl, BT_BUZZER_PARAM param)
        {
            Console.WriteLine("buzzer: ctrl={0} on={1} off={2} count={3} tone={4} volume={5}",
                ctrl, param.dwOn, param.dwOff, param.dwCount, param.bTone, param.bVolume);
            return 0;
        }

        public static int btVibrator(int ctrl, BT_VIBRATOR_PARAM param)
        {
            Console.WriteLine("vibrator: ctrl={0} on={1} off={2} count={3}", ctrl, param.dwOn, param.dwOff, param.dwCount);
            return 0;
        }
    }

    public static class Terminal
    {
        private static readonly Dictionary<int, string> parameters = new Dictionary<int, string>();

        /// <summary>Keeps the null-terminated UTF-16 text at value under kind.</summary>
        public static int btSetHandyParameter(int kind, IntPtr value)
        {
            lock (parameters) parameters[kind] = Marshal.PtrToStringUni(value);
            return 0;
        }

        /// <summary>Writes the text kept under kind into value, null-terminated; empty when none was set.</summary>
        public static int btGetHandyParameter(int kind, IntPtr value)
        {
            string text;
            lock (parameters) parameters.TryGetValue(kind, out text);
            char[] chars = ((text ?? "") + '\0').ToCharArray();
            Marshal.Copy(chars, 0, value, chars.Length);
            return 0;
        }
    }
}

/*
 * Thin wrappers that drive the device's buzzer and vibrator through the Bt device library, each
 * using the same length for the on and off phases.
 */
using System;
using Bt.LibDef;
using Bt.FileLib;
using Bt.SysLib;
using System.Security.Cryptography;
using Microsoft.WindowsCE.Forms;

namespace SCAN.lib
{
    class BtSysLib
    {
        /// <summary>
        /// Sounds count times with on and off lengths both equal to period, at a fixed tone of 2
        /// and volume of 3.
        /// </summary>
        public static void buzzerOn(UInt32 period, UInt32 count)
        {
            var param = new BT_BUZZER_PARAM
            {
                dwOn = period,
                dwOff = period,
                dwCount = count,
                bTone = 2,
                bVolume = 3
            };
            Device.btBuzzer(1, param);
        }

        public static void vibrateOn(uint period, uint count)
        {
            var param = new BT_VIBRATOR_PARAM
            {
                dwOn = period,
                dwOff = period,
                dwCount = count
            };

            Device.btVibrator(1, param);
        }        

    }
}

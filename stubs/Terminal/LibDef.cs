// Stand-in for the terminal's Bt.LibDef: the report and parameter structures that SCAN uses.
using System;

namespace Bt.LibDef
{
    public struct BT_SCAN_REPORT
    {
        /// <summary>
        /// This stub's ScanLib fills only keta, with the byte length of the read; every other field
        /// here stays 0.
        /// </summary>
        public int keta;
        public int codetype;
        public int composite;
        public int quality;
        public int extraType;
        public int codelink;
    }

    public struct BT_SCAN_QR_REPORT
    {
        public int pos;
        public int parity;
        public int count;
    }

    public struct BT_SCAN_OCR_REPORT
    {
        public int DataFormat;
        public int AlertType;
        public int FormatNumber;
        public uint SourceDataLen;
        public byte[] SourceData;
        public byte[] CharAttention;
    }

    public struct BT_SCAN_OCR_REPORT_IMAGE
    {
        public IntPtr bitmap;
    }

    public struct BT_BUZZER_PARAM
    {
        public UInt32 dwOn;
        public UInt32 dwOff;
        public UInt32 dwCount;
        public byte bTone;
        public byte bVolume;
    }

    public struct BT_VIBRATOR_PARAM
    {
        public UInt32 dwOn;
        public UInt32 dwOff;
        public UInt32 dwCount;
    }
}

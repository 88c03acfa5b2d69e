/*
 * Wraps the handheld scanner library in a single message window. getInstance creates it once, and
 * the constructor passes 0 to the service-enable call before callers use Enable and Disable.
 * Results arrive as window message 848. When its WParam is 0, the window reads each pending
 * result, decodes the bytes as ASCII and raises OnScan with the string, logging the report details
 * only when Debug is set. Afterwards it disables and re-enables the scanner, showing a retry
 * prompt if either call returns non-zero. A second reader fetches one combined string decoded with
 * code page 932 but only builds a message from it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using Bt.ScanLib;
using Bt.LibDef;
using Control = Bt.ScanLib.Control;

namespace SCAN.lib
{
    class BtScanLib : MessageWindow
    {
        // デバッグ
        private bool debug;

        /// <summary>
        /// Decides only whether the formatted report text is written to the log; reading results
        /// and raising OnScan happen either way.
        /// </summary>
        public bool Debug
        {
            set { this.debug = value; }
            get { return this.debug; }
        }


        // 動作確認
        private static LogWriter logger = LogWriter.getInstance();

        // インスタンス
        private static BtScanLib btScanLib = null;

        // スキャンイベントハンドラ
        private ScanEventHandler OnScanEvent;

        // インスタンス取得
        public static BtScanLib getInstance()
        {
            // The instance is created on the first call and returned on every later call, so Debug
            // and the OnScan subscribers are shared by all callers.
            if (btScanLib == null)
            {
                btScanLib = new BtScanLib();
            }
            return btScanLib;
        }

        // コンストラクタ
        private BtScanLib()
        {
            Utility.btScanSetServiceEnable(0);
        }


        // スキャン ENABLE
        public void Enable()
        {
            Control.btScanEnable();
        }

        // スキャン DISABLE
        public void Disable()
        {
            Control.btScanDisable();
        }


        // OnScanイベントの実装
        public event ScanEventHandler OnScan
        {
            // Synchronized locks on the instance, so handler additions and removals from different
            // threads cannot interleave.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                OnScanEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                OnScanEvent -= value;
            }
        }

        // GDIオブジェクト解放
        [DllImport("coredll.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        // MSG 受信
        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {
            //メッセージ判定
            switch (msg.Msg)
            {
                // Only this message number is acted on; handled or not, the message still reaches
                // base.WndProc below.
                case 848:
                    // A WParam other than 0 is ignored and no results are read.
                    if (msg.WParam.ToInt32() == 0)
                    {
                        //一回毎で取り込む
                        ScanData_once();
                    }
                    break;

                default:
                    break;
            }
            base.WndProc(ref msg);
        }

        //スキャン処理 固定→1つずつ 可変→複数まとめてもOK

        ///スキャナー関数 -> ScanData
        private void ScanData_once()
        {
            // 初期化
            int ret = 0;
            string msg = "";
            int resultCount = 0;

            int dataSize = 0;   // データサイズ用
            BT_SCAN_REPORT reportSignal = new BT_SCAN_REPORT();
            BT_SCAN_QR_REPORT barCodeQR = new BT_SCAN_QR_REPORT();         // QR用
            try
            {
                // ★データ数を取得
                resultCount = Control.btScanGetResultCount();
                // A zero or negative count shows an error box; execution then still reaches the
                // disable/enable step below.
                if (0 >= resultCount)    // 失敗
                {
                    msg = "btScanGetResultCount error ret[" + resultCount + "]";
                    MessageBox.Show(msg, "Error");
                }
                else if (0 < resultCount) // 完了
                {
                    // Each result index from 0 to resultCount-1 is read in turn; a count of 2
                    // raises OnScan twice, once per index, unless a break ends the loop early.
                    for (uint cnt = 0; cnt < resultCount; cnt++)
                    {
                        // ★データサイズ取得
                        dataSize = Control.btScanGetDataSize(cnt);

                        // A non-positive size ends the loop, so results after this index are not
                        // read; the disable/enable step still runs.
                        if (0 >= dataSize)
                        {
                            msg = "btScanGetDataSize error ret[" + dataSize + "]";
                            break;
                        }

                        // ★データ領域確保
                        byte[] data = new byte[dataSize];

                        // ★データ取得
                        reportSignal = new BT_SCAN_REPORT();
                        barCodeQR = new BT_SCAN_QR_REPORT();
                        // The reports are recreated on each pass so no field carries over from the
                        // previous result; a non-zero return ends the loop the same way.
                        ret = Control.btScanGetData(cnt, data, ref reportSignal, ref barCodeQR);
                        if (ret != 0)
                        {
                            msg = "btScanGetData error ret[" + ret + "]";
                            break;
                        }

                        // Code type 99 takes the branch that also fetches the OCR report and its
                        // captured bitmap.
                        if (reportSignal.codetype == 99)
                        {
                            #region OCR解析
                            // Even here, the string passed to OnScan is decoded from the data
                            // buffer; SourceData appears only in the log text.
                            BT_SCAN_OCR_REPORT ocrReport = new BT_SCAN_OCR_REPORT();
                            BT_SCAN_OCR_REPORT_IMAGE ocrImage = new BT_SCAN_OCR_REPORT_IMAGE();
                            ret = Control.btScanGetOCRData(ref ocrReport, ref ocrImage);
                            if (ret != 0)
                            {
                                msg = "btScanGetOCRData error";
                                // The bitmap handle is released here before leaving the loop, as
                                // it is after a successful read.
                                DeleteObject(ocrImage.bitmap);
                                break;
                            }

                            // byte → String変換
                            string strAttention = "";
                            // One CharAttention entry is appended per recognized character, so a
                            // SourceDataLen of 5 adds five entries in their string form.
                            for (uint i = 0; i < ocrReport.SourceDataLen; ++i)
                            {
                                strAttention += ocrReport.CharAttention[i];
                            }

                            // スキャン値
                            string strData = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);

                            // 文字列生成
                            msg = "OCR recognition pattern:" + ocrReport.DataFormat + "\r\n" +
                                "Misidentification alert information:" + ocrReport.AlertType + "\r\n" +
                                "Format registration number:" + ocrReport.FormatNumber + "\r\n" +
                                "Recognized string length:" + ocrReport.SourceDataLen + "\r\n" +
                                "Recognized string:" + System.Text.Encoding.ASCII.GetString(ocrReport.SourceData, 0, (int)ocrReport.SourceDataLen) + "\r\n" +
                                "Character credit information:" + strAttention + "\r\n";
                            if (Debug) logger.Log(msg);

                            // キャプチャ画像の解放
                            DeleteObject(ocrImage.bitmap);

                            // スキャンイベント発生通知
                            OnScanEvent(strData);
                            #endregion
                        }
                        else
                        {
                            // Non-OCR results are decoded from the whole buffer as ASCII, one
                            // character per byte; a dataSize of 13 gives a 13-character string.
                            string val = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
                            msg = "Data size:" + dataSize + "\r\n" +
                                "[Report] \r\n" +
                                "Number of digits:" + reportSignal.keta + "\r\n" +
                                "result:" + val + "\r\n" +
                                "Code type:" + reportSignal.codetype + "\r\n" +
                                "Is it a composite:" + reportSignal.composite + "\r\n" +
                                "Quality:" + reportSignal.quality + "\r\n" +
                                "Details:" + reportSignal.extraType + "\r\n" +
                                "Code synthesis:" + reportSignal.codelink + "\r\n" +
                                 "[QR] \r\n" +
                                "Read result position:" + barCodeQR.pos + "\r\n" +
                                "Parity:" + barCodeQR.parity + "\r\n" +
                                "Total number of concatenations:" + barCodeQR.count + "\r\n";
                            // OnScan needs a subscriber before scanning. Invoking an empty
                            // delegate throws, the catch below turns that into a message box, and
                            // the disable/enable step is skipped.
                            if (Debug) logger.Log(msg);

                            // スキャンイベント発生通知
                            OnScanEvent(val);
                        }
                    }
                }

                // ★折角なので、スキャナーをトリガーOFFに（スキャン２重取得防止？）
                ret = Control.btScanDisable();
                // Reached after any read attempt, whatever the count. A failure here only shows a
                // retry prompt, and the enable call below is still made.
                if (ret != 0)
                {
                    msg = "btScanDisable error ret[" + ret + "]";
                    MessageBox.Show("Please try again.", "Scan Error");
                }

                // ★スキャナーのトリガーON
                ret = Control.btScanEnable();
                if (ret != 0)
                {
                    msg = "btScanEnable error ret[" + ret + "]";
                    MessageBox.Show("Please try again.", "Scan Error");
                }
            }
            catch (System.MissingMethodException)
            {
                // This is caught separately so a missing native entry point gets a plain retry
                // prompt with no exception text.
                MessageBox.Show("Please try again.", "Scan Error");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ", Please try again.", "Scan Error");
            }
        }

        ///スキャナー関数 -> ScanData
        private void ScanData_bulk()
        {
            // 初期化
            int ret = 0;
            string msg = "";
            byte[] data;
            string code = "";
            int size = 0;
            ushort codeID = 0;

            // Reads the whole buffered result in one call rather than per index: the size first,
            // then the string together with its code ID.
            try
            {
                //// ★データサイズを取得
                size = Control.btScanGetStringSize();
                if (0 >= size)
                {
                    msg = "btScanGetStringSize error ret[" + size + "]";
                }
                else
                {
                    // データ取得
                    data = new byte[size];
                    // 2007.10.26 コードIDより先にデータ取得すると、取得データが文字化けするので順番変更と変数の型を変更
                    ret = Control.btScanGetString(data, ref codeID);
                    // The code ID is filled by the same call that fills the buffer; a non-zero
                    // return skips decoding.
                    if (ret != 0)
                    {
                        msg = "btScanGetString error ret[" + ret + "]";
                    }
                    else
                    {
                        // 2006.11.17 データ長が20を超えると日本語文字が表示できないので 932→日本語に変更
                        code = System.Text.Encoding.GetEncoding(932).GetString(data, 0, size);
                        msg = "Code length    :" + size + "\r\n" +
                                "Symbol     :" + codeID + "\r\n" +
                                "Code data :" + code + "\r\n";
                    }
                }

                // ★折角なので、スキャナーをトリガーOFFに（スキャン２重取得防止？）
                ret = Control.btScanDisable();
                // Unlike the per-index reader, this path only disables the scanner and does not
                // enable it again.
                if (ret != 0)
                {
                    msg = "btScanDisable error ret[" + ret + "]";
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

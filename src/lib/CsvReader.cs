/*
 * Reads CSV text from a file, a stream or a StringBuilder one physical line at a time and splits
 * each line with CsvParser.Parse. ReadRow returns the fields of the next line, or null at the end
 * of input, and ReadToEnd collects rows until that null. Close and Dispose share the single
 * StreamReader, which Dispose sets to null.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

namespace SCAN.lib
{
    /// <summary>
    /// CSVファイル読み込みクラス
    /// </summary>
    public class CsvReader : IDisposable
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">ファイル名</param>
        public CsvReader(string path) : this(path, Encoding.Default) { }

        bool isQuotedField = false;
        StreamReader stream = null;
        /// <summary>
        /// 文字コード指定コンストラクタ
        /// </summary>
        /// <param name="path">ファイル名</param>
        /// <param name="encoding">文字コード</param>
        public CsvReader(string path, Encoding encoding)
        {
            // The file must already exist, because FileMode.Open throws otherwise.
            var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            stream = new StreamReader(fileStream, encoding);
        }

        public CsvReader(System.IO.Stream stream)
        {
            // StreamReader's default encoding is used, with byte order mark detection.
            this.stream = new StreamReader(stream);
        }

        public CsvReader(System.Text.StringBuilder data)
        {
            // The text is encoded as UTF-16 and read back with the same encoding, so it comes
            // through unchanged.
            var bytes = System.Text.Encoding.Unicode.GetBytes(data.ToString());
            var fileStream = new System.IO.MemoryStream(bytes);
            stream = new StreamReader(fileStream, System.Text.Encoding.Unicode);
        }


        /// <summary>
        /// ファイルを閉じる
        /// </summary>
        public void Close()
        {
            if (stream == null)
                return;
            stream.Close();
        }

        /// <summary>
        /// IDisposableインターフェースの実装。明示的に解放処理をおこなう
        /// </summary>
        public void Dispose()
        { 
            if (stream == null)
                return;
            stream.Close();
            stream.Dispose();
            // Setting the reader to null makes a second Dispose or a later Close return early.
            stream = null;
        }

        /// <summary>
        /// CSVファイル1行分読み込みます。EOF場合はnullを返します。
        /// </summary>
        /// <returns></returns>
        public List<string> ReadRow()
        {
            StreamReader sr = this.stream;
            string newLine = string.Empty;
            // The parameterless StreamReader.ReadLine splits on CR, LF or CRLF, and each resulting
            // line becomes one row.
            if ((newLine = sr.ReadLine()) != null)
            {
                List<string> r = new List<string>();
                foreach (string value in CsvParser.Parse(newLine))
                {
                    // Every leading and trailing double or single quote is removed; for example,
                    // 'It's' gives It's and "ab" gives ab.
                    string csvValue = value.Trim("\"'".ToCharArray());
                    r.Add(csvValue);
                }
                return r;
            }
            else return null;
        }

        /// <summary>
        /// CSVファイル全行読み込みます。
        /// </summary>
        /// <returns></returns>
        public List<List<string>> ReadToEnd()
        {
            List<List<string>> l = new List<List<string>>();
            List<string> row = new List<string>();

            while ((row = ReadRow()) != null)
            {
                l.Add(row);
            }

            // Empty input gives an empty list, not null.
            return l;
        }        
    }
}

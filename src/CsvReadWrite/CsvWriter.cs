using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace CsvReadWrite
{
    /// <summary>
    /// CSVファイル書き込みクラス
    /// </summary>
    public class CsvWriter : IDisposable
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">ファイル名</param>
        public CsvWriter(string path) : this(path, Encoding.Default) { }

        StreamWriter stream = null;

        /// <summary>
        /// 文字コード指定コンストラクタ
        /// </summary>
        /// <param name="path">ファイル名</param>
        /// <param name="encoding">文字コード</param>
        public CsvWriter(string path, Encoding encoding)
        {
            // FileMode.Create truncates an existing file, so each writer starts with an empty
            // file. The stream stays open until Close or Dispose is called.
            var fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            stream = new StreamWriter(fileStream, encoding);
        }

        /// <summary>
        /// 文字コードを取得する
        /// </summary>
        public Encoding Encoding
        {
            get { return stream.Encoding; }
        }

        /// <summary>
        /// 改行文字を取得設定する
        /// </summary>
        public string NewLine
        {
            get { return stream.NewLine; }
            set { stream.NewLine = value; }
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
            // Clearing the field makes a second Dispose return at once. Close leaves the field
            // set, so Dispose after Close still runs.
            stream = null;
        }

        /// <summary>
        /// バッファ内にあるデータを出力ストリームに書き込みファイルに保存する
        /// </summary>
        public void Flush()
        {
            stream.Flush();
        }

        /// <summary>
        /// CSVファイルに書込み(2次元リスト)
        /// </summary>
        /// <typeparam name="T">データのObject(ToStringが使われます)</typeparam>
        /// <param name="data">データ(行×項目のリスト)</param>
        public void Write<T>(List<List<T>> data)
        {
            // すべての行行を走査する
            foreach (var row in data)
            {
                // 行を書き込む
                WriteRow(row);
            }
        }

        /// <summary>
        /// CSVファイルに書込み(1次元リスト)
        /// </summary>
        /// <typeparam name="T">データのObject(ToStringが使われます)</typeparam>
        /// <param name="row">データ(項目のリスト)</param>
        public void WriteRow<T>(List<T> row)
        {
            // A comma follows every cell and the last one is removed afterwards. An empty row
            // writes just a line break. A null cell throws at ToString.
            var builder = new StringBuilder();

            // 項目を走査する
            foreach (var a in row)
            {
                // ToString
                var cell = a.ToString();

                // カンマか改行か" が含まれていないか？

                if (cell.Contains(NewLine) || cell.Contains("\r") || cell.Contains("\n") || cell.Contains(",") || cell.Contains("\""))
                {
                    // " を "" に置き換える
                    cell = cell.Replace("\"", "\"\"");
                    // " で囲む
                    builder.Append("\"");
                    // Quotes inside the cell are already doubled here. For example, a"b is written
                    // as "a""b" and 1,2 as "1,2". The test uses the current NewLine value and
                    // also catches a lone CR or LF.
                    builder.Append(cell);
                    builder.Append("\"");
                }
                else
                {
                    // そのまま項目を足す
                    builder.Append(cell);
                }
                // カンマを足す
                builder.Append(",");
            }

            // 最後のカンマを削除
            if (builder.Length > 0)
                builder.Remove(builder.Length - 1, 1);

            // 書き込む
            stream.WriteLine(builder.ToString());
        }
    }
}

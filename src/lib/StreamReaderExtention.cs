using System;
using System.Collections.Generic;
using System.Text;

namespace SCAN.lib
{
    public static class StreamReaderExtention
    {
        public static string ReadLine(this System.IO.StreamReader sr, string delimiter)
        {
            StringBuilder current = new StringBuilder();
            char[] c = new char[1];
            StringBuilder previous = new StringBuilder();
            bool isDelimiter = false;

            do
            {
                sr.Read(c, 0, 1);
                current.Append(c);
                previous.Append(c);

                // previous holds the characters read so far that still match the start of
                // delimiter. On a mismatch its leading characters are dropped until the rest
                // matches again, so "\r\r\n" still ends at "\r\n".
                if (!delimiter.StartsWith(previous.ToString()))
                {
                    while (!delimiter.StartsWith(previous.ToString())) previous.Remove(0, 1);
                }
                else
                {
                    if (delimiter == previous.ToString()) isDelimiter = true;
                }

            } while (!sr.EndOfStream && !isDelimiter);

            // Zero or one character read counts as no line, and null is returned.
            if (current.Length <= 1) return null; // 1行取得していない場合はnullを返す

            // The delimiter is removed only when it was found. At end of stream without it, the
            // text is returned whole.
            if (isDelimiter)
            {
                // デフォルトでついている区切り文字を削除
                current = current.Remove(current.Length - delimiter.Length, delimiter.Length);
            }

            return current.ToString();
        }
    }
}

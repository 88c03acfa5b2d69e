using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SCAN.lib
{
    class Utils
    {
        // フォルダ内のファイル一覧（フォルダがなければ空）
        public static List<FileInfo> listFile(string dir, string pattern)
        {
            if (!Directory.Exists(dir)) return new List<FileInfo>();
            return new List<FileInfo>(new DirectoryInfo(dir).GetFiles(pattern));
        }

        public static void removeFile(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        // フォルダがなければ作成
        public static void mkdir(string dir)
        {
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Removes everything inside dir; with removeSelf the folder itself goes too.
        /// </summary>
        public static void removeDirectory(string dir, bool removeSelf)
        {
            if (!Directory.Exists(dir)) return;
            if (removeSelf)
            {
                Directory.Delete(dir, true);
                return;
            }
            foreach (string file in Directory.GetFiles(dir)) File.Delete(file);
            foreach (string sub in Directory.GetDirectories(dir)) Directory.Delete(sub, true);
        }

        // 数字のみ
        public static bool isDigit(string value)
        {
            return value != null && Regex.IsMatch(value, @"^\d+$");
        }

        /// <summary>
        /// For every match, the captures of groups 1, 3, 5, ... in order (the even groups wrap the
        /// later ones). No match gives an empty list.
        /// </summary>
        public static List<string> regexPattern(string input, string pattern)
        {
            List<string> tokens = new List<string>();
            foreach (Match m in Regex.Matches(input, pattern))
            {
                for (int g = 1; g < m.Groups.Count; g += 2)
                {
                    tokens.Add(m.Groups[g].Value);
                }
            }
            return tokens;
        }
    }
}

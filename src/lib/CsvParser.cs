/*
 * Splits one CSV line into fields on commas. Commas inside double quotes stay in the field, a
 * doubled quote inside quotes becomes one quote character, and other quote marks are not kept.
 */
using System;
using Bt.LibDef;
using Bt.FileLib;
using Bt.SysLib;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.WindowsCE.Forms;

namespace SCAN.lib
{
    class CsvParser
    {
        public static List<String> Parse(string line)
        {
            bool inQuotes = false;
            // Set by the first quote of a doubled pair, so that the second quote is appended
            // instead of closing the field.
            bool blnDoubleDoubleQuote = false;
            List<string> result = new List<string>();
            StringBuilder current = new StringBuilder();
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\"')
                {
                    if (!inQuotes) inQuotes = true;
                    else
                    {
                        if (!blnDoubleDoubleQuote)
                        {
                            if (i + 1 < line.Length && line[i + 1] == '\"')
                            {
                                blnDoubleDoubleQuote = true;
                            }
                            else
                            {
                                inQuotes = false;
                            }
                        }
                        else
                        {
                            current.Append(line[i]);
                            blnDoubleDoubleQuote = false;
                        }
                    }
                }
                else if (line[i] == ',')
                {
                    if (!inQuotes)
                    {
                        result.Add(current.ToString());
                        current.Length = 0;
                    }
                    else current.Append(line[i]);
                }
                else current.Append(line[i]);
            }
            // The last field is added only if it has characters, so a trailing comma gives no
            // empty field and an empty line gives an empty list; a,"b,c",d yields a, then b,c,
            // then d.
            if (current.Length > 0) result.Add(current.ToString());

            return result;
        }
        

    }
}

/*
 * Computes the SHA-1 digest of a byte array and returns it as text, with one formatted pair of
 * characters per byte.
 */
using Bt.LibDef;
using Bt.FileLib;
using Bt.SysLib;
using System.Text;
using System.Security.Cryptography;
using Microsoft.WindowsCE.Forms;

namespace SCAN.lib
{
    class Cipher
    {
        public static string Hash(byte[] bytes, string stringFormat)
        {
            using (var sha1 = new SHA1Managed())
            {
                byte[] hash = sha1.ComputeHash(bytes);

                // SHA-1 gives 20 bytes, so with x2 or X2 the result is 40 hex characters, and the
                // builder is sized for that.
                var sb = new StringBuilder(hash.Length * 2);

                foreach (byte b in hash)
                {
                    // format for lower-case: x2      
                    // format for upper-case: X2      
                    sb.Append(b.ToString(stringFormat));
                }

                return sb.ToString();
            }
        }
        
    }


}

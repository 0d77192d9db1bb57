/*
 * Decrypts Base64 Triple DES text into a UTF-8 string, using ECB mode with PKCS7 padding and a key
 * taken as the MD5 hash of a passphrase.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FT.GenericBL
{
    public class CommonMethods
    {
        public static string DecryptTDES(string strCipherText, string strKey)
        {
            using (MD5 md5 = MD5.Create())
            using (TripleDES tdes = TripleDES.Create())
            {
                // MD5 gives 16 bytes, which TripleDES takes as a two-part key.
                tdes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(strKey));
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                // Text that is not valid Base64 throws FormatException here.
                byte[] data = Convert.FromBase64String(strCipherText);
                return Encoding.UTF8.GetString(tdes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}

/*
 * Turns text into Base64 of its ASCII bytes and back again. No key is involved, so EncryptString
 * and DecryptString are exact inverses for ASCII text.
 */
using System;
using System.Text;

namespace LicenseControlLib.Models
{
    public class BasicEncrypt
    {
        #region DECRYPT


            /// <summary>
            /// Returns an empty string when the input is not valid Base64. A null input does not
            /// raise FormatException, so it is not caught and ArgumentNullException escapes.
            /// </summary>
            public static string DecryptString(string encrString)
            {
                try
                {
                    byte[] b = Convert.FromBase64String(encrString);
                    string decrypted = System.Text.ASCIIEncoding.ASCII.GetString(b);
                    return decrypted;
                }
                catch (FormatException)
                {
                    return "";
                }
            }
        #endregion

        #region ENCRYPT

        public static string EncryptString(string strEncrypted)
        {
            byte[] b = System.Text.ASCIIEncoding.ASCII.GetBytes(strEncrypted);
            string encrypted = Convert.ToBase64String(b);
            return encrypted;
        }


        #endregion

    }
}

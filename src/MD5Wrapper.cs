/*
 * Returns the MD5 digest of a string's UTF-8 bytes as lowercase hexadecimal text.
 */
using System;
using System.Text;
using System.Security.Cryptography;

[UnityEngine.NotConvertedAttribute]
[UnityEngine.NotRenamedAttribute]
public static class MD5Wrapper
{
    [UnityEngine.NotRenamedAttribute]
    public static string Md5Sum(string strToEncrypt)
    {

                System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
                // GetBytes throws ArgumentNullException on a null string.
                byte[] bytes = ue.GetBytes(strToEncrypt);

                // hash bytes
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] hashBytes = md5.ComputeHash(bytes);

                // Convert the hash bytes to a string (base 16)
                string hashString = "";

                for (int i = 0; i < hashBytes.Length; i++) {
                        // Each byte is padded to two digits, so 0x0A gives "0a" rather than "a";
                        // the 16 digest bytes give 32 characters.
                        hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
                }

                return hashString.PadLeft(32, '0');

        }
}

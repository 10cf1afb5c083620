using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BedBuddy.Utilities
{
    /// <summary>
    /// AES encryption of values kept in the registry, such as the end of the trial period
    /// </summary>
    public static class Crypto
    {
        /// <summary>
        /// Encrypts the text with a key made from the password (which may be empty)
        /// </summary>
        /// <returns>base64 of the random IV followed by the cipher text</returns>
        public static string Encrypt(string plainText, string password)
        {
            using (Aes aes = CreateAes(password))
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Decrypts what Encrypt returned for the same password
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes(password))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        private static Aes CreateAes(string password)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
            }
            return aes;
        }
    }
}

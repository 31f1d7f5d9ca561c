using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.WorkWithFiles
{
    /// <summary>
    /// AES-256 (CBC) of a text with a key taken from a passphrase; the result is Base64 with its IV in front.
    /// </summary>
    public static class AES
    {
        /// <summary>
        /// The key of the Google Play message framing: a placeholder, as the other keys the code passes.
        /// </summary>
        public static string GetSecretFileDecryptionSecretGp
        {
            get { return "GP_MESSAGE_KEY_PLACEHOLDER"; }
        }

        public static string Encrypt(string plainText, string key)
        {
            using (var aes = Create(key))
            {
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(plainText);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    var result = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var aes = Create(key))
            {
                var iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
            return aes;
        }
    }
}

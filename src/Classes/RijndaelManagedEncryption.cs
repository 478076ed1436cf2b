using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZendaDex.Core.Classes
{
    /// <summary>
    /// AES (Rijndael with 128-bit blocks) text encryption under a pass phrase. The key comes from
    /// the pass phrase and a random salt (PBKDF2); the output is base64 of salt, IV and cipher
    /// text, so the same text encrypts differently each time and Decrypt needs only the pass
    /// phrase.
    /// </summary>
    public static class RijndaelManagedEncryption
    {
        const int SaltSize = 16;
        const int BlockSize = 16;
        const int KeySize = 32;
        const int Iterations = 10000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            if (plainText == null)
            {
                throw new ArgumentNullException(nameof(plainText));
            }

            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (var aes = CreateAes(passPhrase, salt))
            {
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(bytes, 0, bytes.Length);
                        crypto.FlushFinalBlock();
                        return Convert.ToBase64String(output.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// The text Encrypt made under the same pass phrase. Anything that is not such a text
        /// (bad base64, too short, wrong pass phrase) gives "".
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            try
            {
                var data = Convert.FromBase64String(cipherText ?? string.Empty);
                if (data.Length < SaltSize + BlockSize * 2)
                {
                    return string.Empty;
                }

                var salt = new byte[SaltSize];
                var iv = new byte[BlockSize];
                Array.Copy(data, 0, salt, 0, SaltSize);
                Array.Copy(data, SaltSize, iv, 0, BlockSize);

                using (var aes = CreateAes(passPhrase, salt))
                {
                    aes.IV = iv;
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        var offset = SaltSize + BlockSize;
                        var plain = decryptor.TransformFinalBlock(data, offset, data.Length - offset);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return string.Empty;
            }
        }

        static Aes CreateAes(string passPhrase, byte[] salt)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var derive = new Rfc2898DeriveBytes(passPhrase ?? string.Empty, salt, Iterations))
            {
                aes.Key = derive.GetBytes(KeySize);
            }
            return aes;
        }
    }
}

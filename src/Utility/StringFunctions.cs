/*
 * Decrypts a Base64 string laid out as a 32-byte salt, a 32-byte IV and the ciphertext. A 32-byte
 * key is derived from the guid text and the salt with Rfc2898DeriveBytes over 1000 iterations. The
 * ciphertext is decrypted with Rijndael in CBC mode with PKCS7 padding, and the result is read as
 * UTF-8.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CYTETEC.Utility
{
    internal static class StringFunctions
    {
        /// <summary>
        /// Used as the block size in bits, so the 32-byte IV matches one block.
        /// </summary>
        private const int Keysize = 256;
        private const int DerivationIterations = 1000;

        public static string GetString(string text, string guid)
        {
            var fullCipher = Convert.FromBase64String(text);
            var salt = fullCipher.Take(32).ToArray();
            var iv = fullCipher.Skip(32).Take(32).ToArray();
            // Everything after the first 64 bytes is ciphertext.
            var cipher = fullCipher.Skip(64).Take(fullCipher.Length - 64).ToArray();

            using (var rfc = new Rfc2898DeriveBytes(guid, salt, DerivationIterations))
            {
                var key = rfc.GetBytes(32);

                using (RijndaelManaged cipherAlgo = new RijndaelManaged())
                {
                    cipherAlgo.BlockSize = Keysize;
                    cipherAlgo.Mode = CipherMode.CBC;
                    cipherAlgo.Padding = PaddingMode.PKCS7;
                    using (var decryptor = cipherAlgo.CreateDecryptor(key, iv))
                    {
                        using (var memoryStream = new MemoryStream(cipher))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // The buffer is as long as the ciphertext, which is never shorter
                                // than the padded plaintext, and the decrypted byte count trims
                                // the result.
                                var plainTextBytes = new byte[cipher.Length];
                                var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                memoryStream.Close();
                                cryptoStream.Close();

                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }

    }
}

/*
 * Encrypts a string by turning it into UTF-8 bytes, running them through AES with a fixed key and
 * IV in one final-block transform, and returning Base64. Decryption reverses each step. Input that
 * is not valid Base64 makes Convert throw, and bytes that do not decrypt under this key make the
 * transform throw.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SaveDataManager
{
    // AES-256 (CBC, PKCS7), 결과는 Base64
    public static class AES256Cipher
    {
        /// <summary>
        /// The key is 32 UTF-8 bytes, which selects AES-256, and the IV is 16 bytes, matching the
        /// AES block size.
        /// </summary>
        private static readonly byte[] KEY = Encoding.UTF8.GetBytes("tK4wQ9zR2mX7vB1nL8pD5sF3hJ6gC0aE");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("Y3uN8eW1qT6oI4rP");

        public static string AES_encrypt(string _input)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] data = Encoding.UTF8.GetBytes(_input);
                return Convert.ToBase64String(aes.CreateEncryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string AES_decrypt(string _input)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] data = Convert.FromBase64String(_input);
                return Encoding.UTF8.GetString(aes.CreateDecryptor(KEY, IV).TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}

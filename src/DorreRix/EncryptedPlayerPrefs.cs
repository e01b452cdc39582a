/*
 * Wraps PlayerPrefs: each key is stored under the uppercase hex of its MD5, and each value as the
 * Base64 of its AES encryption under one fixed key and IV. Floats go through the same string path
 * in the invariant culture.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// PlayerPrefs whose keys are hashed and whose values are enciphered, so the saved file does
    /// not show them.
    /// </summary>
    public static class EncryptedPlayerPrefs
    {
        /// <summary>
        /// The key's 32 UTF-8 bytes select AES-256, and the IV's 16 bytes match the AES block size.
        /// </summary>
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("c3d1e8a4f70b6925d4e1a7c08b3f9e26");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("5e2a9c71d4b8f036");

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(Hash(key));
        }

        public static string GetString(string key)
        {
            string stored = PlayerPrefs.GetString(Hash(key), string.Empty);
            // A missing key reads back as empty without decrypting; an empty value set earlier is
            // stored as one padding block, not as empty, and decrypts back to empty.
            return stored.Length == 0 ? string.Empty : Decrypt(stored);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(Hash(key), Encrypt(value));
        }

        public static float GetFloat(string key)
        {
            float value;
            // A missing or non-numeric value reads as 0f; the invariant culture keeps "1.5"
            // parsing on devices whose locale writes "1,5".
            return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private static string Hash(string key)
        {
            using (MD5 md5 = MD5.Create())
            {
                // BitConverter gives "9A-3F-..."; removing the dashes leaves 32 hex characters.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", string.Empty);
            }
        }

        private static string Encrypt(string value)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] plain = Encoding.UTF8.GetBytes(value ?? string.Empty);
                return Convert.ToBase64String(aes.CreateEncryptor(Key, IV).TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        private static string Decrypt(string value)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] cipher = Convert.FromBase64String(value);
                return Encoding.UTF8.GetString(aes.CreateDecryptor(Key, IV).TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}

/*
 * Wraps PlayerPrefs so that keys are stored as MD5 hashes and values as encrypted strings. Each
 * setter hashes the key with MD5HashFunc, encrypts the value's text with AES256Cipher.AES_encrypt
 * and stores it with SetString. Each getter hashes the same key, reads the string and decrypts it,
 * parsing ints and floats from the text. Callers pass the plain key, so set, get, has and delete
 * calls must use the same key to reach the same entry.
 */
using UnityEngine;
using System;
using System.Linq;

using System.Security.Cryptography;
using System.Text;
using SA.Common.Pattern;

namespace SaveDataManager
{
    public class MD5Prefs : MonoBehaviour
    {

        public static string SecureStringValue(string _value)
        {
            return AES256Cipher.AES_encrypt(_value);
        }

        public static string SecureStringKey(string _key)
        {
            return MD5HashFunc(_key);
        }

        public static string MD5HashFunc(string str)
        {

            StringBuilder sb = new StringBuilder();
            // ASCII encoding turns non-ASCII characters into '?', so keys that differ only in such
            // characters hash the same.
            byte[] b = Encoding.ASCII.GetBytes(str);
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(b);

            // The 16 hash bytes become 32 uppercase hex characters, e.g. byte 10 gives 0A.
            for (int i = 0; i < hash.Length; i++)
                sb.Append(hash[i].ToString("X2"));

            return sb.ToString();
        }

        public static void mSetString(string key, string value)
        {
            string encKey = MD5HashFunc(key);
            string encValue = AES256Cipher.AES_encrypt(value);
            UnityEngine.PlayerPrefs.SetString(encKey, encValue);
        }

        public static string mGetString(string key, string defaultValue = null)
        {
            string encKey = MD5HashFunc(key);

            string encValue = PlayerPrefs.GetString(encKey);
            // A missing or empty entry returns defaultValue without decrypting anything.
            if (String.IsNullOrEmpty(encValue))
                return defaultValue;

            return AES256Cipher.AES_decrypt(encValue);
        }

        public static string GetDecValue(string _value)
        {
            return AES256Cipher.AES_decrypt(_value);
        }

        public static void mSetInt(string key, int value)
        {
            string encKey = MD5HashFunc(key);
            string encValue = AES256Cipher.AES_encrypt(value.ToString());
            UnityEngine.PlayerPrefs.SetString(encKey, encValue);
        }

        public static int mGetInt(string key)
        {
            string encKey = MD5HashFunc(key);
            string encValue = PlayerPrefs.GetString(encKey);
            // Ints are stored as their decimal text and parsed back from the decrypted string.
            return Int32.Parse(AES256Cipher.AES_decrypt(encValue));
        }

        public static void mSetFloat(string key, float value)
        {
            string encKey = MD5HashFunc(key);
            string encValue = AES256Cipher.AES_encrypt(value.ToString());
            PlayerPrefs.SetString(encKey, encValue);
        }

        public static float mGetFloat(string key)
        {
            string encKey = MD5HashFunc(key);
            string encValue = PlayerPrefs.GetString(encKey);
            // float.ToString and float.Parse both follow the current culture.
            return float.Parse(AES256Cipher.AES_decrypt(encValue));
        }

        public static bool mHasKey(string key)
        {
            string encKey = MD5HashFunc(key);
            return PlayerPrefs.HasKey(encKey);
        }

        public static void mDeleteKey(string key)
        {
            string encKey = MD5HashFunc(key);
            PlayerPrefs.DeleteKey(encKey);
        }
    }
}

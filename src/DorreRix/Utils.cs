using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using BaseConnect;
using DorreRix.Login;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Child lookups, money and text formats, name rules and the web API's body decryption.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The component T on the child at the '/'-path under go, or null.
        /// </summary>
        public static T FindChildByName<T>(this GameObject go, string path) where T : Component
        {
            Transform child = go.transform.Find(path);
            return child == null ? null : child.GetComponent<T>();
        }

        /// <summary>
        /// Groups thousands with dots, 1234567 as "1.234.567"; withSign puts "+" before a positive
        /// amount.
        /// </summary>
        public static string formatMoney(long money, bool withSign = false)
        {
            string text = money.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
            return withSign && money > 0 ? "+" + text : text;
        }

        /// <summary>
        /// Groups thousands with commas, 1234567 as "1,234,567".
        /// </summary>
        public static string formatMoney2(long money)
        {
            return money.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A volume from 0 to 1 as a rounded percentage, 0.756 as "76%".
        /// </summary>
        public static string formatNumberRound(float value)
        {
            return Mathf.RoundToInt(value * 100) + "%";
        }

        public static string formatUsername(string name, int maxLength)
        {
            return Shorten(name, maxLength);
        }

        /// <summary>
        /// A player's cash-out as the lobby and the room announce it.
        /// </summary>
        public static string formatNotifyCash(string userName, long cash, NSP_TYPE type)
        {
            return string.Format(MyLocalization.GetText("NOTIFY_CASH_OUT"), formatUsername(userName, 12), formatMoney(cash), type);
        }

        public static string formatMail(string text, int maxLength)
        {
            return Shorten(text, maxLength);
        }

        /// <summary>
        /// Text longer than maxLength is cut to maxLength characters, the last three being "...".
        /// </summary>
        private static string Shorten(string text, int maxLength)
        {
            if (text == null || text.Length <= maxLength)
            {
                return text;
            }
            return text.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// A name follows the same rules as a login name, and a broken rule shows its popup.
        /// </summary>
        public static bool ValidateName(string name)
        {
            return LoginView.CheckName(name);
        }

        /// <summary>
        /// True for an open feature; a feature still to come says so.
        /// </summary>
        public static bool CheckFunction(EFeatureStatus status)
        {
            if (status == EFeatureStatus.CommingSoon)
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("COMMING_SOON"));
            }
            return status == EFeatureStatus.Open;
        }

        /// <summary>
        /// A web API body is the Base64 of the AES-encrypted UTF-8 text.
        /// </summary>
        public static string DecryptionData(string data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(CONFIG.WEB_API_KEY);
                aes.IV = Encoding.UTF8.GetBytes(CONFIG.WEB_API_IV);
                byte[] cipher = Convert.FromBase64String(data);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}

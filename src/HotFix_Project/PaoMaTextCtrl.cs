/*
 * Keeps two fixed key strings and a shared StringBuilder in static fields, and exposes
 * GetPaomaText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace HotFix_Project
{
    public static class PaomaTextCtrl
    {
        private static string shopName = "Storen_ame";
        private static string speechName = "Storen_content";
        private static StringBuilder _stringBuilder;

        public static string GetPaomaText()
        {
            // Every call returns an empty string, never null.
            return "";
        }
    }
}

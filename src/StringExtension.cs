/*
 * Lowercases a string only when it contains an ASCII capital letter; otherwise the same instance
 * is returned, and null stays null.
 */
using System;
using UnityEngine;

public static class StringExtension
{
    public static string toLower(this string str)
    {
        if (str == null) return str;
        bool isLower = true;
        int length = str.Length;
        for (int i = 0; i < length; i++)
        {
            char c = str[i];
            // Only A–Z trigger conversion, so other capitals leave the string as is.
            if (c >= 'A' && c <= 'Z')
            {
                isLower = false;
                break;
            }
        }
        return isLower ? str : str.ToLower();
    }
}

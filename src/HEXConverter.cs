using System;
using System.Globalization;
using UnityEngine;

public static class HEXConverter
{
    /// <summary>
    /// "#RRGGBB" in capitals; alpha is left out.
    /// </summary>
    public static string colorToHex(Color color)
    {
        return "#" + ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
    }

    /// <summary>
    /// Reads six hex digits with or without '#', alpha 1; any other text gives black.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        string digits = hex.StartsWith("#") ? hex.Substring(1) : hex;
        int rgb;
        if (digits.Length != 6 || !int.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgb))
        {
            rgb = 0;
        }
        return new Color((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1);
    }

    private static int ToByte(float channel)
    {
        return (int)Mathf.Round(Math.Clamp(channel, 0, 1) * 255);
    }
}

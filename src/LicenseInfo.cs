using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Licence state kept in PlayerPrefs; dates are stored as yyyy-MM-dd.
/// </summary>
public static class LicenseInfo
{
    private const string DateFormat = "yyyy-MM-dd";

    public static bool GetAgreeLicense()
    {
        return PlayerPrefs.GetInt("AgreeLicense") == 1;
    }

    public static void SetAgreeLicense()
    {
        PlayerPrefs.SetInt("AgreeLicense", 1);
    }

    /// <summary>
    /// -1: none stored, 0: the key was skipped, 1: a key that the licence server accepted.
    /// </summary>
    public static int GetLicense()
    {
        return PlayerPrefs.GetInt("License", -1);
    }

    public static void PassLicense()
    {
        PlayerPrefs.SetInt("License", 0);
    }

    /// <summary>
    /// Stores a key that the licence server accepted, with the expiry date that it answered.
    /// </summary>
    public static void SetLicense(string key, string expiryDate)
    {
        PlayerPrefs.SetString("LicenseKey", key);
        PlayerPrefs.SetInt("License", 1);
        PlayerPrefs.SetString("LicenseExpiry", expiryDate.Trim());
    }

    public static string GetLicenseKey()
    {
        return PlayerPrefs.GetString("LicenseKey");
    }

    public static void DayOfValidation()
    {
        PlayerPrefs.SetString("ValidationDay", DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture));
    }

    public static bool IsSevenDaysPassed
    {
        get
        {
            DateTime? day = ReadDate("ValidationDay");
            return day == null || day < DateTime.Today.AddDays(-7);
        }
    }

    public static bool IsLicenseExpired
    {
        get
        {
            DateTime? expiry = ReadDate("LicenseExpiry");
            return expiry == null || expiry < DateTime.Today;
        }
    }

    public static bool IsAppBlocked()
    {
        return PlayerPrefs.GetInt("AppBlocked") == 1;
    }

    public static void SetAppBlocked()
    {
        PlayerPrefs.SetInt("AppBlocked", 1);
    }

    /// <summary>
    /// Null when the key is missing or does not hold a date.
    /// </summary>
    private static DateTime? ReadDate(string key)
    {
        DateTime date;
        if (DateTime.TryParseExact(PlayerPrefs.GetString(key), DateFormat, CultureInfo.InvariantCulture,
            DateTimeStyles.None, out date))
        {
            return date;
        }
        return null;
    }
}

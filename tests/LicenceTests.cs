using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LicenceTests : AppTest
{
    [Fact]
    public void FirstStartShowsTheAgreementWhoseOkWaitsForTheToggle()
    {
        // OK without the agreement toggle must not advance to key entry, and Cancel quits, which
        // sets Host.quit.
        Assert.Contains("SceneLoader: ShowLicense", Run("start"));
        Assert.DoesNotContain("ShowLicenseKey", Run("click LicenseOk"));
        Run("click LicenseCancel");
        Assert.True(Host.quit);

        Assert.Contains("SceneLoader: ShowLicense", Run("start"));
        // With the toggle on, OK moves to key entry and stores the agreement.
        Assert.Contains("SceneLoader: ShowLicenseKey", Run("click AgreeToggle", "click LicenseOk"));
        Assert.True(LicenseInfo.GetAgreeLicense());
    }

    [Fact]
    public void KeyRefusedByTheServerShowsWrongKey()
    {
        LicenseInfo.SetAgreeLicense();
        var output = Run("start", "type LicenseKey ABC-123", "click KeyActivate");
        Assert.Contains("SceneLoader: WrongKey", output);
        Assert.Null(GameObject.Find("LicenseKeyLoading"));
        Assert.Equal(-1, LicenseInfo.GetLicense());
    }

    [Fact]
    public void SkippingTheKeyLoadsWizardUnpaidAndMainPaid()
    {
        LicenseInfo.SetAgreeLicense();
        Run("start");
        // Fetched before the click, because loading a scene destroys the objects; a value above 0
        // afterwards shows the load reported progress to it.
        var slider = Find<Slider>("LoadingSlider");
        Assert.Contains("scene loaded: Wizard", Run("click KeyCancel"));
        Assert.True(slider.value > 0);
        Assert.Equal(0, LicenseInfo.GetLicense());

        Assert.Contains("scene loaded: Main", StartMain());
    }

    [Fact]
    public void StoredKeyIsCheckedOnlineAndBlocksOfflineUnlessRecentlyValidated()
    {
        LicenseInfo.SetAgreeLicense();
        // A key stored as valid until 2999 is still refused online, so the key screen opens with
        // the error box filled in.
        LicenseInfo.SetLicense("ABC-123", "2999-12-31");
        Assert.Contains("SceneLoader: ShowLicenseKey", Run("start"));
        Assert.Equal("License error!", Find<Text>("ErrorBox/Title").text);
        Assert.Equal("License key is not valid", Find<Text>("ErrorBox/Message").text);

        // With nothing listening at the URL the check cannot reach a server, so the internet panel
        // shows and the app is marked blocked.
        Environment.SetEnvironmentVariable("LICENSE_SERVER_URL", ClosedUrl);
        Run("start");
        Assert.NotNull(GameObject.Find("InternetPanel"));
        Assert.True(LicenseInfo.IsAppBlocked());

        // Even a validation dated today does not lift the block: no scene is loaded and the panel
        // stays.
        LicenseInfo.DayOfValidation();
        Assert.DoesNotContain("LoadScene", Run("start"));
        Assert.NotNull(GameObject.Find("InternetPanel"));

        // Once AppBlocked is removed, today's validation lets the app reach Wizard without the
        // server.
        PlayerPrefs.DeleteKey("AppBlocked");
        Assert.Contains("scene loaded: Wizard", Run("start"));
    }

    [Fact]
    public void ValidationLastsSevenDaysAndTheLicenceTheDayOfItsExpiry()
    {
        // With nothing stored, both checks report true.
        Assert.True(LicenseInfo.IsSevenDaysPassed);
        Assert.True(LicenseInfo.IsLicenseExpired);
        // A validation seven days back still counts and one eight days back does not; a licence
        // expiring today is still valid and one that expired yesterday is not.
        PlayerPrefs.SetString("ValidationDay", Day(-7));
        LicenseInfo.SetLicense("ABC-123", Day(0));
        Assert.False(LicenseInfo.IsSevenDaysPassed);
        Assert.False(LicenseInfo.IsLicenseExpired);
        PlayerPrefs.SetString("ValidationDay", Day(-8));
        LicenseInfo.SetLicense("ABC-123", Day(-1));
        Assert.True(LicenseInfo.IsSevenDaysPassed);
        Assert.True(LicenseInfo.IsLicenseExpired);
    }

    /// <summary>
    /// Formats the date as yyyy-MM-dd in the invariant culture, the form used here for both
    /// ValidationDay and the licence expiry.
    /// </summary>
    static string Day(int fromToday) => DateTime.Today.AddDays(fromToday).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
}

/*
 * Drives the start-up flow through animator triggers: a licence agreement panel on first run, then
 * a licence check. That check decides whether to ask for a key, verify a stored key online or go
 * straight to loading. Key activation and verification run as coroutines on the sibling licence
 * controller, which report back through success, error and connection-error callbacks. StartLoad
 * waits for the first product-store item with a fixed key and loads one of two scenes depending on
 * whether that product has expired.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public string LoadingSceneName;
    public Slider LoadingSlider;
    public Button LicensePanelOk;
    public InputField LicenseText;
    public GameObject LicenseKeyLoading;
    public GameObject CheckingLicenseKey;

    [SerializeField] 
    private GameObject internetPanel;
    
    private Animator _anim;
    private LicenseController _license;
    
    void Start()
    {
        _anim = GetComponent<Animator>();
        _license = GetComponent<LicenseController>();

        if(!LicenseInfo.GetAgreeLicense())
        {
            _anim.SetTrigger("ShowLicense");
        }
        else
        {
            CheckLicenseKey();
        }
    }

    private void CheckLicenseKey()
    {
        int lic = LicenseInfo.GetLicense();
        Debug.Log("License " + lic);
        // Values -1 and 0 both ask for a key, 1 verifies the stored key online, and any other
        // value goes straight to loading.
        switch(lic)
        {
            case -1:
                _anim.SetTrigger("ShowLicenseKey");
                break;
            case 0:
                _anim.SetTrigger("ShowLicenseKey");
                break;
            case 1:
                CheckExistingLicenseKey();
                break;
            default:
                _anim.SetTrigger("LoadScene");
                break;
        }
    }

    public void StartLoad()
    {
        // The subscription is set up before Touch is called with the same key; the expiry flag of
        // the first matching product then picks which scene loads.
        ZalroTor.AmemberProduct.AmemberStore.Singleton.ProductAsObservable()
            .Where(product => (product.KeyString.Equals("385")))
            .Take(1) // this means terminate after the first item only
            .Select(product => !product.IsExpired) // the idiom to convert observable to single
            .Subscribe(value =>
            {
                var sceneName = value ? "Main" : "Wizard";
                StartCoroutine(LoadSceneAsync(sceneName));
            });
        ZalroTor.AmemberProduct.AmemberStore.Singleton.Touch("385");
    }

    IEnumerator LoadSceneAsync(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            // Yielding a bool only waits one frame, so the slider is updated once per frame until
            // isDone turns true.
            yield return operation.isDone;
            LoadingSlider.value = operation.progress;
        }
    }

    public void AgreeToggleChange()
    {
        LicensePanelOk.interactable = !LicensePanelOk.interactable;
    }

    public void LicenseCancelBtnClick()
    {
        Application.Quit();
    }

    public void LicenseKeyCancelBtnClick()
    {
        _anim.SetTrigger("HideLicenseKey");
        _anim.SetTrigger("LoadScene");
        LicenseInfo.PassLicense();
    }

    public void LicenseKeyTryActivateLicense()
    {
        LicenseKeyLoading.SetActive(true);
        LicenseController.Action action = new LicenseController.Action(LicenseKeyActivated);
        LicenseController.MessageAction messageAction = new LicenseController.MessageAction(LicenseKeyActivationError);
        // LicenseKeyLoading stays active until one of the two callbacks turns it off.
        StartCoroutine(_license.ActivateRequest(LicenseText.text, action, messageAction));
    }

    void LicenseKeyActivated()
    {
        _anim.SetTrigger("HideLicenseKey");
        _anim.SetTrigger("LoadScene");
        LicenseKeyLoading.SetActive(false);
        LicenseInfo.DayOfValidation();
    }

    void LicenseKeyActivationError(string message)
    {
        LicenseKeyLoading.SetActive(false);
        _anim.SetTrigger("WrongKey");
    }

    public void CheckExistingLicenseKey()
    {
        CheckingLicenseKey.SetActive(true);
        LicenseController.Action action = new LicenseController.Action(LicenseKeyCheckOk);
        LicenseController.MessageAction errorAction = new LicenseController.MessageAction(LicenseKeyCheckError);
        LicenseController.MessageAction connectionErrorAction = new LicenseController.MessageAction(ConnectionError);
        StartCoroutine(_license.CheckRequest(LicenseInfo.GetLicenseKey(), action, errorAction , connectionErrorAction));
    }

    void LicenseKeyCheckOk()
    {
        Debug.Log("Check license OK");
        CheckingLicenseKey.SetActive(false);
        _anim.SetTrigger("LoadScene");
        LicenseInfo.DayOfValidation();
        PlayerPrefs.DeleteKey("AppBlocked");
    }

    void ConnectionError(string message)
    {
        // A client already marked blocked only sees the internet panel. Otherwise loading
        // continues offline, unless the licence value is below 1, seven days have passed or the
        // licence has expired. In those cases the app is marked blocked and the panel is shown.
        if(!LicenseInfo.IsAppBlocked())
        {
            if (LicenseInfo.GetLicense() < 1 || LicenseInfo.IsSevenDaysPassed ||
                LicenseInfo.IsLicenseExpired)
            {
                LicenseInfo.SetAppBlocked();
                
                if (internetPanel)
                {
                    internetPanel.SetActive(true);
                }
            }
            else
            {
                _anim.SetTrigger("LoadScene");
            }
        }
        else
        {
            CheckingLicenseKey.SetActive(false);
            
            if (internetPanel)
            {
                internetPanel.SetActive(true);
            }

        }
    }

    void LicenseKeyCheckError(string message)
    {
        CheckingLicenseKey.SetActive(false);
        _anim.SetTrigger("ShowLicenseKey");
        Debug.Log("Check license ERROR " + message);
        DialogBoxes.CallErrorBox("License error!", message);
    }

    public void LicenseOkBtnClick()
    {
        // Agreement is saved and the panel hidden, and then the same key check that Start uses for
        // returning users runs.
        LicenseInfo.SetAgreeLicense();
        _anim.SetTrigger("HideLicense");
        CheckLicenseKey();
    }
    
    public void CloseApplication()
    {
        Application.Quit();
    }
}

/*
 * Shows the scene's error box with a title and message, through the instance kept when its Awake
 * ran.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBoxes : MonoBehaviour
{
    public static DialogBoxes Instance;

    public GameObject errorBox;
    public Text errorTitle;
    public Text errorMessage;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Instance is null until Awake has run, and a call before that throws.
    /// </summary>
    public static void CallErrorBox(string title, string message)
    {
        Instance.errorTitle.text = title;
        Instance.errorMessage.text = message;
        Instance.errorBox.SetActive(true);
    }
}

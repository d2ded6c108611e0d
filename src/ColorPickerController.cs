using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The colour picker that the colour cells share.
/// </summary>
public class ColorPickerController : MonoBehaviour
{
    public static ColorPickerController Instance;

    /// <summary>
    /// The picker panel.
    /// </summary>
    public GameObject activateObject;

    private readonly UnityEvent<Color> mOnColorChanged = new UnityEvent<Color>();

    void Awake()
    {
        Instance = this;
    }

    public void AddListener(UnityAction<Color> listener)
    {
        mOnColorChanged.AddListener(listener);
    }

    public void RemoveAllListeners()
    {
        mOnColorChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Called by the cell that opens the picker and by the picker's own control when the user picks.
    /// </summary>
    public void SetColor(Color color)
    {
        mOnColorChanged.Invoke(color);
    }
}

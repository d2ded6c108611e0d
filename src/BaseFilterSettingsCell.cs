using UnityEngine;
using UnityEngine.UI;

public abstract class BaseFilterSettingsCell : MonoBehaviour
{
    protected string mFilterName;
    protected FilterFieldDescription mDescription;
    protected FilterSettingsController mParent;
    /// <summary>
    /// The value before the current edit; null while nothing has set it, so no undo entry is made.
    /// </summary>
    protected object mPrevVal;

    public virtual void initData(string filterName, FilterFieldDescription description,
        FilterSettingsController parent, bool isEnabled)
    {
        mFilterName = filterName;
        mDescription = description;
        mParent = parent;
        foreach (Selectable control in GetComponentsInChildren<Selectable>())
        {
            control.interactable = isEnabled;
        }
    }

    /// <summary>
    /// Puts a recorded value back, for undo and redo.
    /// </summary>
    public abstract void SetFieldValue(object value);
}

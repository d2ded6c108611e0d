/*
 * Toggles a boolean filter field on click. It records the old and new values with the undo
 * controller, writes the new value to the shared field description and notifies the parent
 * controller. It then plays an Activate or Deactivate animator trigger to match the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsBooleanCell : BaseFilterSettingsCell
{
    public Text fieldName;
    public Button toggle;
    private Animator _anim;

    private bool isNeedCreateUndoAction = true;

    public override void initData(string filterName, FilterFieldDescription description,
        FilterSettingsController parent, bool isEnabled)
    {
        if (toggle != null)
        {
            // The animator is optional: when it is missing, only an error is logged, and
            // ChangeStatus later skips both triggers.
            _anim = toggle.GetComponent<Animator>();
            if (_anim == null)
            {
                Debug.LogErrorFormat("Init: toggle field of the {0} filter no have animator", filterName);
            }
        }

        base.initData(filterName, description, parent, isEnabled);
        fieldName.text = mDescription.fieldName;
        mPrevVal = description.currentBooleanValue;
        ChangeStatus();
    }

    public void OnClick()
    {
        // Both the recorded old value and the new one are read from the description before
        // SetFieldValue flips it.
        mPrevVal = mDescription.currentBooleanValue;
        if (isNeedCreateUndoAction)
        {
            ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal,
                !mDescription.currentBooleanValue);
        }
        SetFieldValue(!mDescription.currentBooleanValue);
    }

    public override void SetFieldValue(object value)
    {
        mDescription.currentBooleanValue = (bool)value;
        mParent.dataChanged(mDescription, mFilterName);
        ChangeStatus();
    }

    private void ChangeStatus()
    {
        if (mDescription.currentBooleanValue && _anim != null)
        {
            _anim.SetTrigger("Activate");
        }
        else if (_anim != null)
        {
            _anim.SetTrigger("Deactivate");
        }
    }
}

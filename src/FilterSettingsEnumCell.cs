/*
 * Shows an enum filter field as a dropdown of the enum's names, found by resolving the
 * description's type name at run time. A user selection turns the chosen name back into its
 * integer value and stores it. It then records an undo action from the previous value and notifies
 * the parent. SetFieldValue selects the matching option with undo recording switched off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsEnumCell : BaseFilterSettingsCell
{
    public Dropdown dropdownMenu;
    public Text fieldName;

    private Type enumType;

    private bool isNeedCreateUndoAction = true;

    public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);

        fieldName.text = mDescription.fieldName;
        // Type.GetType returns null when the name cannot be resolved; then only an error is logged
        // and the dropdown keeps whatever options it already had.
        enumType = Type.GetType(description.fieldTypeName);
        if (enumType != null)
        {
            string[] names = Enum.GetNames(enumType);

            if (names != null)
            {
                List<Dropdown.OptionData> listData = new List<Dropdown.OptionData>();
                foreach (string element in names)
                {
                    Dropdown.OptionData data = new Dropdown.OptionData(element);
                    listData.Add(data);
                }

                dropdownMenu.options = listData;

                string nameOfCurrentEnumValue = Enum.GetName(enumType, description.currentEnumValue);
                // SetValueWithoutNotify keeps the initial selection from raising the dropdown's
                // value-changed event while the cell is being set up.
                dropdownMenu.SetValueWithoutNotify(listData.FindIndex(
                    element => element.text.Equals(nameOfCurrentEnumValue)));

                mPrevVal = description.currentEnumValue;
            }
            else
            {
                Debug.LogError("Cann't create enum values! Destroy cell.");
            }
        }
        else
        {
            Debug.LogError("Cann't create enum values! Destroy cell.");
        }
    }

    public void onDropdownChanged(int value)
    {
        var data = dropdownMenu.options[value];
        // The option text is parsed back to the enum and unboxed to the integer that the
        // description stores.
        int intValue = (int)Enum.Parse(enumType, data.text);

        mDescription.currentEnumValue = intValue;
        if (isNeedCreateUndoAction)
        {
            ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal, intValue);
        }
        mPrevVal = intValue;
        mParent.dataChanged(mDescription, mFilterName);
    }

    public override void SetFieldValue(object value)
    {
        string nameOfCurrentEnumValue = Enum.GetName(enumType, (int)value);
        // The flag is cleared around the assignment because setting value raises the change event
        // at once, so an undo-driven change is not recorded again as a new action.
        isNeedCreateUndoAction = false;
        dropdownMenu.value = dropdownMenu.options.FindIndex(
            element => element.text.Equals(nameOfCurrentEnumValue));
        isNeedCreateUndoAction = true;
    }
}

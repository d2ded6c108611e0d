/*
 * Presents a texture choice as a dropdown of names from the lookup texture container. It stores
 * the chosen name in the description, records undo actions and notifies the parent. Filters whose
 * name contains "Lut_" get the container's full name list; any other filter gets a single "None"
 * option. SetFieldValue selects an option by name with undo recording paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsTextureSelectorCell : BaseFilterSettingsCell
{
    public Dropdown dropdownMenu;
    public Text fieldName;

    private Type enumType;

    private bool isNeedCreateUndoAction = true;

    public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);

        // Listeners are reset before subscribing, so calling initData again does not wire
        // onDropdownChanged twice and record each change twice.
        dropdownMenu.onValueChanged.RemoveAllListeners();
        dropdownMenu.onValueChanged.AddListener(onDropdownChanged);
        fieldName.text = mDescription.fieldName;

        bool isValidFilter = filterName.Contains("Lut_");
        List<Dropdown.OptionData> listData = new List<Dropdown.OptionData>();
        if (isValidFilter)
        {
            var namesArray = LutTextureContainer.Names();

            foreach (string element in namesArray)
            {
                Dropdown.OptionData data = new Dropdown.OptionData(element);
                listData.Add(data);
            }

        }
        else
        {
            Dropdown.OptionData data = new Dropdown.OptionData("None");
            listData.Add(data);
        }

        dropdownMenu.options = listData;
        dropdownMenu.SetValueWithoutNotify(listData.FindIndex(
            element => element.text.Equals(description.currentTexture2DValue)));

        mPrevVal = description.currentTexture2DValue;
    }

    public void onDropdownChanged(int value)
    {
        var data = dropdownMenu.options[value];

        mDescription.currentTexture2DValue = data.text;
        if (isNeedCreateUndoAction)
        {
            ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal, data.text);
        }
        mPrevVal = data.text;
        mParent.dataChanged(mDescription, mFilterName);
    }

    public override void SetFieldValue(object value)
    {
        string textureName = (string)value;
        // Pausing the flag stops the value-changed handler from turning an undo or redo into a new
        // undo action.
        isNeedCreateUndoAction = false;
        dropdownMenu.value = dropdownMenu.options.FindIndex(
            element => element.text.Equals(textureName));
        isNeedCreateUndoAction = true;
    }
}

/*
 * Edits a color filter field through a hex text field and a shared color picker; the picker drives
 * colorChanged. Focus on the hex field brackets an edit: the text at selection and at deselection
 * are recorded as one undo action. SetFieldValue, used for undo and redo, parses a hex string back
 * into a color and runs the same colorChanged path.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsColorCell : BaseFilterSettingsCell
{
    public Text fieldName;
    public Image preview;
    public InputField hexField;
    
    private Color mRetColor = Color.white;

    public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);
        mRetColor = mDescription.currentColorValue;
        preview.color = mRetColor;
        hexField.text = HEXConverter.colorToHex(mRetColor);
        fieldName.text = mDescription.fieldName;
        InitializeUndoRedoListeners();
    }

    public void onInputChanged()
    {
        mRetColor = HEXConverter.hexToColor(hexField.text);
        preview.color = mRetColor;
        // Writing the converted color back normalises the typed text to the format colorToHex
        // produces.
        hexField.text = HEXConverter.colorToHex(mRetColor);
    }

    public void onColorClick()
    {
        ColorPickerController.Instance.activateObject.SetActive(true);
        // Listeners are cleared first because the picker is one shared instance; without this, a
        // cell opened earlier would also receive the new color.
        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(colorChanged);
        ColorPickerController.Instance.SetColor(mRetColor);
    }

    /// <summary>
    /// Picker changes, undo and redo update the description and notify the parent; typing in the
    /// hex field updates the preview alone.
    /// </summary>
    public void colorChanged(Color col)
    {
        hexField.text = HEXConverter.colorToHex(col);
        preview.color = col;
        mRetColor = col;

        mDescription.currentColorValue = mRetColor;
        mParent.dataChanged(mDescription, mFilterName);
    }

    #region Undo Redo Action

    private void InitializeUndoRedoListeners()
    {
        SelectEvent selectHexEvent = hexField.gameObject.AddComponent<SelectEvent>();
        selectHexEvent.onSelect.AddListener(data => { StartChange(); });

        DeselectEvent deselectBgEvent = hexField.gameObject.AddComponent<DeselectEvent>();
        deselectBgEvent.onDeselect.AddListener(data => { StopChange(); });
    }

    public void StartChange()
    {
        // mPrevVal holds the hex text as it was when the field gained focus, so the undo action
        // stores a pair of strings, matching the string cast in SetFieldValue.
        mPrevVal = hexField.text;
    }

    public void StopChange()
    {
        ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal,
            hexField.text);
    }

    public override void SetFieldValue(object value)
    {
        colorChanged(HEXConverter.hexToColor((string)value));
    }

    #endregion
}

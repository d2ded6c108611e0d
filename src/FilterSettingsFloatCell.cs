/*
 * Binds a float filter field to a slider-with-input control, writing each value change to the
 * description and notifying the parent. Select and deselect listeners on both the slider and its
 * text input bracket a drag or edit. The value at selection becomes the undo action's old value
 * and the value at deselection its new one. SetFieldValue, used for undo and redo, sets the slider
 * directly.
 */
using UnityEngine.EventSystems;

public class FilterSettingsFloatCell : BaseFilterSettingsCell
{
    public SliderWithInput slider;

    public override void initData(string filterName, FilterFieldDescription description,
        FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);
        // The description's float range bounds the slider; this cell passes false as the last
        // argument, where the integer cell passes true.
        slider.init(description.fieldName, description.minFloatValue,
                description.maxFloatValue, description.currentFloatValue,
                false);
        InitializeUndoRedoListeners();
    }

    public void onChangeValue(float value)
    {
        mDescription.currentFloatValue = value;
        mParent.dataChanged(mDescription, mFilterName);
    }

    #region Undo Redo Action

    /// <summary>
    /// Four listeners are added: select and deselect on the slider, and the same pair on its text
    /// input, so an edit through either one forms an undo step.
    /// </summary>
    private void InitializeUndoRedoListeners()
    {
        SelectEvent selectSliderEvent = slider.slider.gameObject.AddComponent<SelectEvent>();
        selectSliderEvent.onSelect.AddListener(data => { StartChange(); });

        DeselectEvent deselectSliderEvent = slider.slider.gameObject.AddComponent<DeselectEvent>();
        deselectSliderEvent.onDeselect.AddListener(data => { StopChange(); });

        SelectEvent selectInputEvent = slider.text.gameObject.AddComponent<SelectEvent>();
        selectInputEvent.onSelect.AddListener(data => { StartChange(); });

        DeselectEvent deselectInputEvent = slider.text.gameObject.AddComponent<DeselectEvent>();
        deselectInputEvent.onDeselect.AddListener(data => { StopChange(); });
    }

    public void StartChange()
    {
        mPrevVal = slider.slider.value;
    }

    public void StopChange()
    {
        ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal,
            slider.slider.value);
    }

    public override void SetFieldValue(object value)
    {
        slider.slider.value = (float)value;
    }

    #endregion
}

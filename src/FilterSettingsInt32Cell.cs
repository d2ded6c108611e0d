/*
 * Binds an integer filter field to a slider-with-input control limited to the description's
 * integer range. Each slider change is truncated to int, stored in the description and reported to
 * the parent. Select and deselect on the slider or its text input capture the before and after
 * values as one undo action. SetFieldValue moves the slider for undo and redo.
 */
using UnityEngine.EventSystems;

public class FilterSettingsInt32Cell : BaseFilterSettingsCell
{
    public SliderWithInput slider;

    public override void initData(string filterName, FilterFieldDescription description,
        FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);
        slider.init(description.fieldName, description.minIntValue,
                description.maxIntValue, description.currentIntValue,
                true);
        InitializeUndoRedoListeners();
    }

    public void onChangeValue(float value)
    {
        // The slider reports floats; the cast truncates toward zero, so 3.7 would be stored as 3.
        mDescription.currentIntValue = (int)value;
        mParent.dataChanged(mDescription, mFilterName);
    }

    #region Undo Redo Action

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
        // The old value is kept as the slider's float rather than the stored int, which is why
        // SetFieldValue unboxes it with a float cast.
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

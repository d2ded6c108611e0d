/*
 * Edits a two-component vector field with separate x and y slider-with-input controls over the
 * full float range. Each axis callback updates its component in a cached vector, copies the whole
 * vector to the description and notifies the parent. The same start and stop handlers are attached
 * to select and deselect on all four controls. Undo therefore captures the full vector before and
 * after editing either axis. SetFieldValue, used for undo and redo, pushes both components back
 * into the sliders.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FilterSettingsVector2Cell : BaseFilterSettingsCell
{
    public SliderWithInput xSlider;
    public SliderWithInput ySlider;
    /// <summary>
    /// mRetVector mirrors the description's value; each axis callback changes only its own
    /// component, so the other keeps its last value instead of being reset.
    /// </summary>
    private Vector2 mRetVector = new Vector2();

    public override void initData(string filterName, FilterFieldDescription description,
        FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);
        mRetVector = new Vector2(description.currentVector2Value.x, description.currentVector2Value.y);
        mPrevVal = mRetVector;

        // Axis labels are built by suffix, so a field named offset shows as offset.x and offset.y.
        xSlider.init(description.fieldName + ".x", float.MinValue, float.MaxValue, mRetVector.x, false);
        ySlider.init(description.fieldName + ".y", float.MinValue, float.MaxValue, mRetVector.y, false);
        InitializeUndoRedoListeners();
    }

    public void onChangeValueX(float value)
    {
        mRetVector.x = value;

        mDescription.currentVector2Value = mRetVector;
        mParent.dataChanged(mDescription, mFilterName);
    }

    public void onChangeValueY(float value)
    {
        mRetVector.y = value;

        mDescription.currentVector2Value = mRetVector;
        mParent.dataChanged(mDescription, mFilterName);
    }

    #region Undo Redo Action

    private void InitializeUndoRedoListeners()
    {
        // Both axes share these two delegates, so selecting any of the four controls snapshots the
        // whole current vector.
        UnityEngine.Events.UnityAction<BaseEventData> StartChangeDelegate = data => { StartChange(); };
        UnityEngine.Events.UnityAction<BaseEventData> StopChangeDelegate = data => { StopChange(); };

        SelectEvent selectXSliderEvent = xSlider.slider.gameObject.AddComponent<SelectEvent>();
        selectXSliderEvent.onSelect.AddListener(StartChangeDelegate);

        DeselectEvent deselecXSliderEvent = xSlider.slider.gameObject.AddComponent<DeselectEvent>();
        deselecXSliderEvent.onDeselect.AddListener(StopChangeDelegate);

        SelectEvent selectXInputEvent = xSlider.text.gameObject.AddComponent<SelectEvent>();
        selectXInputEvent.onSelect.AddListener(StartChangeDelegate);

        DeselectEvent deselecXInputEvent = xSlider.text.gameObject.AddComponent<DeselectEvent>();
        deselecXInputEvent.onDeselect.AddListener(StopChangeDelegate);

        SelectEvent selectYSliderEvent = ySlider.slider.gameObject.AddComponent<SelectEvent>();
        selectYSliderEvent.onSelect.AddListener(StartChangeDelegate);

        DeselectEvent deselecYSliderEvent = ySlider.slider.gameObject.AddComponent<DeselectEvent>();
        deselecYSliderEvent.onDeselect.AddListener(StopChangeDelegate);

        SelectEvent selectYInputEvent = ySlider.text.gameObject.AddComponent<SelectEvent>();
        selectYInputEvent.onSelect.AddListener(StartChangeDelegate);

        DeselectEvent deselecYInputEvent = ySlider.text.gameObject.AddComponent<DeselectEvent>();
        deselecYInputEvent.onDeselect.AddListener(StopChangeDelegate);
    }

    public void StartChange()
    {
        // Vector2 is a struct and boxing it into mPrevVal copies it, so later axis edits to
        // mRetVector do not change the stored old value.
        mPrevVal = mRetVector;
    }

    public void StopChange()
    {
        ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal,
            mRetVector);
    }

    public override void SetFieldValue(object value)
    {
        Vector2 val = (Vector2)value;
        // The description is not written here; assigning through the sliders leaves the cached
        // vector and the description to the slider change handlers.
        xSlider.slider.value = val.x;
        ySlider.slider.value = val.y;
    }

    #endregion
}

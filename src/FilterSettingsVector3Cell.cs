/*
 * Edits a three-component vector field with x, y and z slider-with-input controls over the full
 * float range. A cached vector gathers per-axis changes, and after each one the whole vector is
 * copied into the description and the parent is notified. All six controls share one pair of
 * select and deselect handlers. The undo action therefore holds the complete vector before and
 * after an edit on any axis. SetFieldValue, used for undo and redo, feeds the three components
 * back into the sliders.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FilterSettingsVector3Cell : BaseFilterSettingsCell
{
    public SliderWithInput xSlider;
    public SliderWithInput ySlider;
    public SliderWithInput zSlider;
    /// <summary>
    /// The cached vector lets each axis callback change one component while the other two keep
    /// their last values, since the description is always overwritten with the whole vector.
    /// </summary>
    private Vector3 mRetVector = new Vector3();

    public override void initData(string filterName, FilterFieldDescription description,
        FilterSettingsController parent, bool isEnabled)
    {
        base.initData(filterName, description, parent, isEnabled);
        // A new Vector3 is built from the description's components; as a struct it is a separate
        // copy, so axis edits reach the description only when a callback assigns it back.
        mRetVector = new Vector3(description.currentVector3Value.x, description.currentVector3Value.y,
            description.currentVector3Value.z);
        // Each label is the field name plus an axis suffix, e.g. a field named scale gives
        // scale.x, scale.y and scale.z.
        xSlider.init(description.fieldName + ".x", float.MinValue, float.MaxValue, mRetVector.x, false);
        ySlider.init(description.fieldName + ".y", float.MinValue, float.MaxValue, mRetVector.y, false);
        zSlider.init(description.fieldName + ".z", float.MinValue, float.MaxValue, mRetVector.z, false);
        InitializeUndoRedoListeners();
    }

    public void onChangeValueX(float value)
    {
        mRetVector.x = value;

        mDescription.currentVector3Value = mRetVector;
        mParent.dataChanged(mDescription, mFilterName);
    }

    public void onChangeValueY(float value)
    {
        mRetVector.y = value;

        mDescription.currentVector3Value = mRetVector;
        mParent.dataChanged(mDescription, mFilterName);
    }

    public void onChangeValueZ(float value)
    {
        mRetVector.z = value;

        mDescription.currentVector3Value = mRetVector;
        mParent.dataChanged(mDescription, mFilterName);
    }

    #region Undo Redo Action

    private void InitializeUndoRedoListeners()
    {
        // These two delegates are attached to twelve events: select and deselect on the slider and
        // the text input of each of the three axes.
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

        SelectEvent selectZSliderEvent = zSlider.slider.gameObject.AddComponent<SelectEvent>();
        selectZSliderEvent.onSelect.AddListener(StartChangeDelegate);

        DeselectEvent deselecZSliderEvent = zSlider.slider.gameObject.AddComponent<DeselectEvent>();
        deselecZSliderEvent.onDeselect.AddListener(StopChangeDelegate);

        SelectEvent selectZInputEvent = zSlider.text.gameObject.AddComponent<SelectEvent>();
        selectZInputEvent.onSelect.AddListener(StartChangeDelegate);

        DeselectEvent deselecZInputEvent = zSlider.text.gameObject.AddComponent<DeselectEvent>();
        deselecZInputEvent.onDeselect.AddListener(StopChangeDelegate);
    }

    public void StartChange()
    {
        // Boxing the Vector3 into mPrevVal copies it, so the snapshot keeps the values from the
        // moment of selection while later axis edits change mRetVector.
        mPrevVal = mRetVector;
    }

    public void StopChange()
    {
        ActionsController.Instance.ChangeFieldValue(mFilterName, mDescription.fieldName, mPrevVal,
            mRetVector);
    }

    public override void SetFieldValue(object value)
    {
        Vector3 val = (Vector3)value;
        // Only the sliders are set here; updating the cached vector and the description is left to
        // the slider change handlers.
        xSlider.slider.value = val.x;
        ySlider.slider.value = val.y;
        zSlider.slider.value = val.z;
    }

    #endregion
}

using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slider with a text input that shows and edits the same value.
/// </summary>
public class SliderWithInput : MonoBehaviour
{
    public Text label;
    public Slider slider;
    public InputField text;

    /// <summary>
    /// A reused cell calls init again, so only this component's own listeners are replaced.
    /// </summary>
    public void init(string name, float minValue, float maxValue, float value, bool wholeNumbers)
    {
        label.text = name;
        slider.onValueChanged.RemoveListener(onSliderChanged);
        text.onEndEdit.RemoveListener(onTextEdited);
        slider.onValueChanged.AddListener(onSliderChanged);
        text.onEndEdit.AddListener(onTextEdited);

        slider.minValue = minValue;
        slider.maxValue = maxValue;
        slider.wholeNumbers = wholeNumbers;
        slider.value = value;
        onSliderChanged(slider.value);
    }

    private void onSliderChanged(float value)
    {
        text.text = value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Text that is no number leaves the slider as it is; the text then shows the slider's value.
    /// </summary>
    private void onTextEdited(string value)
    {
        float parsed;
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
        {
            slider.value = parsed;
        }
        onSliderChanged(slider.value);
    }
}

// Stand-in for UnityEngine.UI and UnityEngine.EventSystems (Unity's engine, which does not run
// here): the controls hold their values and raise their events as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => m_Value;
            set
            {
                var old = m_Value;
                SetValueWithoutNotify(value);
                if (m_Value != old) onValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>
        /// With an empty options list the range becomes 0 to -1 and Math.Clamp throws because its
        /// minimum exceeds its maximum, whereas Unity's Mathf.Clamp never throws.
        /// </summary>
        public void SetValueWithoutNotify(int input) => m_Value = Math.Clamp(input, 0, options.Count - 1);

        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }
    }

    public class Slider : Selectable
    {
        float m_Value;
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => m_Value;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);
                if (wholeNumbers) value = Mathf.Round(value);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem
    {
        GameObject selected;

        /// <summary>
        /// Always present here; in Unity current is null until an EventSystem component is enabled
        /// in the scene.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        public void SetSelectedGameObject(GameObject selection)
        {
            if (selected) foreach (var handler in selected.components.OfType<IDeselectHandler>().ToList()) handler.OnDeselect(new BaseEventData());
            selected = selection;
            if (selected) foreach (var handler in selected.components.OfType<ISelectHandler>().ToList()) handler.OnSelect(new BaseEventData());
        }
    }
}

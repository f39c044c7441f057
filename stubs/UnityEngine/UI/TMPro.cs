// Stand-in for TextMeshPro (TMPro): texts that keep text and colour, the dropdown and the input field.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData() { }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        public List<OptionData> options => m_Options ??= new List<OptionData>();
        public DropdownEvent onValueChanged { get => m_OnValueChanged ??= new DropdownEvent(); set => m_OnValueChanged = value; }
        // The text showing the chosen option; the scene would wire it, here nobody does unless the host sets it.
        public TMP_Text captionText { get; set; }

        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);
        void Set(int input, bool notify)
        {
            if (input == m_Value || options.Count == 0) return;
            m_Value = Math.Max(0, Math.Min(input, options.Count - 1));
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text ?? "" : "";
        }

        public void AddOptions(List<string> options)
        {
            foreach (var s in options) this.options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        /// <summary>
        /// Nothing here raises onEndEdit; TextMeshPro raises it when the user finishes editing.
        /// </summary>
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit { get => m_OnEndEdit ??= new SubmitEvent(); set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged ??= new OnChangeEvent(); set => m_OnValueChanged = value; }

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}

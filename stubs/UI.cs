// Stands in for UnityEngine.EventSystems.UIBehaviour and the UnityEngine.UI components the game uses (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Slider : UIBehaviour
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        public float minValue { get => m_MinValue; set => m_MinValue = value; }
        public float maxValue { get => m_MaxValue; set => m_MaxValue = value; }
        /// <summary>
        /// Clamps like Unity, but unlike Unity it raises no onValueChanged, and setting minValue or
        /// maxValue here does not re-clamp the stored value.
        /// </summary>
        public virtual float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class Toggle : UIBehaviour
    {
        static readonly List<WeakReference<Toggle>> all = new List<WeakReference<Toggle>>();

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public Toggle() { all.Add(new WeakReference<Toggle>(this)); }

        public ToggleGroup group { get => m_Group; set => m_Group = value; }

        public bool isOn
        {
            get => m_IsOn;
            // Unlike Unity, no onValueChanged event is raised here.
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && (object)m_Group != null) TurnOffOthers();
            }
        }

        // (host) A toggle of a group turned on turns the group's others off.
        void TurnOffOthers()
        {
            all.RemoveAll(w => !w.TryGetTarget(out _));
            foreach (var w in all.ToArray())
                if (w.TryGetTarget(out var t) && !ReferenceEquals(t, this) && ReferenceEquals(t.m_Group, m_Group)) t.isOn = false;
        }
    }

    public class ToggleGroup : UIBehaviour { }
}

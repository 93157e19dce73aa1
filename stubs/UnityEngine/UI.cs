// Stand-in for Unity's UnityEngine.UI components: Text, Image, Button, Toggle/ToggleGroup, ScrollRect, CanvasScaler.
// Nothing is drawn; they hold what the scripts set and fire their events. Events and group membership are kept per
// component instance outside its fields, so a copy made by Instantiate starts with no runtime listeners, as in Unity.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    internal static class PerInstance<T> where T : class, new()
    {
        private static readonly ConditionalWeakTable<object, T> table = new ConditionalWeakTable<object, T>();
        public static T Of(object owner) { return table.GetValue(owner, _ => new T()); }
    }

    public class Text : MonoBehaviour
    {
        private string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get { return PerInstance<ButtonClickedEvent>.Of(this); } }
    }

    public class Toggle : MonoBehaviour
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleEvent onValueChanged { get { return PerInstance<ToggleEvent>.Of(this); } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.Members.Remove(this);
                m_Group = value;
                if (m_Group == null) return;
                m_Group.Register(this);
                if (m_IsOn) m_Group.NotifyToggleOn(this);
            }
        }

        // Unity's rule: in a group that does not allow switching off (as none here does), the last toggle on stays on.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.AnyOtherOn(this)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> Members { get { return PerInstance<List<Toggle>>.Of(this); } }

        internal void Register(Toggle toggle)
        {
            Members.RemoveAll(t => t == null);
            if (!Members.Contains(toggle)) Members.Add(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            Register(toggle);
            foreach (var t in Members.ToArray()) if (t != toggle && t != null) t.isOn = false;
        }

        internal bool AnyOtherOn(Toggle toggle) { return Members.Exists(t => t != toggle && t != null && t.isOn); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight }
        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }
}

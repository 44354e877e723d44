// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: controls keep their values, a value
// setter with a new value invokes onValueChanged, Button.onClick invokes its listeners; the host sets the pointer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events run saved listeners by reflection and then added ones, and the controls keep values
    /// and raise events from their setters only, with no drawing, layout or input handling such as
    /// Unity's controls have.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // A listener saved with the scene: a target object, a method name and an optional argument; Instantiate
        // points the target at the copy, as Unity does.
        protected List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();

        public void AddPersistentListener(Object target, string method, object arg = null) => persistent.Add((target, method, arg));

        internal UnityEventBase CopyRemapped(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (remap(p.target), p.method, p.arg)).ToList();
            return copy;
        }

        protected void InvokePersistent(object value)
        {
            foreach (var (target, method, arg) in persistent.ToList())
            {
                if (!target) continue;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .First(x => x.Name == method && x.GetParameters().Length <= 1);
                object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg ?? value };
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in calls.ToList())
            {
                try { c(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void Invoke(T0 value)
        {
            InvokePersistent(value);
            foreach (var c in calls.ToList())
            {
                try { c(value); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerEnter;
    }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        static EventSystem fallback;
        /// <summary>Set by the host: the pointer is over a UI element.</summary>
        public static bool PointerOverUI;
        /// <summary>
        /// When no EventSystem exists, this creates one on a new GameObject, unlike Unity, where
        /// current stays null until an EventSystem is enabled.
        /// </summary>
        public static EventSystem current => FindObjectOfType<EventSystem>() ?? (fallback ? fallback : fallback = new GameObject("EventSystem").AddComponent<EventSystem>());
        public bool IsPointerOverGameObject() => PointerOverUI;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        /// <summary>
        /// Every state is white here, unlike Unity's default block, which tints the highlighted,
        /// pressed, selected and disabled colours.
        /// </summary>
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white,
            selectedColor = Color.white, disabledColor = Color.white,
        };
    }

    public class Selectable : MonoBehaviour
    {
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Image image;
        /// <summary>
        /// Selecting does nothing here, unlike Unity, which makes the control the EventSystem's
        /// selected object.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        [SerializeField] float current;
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        [SerializeField] int current;
        public int value
        {
            get => current;
            set
            {
                int v = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == current) return;
                current = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        public void AddOptions(List<string> list)
        {
            options.AddRange(list.Select(s => new OptionData(s)));
            RefreshShownValue();
        }
        // As Unity's: the caption shows the picked option from the first frame, options added in OnEnable included.
        void Start() => RefreshShownValue();
        public void RefreshShownValue() { if (captionText && current < options.Count) captionText.text = options[current].text; }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        // Unity keeps the shown Text in step with the field's text.
        public Text textComponent;
        public Graphic placeholder;
        [SerializeField] string current = "";
        [NonSerialized] bool focused;
        public bool isFocused => focused;
        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (value == current) return;
                current = value;
                if (textComponent) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>
        /// isFocused turns true at once here, whereas Unity focuses the field only at its next
        /// update.
        /// </summary>
        public override void Select() => focused = true;
        public void ActivateInputField() => focused = true;
    }

    public class ScrollRect : Behaviour
    {
        public Transform content;
        public Vector2 normalizedPosition;
    }

}

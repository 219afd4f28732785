// A stand-in for the Unity engine: UI controls, events, the event system and scene loading.
// Nothing is drawn: controls hold their state and raise the events the scenes wire.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ForEach(l => ((UnityAction)l)());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            listeners.ForEach(l => ((UnityAction<T0>)l)(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        internal virtual void Press()
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        internal override void Press()
        {
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        private bool _isOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        internal override void Press()
        {
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        private float _value;

        public float minValue;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Stands in for the EndDrag entry of an EventTrigger on the slider.</summary>
        public UnityEvent onEndDrag = new UnityEvent();

        public float value
        {
            get => _value;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);

                if (_value != value)
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        private string _text = "";

        public Text textComponent;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        private void Awake()
        {
            current = this;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Host.LoadSceneAsync(sceneName);
        }
    }
}

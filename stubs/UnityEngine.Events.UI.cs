// Stand-in for Unity's events (UnityEngine.Events) and UI components (UnityEngine.UI), only as far as
// the project, the example and the tests call them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> persistentCalls = new List<UnityAction>();
        readonly List<UnityAction> calls = new List<UnityAction>();

        /// <summary>
        /// A listener saved with the scene, as set in the inspector: RemoveAllListeners keeps it.
        /// </summary>
        public void AddPersistentListener(UnityAction call)
        {
            persistentCalls.Add(call);
        }

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            persistentCalls.Concat(calls).ToList().ForEach(call => call());
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            calls.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            calls.ToList().ForEach(call => call(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : MonoBehaviour
    {
        bool value;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            this.value = value;
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Image : MonoBehaviour
    {
        /// <summary>
        /// A plain field here, so values outside 0 to 1 are kept; Unity's fillAmount property
        /// clamps them to that range.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Text : MonoBehaviour
    {
        /// <summary>
        /// Starts as null here and keeps a null that is set; Unity's Text starts with an empty
        /// string and stores null as empty.
        /// </summary>
        public string text;
    }
}

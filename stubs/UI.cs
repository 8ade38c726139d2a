// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and TextMeshPro (TMPro),
// written for this project: only what src/ and its host call. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Toggle : Behaviour
    {
        private bool on;
        public ToggleGroup group;

        // Switching one on switches the others of its group off.
        public bool isOn
        {
            get => on;
            set
            {
                if (value && group != null)
                {
                    foreach (Toggle other in group.ActiveToggles()) other.on = false;
                }
                on = value;
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        public IEnumerable<Toggle> ActiveToggles() => FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isOn);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

// Stand-in for Unity's UI: texts, buttons, input fields, their events and the event system.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub defines UnityEvent in UnityEngine.UI, while Unity defines it in
    /// UnityEngine.Events.
    /// </summary>
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> calls;

        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick = new();
    }

    public class InputField : Component
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new();

        public GameObject currentSelectedGameObject;
    }
}

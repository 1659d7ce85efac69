// Stand-in for Unity's UI (UnityEngine.UI Text, Slider, Button; UnityEngine.Events) and for the
// UnityEngine.Advertisements namespace, which the garage imports and never calls.

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    // A tap reaches a script through onClick, and only while the button is interactable.
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}

// Stand-in for Unity's UI package: the button and slider members the scripts in src/ call.
using System;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; } = new();

        public class ButtonClickedEvent
        {
            event Action clicked;

            public void AddListener(Action call) => clicked += call;

            // What a click does.
            public void Invoke() => clicked?.Invoke();
        }
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

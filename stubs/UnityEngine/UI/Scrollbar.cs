// Stand-in for Unity UI's Scrollbar: value (0..1, raises onValueChanged when it changes) and handle size.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Behaviour
    {
        public float size = 0.2f;
        public UnityEvent<float> onValueChanged = new();
        float current;

        public float value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, 0f, 1f);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

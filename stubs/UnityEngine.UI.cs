// Stand-in for Unity's UI package (UnityEngine.UI), which can't be had here: only the members that
// the game's scripts use.
using System;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        /// <summary>Clamped to [minValue, maxValue], as a Unity slider is.</summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
    }
}

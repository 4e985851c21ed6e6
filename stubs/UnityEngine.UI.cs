// Stand-in for Unity's UI package: the controls as plain state, with no drawing or input of their own.
using System;

namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite disabledSprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        float current;
        public SliderEvent onValueChanged = new SliderEvent();

        // As Unity's does, a changed value fires onValueChanged.
        public float value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class SliderEvent
        {
            Action<float> calls;

            public void AddListener(Action<float> call)
            {
                calls += call;
            }

            public void Invoke(float value)
            {
                if (calls != null)
                {
                    calls(value);
                }
            }
        }
    }
}

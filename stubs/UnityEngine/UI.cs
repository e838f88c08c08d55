// A plain stand-in for the Unity engine's UI: only the members that the game's scripts and the start call.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float maxValue;
        public float value;
    }
}

// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: the widgets hold their values; the host
// prints them and calls the buttons' methods.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>Sprites here have no size to take.</summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour { }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

// Stand-in for Unity's UI (UnityEngine.UI): plain holders for text, images, buttons and sliders.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : Behaviour
    {
        public Image targetImage;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };

        /// <summary>The Image it tints: the one linked, else the one on its own object.</summary>
        public Image image { get { return targetImage != null ? targetImage : GetComponent<Image>(); } set { targetImage = value; } }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value;
    }
}

// Stand-in for Unity's UI (UnityEngine.UI): a text's string and an image's sprite, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

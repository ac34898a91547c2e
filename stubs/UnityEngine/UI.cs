// Stand-in for Unity's UI package (part of the Unity host, not rebuilt here): the members the
// scripts call.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

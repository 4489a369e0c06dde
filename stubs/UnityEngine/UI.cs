// Stand-in for Unity UI: the graphics and the slider that the game's HUD writes to.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return gameObject.transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float valueField;

        // Kept within minValue..maxValue, as Unity's slider does.
        public float value
        {
            get { return valueField; }
            set { valueField = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}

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
        float valueField;

        // Kept within the slider's range, 0..1 (Unity's default), as Unity's slider does.
        public float value
        {
            get { return valueField; }
            set { valueField = Mathf.Clamp01(value); }
        }
    }
}

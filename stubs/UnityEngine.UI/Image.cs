// Stand-in for UnityEngine.UI.Image (Unity UI): a picture on the canvas that keeps its sprite,
// tint colour and fill amount (0..1); nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

// Stand-in for UnityEngine.UI: images keep their state only; not the real Unity UI library.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; public Material material; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}

// Stand-in for the Unity engine's uGUI (UnityEngine.UI): Graphic and Text. Nothing is drawn; they keep their colour and text.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}

// Stand-in for Unity's UI Text: holds the string it would draw (null is stored as "", as in Unity).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}

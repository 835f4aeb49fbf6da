// Stand-in for Unity's TextAsset: the contents of a text file under Resources.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes => m_Bytes;

        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');

        public override string ToString() => text;
    }
}

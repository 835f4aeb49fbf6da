// Stand-in for the OneP "Infinity Scroll View" asset's row base class.
using UnityEngine;

namespace OneP.InfinityScrollView
{
    public class InfinityBaseItem : MonoBehaviour
    {
        /// <summary>Called by the view to show entry _index (-1: redraw the current entry).</summary>
        public virtual void Reload(InfinityScrollView infinity, int _index) { }
    }
}

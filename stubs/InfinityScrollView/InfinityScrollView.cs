// Stand-in for the OneP "Infinity Scroll View" asset: shows list rows (child objects carrying an InfinityBaseItem) and tells each row which index it shows.
using System.Collections.Generic;
using UnityEngine;

namespace OneP.InfinityScrollView
{
    /// <summary>
    /// The rows are the children that carry an InfinityBaseItem, in hierarchy order (the scene or
    /// prefab wires them). Setup(count) shows the first min(count, itemGenerate) of them, hides the
    /// others and reloads row k with index k. There is no scrolling: the rows stay on the first
    /// indexes.
    /// </summary>
    public class InfinityScrollView : MonoBehaviour
    {
        public int itemGenerate = 10;
        public int totalNumberItem;

        readonly List<InfinityBaseItem> shown = new List<InfinityBaseItem>();

        // A view that no script sets up lays itself out from its inspector count, as the asset does.
        void Start()
        {
            if (shown.Count == 0 && totalNumberItem > 0) Setup(totalNumberItem);
        }

        public void Setup(int count)
        {
            totalNumberItem = count;
            shown.Clear();
            InfinityBaseItem[] rows = gameObject.GetComponentsInChildren<InfinityBaseItem>(true);
            int visible = System.Math.Min(count, itemGenerate);
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i].gameObject.SetActive(i < visible);
                if (i < visible) shown.Add(rows[i]);
            }
            InternalReload();
        }

        /// <summary>Reloads every shown row with its index.</summary>
        public void InternalReload()
        {
            for (int i = 0; i < shown.Count; i++) shown[i].Reload(this, i);
        }

        /// <summary>Forgets the laid-out rows; the next Setup lays them out again.</summary>
        public void ResetList()
        {
            shown.Clear();
        }

        /// <summary>Redraws every shown row with index -1, which the rows read as "keep your index".</summary>
        public void PumbaAllReload()
        {
            for (int i = 0; i < shown.Count; i++) shown[i].Reload(this, -1);
        }

        /// <summary>The shown rows' objects, row 0 first.</summary>
        public List<GameObject> PumbaGetItemList()
        {
            List<GameObject> result = new List<GameObject>();
            for (int i = 0; i < shown.Count; i++) result.Add(shown[i].gameObject);
            return result;
        }
    }
}

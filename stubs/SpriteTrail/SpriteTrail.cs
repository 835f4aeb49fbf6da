// Stand-in for the Sprite Trail asset's trail component (CymeDor): only tracks whether the trail is on.
using UnityEngine;

namespace CymeDor
{
    public class SpriteTrail : MonoBehaviour
    {
        public bool TrailEnabled;

        public void EnableTrail() { TrailEnabled = true; }
        public void DisableTrail() { TrailEnabled = false; }
    }
}

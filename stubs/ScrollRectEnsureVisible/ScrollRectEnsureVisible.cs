// Stand-in for the ScrollRectEnsureVisible UI helper: the game only switches its Snap flag.
using UnityEngine;

public class ScrollRectEnsureVisible : MonoBehaviour
{
    public bool Snap;
}

/*
 * Declares an empty, sealed Unity PropertyAttribute named LayerAttribute; it has no fields and its
 * constructor does nothing.
 */
using UnityEngine;

namespace CymeDor
{
    public sealed class LayerAttribute : PropertyAttribute
    {
        public LayerAttribute()
        { }
    }

}

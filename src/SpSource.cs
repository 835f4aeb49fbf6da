/*
 * Serializable settings for one source: trim, padding, an optional custom pivot that defaults to
 * the centre (0.5, 0.5), an optional border, a flag that starts at JustCreated, and a dirty marker
 * that starts true.
 */
using UnityEngine;

[System.Serializable]
public class SpSource  
{
    public string Identifier;
    public bool Trim = false;
    public int PadSize = 0;
    public SpPadStyle PadStyle;
    public bool UseCustomPivot = false;
    public Vector2 CustomPivot = new Vector2(0.5f, 0.5f);

    public bool UseCustomBorder = false;
    public Vector4 CustomBorder;
    public SpFlag Flag = SpFlag.JustCreated;
    
    public bool Dirty = true;
}

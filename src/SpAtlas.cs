/*
 * A Unity ScriptableObject asset that holds atlas data: its size, a square flag, default trim and
 * padding for sources, the packed texture, and the lists of sources and produced sprites. It
 * contains no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpAtlas : ScriptableObject
{
    public bool AutoUpdate;
    public bool ForceSquare;

    public bool Dirty = true;
    public string Identifier;
    public int Width;
    public int Height;

    public bool DefaultTrim = true;
    public int DefaultPadSize = 1;
    public SpPadStyle DefaultPadStyle;

    public Texture2D Texture;

    public List<SpSource> Sources = new List<SpSource>();
    public List<Sprite> Sprites = new List<Sprite>();
}

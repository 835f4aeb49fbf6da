/*
 * Cycles a SpriteRenderer through SpriteFrames, moving one frame forward each time a countdown of
 * Interval seconds runs out.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwitcher : MonoBehaviour
{
    public List<Sprite> SpriteFrames = new List<Sprite>();
    
    public int                     Index;
    public float                   Interval = 0.25f;
    public float                   Timer;
    private SpriteRenderer         spriteRenderer;
    
    protected virtual void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected virtual void Update()
    {
        Timer -= Time.deltaTime;
        // Timer starts at 0, so the first Update advances at once and shows frame Index + 1, not
        // frame Index.
        if (Timer <= 0)
        {
            Timer = Interval;
            ++Index;
            if (SpriteFrames.Count > 0)
            {
                // Index is incremented before the wrap, so with 3 frames Index 2 becomes 3 and
                // then 0; an empty list clears the sprite.
                Index %= SpriteFrames.Count;
                spriteRenderer.sprite = SpriteFrames[Index];
            }
            else
                spriteRenderer.sprite = null;
        }
    }
}

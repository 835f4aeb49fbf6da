// Stand-in for the Audio Toolkit's AudioController (ClockStone): plays nothing, keeps which audio IDs are playing and each category's volume.
using System.Collections.Generic;

public static class AudioController
{
    static readonly HashSet<string> playing = new HashSet<string>();
    static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

    /// <summary>Marks the ID as playing until Stop (there is no clip that ends by itself).</summary>
    public static void Play(string audioID)
    {
        playing.Add(audioID);
    }

    public static bool Stop(string audioID)
    {
        return playing.Remove(audioID);
    }

    public static bool IsPlaying(string audioID)
    {
        return playing.Contains(audioID);
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        categoryVolumes[name] = volume;
    }

    /// <summary>1 for a category never set.</summary>
    public static float GetCategoryVolume(string name)
    {
        float volume;
        return categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
    }
}

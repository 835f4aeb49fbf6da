using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from an empty engine: no objects, a fresh save folder, the clocks at zero.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        EngineLoop.Reset();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
    }
}

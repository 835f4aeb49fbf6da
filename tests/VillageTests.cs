using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VillageTests : GameTest
{
    [Fact]
    public void Probe()
    {
        csDataReadWriteManager.GetInstance().CheckFirstItemSetting();
        LoadScene("SceneVillage");
        EngineLoop.Run(1f);
        foreach (var e in EngineLoop.Exceptions) System.Console.WriteLine("EXC " + e);
        Assert.Empty(EngineLoop.Exceptions);
    }
}

/*
 * Checks that csGameController.MoveScene triggers the fade, lets only the first of two quick
 * requests through, and loads that scene once after the fade, after which the controller object is
 * destroyed. A sceneLoaded handler counts the loads and records the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneFlowTests : GameTest
{
    [Fact]
    public void MoveSceneWaitsForTheFadeThenLoadsOnce()
    {
        GameObject controllerObject = new GameObject("GameController");
        csGameController controller = controllerObject.AddComponent<csGameController>();
        controller.mFadeInOutAnimator = new GameObject("Fade").AddComponent<Animator>();
        int loads = 0;
        string loaded = null;
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) => { loads++; loaded = scene.name; };
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            controller.MoveScene("SceneTestMain");
            controller.MoveScene("SceneMine");
            Assert.Equal("fadeout", controller.mFadeInOutAnimator.lastTrigger);
            // Nothing is loaded at 0.4 seconds; by 0.6 seconds the load has happened.
            EngineLoop.Run(0.4f);
            Assert.Null(loaded);
            EngineLoop.Run(0.2f);
            Assert.Equal("SceneTestMain", loaded);
            Assert.Equal(1, loads);
            Assert.True(controllerObject == null);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            // Unsubscribing in finally keeps the handler from counting loads in later tests.
            SceneManager.sceneLoaded -= onLoaded;
        }
    }
}

using Scrpts;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine is one static scene: each test starts from an empty one.</summary>
public abstract class SceneTest
{
    protected SceneTest() => SceneManager.LoadScene("Test");

    /// <summary>Plays the first frames of a game scene, its grids laid out.</summary>
    protected static (GameGridControler shop, GameGridControler grid) Play(GameGridControler shop, GameGridControler grid)
    {
        Engine.RunFrame();
        Scenes.Layout(shop);
        Scenes.Layout(grid);
        Engine.RunFrames(2);
        return (shop, grid);
    }

    /// <summary>What the shop spawned into its x-th panel.</summary>
    protected static ObjectUIExtension Item(GameGridControler shop, int x) =>
        Scenes.Cell(shop, x, 0).transform.GetChild(0).GetComponent<ObjectUIExtension>();
}

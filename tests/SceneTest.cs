using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine is one static scene: each test starts from an empty one.</summary>
public abstract class SceneTest
{
    protected SceneTest() => SceneManager.LoadScene("Test");
}

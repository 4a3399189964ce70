using System.IO;
using UnityEngine;
using Xunit;

// The engine's scene, GameManager.Instance, SaveData.Instance and singletonShare.share1 are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and a save folder of its own.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Loop.Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    /// <summary>The example's scene of the shooter, with the level and weapon that the menus would
    /// set, after its first frame.</summary>
    protected static ShooterScene Play(int level, int weapon = 0)
    {
        ShooterScene scene = ShooterScene.Build();
        GameManager.Instance.CurrentLevel = level;
        GameManager.Instance.CurrentPlayer = weapon;
        Loop.Frame();
        return scene;
    }
}

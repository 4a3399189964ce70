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
}

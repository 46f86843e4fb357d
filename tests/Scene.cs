using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene with its own save folder.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected Scene()
    {
        Application.persistentDataPath = dataPath;
        Host.Clear();
        UnityEngine.Random.InitState(1);
    }

    protected static void Launch()
    {
        MainScene.Build();
        Host.Frame();
    }

    /// <summary>
    /// Starts the level and herds its sheep through the gate with the dog.
    /// </summary>
    protected static void Herd()
    {
        foreach (string line in new[] { "click startButton", "drag 0 100 4", "wait 1", "drag 0 100 1.5" })
        {
            Program.Run(line);
        }
    }

    public void Dispose()
    {
        Directory.Delete(dataPath, true);
    }
}

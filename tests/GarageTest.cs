using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the garage the way the start program does, with saved data in a folder of the test's own.</summary>
public abstract class GarageTest : IDisposable {
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "garage-test-" + Guid.NewGuid().ToString("N"));
    protected GarageScene scene;

    /// <summary>A returning player past the guide, who took today's login reward and has a name, with these amounts.</summary>
    protected GarageScene Returning(int gold = 0, int diamond = 0, Action setup = null) {
        Application.persistentDataPath = saveDir;
        LocalDB.init();
        LocalDB.updateLoginReward();
        LocalDB.updateDriverName("Tester");
        LocalDB.updateForceGuide(false);
        LocalDB.updateGold(gold);
        LocalDB.updateDiamond(diamond);
        if (setup != null)
            setup();
        LocalDB.save();
        return Start(false);
    }

    protected GarageScene Start(bool firstStart) {
        scene = GarageLoader.Start(saveDir, firstStart);
        Engine.Run(2);
        return scene;
    }

    protected static void Do(string line) {
        Program.Do(line);
        Engine.Run(2);
    }

    protected static void Run() {
        Engine.Run(2);
    }

    protected static string Text(string path) {
        return Program.Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path) {
        return Program.Find(path).activeInHierarchy;
    }

    protected static float Gold() {
        return LocalDB.gold - -928746f;
    }

    protected static float Diamonds() {
        return LocalDB.diamond - -928746f;
    }

    public void Dispose() {
        if (Directory.Exists(saveDir))
            Directory.Delete(saveDir, true);
    }
}

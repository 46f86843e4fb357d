/*
 * Runs the whole game scene through Launch and scripted Program.Run commands, and checks the level
 * flow from outside. It covers the save file, map loading, gate counting, lost-sheep icons, the
 * end panel, level wrap, restart and settings. Each test gets its own save folder from the Scene
 * base class and reads the game through the GameManager and UIController singletons.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelFlowTests : Scene
{
    /// <summary>
    /// Both properties read the singletons again on each access, so they see the objects rebuilt by
    /// every Launch.
    /// </summary>
    static GameManager Game => GameManager.instance;
    static UIController UI => UIController.instance;

    [Fact]
    public void LaunchCreatesTheSaveThenResumesIt()
    {
        Launch();
        // The save folder starts empty, so the first launch is expected to write level 1 and load
        // map1 with 18 sheep.
        Assert.Equal("1", File.ReadAllText(Path.Combine(dataPath, "Level.txt")));
        Assert.Equal("map1(Clone)", Game.currentMap.name);
        Assert.Equal("1", UI.levelText.text);
        Assert.Equal("0", UI.numText.text);
        Assert.Equal(18, Game.sheepList.Count);
        AudioSource bgm = GameObject.Find("Bgm").GetComponent<AudioSource>();
        Assert.True(bgm.loop && bgm.isPlaying && !bgm.paused);

        // Overwriting the save with 3 before launching again checks that the stored level, not a
        // default, picks the map.
        File.WriteAllText(Path.Combine(dataPath, "Level.txt"), "3");
        Launch();
        Assert.Equal("map3(Clone)", Game.currentMap.name);
        Assert.Equal("3", UI.levelText.text);
    }

    [Fact]
    public void HerdingAWholeLevelEndsIt()
    {
        Launch();
        // The start button has not been clicked yet, so this drag must leave the dog at its spawn
        // point (0, 0, -25).
        Program.Run("drag 0 100 1");
        Assert.Equal(new Vector3(0, 0, -25), Dog.instance.transform.position);

        Herd();
        Assert.False(UI.startPanel.activeSelf);
        Assert.Equal("18", UI.numText.text);
        Assert.NotNull(GameObject.Find("AddOne(Clone)"));
        Assert.NotNull(GameObject.Find("Done"));
        Assert.True(Dog.instance.GetComponent<Animator>().GetBool("Happy"));
        Assert.False(UI.endPanel.activeSelf);

        // The end panel is expected only after a delay: hidden right after the last sheep is
        // counted, shown 3 s later.
        Program.Run("wait 3");
        Assert.True(UI.endPanel.activeSelf);
        Assert.False(UI.mainRestartButton.gameObject.activeSelf);
        Assert.Equal("1", UI.endLevelText.text);
        Assert.False(Game.IsStartGame);
        Transform rainbow = GameObject.Find("rainBow(Clone)").transform;
        Assert.Equal(new Vector3(0, 6.2f, 4.8f), rainbow.localPosition);
        // World position equals the camera position plus the camera rotation times the local
        // offset, so the rainbow sits at that offset in the camera's own frame.
        Assert.Equal(Camera.main.transform.position + Camera.main.transform.rotation * new Vector3(0, 6.2f, 4.8f), rainbow.position);
        Assert.Null(GameObject.Find("AddOne(Clone)"));
        foreach (GameObject sheep in Game.sheepList)
        {
            Assert.True(sheep.GetComponent<Sheep3>().isFinish);
            Assert.True(Vector3.Distance(sheep.transform.position, Game.currentFinish.FinishPoint.position) < 7);
        }
    }

    [Fact]
    public void ASheepIsCountedOnceAtTheGate()
    {
        Launch();
        Transform sheep = Game.sheepList[0].transform;
        Vector3 gate = Game.currentFinish.points[1].position;
        sheep.position = gate;
        Program.Run("wait 0.1");
        // Stepping 5 units back and onto the gate again must not count the sheep twice, so
        // CurrentNum stays 1.
        sheep.position = gate + new Vector3(0, 0, -5);
        Program.Run("wait 0.1");
        sheep.position = gate;
        Program.Run("wait 0.1");
        Assert.Equal(1, Game.CurrentNum);
        Assert.Equal(SheepState.Arrivals, sheep.GetComponent<Sheep3>().State);
    }

    [Fact]
    public void AnIdleSheepTurnsBackFromABushAndAChaseSpreadsOnContact()
    {
        Launch();
        Sheep3 wanderer = Game.sheepList[0].GetComponent<Sheep3>();
        wanderer.transform.position = new Vector3(12, 0, -3);
        Sheep3 chased = Game.sheepList[1].GetComponent<Sheep3>();
        chased.transform.position = new Vector3(-12, 0, -20);
        Sheep3 bumped = Game.sheepList[2].GetComponent<Sheep3>();
        // bumped is about 3.9 units from chased but about 6.7 from the dog, which stands 3 units
        // behind chased. Its expected Chased state therefore comes from contact with chased, not
        // from the dog.
        bumped.transform.position = new Vector3(-10.2f, 0, -16.5f);
        Dog.instance.transform.position = new Vector3(-12, 0, -23);
        Program.Run("wait 0.5");
        Assert.Equal(SheepState.Chased, chased.State);
        Assert.Equal(SheepState.Chased, bumped.State);
        Program.Run("wait 1");
        // A forward.z below -0.9 means the wanderer faces within about 26 degrees of -z after
        // turning back.
        Assert.True(wanderer.transform.forward.z < -0.9f);
    }

    [Fact]
    public void SheepLeftOutAtSixteenGetAnIconAtTheScreenEdge()
    {
        Launch();
        List<GameObject> sheep = Game.sheepList;
        // Two sheep are parked at x = ±17, z = -33, off the herding path, so Herd counts 16 and
        // leaves two icons.
        sheep[0].transform.position = new Vector3(-17, 0, -33);
        sheep[1].transform.position = new Vector3(17, 0, -33);
        Herd();
        Assert.Equal(16, Game.CurrentNum);
        Assert.EndsWith("lost icons 2", Program.Status());
        LostSheep lost = sheep[0].GetComponent<Sheep3>().sheepModel.GetComponent<LostSheep>();
        Vector3 icon = lost.LostImage.transform.localPosition;
        // The icon is expected 40 units inside the bottom edge (y = -335) and on the left half,
        // between x = -627 and 0.
        Assert.Equal(-375 + 40, icon.y, 1);
        Assert.InRange(icon.x, -667 + 40, 0);

        Dog.instance.transform.position = sheep[0].transform.position + new Vector3(0, 0, -5);
        Program.Run("wait 0.1");
        // A dog 5 units behind the lost sheep must hide its icon.
        Assert.False(lost.LostImage.activeSelf);

        sheep[0].transform.position = Game.currentFinish.points[1].position;
        Program.Run("wait 0.1");
        Assert.Equal(17, Game.CurrentNum);
        // The == comparison uses Unity's equality, which is true for a destroyed object.
        // Assert.Null would see the C# reference, which is still set.
        Assert.True(lost.LostImage == null);
        Assert.EndsWith("lost icons 1", Program.Status());

        LostSheep other = sheep[1].GetComponent<Sheep3>().sheepModel.GetComponent<LostSheep>();
        Program.Run("click mainRestartButton");
        // Restarting must also destroy the icon of the sheep still left out.
        Assert.True(other.LostImage == null);
    }

    [Fact]
    public void NextAfterTheLastLevelSavesAndBuildsTheFirst()
    {
        // Level 10 is saved so that finishing it and pressing next wraps back to level 1.
        File.WriteAllText(Path.Combine(dataPath, "Level.txt"), "10");
        Launch();
        Assert.Equal(Dog.instance.transform, Game.cmv.Follow);
        List<GameObject> oldSheep = new List<GameObject>(Game.sheepList);
        Herd();
        Program.Run("wait 3");
        TextWriter stdout = System.Console.Out;
        // Console output is redirected only around the click, to check that the click writes a
        // SendLevel 1 line.
        var log = new StringWriter();
        System.Console.SetOut(log);
        Program.Run("click next");
        System.Console.SetOut(stdout);
        Assert.Contains("SendLevel 1", log.ToString());
        Assert.Equal("1", File.ReadAllText(Path.Combine(dataPath, "Level.txt")));
        Assert.Equal("map1(Clone)", Game.currentMap.name);
        Assert.False(UI.endPanel.activeSelf);
        Assert.True(UI.mainRestartButton.gameObject.activeSelf);
        Assert.Null(GameObject.Find("rainBow(Clone)"));
        Assert.True(Game.IsStartGame);
        Assert.Equal(new Vector3(0, 0, -25), Dog.instance.transform.position);
        Assert.Equal(new Vector3(0, 15, -37), Camera.main.transform.position);
        Assert.Equal(18, Game.sheepList.Count);
        // Every sheep of the finished level must be destroyed, again tested with Unity's == null.
        Assert.All(oldSheep, s => Assert.True(s == null));
        Assert.Equal("0", UI.numText.text);
    }

    [Fact]
    public void RestartFromTheGameAndFromTheEndPanel()
    {
        Launch();
        Program.Run("click startButton");
        // This drag comes after the start click, so the dog has moved and restart has a position
        // to reset.
        Program.Run("drag 0 100 2");
        GameObject firstSheep = Game.sheepList[0];
        Program.Run("click mainRestartButton");
        Assert.True(UI.startPanel.activeSelf);
        Assert.False(Game.IsStartGame);
        Assert.Equal(new Vector3(0, 0, -25), Dog.instance.transform.position);
        Assert.True(firstSheep == null);
        Assert.Equal(18, Game.sheepList.Count);

        Herd();
        Program.Run("wait 3");
        // Restarting from the end panel keeps level 1 instead of advancing, and resets the count
        // to 0.
        Program.Run("click endRestartButton");
        Assert.False(UI.endPanel.activeSelf);
        Assert.True(UI.mainRestartButton.gameObject.activeSelf);
        Assert.True(UI.startPanel.activeSelf);
        Assert.Null(GameObject.Find("rainBow(Clone)"));
        Assert.Equal("1", UI.levelText.text);
        Assert.Equal(0, Game.CurrentNum);
    }

    [Fact]
    public void SettingsSlideOutAndBackAndSwitchMusicAndSound()
    {
        Launch();
        Program.Run("click settiingButton");
        Program.Run("wait 0.5");
        // One click plus 0.5 s slides the buttons to y = 200 and 100. A second click must bring
        // the sound button back to y = 300.
        Assert.Equal(new Vector3(600, 200, 0), UI.musicButton.transform.localPosition);
        Assert.Equal(new Vector3(600, 100, 0), UI.soundButton.transform.localPosition);
        Program.Run("click settiingButton");
        Program.Run("wait 0.5");
        Assert.Equal(new Vector3(600, 300, 0), UI.soundButton.transform.localPosition);

        Program.Run("click musicButton");
        Assert.True(GameObject.Find("Bgm").GetComponent<AudioSource>().paused);
        Assert.Equal(ResManager.instance.musicOff, UI.musicButton.GetComponent<UnityEngine.UI.Image>().sprite);
        Program.Run("click musicButton");
        Assert.False(GameObject.Find("Bgm").GetComponent<AudioSource>().paused);

        Program.Run("click soundButton");
        Assert.Equal(ResManager.instance.soundOff, UI.soundButton.GetComponent<UnityEngine.UI.Image>().sprite);
        // A sheep is sent through the gate while sound is off, and the sheepIn source must then
        // have volume 0.
        Game.sheepList[0].transform.position = Game.currentFinish.points[1].position;
        Program.Run("wait 0.1");
        Assert.Equal(0f, GameObject.Find("sheepIn").GetComponent<AudioSource>().volume);
        // The status line must end with the music, sound and lost-icon summary; music is on again
        // after the second click.
        Assert.EndsWith("music on | sound off | lost icons 0", Program.Status());
    }
}

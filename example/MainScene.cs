using System;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds what the main scene and the level prefabs would hold, with blank placeholder art.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        Host.Clear();
        UnityEngine.Random.InitState(1);
        Resources.Register("Prefabs/sheep", Sheep());
        for (int level = 1; level <= 10; level++)
        {
            Resources.Register("Prefabs/map" + level, Map(level));
        }

        GameObject dog = Make("Dog", null, new Vector3(0, 0, -25), typeof(Animator), typeof(Dog));
        dog.GetComponent<Dog>().target2 = Make("target2", null, Vector3.zero);
        GameObject camera = Make("Main Camera", null, new Vector3(0, 15, -37), typeof(Camera), typeof(CameraController));
        camera.tag = "MainCamera";
        camera.transform.forward = new Vector3(0, -15, 12);

        ResManager res = Make("ResManager", null, Vector3.zero, typeof(ResManager)).GetComponent<ResManager>();
        res.AddOne = Host.Template(Make("AddOne", null, Vector3.zero, typeof(SpriteRenderer)));
        res.lostSheep = Host.Template(Ui("lostSheep", null, Vector2.zero, typeof(Image)));
        res.rainBow = Host.Template(Make("rainBow", null, Vector3.zero, typeof(SpriteRenderer)));
        res.Bgm = new AudioClip { name = "Bgm", length = 120 };
        res.sheepIn = new AudioClip { name = "sheepIn", length = 0.5f };
        res.Done = new AudioClip { name = "Done", length = 1.5f };
        res.musicOn = new Sprite { name = "musicOn" };
        res.musicOff = new Sprite { name = "musicOff" };
        res.soundOn = new Sprite { name = "soundOn" };
        res.soundOff = new Sprite { name = "soundOff" };

        GameObject canvas = Ui("Canvas", null, Vector2.zero, typeof(UIController));
        canvas.tag = "MainCanvas";
        (canvas.transform as RectTransform).sizeDelta = new Vector2(1334, 750);
        UIController ui = canvas.GetComponent<UIController>();
        ui.startPanel = Ui("StartPanel", canvas.transform, Vector2.zero);
        ui.startButton = Ui("StartButton", ui.startPanel.transform, Vector2.zero, typeof(Button)).GetComponent<Button>();
        ui.endPanel = Ui("EndPanel", canvas.transform, Vector2.zero);
        ui.endPanel.SetActive(false);
        ui.endLevelText = Ui("EndLevelText", ui.endPanel.transform, new Vector2(0, 100), typeof(Text)).GetComponent<Text>();
        ui.next = Ui("Next", ui.endPanel.transform, new Vector2(150, -100), typeof(Button)).GetComponent<Button>();
        ui.endRestartButton = Ui("EndRestart", ui.endPanel.transform, new Vector2(-150, -100), typeof(Button)).GetComponent<Button>();
        ui.mainRestartButton = Ui("MainRestart", canvas.transform, new Vector2(-600, 300), typeof(Button)).GetComponent<Button>();
        ui.settiingButton = Ui("Setting", canvas.transform, new Vector2(600, 300), typeof(Button)).GetComponent<Button>();
        ui.musicButton = Ui("Music", canvas.transform, new Vector2(600, 300), typeof(Button), typeof(Image)).GetComponent<Button>();
        ui.soundButton = Ui("Sound", canvas.transform, new Vector2(600, 300), typeof(Button), typeof(Image)).GetComponent<Button>();

        Make("GameManager", null, Vector3.zero, typeof(GameManager));
    }

    static GameObject Make(string name, Transform parent, Vector3 position, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Ui(string name, Transform parent, Vector2 position, params Type[] types)
    {
        GameObject go = Make(name, parent, position, new List<Type>(types) { typeof(RectTransform) }.ToArray());
        (go.transform as RectTransform).sizeDelta = new Vector2(80, 80);
        return go;
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string layer, bool isTrigger = false)
    {
        GameObject go = Make(name, parent, position, typeof(BoxCollider));
        go.layer = LayerMask.NameToLayer(layer);
        go.GetComponent<BoxCollider>().size = size;
        go.GetComponent<BoxCollider>().isTrigger = isTrigger;
        return go;
    }

    static GameObject Sheep()
    {
        GameObject sheep = Box("sheep", null, Vector3.zero, new Vector3(1, 1, 1.5f), "Sheep");
        sheep.tag = "Sheep";
        sheep.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        sheep.AddComponent<Animator>();
        sheep.AddComponent<Sheep3>();
        Make("sheep_model", sheep.transform, Vector3.zero);
        return sheep;
    }

    /// <summary>
    /// A field fenced on three sides, sheep at its south, a checkpoint, the Done gate to the north and the
    /// pen behind it.
    /// </summary>
    static GameObject Map(int level)
    {
        GameObject map = Make("map" + level, null, Vector3.zero);
        Ui("LevelText", Ui("LevelCanvas", map.transform, Vector2.zero).transform, Vector2.zero, typeof(Text));
        Ui("NumText", Ui("NumCanvas", map.transform, Vector2.zero).transform, Vector2.zero, typeof(Text));
        Make("CreatPoint", map.transform, new Vector3(0, 0, -10), typeof(Create));
        GameObject finish = Make("Finish", map.transform, Vector3.zero, typeof(Finish));
        Make("Point1", finish.transform, Vector3.zero);
        Box("Gate", finish.transform, new Vector3(0, 0, 20), new Vector3(12, 2, 1), "Finish", true).tag = "Done";
        Make("FinishPoint", finish.transform, new Vector3(0, 0, 26));
        Box("PenLeft", map.transform, new Vector3(-7, 0, 26), new Vector3(1, 2, 13), "OBS");
        Box("PenRight", map.transform, new Vector3(7, 0, 26), new Vector3(1, 2, 13), "OBS");
        Box("PenBack", map.transform, new Vector3(0, 0, 32), new Vector3(15, 2, 1), "OBS");
        Box("FenceWest", map.transform, new Vector3(-20, 0, -8), new Vector3(1, 2, 56), "Bole");
        Box("FenceEast", map.transform, new Vector3(20, 0, -8), new Vector3(1, 2, 56), "Bole");
        Box("FenceSouth", map.transform, new Vector3(0, 0, -36), new Vector3(41, 2, 1), "Bole").transform.forward = Vector3.right;
        Box("FenceNorthWest", map.transform, new Vector3(-13.5f, 0, 20), new Vector3(13, 2, 1), "Bole").transform.forward = Vector3.right;
        Box("FenceNorthEast", map.transform, new Vector3(13.5f, 0, 20), new Vector3(13, 2, 1), "Bole").transform.forward = Vector3.right;
        Box("Bush", map.transform, new Vector3(12, 0, 0), new Vector3(3, 2, 3), "Bush");
        if (level > 1)
        {
            Make("CM vcam", map.transform, new Vector3(0, 15, -12), typeof(CinemachineVirtualCamera));
        }
        return map;
    }
}

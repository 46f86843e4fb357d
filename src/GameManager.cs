/*
 * Runs the level loop: Start reads the saved level number from Level.txt under persistentDataPath
 * (creating it with "1" on first run), instantiates the matching map prefab and calls Init. Init
 * wires the map's virtual camera to the dog, initialises the Finish and Create objects found in
 * the scene, resets the count and saves progress. Setting CurrentNum plays a sound and updates the
 * UI text. When CurrentNum reaches the Create total, it ends the round and shows the dialogue 1.5
 * seconds later. GetNextLevel and GetCurrentLevel destroy the current sheep before another map is
 * set up, and the music and sound switches are kept here as properties.
 */
using Cinemachine;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 管理游戏中的关卡切换，关卡初始化，以及音乐播放
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// 当前关卡小羊集合
    /// </summary>
    public List<GameObject> sheepList = new List<GameObject>();
    /// <summary>
    /// 用来设置Lost图标位置大小
    /// </summary>
    public GameObject canvas;
    /// <summary>
    /// 由于只存在一个GameMangaer，用单例对外提供静态访问接口
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// 当前关卡Level
    /// </summary>
    public int currentLevel;
    /// <summary>
    /// 第一次点击屏幕，确认是否进入下一关
    /// </summary>
    public bool isFirstClick = true;

    /// <summary>
    /// 当前关卡数量机Level
    /// </summary>
    public Create currentCreat;
    /// <summary>
    /// 当前关卡终点信息Level
    /// </summary>
    public Finish currentFinish;
    /// <summary>
    /// 当前关卡Map
    /// </summary>
    public GameObject currentMap;
    /// <summary>
    /// 虚拟摄像机
    /// </summary>
    public CinemachineVirtualCamera cmv;
    /// <summary>
    /// 标志位，剧情是否完成，开始游戏
    /// </summary>
    public bool IsStartGame;

    /// <summary>
    /// 控制是否播放音乐
    /// </summary>
    public bool MusicOn
    {
        get
        {
            return _musicOn;
        }
        set
        {
            // Acts only on a real change, so repeated assignments never pause or unpause twice;
            // musicCor must already hold the playing music, which Start ensures by creating it
            // before MusicOn is first set.
            if (_musicOn != value)
            {
                _musicOn = value;
                if (_musicOn)
                {
                    musicCor.UnPause();
                }
                else
                {
                    musicCor.Pause();
                }
            }
        }
    }
    /// <summary>
    /// 控制是否播放音效
    /// </summary>
    public bool SoundOn
    {
        get
        {
            return _soundOn;
        }
        set
        {
            // soundVol is passed as the volume of every effect played in this class, so turning
            // sound off still plays effects, only at volume 0.
            if (_soundOn != value)
            {
                _soundOn = value;
                if (_soundOn)
                {
                    soundVol = 1f;
                }
                else
                {
                    soundVol = 0f;
                }
            }
        }
    }
    /// <summary>
    /// 音效大小
    /// </summary>
    private float soundVol;
    /// <summary>
    /// 保存音乐协程可用来暂停继续
    /// </summary>
    private DAudioController musicCor;
    /// <summary>
    /// 记录目前是否播放音乐
    /// </summary>
    private bool _musicOn;
    /// <summary>
    /// 记录当前是否播放音效
    /// </summary>
    private bool _soundOn;


    /// <summary>
    /// Awake runs before any Start, so LostSheep and other components can read instance and canvas
    /// in their own Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    private int currentnum;
    public int CurrentNum
    {
        get
        {
            return currentnum;
        }
        set
        {
            currentnum = value;
            if (currentnum != 0)//开始游戏时，不会立刻加1
            {
                DAudioController.Play(ResManager.instance.sheepIn, soundVol);
            }
            if (currentnum == 16) //进入数量达到16时，给还没进去的小羊添加走丢提示物
            {
                FindLost();
            }
            UIController.instance.numText.text = currentnum.ToString();
            // Init assigns currentCreat before setting CurrentNum to 0, which this comparison
            // relies on; reaching the total plays Done, tells the dog the game is over and
            // schedules TimeOver.
            if (currentnum == currentCreat.GetNum())
            {
                DAudioController.Play(ResManager.instance.Done, soundVol);
                Dog.instance.GameOver();
                Invoke(nameof(TimeOver), 1.5f);//由于开心动作，一段时间再进行对话
            }
        }
    }

    /// <summary>
    /// 给Sheep3的模型添加LostSheep组件，用来提示哪只小羊走丢
    /// </summary>
    private void FindLost()
    {
        // Every entry in sheepList must carry a Sheep3 component; each one whose isFinish is still
        // false gets a LostSheep on its model, which then draws an off-screen pointer to it.
        for (int i = 0; i < sheepList.Count; i++)
        {
            Sheep3 node = sheepList[i].GetComponent<Sheep3>();
            if (!node.isFinish)//还没有进去的小羊添加提示物
            {
                node.sheepModel.AddComponent<LostSheep>();
            }
        }
    }
    /// <summary>
    /// 时间到，显示对话，将标志位重置为未开始
    /// </summary>
    private void TimeOver()
    {
        IsStartGame = false;
        UIController.instance.Show();
    }

    private void Start()
    {
        //多点触控关闭
        UnityEngine.Input.multiTouchEnabled = false;
        //开始播放背景音乐，音量1，持续播放
        musicCor = DAudioController.Play(ResManager.instance.Bgm, 1f, null, true);
        // Both backing fields start false, so these assignments run the setters: soundVol becomes
        // 1 and the music is unpaused.
        SoundOn = true;
        MusicOn = true;
        string path = Application.persistentDataPath + "/Level.txt";
        canvas = GameObject.FindGameObjectWithTag("MainCanvas");
        if (!File.Exists(path))//第一次开始游戏创建存储关卡进度文件
        {
            File.WriteAllText(path, "1");
        }
        // int.Parse throws if the file holds anything but a whole number.
        currentLevel = int.Parse(File.ReadAllText(path));
        // For example, level 3 loads the prefab at Resources/Prefabs/map3.
        currentMap = Instantiate(Resources.Load<GameObject>("Prefabs/map" + currentLevel));//加载地图
        Init();

    }
    /// <summary>
    /// 获得下一关卡编号，并清空相关资源
    /// </summary>
    /// <returns>下一关编号</returns>
    public int GetNextLevel()
    {
        foreach (var item in sheepList)//销毁上一关入口Sheep
        {
            item.GetComponent<Sheep3>().StopAllCoroutines();//中断Sheep中的协程，防止报错
            Destroy(item);
        }
        sheepList.Clear();//清空
        // Levels wrap after 10: level 10 becomes 11 here, then 1.
        currentLevel++;
        if (currentLevel > 10)
        {
            currentLevel = 1;
        }
        return currentLevel;
    }
    /// <summary>
    /// 获得当前关卡编号，并清空相关资源
    /// </summary>
    /// <returns>当前关卡编号</returns>
    public int GetCurrentLevel()
    {
        foreach (var item in sheepList)
        {
            item.GetComponent<Sheep3>().StopAllCoroutines();
            Destroy(item);
            Destroy(item);//点错提示时，有的小羊会变成空引用，但是Destory时会卡住，所以先Destory两次
        }
        // Unlike GetNextLevel, the level number is left unchanged.
        sheepList.Clear();
        return currentLevel;
    }
    /// <summary>
    /// 关卡初始化，切换场景
    /// </summary>
    public void Init()
    {
        UIController.instance.SetLevelTextAndNumText(currentMap);//设置显示的关卡编号和生成羊羊入口数量
        try
        {
            // When the map has no child named "CM vcam", Find returns null and reading gameObject
            // throws, which the catch below turns into a warning.
            GameObject cmvTemp = currentMap.transform.Find("CM vcam").gameObject;//找到虚拟摄像机
            if (cmvTemp != null)
            {
                cmv = cmvTemp.GetComponent<CinemachineVirtualCamera>();
                cmv.Follow = Dog.instance.transform;
                cmv.LookAt = Dog.instance.transform;
                // The camera is left disabled after being aimed at the dog.
                cmv.enabled = false;
            }
        }
        catch (Exception)//第一关没有导轨，为了以后添加虚拟摄像机确认此次无虚拟摄像机这一功能
        {
            Debug.LogWarning("此关无导轨");
        }
        // GameObject.Find searches the whole scene by name, so the loaded map must contain active
        // objects named Finish and CreatPoint or these lines throw.
        currentFinish = GameObject.Find("Finish").GetComponent<Finish>();
        currentFinish.Init();//终点初始化
        currentCreat = GameObject.Find("CreatPoint").GetComponent<Create>();
        currentCreat.Init();//入口初始化
        CurrentNum = 0;
        // Saving here means the level reached is restored on the next launch.
        File.WriteAllText(Application.persistentDataPath + "/Level.txt", currentLevel.ToString());//向本地写入进度
        isFirstClick = true;//由于点击屏幕会切换关卡，所以点击屏幕标志位重置
    }
    /// <summary>
    /// 第一次点击屏幕时，重置点击标志位
    /// </summary>
    private void Update()
    {
        // Only the switch from true to false happens here; Init sets it back to true for each map.
        if (Input.GetMouseButtonDown(0))
        {
            if (isFirstClick)
            {
                isFirstClick = false;
            }
        }
    }
}

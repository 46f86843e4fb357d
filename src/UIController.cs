/*
 * Drives the game's UI as a scene-wide singleton. It wires the start, settings, music, sound,
 * restart and next buttons. It rebuilds the level map through GameManager, resets the camera and
 * the Dog, and toggles start, end and in-game panels. Show opens the end panel and adds a rainbow
 * object on the camera. The restart and next handlers remove that rainbow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIController : MonoBehaviour
{
    public static UIController instance;

    public Button next;

    GameObject currentMap;




    public Button startButton;  //开始按钮
    public Button settiingButton;  //设置按钮
    public Button musicButton;  //音乐按钮
    public Button soundButton;  //声音按钮
    public Text levelText;  //关卡
    public Text numText;   //步数

    public GameObject startPanel; //开始界面

    public GameObject endPanel;   //结束界面

    public Button mainRestartButton; //游戏体中请求重来

    public Button endRestartButton;  //赢了再来
    public Text endLevelText;    //最后界面关卡

    GameObject rainbow;
    /// <summary>
    /// Sets the static instance early so other scripts can reach it from their own Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The settings menu starts closed, so the first click opens it.
        isOpen = false;
        next.onClick.AddListener(NextButtonOnClick);
        startButton.onClick.AddListener(StartButtonOnClick);
        mainRestartButton.onClick.AddListener(MainRestartButtonOnClick);
        endRestartButton.onClick.AddListener(EndRestartButtonOnClick);
        settiingButton.onClick.AddListener(SettingButtonOnClick);
        musicButton.onClick.AddListener(MusicButtonOnClick);
        soundButton.onClick.AddListener(SoundButtonOnClick);

    }

    public void Init()
    {
        // Shows the current level and resets the count text to zero.
        levelText.text = GameManager.instance.currentLevel.ToString();
        numText.text = "0";
    }

    void Update()
    {
        
    }

    bool isOpen;

    //设置按钮点击事件
    public void SettingButtonOnClick() 
    {
        isOpen = !isOpen;
        RectTransform musicRT = musicButton.transform as RectTransform;
        Vector3 musicPos = musicRT.localPosition;

        RectTransform soundRT = soundButton.transform as RectTransform;
        var soundPos = soundRT.localPosition;
        // Opening moves buttons down from their current spot: with 80-unit-tall buttons, music
        // drops 100 and sound 200. Closing puts both onto the settings button's position.
        if (isOpen)
        {
            musicRT.DOLocalMove(musicPos + Vector3.down * (musicRT.sizeDelta.y + 20), 0.3f);
            soundRT.DOLocalMove(soundPos + Vector3.down * (soundRT.sizeDelta.y*2 + 20 * 2), 0.3f);
        }
        else 
        {
            musicRT.DOLocalMove(settiingButton.transform.localPosition, 0.3f);

            soundRT.DOLocalMove(settiingButton.transform.localPosition, 0.3f);
        }

    }

    //音乐按钮点击事件
    public void MusicButtonOnClick() 
    {
        // Flips the GameManager flag, then shows the sprite for the new state; sound works the
        // same way.
        GameManager.instance.MusicOn = !GameManager.instance.MusicOn;
        if (GameManager.instance.MusicOn)
        {
            musicButton.GetComponent<Image>().sprite = ResManager.instance.musicOn;
        }
        else 
        {
            musicButton.GetComponent<Image>().sprite = ResManager.instance.musicOff;
        }
        
    } 
    //声音按钮点击事件
    public void SoundButtonOnClick() 
    {
        GameManager.instance.SoundOn = !GameManager.instance.SoundOn;
        if (GameManager.instance.SoundOn)
        {
            soundButton.GetComponent<Image>().sprite = ResManager.instance.soundOn;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = ResManager.instance.soundOff;
        }
    }



    public void MainRestartButtonOnClick()
    {
        // Rebuilds the same level and returns to the start panel, leaving the game unstarted until
        // Start is pressed.
        CurrentMap();


        CameraController.instance.Init();
        GameManager.instance.IsStartGame = false;
        startPanel.SetActive(true);

        if (rainbow != null)
        {
            Destroy(rainbow);
        }


    }

    public void EndRestartButtonOnClick()
    {
        // Also undoes Show: hides the end panel and brings back the in-game restart button.
        endPanel.SetActive(false);
        mainRestartButton.gameObject.SetActive(true);

        CurrentMap();


        CameraController.instance.Init();
        GameManager.instance.IsStartGame = false;
        startPanel.SetActive(true);

        if (rainbow != null)
        {
            Destroy(rainbow);
        }
    }

    //重新生成当前map
    public void CurrentMap()
    {
        currentMap = GameManager.instance.currentMap;
        // DestroyImmediate removes the old map at once rather than at frame end, before the
        // replacement is created.
        DestroyImmediate(currentMap.gameObject);
        int level = GameManager.instance.GetCurrentLevel();

        // The prefab path joins the level number, e.g. level 3 loads "Prefabs/map3".
        GameManager.instance.currentMap = Instantiate(Resources.Load<GameObject>("Prefabs/map" + level));
        GameManager.instance.Init();
        Dog.instance.Init();

        Time.timeScale = 1;
}

    //设置关卡
    public void SetLevelTextAndNumText(GameObject go)
    {
        // Rebinds the two texts to named children of the given object, then refreshes them through
        // Init.
        levelText = go.transform.Find("LevelCanvas").Find("LevelText").GetComponent<Text>();
    numText = go.transform.Find("NumCanvas").Find("NumText").GetComponent<Text>();
        Init();
    }


    //下一关点击事件
    public void NextButtonOnClick()
    {
        // 隐藏end界面
        endPanel.SetActive(false);

        mainRestartButton.gameObject.SetActive(true);

       

       
        NextMap();

        CameraController.instance.Init();
        // Unlike the restart handlers, this starts play directly without showing the start panel.
        GameManager.instance.IsStartGame = true;

        
     

    
        if (rainbow != null) 
        {
            Destroy(rainbow);
        }
    }

    public void StartButtonOnClick() 
    {
        startPanel.SetActive(false);
        GameManager.instance.IsStartGame = true;
    }

    //生成end界面
   public void Show() 
    {
        //设置最后界面level
        endLevelText.text = GameManager.instance.currentLevel.ToString();

     endPanel.gameObject.SetActive(true);
        mainRestartButton.gameObject.SetActive(false);

        //生成彩虹图片
        rainbow = Instantiate(ResManager.instance.rainBow);
        // Parented to the main camera, keeping world position, then placed at a fixed offset in
        // camera-local space.
        rainbow.transform.SetParent(Camera.main.transform, true);
        rainbow.transform.localPosition = new Vector3(0, 6.2f, 4.8f);
    }


    public void NextMap()
    {
        currentMap = GameManager.instance.currentMap;
        DestroyImmediate(currentMap.gameObject);
        // Advances through GetNextLevel; after Init, the level is reported as a string via
        // DSDKManager.SendLevel.
        int level = GameManager.instance.GetNextLevel();

        GameManager.instance.currentMap = Instantiate(Resources.Load<GameObject>("Prefabs/map" + level));
        GameManager.instance.Init();
        Dog.instance.Init();
      

        DSDKManager.SendLevel(GameManager.instance.currentLevel.ToString());
    }
}

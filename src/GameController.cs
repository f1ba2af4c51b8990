/*
 * Runs a level's session flow: Start types the objective text letter by letter, reveals the
 * joystick once typing ends, starts a Timer whose length depends on the scene index, and a second
 * later activates the car stored in PlayerPrefs. UI buttons call the pause, resume, restart,
 * next-level, main-menu and light-toggle methods. GameOverMessage ends the session with a success,
 * game-over or crash dialog; success also adds score, unlocks the next level in PlayerPrefs and
 * plays a three-star animation that freezes time. The static IsGameOver and IsGamePaused flags
 * expose this state to other scripts and are reset in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour, IPointerDownHandler {
	
	public delegate void DisableGuiEvent ();
	

	public DisableGuiEvent disableguiEvent;
                      
    public EventTrigger.TriggerEvent onPointerDown;
    public void OnPointerDown(PointerEventData eventData)
    {
    }
    
    
    
    string message;
    public Text Message;
    int count;
    public AudioClip type_sound;

    public GameObject objective;
   

    public GameObject PauseButton;
    public GameObject PauseDialoge;
    public GameObject GameControls;
    public GameObject TimeGameOver;
    public GameObject ScoreGameOver;
    public GameObject GameOverDialoge;
    public GameObject GameOverImage;
    public GameObject Nextbutton;
    public static bool IsGameOver=false;
   
    public static bool IsGamePaused = false;
    public Sprite GameOver;
    public Sprite crashed;
    Button pausebutton;
    Timer t;
    public static int[] TimerPerlevel;
    public static int[] TotalMilageperlevel;


    AudioSource audiosource;
    AudioClip win;
    AudioClip buttonclick;
    
    public Text text;

    public Button RaceButton;
    public GameObject[] Cars;
    Light[] lights;
    bool toggle;
    GameObject environmentlight;
    public Button Lights;
    AudioClip crashsound;
    public GameObject vehicle;
    public GameObject cash;
    public static bool showSteering;


    void Awake()
    {
    }

    void Start()
    {
        counter = 0;
       
        // The joystick stays hidden until hideObjective runs, three seconds after the objective
        // text has finished typing.
        joystick = GameObject.Find("MobileSingleStickControlRig");
        joystick.SetActive(false);
        showSteering = true;
        cash = GameObject.Find("ScoreText");
       
        objectiveTyping();
       
        environmentlight = GameObject.Find("Lights");
        audiosource=gameObject.AddComponent<AudioSource>();
        audiosource.rolloffMode = AudioRolloffMode.Linear;  
      
        win = Resources.Load("Sounds/win", typeof(AudioClip)) as AudioClip;
            buttonclick = Resources.Load("Sounds/ButtonClick", typeof(AudioClip)) as AudioClip;
            crashsound = Resources.Load("Sounds/crash", typeof(AudioClip)) as AudioClip;
            crashed = Resources.Load("Dialogs/crashed", typeof(Sprite)) as Sprite;
            starSound = Resources.Load<AudioClip>("Sounds/starSound");
       
        // Reset here because static fields keep their values when RestartGame or NextButton
        // reloads a scene.
        IsGameOver = false;
        IsGamePaused = false;
        pausebutton = PauseButton.GetComponent<Button>();

        t=new GameObject("Timer").AddComponent<Timer>();
        // Entry i serves scene index i+3, so scenes 3 through 12 are covered; for example scene 3
        // gets 160 seconds and scene 4 gets 100.
        TimerPerlevel = new int[]{160,100,160,100,160,100,160,100,160,100};
        TotalMilageperlevel = new int[] { 4, 7, 10, 13, 15 };
        createTimer(TimerPerlevel[(Application.loadedLevel)-3]); // timer in seconds
        Invoke("getVehicle", 1.0f);

    }
    public void CrashSoundPlay() {
        GetComponent<AudioSource>().PlayOneShot(crashsound);
    
    }
   
    /// <summary>
    /// Enables only cars whose name equals the stored Carname and disables the rest; lights is
    /// assigned only on a match, and with duplicate names the last match wins.
    /// </summary>
    private void ActiveSelectedCar()
    {
        foreach (GameObject go in Cars)
        {
            if (go.name == PlayerPrefs.GetString("Carname"))
            {
                go.SetActive(true);
                lights = go.GetComponentsInChildren<Light>();

            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// toggle false means the car lights are off: the first call turns the car's lights on and the
    /// scene's Lights object off, and the next call reverses both.
    /// </summary>
    public void OnandOffLights()
    {
        if (toggle == false)
        {
            foreach (Light l in lights)
            {
                l.enabled = true;
            }
            environmentlight.SetActive(false);
            toggle = true;
        }
        else
        {
            foreach (Light l in lights)
            {
                l.enabled = false;
            }
            environmentlight.SetActive(true);
            toggle = false;
        }
       
    }
    
    public void PauseGame()
    {
        // Pausing is ignored once the game is over, so the pause dialog cannot open over the
        // game-over dialog.
        if (!IsGameOver)
        {
            joystick.SetActive(false);
            GetComponent<AudioSource>().PlayOneShot(buttonclick);
            pausebutton.interactable = false;
            PauseDialoge.SetActive(true);
            GameControls.SetActive(false);
            IsGamePaused = true;
            // A time scale of zero also stops WaitForSeconds and Invoke delays until ResumeGame
            // sets it back to 1.
            Time.timeScale = 0.0f;
        }
    }

    public void ResumeGame()
    {
        joystick.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(buttonclick);
        pausebutton.interactable = true;
        Time.timeScale = 1.0f;
        Disappear();
    }

    void Disappear()
    {
        PauseDialoge.SetActive(false);
        GameControls.SetActive(true);
        IsGamePaused = false;
    }
    public void RestartGame()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            adstest.Instance.ShowLeadboltIntertestial();
        }
        GetComponent<AudioSource>().PlayOneShot(buttonclick);
        // Time.timeScale is global and survives a scene load, so it is set back to 1 first;
        // otherwise a level loaded from the paused or finished state would start frozen.
        Time.timeScale = 1.0f;
		Application.LoadLevel(Application.loadedLevel);
		
        
      }
    public void NextButton()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            adstest.Instance.ShowChatboost();
        }
        GetComponent<AudioSource>().PlayOneShot(buttonclick);
        Time.timeScale = 1.0f;
		Application.LoadLevel(Application.loadedLevel+1);
		
    }
    public void MainMenuButton()
    {
      
       GetComponent<AudioSource>().PlayOneShot(buttonclick);
        Time.timeScale = 1.0f;
		Application.LoadLevel(0);
    }

    Timer createTimer(int time)
    {
        t.SetTimeDuration(time);
        t.Start();
        return t;
    }

   
    //on receiving msg and disabling the gui and enable dialoges accordingly*********::
   
    public void GameOverMessage(int messageID)
    {
       
        joystick.SetActive(false);
        if (Application.platform == RuntimePlatform.Android)
        {
            AdmobAd.Instance().LoadInterstitialAd(false);
            
        }
       
        // ID 1 is success, 2 shows the GameOver sprite and 3 the crashed sprite; any other ID only
        // hides the joystick and, on Android, requests the ad.
        if (messageID==1)
        {
            IsGameOver = true;
            t.pause();
            // Createdialoge runs before the Find, and GameObject.Find only returns active objects,
            // so youFailed must be active by this point.
            Createdialoge(null);

            GameObject.Find("youFailed").SetActive(false);
            // Stars then appear half a second apart through activeStar0, activeStar1 and
            // activeStar2.
            Invoke("activeStar0", 0.5f);
            GameControls.SetActive(false);
          
        }
        if (messageID == 2)
        {
            IsGameOver = true;
            t.pause();
            Createdialoge(GameOver);
            GameObject.Find("welldone").SetActive(false);
            GameControls.SetActive(false);
        }
        if (messageID == 3) // Crashed
        {
            IsGameOver = true;
            t.pause();
            Createdialoge(crashed);
            GameObject.Find("welldone").SetActive(false);
            GameControls.SetActive(false);
        }
    }

    // works on **GameOver method to Create Gui at appropriate situation and Level;...::
    void Createdialoge(Sprite obj) {
        // A null sprite marks success, which adds score and unlocks a level; a sprite marks
        // failure, which shows the stored score unchanged and hides Next.
        if (obj==null)
        {
            GameOverDialoge.SetActive(true);
            TimeGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Seconds")+" Sec";
            ScoreGameOver.GetComponent<Text>().text = ScoreCalculator()+"";
            // In scene 3 with levels unset (default 1), 1 <= 2 holds and levels becomes 2; a
            // stored value already above the scene index minus 1 is never lowered.
            if(PlayerPrefs.GetInt("levels",1) <= ((Application.loadedLevel)-1))
            {
               
                PlayerPrefs.SetInt("levels",((Application.loadedLevel) - 2) + 1);
            }
            // Next is hidden from scene index 12 on, the last scene TimerPerlevel covers.
            if (Application.loadedLevel < 12)
            {
                Nextbutton.SetActive(true);
            }
            else
            {
                Nextbutton.SetActive(false);
            }
        }

        else
        { 
        GameOverDialoge.SetActive(true);
        TimeGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Seconds")+" Sec";
        ScoreGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Score")+"";
        GameOverImage.GetComponent<Image>().sprite = obj;
        Nextbutton.SetActive(false);
        }
    }
    int ScoreCalculator()
    {
        
           // Both branches yield the stored score plus 1000, for example 0 gives 1000 and 2500
           // gives 3500; the total is saved, so successes accumulate.
           int scoretotal=PlayerPrefs.GetInt("Score") == 0 ? 1000 : PlayerPrefs.GetInt("Score") + 1000;
           PlayerPrefs.SetInt("Score", scoretotal);
             return scoretotal;
    }
    IEnumerator Start_display()
    {
        // count is never reset, so the message is typed only once; each character waits 0.1
        // seconds of scaled time.
        while (count < message.Length)
        {
            yield return new WaitForSeconds(0.1f);
            Message.text += message[count];
            count++; 
            GetComponent<AudioSource>().PlayOneShot(type_sound);
        }
        Invoke("hideObjective", 3.0f);
		yield return null;
	}

    void hideObjective() {
        objective.SetActive(false);
        showSteering = true;
        joystick.SetActive(true);
        Message.gameObject.SetActive(false);
    }

    void objectiveTyping()
    {
        message = Message.text;
        // The label's text is moved into message and cleared so Start_display can rebuild it
        // character by character.
        Message.text = null;
        StartCoroutine(Start_display());
    }

    GameObject joystick;

    void getVehicle() {
        ActiveSelectedCar();
    }
	
  
   public static int counter;
   public Image[] stars;
   public AudioClip starSound;
   bool activated0 = false;
   
   void activeStar0()
   {
	   // Each activated flag keeps its star from showing and playing its sound twice if the method
	   // is invoked again.
	   if(!activated0)
	   {
		   stars[0].gameObject.SetActive(true);
                   GetComponent<AudioSource>().PlayOneShot(starSound);
		  activated0 = true;
		  Invoke("activeStar1", 0.5f);
	   }
   }
   
   bool activated1 = false;
   void activeStar1()
   {
	   if(!activated1)
	   {
		   stars[1].gameObject.SetActive(true);
                   GetComponent<AudioSource>().PlayOneShot(starSound);
		   activated1 = true;
		   Invoke("activeStar2", 0.5f);
	   } 
   }
   bool activated2 = false;
   void activeStar2()
   {
	   if(!activated2)
	   {
		   stars[2].gameObject.SetActive(true);
                   GetComponent<AudioSource>().PlayOneShot(starSound);
		   activated2 = true;
                   GetComponent<AudioSource>().PlayOneShot(win);
                   // Freezing time ends the star sequence and the session; Restart, Next and Main
                   // Menu set the time scale back to 1.
                   Time.timeScale = 0.0f;
	   }
   }
}

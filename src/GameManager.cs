/*
 * Runs one gameplay level: it loads the level number and time limit, switches on the level and the
 * player once the cutscene ends, counts the timer down, and loads result scenes. Awake reads
 * PlayerPrefs and sets the sound icon. CutSceneManager then calls StartTheGame, which turns on the
 * map, player, camera, HUD and stopwatch. Other scripts report progress through public counters
 * and methods such as BombDiffused, NoOfFollowers and LevelFailed. Pause, instruction and resume
 * toggle Time.timeScale, which also freezes the timer and the delayed scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Holds one level root per level and is indexed by CurrentLevel - 1; each root needs a child
    /// named "SpawnPoint", and ActiveCheckPoint also uses a child named "Point".
    /// </summary>
    public Transform[] Level;
    Transform SpawnPoint;
    public int  CurrentLevel;
    public GameObject PlayerCamera;

    //Level variable
    public bool GameStarted;
    /// <summary>
    /// BombDiffused completes the level when NumberofBombDiffused equals NumberOfBombes, so
    /// NumberOfBombes must hold that level's total number of bombs.
    /// </summary>
    public int NumberOfBombes,NumberofBombDiffused,NoOfFollowers;
    public GameObject Destination;
    public float LevelTime = 90f;
    public int EnemiestoKill;
    [SerializeField]
    private bool StartStopWatch;
    [SerializeField]
    Text TimerText;
    public GameObject[] ScreenObjects;
    [SerializeField]
    GameObject Map,InstructionPanel,InsButton;
    [SerializeField]
    Text InsText;
    [SerializeField]
    Sprite[] SoundIcon;
    [SerializeField]
    Button MuteButton;
    [SerializeField]
    GameObject PauseContainer;
    [SerializeField] GameObject[] enemies;


   

    private void Awake()
    {
        // CurrentLevel is 1-based; a stored 0, which is also what PlayerPrefs returns when the key
        // is missing, makes the Level lookup below index -1.
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        SpawnPoint = Level[CurrentLevel-1].Find("SpawnPoint");
        // The key is built from the level number, for example "Level3Time"; if the key is missing,
        // GetFloat returns 0 and the countdown ends on the first timed frame.
        LevelTime = PlayerPrefs.GetFloat("Level" + CurrentLevel.ToString() + "Time");
        
        // SoundIcon[0] is the sound-on icon and SoundIcon[1] the muted one; in the muted case the
        // Canvas AudioSource is also silenced.
        if (GameObject.Find("SoundManager").GetComponent<SoundManager>().Sound == true)
        {
            MuteButton.GetComponent<Image>().sprite = SoundIcon[0];
        }
        else
        {
            MuteButton.GetComponent<Image>().sprite = SoundIcon[1];
            GameObject.Find("Canvas").GetComponent<AudioSource>().mute = true;
            
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InstructionPanelTextDetail();
        // "F0" rounds to a whole number, so 89.6 is shown as "90 sec.".
        TimerText.text = LevelTime.ToString("F0") + " sec.";
        GameObject.Find("MusicManager").GetComponent<MusicManager>().pauseMusic();
        FindObjectOfType<AdsInappManager>().hideBannerAd();
    }

    public void SoundControl()
    {
        // The toggle happens first, so the branch below reads the new state and brings the icon
        // and the Canvas mute flag in line with it.
        GameObject.Find("SoundManager").GetComponent<SoundManager>().SoundControl();
        if (GameObject.Find("SoundManager").GetComponent<SoundManager>().Sound == true)
        {
            MuteButton.GetComponent<Image>().sprite = SoundIcon[0];
            GameObject.Find("Canvas").GetComponent<AudioSource>().mute = false;
        }
        else
        {
            MuteButton.GetComponent<Image>().sprite = SoundIcon[1];
            GameObject.Find("Canvas").GetComponent<AudioSource>().mute = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        TimeManager();
    }

    //Time Manager
    void TimeManager()
    {
        // StartStopWatch becomes true only in StartTheGame, so the clock does not run during the
        // cutscene.
        if(StartStopWatch==true)
        {
            // deltaTime is scaled, so with timeScale 0 it stops.
            LevelTime -= Time.deltaTime;
            TimerText.text = LevelTime.ToString("F0") + " sec.";
            if(LevelTime<=0)
            {
                StartCoroutine(LevelFailed());
                // The time is clamped to 0 so the display does not go negative.
                LevelTime = 0;
            }
        }
        // Escape is checked every frame, including during the cutscene and while already paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButtonPressed();
        }
    }

    //Start the game
    public void StartTheGame()
    {
        Map.SetActive(true);
        // CutSceneManager's coroutines are stopped both here and at the end of this method, so no
        // further step of the intro runs once gameplay begins.
        GetComponent<CutSceneManager>().StopAllCoroutines();
        GetComponent<PlayerController>().CurrentPlayer.SetActive(true);
        Level[CurrentLevel - 1].gameObject.SetActive(true);
        // The player is made active before it is moved onto the level's spawn point and the camera
        // is aimed at it.
        GetComponent<PlayerController>().CurrentPlayer.transform.position = SpawnPoint.transform.position;
        GetComponent<PlayerController>().CurrentPlayer.transform.rotation = SpawnPoint.transform.rotation;
        PlayerCamera.SetActive(true);
        PlayerCamera.GetComponent<CameraFollow>().target = GetComponent<PlayerController>().CurrentPlayer.transform;
        GetComponent<CutSceneManager>().cutScene[CurrentLevel - 1].SetActive(false);
        StartCoroutine(EnemyGenerator());
        StartStopWatch = true;
        // All HUD objects are enabled first, then the first two are hidden in levels 1 to 3, so
        // ScreenObjects needs at least two entries.
        for (int i=0;i<ScreenObjects.Length;i++)
        {
            ScreenObjects[i].SetActive(true);
        }
        if (CurrentLevel == 1 || CurrentLevel == 2 || CurrentLevel == 3)
        {
            ScreenObjects[0].SetActive(false);
            ScreenObjects[1].SetActive(false);
        }
        GetComponent<CutSceneManager>().FaderPanel.SetActive(false);
        // The typewriter text is destroyed after 1 s, and the instruction panel is shown without
        // pausing time.
        Destroy(GetComponent<CutSceneManager>().Typewriter[CurrentLevel - 1], 1f);
        GetComponent<CutSceneManager>().StopAllCoroutines();
        InstructionPanel.SetActive(true);
    }

    //Pause Button Pressed
    public void PauseButtonPressed()
    {
       
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
        PauseContainer.SetActive(true);
        // A timeScale of 0 freezes the stopwatch and every WaitForSeconds, including the enemy
        // spawner and any pending result-scene load.
        Time.timeScale = 0f;
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
        
    }

    //Resume Button is Pressed
    public void ResumeButtonPressed()
    {
        // timeScale is set back to 1 before the scene loads, because Unity keeps timeScale across
        // scene loads.
        Time.timeScale = 1f;
        PauseContainer.SetActive(false);
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        GameObject.Find("MusicManager").GetComponent<MusicManager>().pauseMusic();
    }

    //Replay Button Pressed
    public void ReplayButtonPressed()
    {

        Time.timeScale = 1f;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        SceneManager.LoadScene(3);
    }

    //Main Manu Button Pressed
    public void MenuButtonPressed()
    {
        
        Time.timeScale = 1f;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
        SceneManager.LoadScene(0);
    }

    //Level Complete
    public IEnumerator LevelComplete()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(5);
    }

    //Level Failed
    public IEnumerator LevelFailed()
    {
        // WaitForSeconds uses scaled time, so pausing during these 3 s delays the load.
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(6);
    }

    //Active ChackPoint
    public void ActiveCheckPoint()
    {
        // Nothing happens when "Point" has one child or none; otherwise its second child is
        // enabled.
        if(Level[CurrentLevel-1].Find("Point").childCount>1)
        Level[CurrentLevel - 1].Find("Point").GetChild(1).gameObject.SetActive(true);
    }

    //Bomd Diffused
    public void BombDiffused()
    {
        // Only a car whose Activated flag is set is counted, and clearing the flag stops a second
        // call on the same car from counting twice.
        if (GetComponent<PlayerController>().CurrentBombedCar.GetComponent<BlastCar>().Activated)
        {
            NumberofBombDiffused++;
            GetComponent<PlayerController>().CurrentBombedCar.GetComponent<BlastCar>().Activated = false;
            Destroy(GetComponent<PlayerController>().CurrentBombedCar.GetComponent<bl_MiniMapItem>().cacheItem);
            if (NumberOfBombes == NumberofBombDiffused)
            {
                StartCoroutine(LevelComplete());
            }
            GetComponent<PlayerController>().CurrentBombedCar.transform.Find("Bomb").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Runs only in level 6; every 8 s it spawns enemies[0] or enemies[1] (Random.Range with ints
    /// excludes the upper bound) at Level[5]'s "SpawnPointEnemy" and then restarts itself, so it
    /// loops until the scene unloads or GameManager's coroutines are stopped.
    /// </summary>
    public IEnumerator EnemyGenerator()
    {
        if(CurrentLevel==6)
        {
            yield return new WaitForSeconds(8f);
            Instantiate(enemies[Random.Range(0, 2)], Level[5].Find("SpawnPointEnemy").position, Quaternion.identity);
            StartCoroutine(EnemyGenerator());
        }
    }

    //Instruction button is pressed
    public void ShowInstructionButtonPressed()
    {
        // The panel is first shown by StartTheGame with time running, so the first press hides it
        // and sets timeScale to 1.
        if(InstructionPanel.activeInHierarchy )
        {
            InstructionPanel.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            InstructionPanel.SetActive(true);
            Time.timeScale = 0f;

        }
    }

    void InstructionPanelTextDetail()
    {
        // Levels outside 1 to 6 leave InsText unchanged.
        switch(CurrentLevel)
        {
            case 1: 
                InsText.text = "Follow blue dots showing in map. Try to escape from security cameras.";
                break;
            case 2:
                InsText.text = "Follow orange dots showing in map. Dispose bombs to save the city.";
                break;
            case 3:
                InsText.text = "Follow blue dots showing in map. Get all the weapons and back to your base.";
                break;
            case 4:
                InsText.text = "Kill gangsters and snatched vehicle that contain destructive bombs.";
                break;
            case 5:
                InsText.text = "Terrorists have imprisoned civillians. Get and drop them to a safe place";
                break;
            case 6:
                InsText.text = "You need to kill atleast 15 terrorists.";
                break;
        }
    }

}

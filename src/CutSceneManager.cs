/*
 * Plays a per-level intro sequence and then hands control to GameManager.StartTheGame. Start reads
 * the level number from the GameManager on the same object, turns on that level's typewriter
 * object and starts CutSceneController. The coroutine enables cutScene[level-1], waits a fixed
 * time for each level, and covers scene changes with FadeManagement, which runs as its own
 * coroutine. StartTheGame calls StopAllCoroutines on this component, so any fade still running at
 * that point is cut off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class CutSceneManager : MonoBehaviour
{
    /// <summary>
    /// Must carry an Animation with a clip named "FadePanel"; FadeManagement enables it for one
    /// second per fade.
    /// </summary>
    public GameObject FaderPanel;
    [SerializeField]
    GameObject[] Level1Set1, Level1Set2, Level1Set2Players;
    /// <summary>
    /// Level 5 only: index 0 is the camera shown first, and index 1 takes over after the first
    /// fade.
    /// </summary>
    [SerializeField]
    GameObject[] Level5Cameras;
    /// <summary>
    /// Both arrays are indexed by CurrentLevel - 1, so each needs one entry per level; for example,
    /// level 3 uses element 2.
    /// </summary>
    public GameObject[] cutScene,Typewriter;
    private int CurrentLevel;

    private void Start()
    {
        // Unity runs every Awake before any Start, so GameManager.Awake has already loaded
        // CurrentLevel from PlayerPrefs.
        CurrentLevel = GetComponent<GameManager>().CurrentLevel;
        StartCoroutine(CutSceneController());
        Typewriter[CurrentLevel-1].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CutSceneController()
    {
        // A level outside 1 to 6 matches no case, so the coroutine ends at once and StartTheGame
        // is never reached through this path.
        switch(CurrentLevel)
        {
            case 1: cutScene[GetComponent<GameManager>().CurrentLevel-1].SetActive(true);
                Level1Set2Players[GetComponent<PlayerController>().SelectedPlayer].SetActive(true);
                for(int i =0;i<Level1Set1.Length;i++)
                {
                    Level1Set1[i].SetActive(true);
                }
                yield return new WaitForSeconds(8f);
                // The fade runs alongside this coroutine, and the 0.5 s wait that follows makes
                // the set swap happen while the panel covers the screen.
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < Level1Set1.Length; i++)
                {
                    Level1Set1[i].SetActive(false);
                }
                for (int i = 0; i < Level1Set2.Length; i++)
                {
                    Level1Set2[i].SetActive(true);
                }
                yield return new WaitForSeconds(19f);
                StartCoroutine(FadeManagement());
                // Unlike the other cases, there is no 0.5 s wait before this call, and
                // StartTheGame hides FaderPanel and stops this component's coroutines, which ends
                // the fade just started.
                GetComponent<GameManager>().StartTheGame();
                break;
            case 2:
                cutScene[GetComponent<GameManager>().CurrentLevel - 1].SetActive(true);
                yield return new WaitForSeconds(9f);
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                GetComponent<GameManager>().StartTheGame();
                break;
            case 3:
                cutScene[GetComponent<GameManager>().CurrentLevel - 1].SetActive(true);
                yield return new WaitForSeconds(6f);
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                GetComponent<GameManager>().StartTheGame();
                break;
            case 4:
                cutScene[GetComponent<GameManager>().CurrentLevel - 1].SetActive(true);
                yield return new WaitForSeconds(6f);
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                GetComponent<GameManager>().StartTheGame();
                break;
            case 5:
                cutScene[GetComponent<GameManager>().CurrentLevel - 1].SetActive(true);
                yield return new WaitForSeconds(7f);
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                // The camera switch is timed half a second into the one-second fade, so it happens
                // while the panel covers the screen.
                Level5Cameras[0].SetActive(false);
                Level5Cameras[1].SetActive(true);
                yield return new WaitForSeconds(5f);
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                GetComponent<GameManager>().StartTheGame();
                break;
            case 6:
                cutScene[GetComponent<GameManager>().CurrentLevel - 1].SetActive(true);
                yield return new WaitForSeconds(7f);
                StartCoroutine(FadeManagement());
                // Two fades 5 s apart, with nothing switched in between; the whole level-6
                // sequence lasts 12.5 s before StartTheGame.
                yield return new WaitForSeconds(5f);
                StartCoroutine(FadeManagement());
                yield return new WaitForSeconds(0.5f);
                GetComponent<GameManager>().StartTheGame();
                break;
        }
    }

    /// <summary>
    /// Enables the panel, plays its animation and disables it again after 1 s of scaled time, so a
    /// fade stalls while Time.timeScale is 0.
    /// </summary>
    public IEnumerator FadeManagement()
    {
        FaderPanel.SetActive(true);
        FaderPanel.GetComponent<Animation>().Play("FadePanel");
        yield return new WaitForSeconds(1f);
        FaderPanel.SetActive(false);
    }

    /// <summary>
    /// Stops CutSceneController and any running fade, so StartTheGame is not called from the
    /// sequence and the panel stays in its current state.
    /// </summary>
    public void EndCutScene()
    {
        StopAllCoroutines();
    }
}

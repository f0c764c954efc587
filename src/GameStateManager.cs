using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStateManager : MonoBehaviour
{
    #region Variables
    //Singleton Reference
    private static GameStateManager instance;

    private Player player;
    public GameObject head;
    public GameObject playerCockpit;

    [Header("Pause")]
    public GameObject pauseCanvas;
    public bool gameIsPaused;

    [Header("Gameover")]
    public GameObject gameoverCanvas;
    public bool gameOver;
    public GameObject playerUI;
    public GameObject playerCanvas;
    public GameObject screenFaderCanvas;
    public GameObject screenFader;
    public GameObject particles;

    private Animator anim;

    [Header("Soundclips")]
    private AudioSource audiosource;
    public AudioClip clipJumping;
    public AudioClip clipGameOver;
    public AudioClip clipGamePaused;

    private WaitForSeconds shortWait = new WaitForSeconds(.5f);
    private WaitForSeconds gameOverWait = new WaitForSeconds(3f);
    #endregion

    #region Properties
    public static GameStateManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region Methods
    public void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        instance = this;
        gameoverCanvas.SetActive(false);
        pauseCanvas.SetActive(false);
        Time.timeScale = 1f;
        anim = screenFader.GetComponent<Animator>();
        audiosource = Player.Instance.GetComponent<AudioSource>();
        player = Player.Instance;
    }

    public void Start()
    {
        StartCoroutine(StartGame());
    }

    public void Update()
    {
        TiltScanner();
    }

    public void TiltScanner()
    {
        if (Cardboard.SDK.Tilted || Input.GetKeyDown(KeyCode.Escape) || Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Pause"))
        {
            PauseGame();
        }

    }

    IEnumerator StartGame()
    {
        screenFaderCanvas.SetActive(true);
        anim.Play("screen_fadeIn");
        audiosource.PlayOneShot(clipJumping);
        yield return shortWait;
        screenFaderCanvas.SetActive(false);
    }

    public void PauseGame()
    {
        if (!gameIsPaused)
        {
            Time.timeScale = 0f;
            playerCockpit.SetActive(false);
            playerCanvas.SetActive(false);
            pauseCanvas.SetActive(true);
            MusicManager.Instance.OutOfCombatMusic();
        }
        else
        {
            UnPauseGame();
        }
        gameIsPaused = !gameIsPaused;
    }

    public void UnPauseGame()
    {
        Time.timeScale = 1f;
        pauseCanvas.SetActive(false);
        playerCockpit.SetActive(true);
        playerCanvas.SetActive(true);
    }

    public void GameOver()
    {
        MusicManager.Instance.OutOfCombatMusic();
        playerCockpit.SetActive(false);
        playerUI.SetActive(false);
        particles.SetActive(false);
        gameOver = true;
        head.GetComponent<PlayerMovement>().enabled = false;
        head.GetComponent<SphereCollider>().enabled = false;
        head.GetComponent<Rigidbody>().velocity = Vector3.zero;
        head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
        player.GetComponent<SphereCollider>().enabled = false;
        player.GetComponent<PlayerFire>().enabled = false;
        //Turn on gameover after a short wait
        StartCoroutine(GameoverTrigger());
    }

    IEnumerator GameoverTrigger()
    {
        yield return gameOverWait;
        gameoverCanvas.SetActive(true);
    }
    #endregion
}

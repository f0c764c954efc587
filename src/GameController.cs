using UnityEngine;

public class GameController : MonoBehaviour
{
    #region Variables
    private static GameController instance;
    public PlayerHealth playerHealth;
    public GameObject playerUI;
    public GameObject screenFader;

    [Header("Player Settings")]
    public int vrOn;
    public bool triggerToShoot;
    public int triggerOn;

    [Header("Score Values")]
    public UnityEngine.UI.Text scoreText;
    public int killCount;
    public int score;
    public int waveCount;
    #endregion

    private Animator anim;

    //Settings
    string vrOnKey = "VR Mode";
    string triggerOnKey = "Use the trigger to shoot";
    #region Properties
    public static GameController Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion
    #region MonoBehaviours
    public void Awake()
    {
        instance = this;
        anim = scoreText.GetComponent<Animator>();
        vrOn = PlayerPrefs.GetInt(vrOnKey);
        triggerOn = PlayerPrefs.GetInt(triggerOnKey);
    }

    public void Start()
    {
        GetPrefs();
        score = 0;
        killCount = 0;
        waveCount = 0;
        UpdateScore();
    }
    #endregion

    #region Methods
    void GetPrefs()
    {
        //0 = False, 1 = True
        Cardboard.SDK.VRModeEnabled = vrOn == 0 ? false : true; 
        triggerToShoot = triggerOn == 0 ? false : true;
    }

    public void AddScore(int newScoreValue)
    {
        score += newScoreValue;
        UpdateScore();
    }

    void UpdateScore()
    {
        scoreText.text = score.ToString("0");
        anim.SetTrigger("ScoreUpdated");
    }
    #endregion
}

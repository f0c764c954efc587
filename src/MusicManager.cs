using UnityEngine;

public class MusicManager : MonoBehaviour
{
    #region Variables
    //Singleton Reference
    private static MusicManager instance;

    [Header("Music")]
    public AudioClip combatMusic;
    public AudioClip calmMusic;
    private AudioSource audiosource;
    #endregion

    #region Properties
    public static MusicManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region Methods
    void Awake()
    {
        instance = this;
        audiosource = GetComponent<AudioSource>();
    }

    public void InCombatMusic()
    {
        PlayMusic(combatMusic);
    }

    public void OutOfCombatMusic()
    {
        PlayMusic(calmMusic);
    }

    void PlayMusic(AudioClip clip)
    {
        //Keep playing if this clip is on already
        if (audiosource.clip == clip) { return; }
        audiosource.clip = clip;
        audiosource.Play();
    }
    #endregion
}

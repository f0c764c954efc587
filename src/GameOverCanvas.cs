using UnityEngine;
using UnityEngine.UI;

public class GameOverCanvas : MonoBehaviour
{
    #region Variables
    public Text scoreText;
    public Text waveText;
    public Text destroyedText;
    public Text timeText;

    #endregion

    #region Methods
    void OnEnable()
    {
        //When the game over canvas is enabled, grab the values from the GameController and apply them to the game over text
        scoreText.text = GameController.Instance.score.ToString("0");
        waveText.text = GameController.Instance.waveCount.ToString("0");
        destroyedText.text = GameController.Instance.killCount.ToString("0");

        int minutes = Mathf.FloorToInt(Time.timeSinceLevelLoad / 60F);
        int seconds = Mathf.FloorToInt(Time.timeSinceLevelLoad - minutes * 60);
        string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
        timeText.text = niceTime;
    }
    #endregion
}

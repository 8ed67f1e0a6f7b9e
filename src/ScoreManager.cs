/*
 * A singleton that counts the seconds played, adding each frame's delta only while the game status
 * is Playing. It shows the whole-second score in the TextMeshPro label on scoreUIObject.
 */
using TMPro;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance = null;

    public GameObject scoreUIObject;

    public int coinsCollected;

    private TextMeshProUGUI scoreText;

    private float timePlayed;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        scoreText = scoreUIObject.GetComponent<TextMeshProUGUI>();
    }

    //the score is the time played, counted only while the game is being played
    private void Update()
    {
        if (GameStatusManager.instance.CurrentStatus == GameStatus.Playing)
        {
            timePlayed += Time.deltaTime;
            scoreText.text = getScore().ToString();
        }
    }

    public int getScore()
    {
        // The cast truncates toward zero, so 9.97 seconds scores 9.
        return (int)timePlayed;
    }
}

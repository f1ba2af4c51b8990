using UnityEngine;

public class Timer : MonoBehaviour
{
    private float duration;
    private float played;

    public void SetTimeDuration(int seconds) {
        duration = seconds;
    }

    // Starts counting from 0; GameController calls it as soon as it sets the duration.
    public void Start () {
        played = 0;
        PlayerPrefs.SetInt("Seconds", 0);
    }

    // Counts scaled time, so a paused game (timeScale 0) stops the count.
    void Update () {
        played += Time.deltaTime;
        PlayerPrefs.SetInt("Seconds", (int)played);
        if (played >= duration)
        {
            pause();
            GameObject.Find("Main Camera").SendMessage("GameOverMessage", 2);
        }
    }

    // Stops the count for good: a disabled behaviour gets no more Update calls.
    public void pause() {
        enabled = false;
    }
}

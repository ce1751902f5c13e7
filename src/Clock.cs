using UnityEngine;
using UnityEngine.UI;

public class Clock : MonoBehaviour
{
    public Text clockText;
    public int seconds;
    public int timeLimit = 60;
    private float elapsedTime;

    LocationSpawner ls;

    void Start()
    {
        elapsedTime = 0f;
        ls = FindObjectOfType<LocationSpawner>();
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        
        // Rounding up makes the display read the limit first and show 1 during the last second; with
        // timeLimit 60 and 0.3s elapsed, 59.7 rounds up to 60.
        int secondsRemaining = Mathf.CeilToInt(timeLimit - elapsedTime);
        if (seconds != secondsRemaining)
        {
            SetSeconds(secondsRemaining);
        }

        if (seconds <= 0)
        {
            // Once set, the spawner sends home instead of another location on its next spawn.
            ls.ended = true;
            clockText.enabled = false;
        }
    }

    void SetSeconds(int val)
    {
        seconds = val;
        clockText.text = seconds.ToString();
    }

    public int GetTimeOnClock()
    {
        // Not rounded up, so this reads one lower than the displayed count, except on a whole second.
        return (int) (timeLimit - elapsedTime);
    }
}

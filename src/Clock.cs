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
        
        // The +1 makes the display read the limit first and show 1 during the last second; with
        // timeLimit 60 and 0.3s elapsed, (int)59.7 is 59, so 60 shows.
        int secondsRemaining = (int) (timeLimit - elapsedTime) + 1;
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
        // No +1 here, so this reads one lower than the displayed count.
        return (int) (timeLimit - elapsedTime);
    }
}

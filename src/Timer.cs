using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown clock shown as mm:ss. It calls GameLose once when time runs out and then stops.
/// </summary>
public class Timer : MonoBehaviour {

    public Text timerText;
    
    float minutes;
    float seconds;

    string minuteText;
    string secondsText;

    float totalTime;

    public float timeLeft = 300;
    public bool stop = true;
    bool callOnce = true;

    /// <summary>
    /// from is in seconds, so 125 shows 02:05.
    /// </summary>
    public void StartTimer( float from )
    {
        stop = false;
        timeLeft = from;
        totalTime = from;
    }

    void Update()
    {
        //if the stop parameter is true, the script stops immediatly
        if (stop)
        {
            return;
        }
        //decrement the timeLeft by the time since the last frame
        timeLeft -= Time.deltaTime;

        //calculate the amount of minutes by dividing timeLeft by the amount of seconds in 1 min and flooring it
        minutes = Mathf.Floor(timeLeft / 60);

        //calculate the remaining seconds by taking the mudulo of 60 secs.
        seconds = Mathf.Floor(timeLeft % 60); 

        // Keeps the display from showing 60 in the seconds field.
        if(seconds > 59)
        {
            seconds = 59;
        }

        //if the timeLeft is less than zero, stop the timer
        if (minutes < 0)
        {
            stop = true;
            minutes = 0;
            seconds = 0;

            GameManager.instance.GameLose();
        }
        //if the minutes is less than 10 and greater than 9, prefix a 0, else leave as is
        if (minutes < 10)
        {
            minuteText = "0" + minutes;
        }
        else
        {
            minuteText = minutes.ToString();
        }
        //if the seconds is less than 10 amd greater than 9, prefix a 0, else leave as is
        if (seconds < 10)
        {
            secondsText = "0" + seconds;
        }
        else
        {
            secondsText = seconds.ToString();
        }
        //update the timer text
        timerText.text = minuteText + ":" + secondsText;
    }
}

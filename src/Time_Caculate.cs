/*
 * Counts elapsed time as hours, minutes and seconds while hasarrived is false, showing the values
 * in the Text fields and keeping Score as the total in seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class Time_Caculate : MonoBehaviour
{
    public Text Hour;
    public Text Minute;
    public Text Second;
    public Text BestHour;
    public Text BestMinute;
    public Text BestSecond;
    public int hour = 0;
    public int minute = 0;
    public int second = 0;
    private float timer = 0;
    private string timeStr = string.Empty;
    public bool hasarrived = false;
    public int Score = 0;

    // Update is called once per frame
    void Update()
    {

        if (!hasarrived)
        {
         
            // Texts are set before this frame's increment, so the display trails the counters by
            // one frame.
            Hour.text = hour.ToString();
            Minute.text = minute.ToString();
            Second.text = second.ToString();

            timer += Time.deltaTime;
            if (timer >= 1)
            {

                second++;
                timer -= 1f;
            }
            if (second >= 60)
            {

                minute++;
                second = 0;
            }
            if (minute >= 60)
            {
                hour++;
                minute = 0;
            }

            // Hours wrap from 99 back to 0, so Score falls back too.
            if (hour >= 99)
            {
                hour = 0;
            }
            // 1 h 2 min 3 s gives 3600 + 120 + 3 = 3723.
            Score = hour * 60 * 60 + minute * 60 + second;//统计一个计分总数
        }
    }
}

/*
 * Counts down to a target date. For two or more days it shows a day count; otherwise it shows an
 * hours:minutes:seconds timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Language;

public class TimerStarterPack : MonoBehaviour {

    [SerializeField] private Text m_dayText;
    [SerializeField] private Text m_timerText;

    private DateTime m_timer;
    private int m_lastSecond;

    private void Update()
    {
        UpdateTimerText();
    }

    public void Setting(DateTime dateToFinished)
    {
        m_timer = dateToFinished;
        var dateCompare = Configuration.GetIntervalDate(dateToFinished);

        // Days > 1 needs at least two whole days, so exactly one day left shows the timer.
        if (dateCompare.Days > 1)
        {
            m_dayText.text = string.Format(LanguageSettings.GetString("text_days_starterpack"), dateCompare.Days);
            m_timerText.gameObject.SetActive(false);
        }
        else
        {
            UpdateTimerText();
            m_dayText.gameObject.SetActive(false);
        }
    }

    public void UpdateTimerText()
    {
        var timer = m_timer - DateTime.Now;
        // Redraws only when the second changes, and stops once the target has passed.
        if (timer.Ticks >= 0 && m_lastSecond != timer.Seconds)
        {
            m_lastSecond = timer.Seconds;
            // TotalHours is cast to int so hours can pass 24: 1 day, 2 h, 5 m, 9 s shows
            // "26:05:09".
            m_timerText.text = string.Format("{0}:{1}:{2}", ((int)timer.TotalHours).ToString("00"), timer.Minutes.ToString("00"), timer.Seconds.ToString("00"));
        }
    }
}

/*
 * Turns a clock's hands to a time derived from lives lost. This runs on Start and again on each
 * CHANGE_TIME_ON_CLOCK event. Full lives show 0:00, and losing every life shows clockLastValue
 * hours, which is 5:00.
 */
using System;
using UnityEngine;
using static EventNames;

public class ClockChangeTime : MonoBehaviour
{
    private bool isApplicationQuit = false;
    /// <summary>
    /// Degrees per unit on the dial: 360/12 = 30 per hour and 360/60 = 6 per minute.
    /// </summary>
    private int hourRotation = 30;
    private int minRotation = 6;
    private int clockLastValue = 5;
    private TimeSpan defaultTime = new TimeSpan(0, 0, 0);

    public Transform hoursArrow;
    public Transform minutesArrow;

    public void Start()
    {
        ShiftTime();
    }

    private void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    private void OnEnable()
    {
        EventManager.Instance.StartListening(Game.CHANGE_TIME_ON_CLOCK, ShiftTime);
    }

    private void OnDisable()
    {
        if (!isApplicationQuit)
            EventManager.Instance.StopListening(Game.CHANGE_TIME_ON_CLOCK, ShiftTime);
    }

    private void ShiftTime()
    {
        int maxLives = DifficultySettings.GetPlayerLives();
        int currentLives = ProgressManager.Instance.PlayerInfo.Lives;

        // Spreads clockLastValue hours evenly over the lives. Example: with 5 max lives and 2
        // left, 5/5 × 3 × 60 = 180 minutes, which gives 3:00.
        int minutesForDecreaseLive = (int)(((float)clockLastValue / maxLives) * (maxLives - currentLives) * 60);
        TimeSpan time = defaultTime.Add(new TimeSpan(0, minutesForDecreaseLive, 0));
        ChangeTime(time.Hours, time.Minutes);
    }

    private void ChangeTime(int h, int m)
    {
        // The hour hand also moves part of an hour for the minutes, using integer maths. Example:
        // 3:20 gives 30 × 3 + 30 × 20/60 = 100 degrees, and the minute hand gets 120 degrees.
        int minutes = m != 0 ? (hourRotation * m / 60) : 0;
        hoursArrow.localEulerAngles = new Vector3(hourRotation * h + minutes, 0, 0);
        minutesArrow.localEulerAngles = new Vector3(minRotation * m, 0, 0);
    }
}

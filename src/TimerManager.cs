/*
 * Counts a round down in whole seconds and pushes an mm:ss string to the HUD. StartTimer resets to
 * StartDuration and starts ticking, StopTimer halts ticking, and ResumeTimer carries on from the
 * current time. At zero, TimerEnded tells the GameManager. Setting CurrentTime writes to the HUD
 * instance that Start fetches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public static TimerManager instance;

    private GameManager game;
    private HUDManager hud;

    public int StartDuration = 180;
    bool ticking = false;
    int currentTime;
    Coroutine tickingRoutine;

    public string TimeStringFormat 
    { 
        get
        {
            // For example, 125 seconds gives 2 and 5, formatted as "02:05"; 100 minutes or more
            // show three digits.
            int mins = Mathf.FloorToInt(CurrentTime / 60f);
            string mPre = mins <= 9 ? "0" : "";
            string minutes = mPre + mins.ToString();

            int secs = CurrentTime % 60;
            string sPre = secs <= 9 ? "0" : "";
            string seconds = sPre + secs.ToString();
            string timeString = minutes + ":" + seconds;
            // Reading this property also writes the string to the HUD.
            hud.TimerString = timeString;
            return timeString;
        }
    }
    
    public int CurrentTime
    {
        get
        {
            return currentTime;
        }
        set
        {
            currentTime = value;
            hud.TimerString = TimeStringFormat;
        }
    }
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }
    IEnumerator Ticking()
    {
        ticking = true;
        while (ticking) {
            yield return new WaitForSeconds(1);
            // The decrement comes after the wait. Starting from 180, the display first shows 179
            // after one second, and TimerEnded runs after 180 seconds.
            CurrentTime--;
            if (CurrentTime <= 0)
            {
                TimerEnded();
                yield break;
            }
        }
    }

    public void StartTimer()
    {
        CurrentTime = StartDuration;
        tickingRoutine = StartCoroutine(Ticking());
    }

    public void StopTimer()
    {
        if (ticking)
        {
            if (tickingRoutine != null) StopCoroutine(tickingRoutine);
            ticking = false;
        }
        
    }

    public void ResumeTimer()
    {
        tickingRoutine = StartCoroutine(Ticking());
    }

    public void TimerEnded()
    {
        ticking = false;
        GameManager.instance.TimerEnd();
    }
    // Start is called before the first frame update
    void Start()
    {
        hud = HUDManager.instance;
        game = GameManager.instance;
        CurrentTime = StartDuration;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

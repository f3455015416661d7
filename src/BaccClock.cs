/*
 * Runs an on-screen countdown. startInfo sets the times and starts a coroutine that each frame
 * redraws the remaining whole seconds and a radial fill. At zero it hides the object and
 * broadcasts BACC_CLOCK_DONE. The static isCountingDown flag is shared by every instance; starting
 * sets it, while stopping, reset and Awake clear it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;



using Boomlagoon.JSON;
public class BaccClock : MonoBehaviour
{
    public static bool isCountingDown = false;
    public int totalCountDownTime = 15;
    private int currentCountDownTime;

    public Text label;
    public Image bg;
    float currentNum = -1;

    void Awake()
    {
        isCountingDown = false;
    }

    void Start()
    {
    }

    public void startInfo(int totalTime, int currentTime)
    {
        totalCountDownTime = totalTime;
        // Negative times are clamped to zero. With zero the coroutine's loop never runs, so the
        // done broadcast happens inside this call, since a Unity coroutine runs up to its first
        // yield at once.
        currentCountDownTime = Mathf.Max(0, currentTime);

        this.label.text = "" + currentCountDownTime;
        startCountDown();
    }
    float endTime;

    private void startCountDown()
    {
        isCountingDown = true;
        // realtimeSinceStartup is not scaled by Time.timeScale, so the displayed number keeps
        // counting even when game time is slowed or paused.
        endTime = Time.realtimeSinceStartup + currentCountDownTime;

     
        StartCoroutine("DoCountdown");
    }

    public void stopCountDown()
    {
        isCountingDown = false;
        endTime = 0;
        StopCoroutine("DoCountdown");
    }

    public void reset()
    {
        stopCountDown();
        currentCountDownTime = totalCountDownTime;

        

    }

    float addTime;
    IEnumerator DoCountdown()
    {
        // addTime starts at the time already used, so the fill resumes where it was: total 15 and
        // current 10 give 5, a fill of 5/15, about 0.33.
        addTime = totalCountDownTime-currentCountDownTime;


        currentNum = -1;
        while (currentCountDownTime > 0)
        {
            addTime += Time.deltaTime;
            float surplusTime = endTime - Time.realtimeSinceStartup;


            bg.fillAmount = addTime / totalCountDownTime;
            // Rounding shows 3 while roughly 2.5 to 3.5 seconds remain, and the loop ends once
            // under about half a second is left.
            currentCountDownTime =  Mathf.RoundToInt(surplusTime);
            this.label.text = "" + currentCountDownTime;
            if (currentCountDownTime == 0)
            {
                break;
            }
            else {
                if(currentCountDownTime == 3)
                {
                    PlayCountDownMusic();
                } else if(currentCountDownTime == 2)
                {
                    PlayCountDownMusic();
                }
                else if (currentCountDownTime == 1 && currentNum != currentCountDownTime)
                {
                    currentNum = currentCountDownTime;
                }
            }
            
            yield return null;
        }

        countDownDone();

    }

    public void countDownDone()
    {

        reset();
        this.gameObject.SetActive(false);
        Hashtable info = new Hashtable();
        info["test"] = 1;
        info["ttt"] = "tt";
        API.Broadcast(BaccEvents.BACC_CLOCK_DONE, info);
       
    }
    public void PlayCountDownMusic()
    {
        if (currentNum != currentCountDownTime)
        {
            currentNum = currentCountDownTime;
        }
    }
}

/*
 * Counts the turn timer down from 15, once per tick, and shows each value through
 * GameUIController; at zero it calls timeOutCallback only when the local side has control.
 * instance is set in Awake.
 */
using UnityEngine;

public delegate void timeOutDelegate();

public class CommunicationCountdown : GameBase
{
    const int OUTTIME = 15;

    public timeOutDelegate timeOutCallback;

    public timeOutDelegate opponentTimeOutCallback;

    int timer = OUTTIME;

    public static CommunicationCountdown instance;

    void Awake()
    {
        instance = this;
    }

    public void enableCountdown()
    {
        Debug.Log("open clock");
		timer = OUTTIME;
        // Cancels any running clock first so repeated enables don't stack ticks; the tick interval
        // is 0.99 s instead of 1 s when the local side has control.
        CancelInvoke("clock");

        float dly = 1.0f;
        if (GameController.instance.isPetControl)
            dly = 0.99f;

        InvokeRepeating("clock", dly, dly);
        GameUIController.instance.UpdateCountdown(timer);
    }

    public void disableCoutdown()
    {
        Debug.Log("close clock");
        timer = OUTTIME;
        CancelInvoke("clock");
        GameUIController.instance.UpdateCountdown(timer);
    }

    void clock()
    {
    	timer--;
    	if(timer < 0) timer = 0;
		GameUIController.instance.UpdateCountdown(timer);
        if (timer == 0)
        {
            CancelInvoke("clock");
            if (GameController.instance.isPetControl)
                timeOutCallback();
        }
    }

    public int countdownTimer
    {
        get
        {
            return timer;
        }
    }
}

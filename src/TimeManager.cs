/*
 * Estimates server time from a single login timestamp plus the local seconds elapsed since then.
 * It raises FreshWhenDayChange once each time the local hour reaches the configured refresh hour.
 * SetLoginTime must run first; each call starts another FreshDay loop.
 */
using UnityEngine;
using System;
using System.Collections;

public class TimeManager : MonoBehaviour
{
    public long m_serverStartTime = 0;
    private long m_serverBaseTime;

    public delegate void FreshEvent();
    public event FreshEvent FreshWhenDayChange; 

    public void SetLoginTime(long serverBaseTime)
    {
        m_serverStartTime = NowSecond();
        m_serverBaseTime = serverBaseTime;
        StartCoroutine(FreshDay());
    }

    public long ServerLongTimeNow()
    {
        // For example, a login with base 1,000,000 followed by 120 local seconds gives 1,000,120.
        return NowSecond() - m_serverStartTime + m_serverBaseTime;
    }

    public long SinceGameStart()
    {
        return NowSecond() - m_serverStartTime;
    }

    public DateTime ServerTimeToLocalTime(long timestamp)
    {
        // Reads the timestamp as Unix seconds and converts it to local time.
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        time = time.AddSeconds(timestamp);
        return TimeZone.CurrentTimeZone.ToLocalTime(time);
    }

    /// <summary>
    /// Seconds from time to the estimated server now. A future time gives 0 rather than a negative
    /// value.
    /// </summary>
    public int PassTime(long time)
    {
        long tick = NowSecond() - m_serverStartTime + m_serverBaseTime;
        if(tick - time < 0)
        {
            return 0;
        }
        return (int)(tick - time);
    }

    private long NowSecond()
    {
        // Ticks count 100 ns, so dividing by 10,000,000 gives whole seconds of the local clock.
        // Changing the device clock shifts every estimate.
        return System.DateTime.Now.Ticks / 10000000;
    }

    IEnumerator FreshDay()
    {
        // Starts true when the loop begins inside the refresh hour, so logging in during that hour
        // does not fire the event.
        bool changed = false;
        int freshTime = Globals.MDataTableManager.GetFuncParaInt(88);
        if (DateTime.Now.Hour == freshTime)
        {
            changed = true;
        }
        while (true)
        {
            // Checked once a minute. The event fires on the first check inside the refresh hour,
            // and changed resets once the hour has passed. For example, with hour 5, it fires once
            // between 5:00 and 5:59 each day.
            if (DateTime.Now.Hour == freshTime)
            {
                if (false == changed)
                {
                    if(null != FreshWhenDayChange)
                    {
                        FreshWhenDayChange();
                    }
                    changed = true;
                }
            }
            else
            {
                if(changed)
                {
                    changed = false;
                }
            }

            yield return new WaitForSeconds(1.0f*60);
        }
    }
}

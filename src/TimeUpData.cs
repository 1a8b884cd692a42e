using System;

/// <summary>
/// A value that grows back by one point every few seconds of server time, up to a cap (energy).
/// Saved as "&lt;key&gt;_value" (full at first) and "&lt;key&gt;_time", the server time from which
/// the next point grows (0 = not yet known). Without server time nothing grows back.
/// </summary>
public class TimeUpData
{
    private string _key;
    private Func<int> _getTimeStamp;
    private Func<bool> _canGetTime;
    private int _secondsPerPoint;
    private int _maxValue;

    public TimeUpData(string key, Func<int> getTimeStamp, Func<bool> canGetTime)
    {
        _key = key;
        _getTimeStamp = getTimeStamp;
        _canGetTime = canGetTime;
    }

    public void init(int secondsPerPoint, int maxValue)
    {
        _secondsPerPoint = secondsPerPoint;
        _maxValue = maxValue;
    }

    public int getValue()
    {
        refresh();
        return value;
    }

    /// <summary>
    /// May go above the cap; nothing grows back until the value is below it again.
    /// </summary>
    public void addValue(int add)
    {
        refresh();
        value += add;
    }

    public void delValue(int del)
    {
        refresh();
        // From the cap, growing back starts now.
        if (value >= _maxValue)
        {
            time = currentTime();
        }
        value -= del;
    }

    public void addValueToFull()
    {
        refresh();
        if (value < _maxValue)
        {
            value = _maxValue;
        }
    }

    private int value
    {
        get
        {
            return TactilePlayerData.GetInt(_key + "_value", _maxValue);
        }
        set
        {
            TactilePlayerData.SetInt(_key + "_value", value);
        }
    }

    private int time
    {
        get
        {
            return TactilePlayerData.GetInt(_key + "_time", 0);
        }
        set
        {
            TactilePlayerData.SetInt(_key + "_time", value);
        }
    }

    private int currentTime()
    {
        if (_canGetTime())
        {
            return _getTimeStamp();
        }
        return 0;
    }

    /// <summary>
    /// Adds the points grown since the saved time; the part of a point still growing carries over.
    /// </summary>
    private void refresh()
    {
        int now = currentTime();
        int current = value;
        if (now == 0 || current >= _maxValue)
        {
            return;
        }
        if (time == 0)
        {
            time = now;
            return;
        }
        int points = (now - time) / _secondsPerPoint;
        if (points <= 0)
        {
            return;
        }
        if (current + points >= _maxValue)
        {
            value = _maxValue;
        }
        else
        {
            value = current + points;
            time += points * _secondsPerPoint;
        }
    }
}

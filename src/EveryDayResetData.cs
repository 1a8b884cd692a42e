using System;

/// <summary>
/// A daily allowance: back to the daily value on the first use on a new (local) day of server time.
/// Saved as "&lt;key&gt;_value" and "&lt;key&gt;_time", the server time of the last refill. Without
/// server time it is not refilled.
/// </summary>
public class EveryDayResetData
{
    private string _key;
    private Func<int> _getTimeStamp;
    private Func<bool> _canGetTime;
    private int _resetValue;

    public EveryDayResetData(string key, Func<int> getTimeStamp, Func<bool> canGetTime)
    {
        _key = key;
        _getTimeStamp = getTimeStamp;
        _canGetTime = canGetTime;
    }

    public void init(int resetValue)
    {
        _resetValue = resetValue;
    }

    public int getValue()
    {
        refresh();
        return value;
    }

    public int getResetValue()
    {
        return _resetValue;
    }

    public void delValue(int del)
    {
        refresh();
        value -= del;
    }

    private int value
    {
        get
        {
            return TactilePlayerData.GetInt(_key + "_value", _resetValue);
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

    private void refresh()
    {
        if (!_canGetTime())
        {
            return;
        }
        int now = _getTimeStamp();
        if (SlashTools.UnixTimeStampToDateTime(now).Date != SlashTools.UnixTimeStampToDateTime(time).Date)
        {
            value = _resetValue;
            time = now;
        }
    }
}

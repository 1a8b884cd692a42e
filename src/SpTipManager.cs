/// <summary>
/// Count of unspent stat points for the stat-point tip, saved under "SpTip": adj points are added
/// (level-ups), sdj taken away (points spent). Listeners get the new count.
/// </summary>
public static class SpTipManager
{
    public delegate void SpChangedHandler(int count);
    public static event SpChangedHandler _spChanged;

    public static int GetSp()
    {
        return TactilePlayerData.GetInt("SpTip", 0);
    }

    public static void SetSp(int adj, int sdj)
    {
        int count = GetSp() + adj - sdj;
        if (count < 0)
        {
            count = 0;
        }
        TactilePlayerData.SetInt("SpTip", count);
        if (_spChanged != null)
        {
            _spChanged(count);
        }
    }
}

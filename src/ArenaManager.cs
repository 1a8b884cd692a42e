/// <summary>
/// Arena panel events and the connection flag set by ConnectMask.
/// </summary>
public static class ArenaManager
{
    public delegate void OpenArenaHandler(bool isOpen);

    public static event OpenArenaHandler _openArena;

    /// <summary>
    /// Set by ConnectMask after 5 s without a connection; cleared when the arena is opened again.
    /// </summary>
    public static bool CanNotConnect;

    public static void OnOpenArena(bool isOpen)
    {
        if (isOpen)
        {
            CanNotConnect = false;
        }
        if (_openArena != null)
        {
            _openArena(isOpen);
        }
    }
}

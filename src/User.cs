/// <summary>
/// The player's server account: the uid the server knows the player by and the display name.
/// </summary>
public class User
{
    public string uid;
    public string name;
}

/// <summary>
/// Stand-in: the owner's rule is that no cipher is written and nothing is decoded, so every method
/// hands its text on unchanged. The data tables, the "myEquipList" save and the server replies are
/// plain JSON.
/// </summary>
public static class AES
{
    public static string AESEncrypt(string text)
    {
        return text;
    }

    public static string AESDecrypt(string text)
    {
        return text;
    }

    public static string HttpDecrypt(string text)
    {
        return text;
    }
}

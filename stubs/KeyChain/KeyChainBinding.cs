// Stand-in for the iOS keychain binding plug-in (KeyChainBinding): one entry kept in a file under
// Application.persistentDataPath.
public static class KeyChainBinding
{
    private static string FilePath { get { return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "keychain.txt"); } }

    public static void SetKeyChainData(string appId, string value)
    {
        System.IO.File.WriteAllLines(FilePath, new[] { appId, value });
    }

    /// <summary>value is "uuid|key" as SetKeyChainData stored it.</summary>
    public static void GetKeyChainData(out string appId, out string uuid, out string key)
    {
        appId = uuid = key = string.Empty;
        if (!System.IO.File.Exists(FilePath)) return;
        string[] lines = System.IO.File.ReadAllLines(FilePath);
        appId = lines[0];
        string[] parts = lines[1].Split(new[] { '|' }, 2);
        uuid = parts[0];
        key = parts.Length > 1 ? parts[1] : string.Empty;
    }
}

// Stand-in for the ES2 save-file library: a plain stand-in. Each identifier is one file under
// Application.persistentDataPath (its name the escaped identifier plus ".es2"), holding the data
// as JSON (Newtonsoft).
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T data, string identifier)
    {
        string strPath = PathOf(identifier);
        Directory.CreateDirectory(Path.GetDirectoryName(strPath));
        File.WriteAllText(strPath, JsonConvert.SerializeObject(data));
    }

    public static T Load<T>(string identifier)
    {
        string strPath = PathOf(identifier);
        if (!File.Exists(strPath)) throw new FileNotFoundException("ES2: nothing saved as " + identifier, strPath);
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(strPath));
    }

    public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }

    public static void Delete(string identifier)
    {
        string strPath = PathOf(identifier);
        if (File.Exists(strPath)) File.Delete(strPath);
    }

    private static string PathOf(string identifier)
    {
        return Path.Combine(Application.persistentDataPath, Uri.EscapeDataString(identifier) + ".es2");
    }
}

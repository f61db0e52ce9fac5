using UnityEngine;


public class AndroidFile
{
    // Writes the data to the named file in the app's storage.
    public static void SaveGameData(string fileName, byte[] data)
    {
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, fileName), data);
    }
}

using UnityEngine;


public class AndroidFile
{
    public static void SaveGameData(string fileName, byte[] data)
    {
    }
}

/*
 * Keeps every finished run in one JSON file one folder above Assets. Saving loads all runs,
 * appends the new one and rewrites the whole file in readable form.
 */
using UnityEngine;
using System.IO;

public class SaveManager : MonoBehaviour
{
    private static string SavePath =>
        Path.Combine(Application.dataPath, "../playerData.json");

    public static void SaveNewRun(PlayerData newRun)
    {
        PlayerDataCollection collection = LoadAll();

        collection.runs.Add(newRun);

        string json = JsonUtility.ToJson(collection, true);
        File.WriteAllText(SavePath, json);

        UnityEngine.Debug.Log("Run saved. Total runs: " + collection.runs.Count);
    }

    public static PlayerDataCollection LoadAll()
    {
        if (File.Exists(SavePath))
        {
            string json = File.ReadAllText(SavePath);
            return JsonUtility.FromJson<PlayerDataCollection>(json);
        }
        // A missing file yields an empty collection, so the first save creates the file with one
        // run.
        return new PlayerDataCollection(); // empty list
    }

    public static void DeleteAllSaves()
    {
        if (File.Exists(SavePath))
        {
            File.Delete(SavePath);
            UnityEngine.Debug.Log("All run data deleted.");
        }
    }
}

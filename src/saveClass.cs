/*
 * Serializable run records: PlayerData holds one run's scores, timing and cue settings, and
 * PlayerDataCollection holds the list that SaveManager reads and writes.
 */
using System.Collections.Generic;
using UnityEngine;

// Player data saved to Json file

[System.Serializable]
public class PlayerData {
    public int userID;
    public int correctClicks;
    public int wrongClicks;
    public float completionTime;
    public Color color;
    public float transparencyLevel;
    public int totalClicks;
    public int missedObjects;
    public string cueType;
}

[System.Serializable]
public class PlayerDataCollection
{
    public List<PlayerData> runs = new List<PlayerData>();
}

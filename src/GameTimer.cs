using UnityEngine;

/// <summary>
/// Times one cue run and counts the player's clicks: a left click on the object that the scene's
/// cue manager has cued is correct and moves the cue on. The manager ends the run after its last
/// cue, and the run is saved once.
/// </summary>
public class GameTimer : MonoBehaviour
{
    public int userID;
    public Color currentCueColor = Color.red;
    public float alpha = 1f; // 0 to 1

    private int correctClicks;
    private int wrongClicks;
    private int totalClicks;
    private int missedObjects;
    private string cueType;
    private float startTime;
    private bool runEnded;
    private SphereCueManager sphereCueManager;
    private ParticleCueManager particleCueManager;

    void Start()
    {
        startTime = Time.time;
        sphereCueManager = FindObjectOfType<SphereCueManager>();
        particleCueManager = FindObjectOfType<ParticleCueManager>();
    }

    void Update()
    {
        if (runEnded || !Input.GetMouseButtonDown(0)) return;

        totalClicks++;

        // The ray goes straight ahead from the view, where the crosshair is.
        Transform view = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(view.position, view.forward, out hit))
        {
            GameObject clicked = hit.collider.gameObject;
            if (sphereCueManager != null && sphereCueManager.IsCueOnObject(clicked))
            {
                correctClicks++;
                sphereCueManager.HideCueAndMoveToNext();
            }
            else if (particleCueManager != null && particleCueManager.IsCueOnObject(clicked))
            {
                correctClicks++;
                particleCueManager.HideCueAndMoveToNext();
            }
            else
            {
                wrongClicks++;
            }
        }
    }

    public void SetCueType(string type)
    {
        cueType = type;
    }

    public void IncrementMissedObjects()
    {
        missedObjects++;
    }

    /// <summary>
    /// Called by the cue manager when all its cues have been shown; only the first call saves.
    /// </summary>
    public void EndRun()
    {
        if (runEnded) return;
        runEnded = true;

        PlayerData data = new PlayerData();
        data.userID = userID;
        data.correctClicks = correctClicks;
        data.wrongClicks = wrongClicks;
        data.totalClicks = totalClicks;
        data.missedObjects = missedObjects;
        data.completionTime = Time.time - startTime;
        data.color = currentCueColor;
        data.transparencyLevel = alpha;
        data.cueType = cueType;

        SaveManager.SaveNewRun(data);
        Debug.Log($"Run over in {data.completionTime} s: {correctClicks} correct, {wrongClicks} wrong, {missedObjects} missed.");
    }
}

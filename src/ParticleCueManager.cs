/*
 * Moves one particle effect from object to object as a timed cue. Start copies the assigned
 * objects into a pool, tells GameTimer the cue type and shows the first cue. A cue lasts until
 * HideCueAndMoveToNext is called or five seconds pass, and a timeout counts as a miss. After a 0.2
 * second pause the next random object is picked, and the run ends through GameTimer once two
 * objects are left in the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleCueManager : MonoBehaviour
{
    public ParticleSystem ParticleCue; // Exposed Inspector variable
    public GameObject[] objectsToHighlight;
    private List<GameObject> availableObjects;
    private static int intensityIndex = 0;
    private GameObject currentObject;
    private GameTimer gameTimer; // Add reference to GameTimer
    private Coroutine autoHideCoroutine;

    void Start()
    {
        availableObjects = new List<GameObject>(objectsToHighlight);
        gameTimer = FindObjectOfType<GameTimer>(); // Get reference to GameTimer
        if (gameTimer != null)
        {
            gameTimer.SetCueType("Particle"); // Specify the cue type
        }

        // More than two objects are needed; with one or two assigned, no cue is ever shown and
        // only the warning is logged.
        if (availableObjects.Count > 2)
        {
            // Start colour must be set before Play in MoveCueToObject.
            ApplyCueSettings(); // Ensure settings are applied before moving
            GameObject firstSelection = GetRandomObject();
            MoveCueToObject(firstSelection);
        }
        else
        {
            Debug.LogWarning("No objects assigned to ParticleCueManager!");
        }
    }

    public void HideCueAndMoveToNext()
    {
        if (autoHideCoroutine != null)
        {
            StopCoroutine(autoHideCoroutine);
            autoHideCoroutine = null;
        }

        ParticleCue.Stop();
        // Clearing the current object first makes IsCueOnObject return false during the 0.2 second
        // gap before the next cue.
        currentObject = null;
        StartCoroutine(ShowCueOnNextObject());
    }

    private IEnumerator ShowCueOnNextObject()
    {
        yield return new WaitForSeconds(0.2f);

        if (availableObjects.Count > 2)
        {
            GameObject nextObject = GetRandomObject();
            MoveCueToObject(nextObject);
        }
        else
        {
            Debug.Log("Ten objects have had the cue.");
            if (gameTimer != null) gameTimer.EndRun();
        }
    }

    private GameObject GetRandomObject()
    {
        if (availableObjects.Count == 0) return null;
        int randomIndex = Random.Range(0, availableObjects.Count);
        GameObject selectedObject = availableObjects[randomIndex];
        // Removing the pick means each object gets the cue at most once per run.
        availableObjects.Remove(selectedObject);
        return selectedObject;
    }

    private void MoveCueToObject(GameObject target)
    {
        if (target == null) return;

        currentObject = target;
        ParticleCue.transform.position = target.transform.position;
        // Parenting keeps the effect with the target if it moves.
        ParticleCue.transform.SetParent(target.transform);

        Renderer rend = target.GetComponent<Renderer>();
        if (rend != null)
        {
            Vector3 size = rend.bounds.size;
            float maxSize = Mathf.Max(size.x, size.y, size.z);
            // The scale is 1.5 times the longest side of the bounds, so bounds of 2 by 1 by 0.5
            // give a uniform scale of 3.
            ParticleCue.transform.localScale = new Vector3(maxSize, maxSize, maxSize) * 1.5f;
        }

        if (autoHideCoroutine != null) StopCoroutine(autoHideCoroutine);
        autoHideCoroutine = StartCoroutine(AutoHideAfterSeconds(5f));

        ParticleCue.Play();
    }

    public bool IsCueOnObject(GameObject obj)
    {
        return obj == currentObject;
    }

    private void ApplyCueSettings()
    {
        if (ParticleCue != null && gameTimer != null)
        {
            var particleMainModule = ParticleCue.main;

            Color cueColor = gameTimer.currentCueColor;
            Debug.Log($"particle color {cueColor.ToString()}");
            // Use gameTimer.alpha directly without dividing by 255
            cueColor.a = gameTimer.alpha;
            Debug.Log($"🎨 Applying particle transparency: {cueColor.a}");
            // This runs only from Start, so later changes to GameTimer's colour or alpha never
            // reach the effect.
            particleMainModule.startColor = new ParticleSystem.MinMaxGradient(cueColor);
        }
    }
    private IEnumerator AutoHideAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // currentObject is still set here only when nothing cleared the cue first, so a timeout
        // counts as a miss.
        if (gameTimer != null && currentObject != null)
        {
            gameTimer.IncrementMissedObjects();
        }

        HideCueAndMoveToNext();
    }
}

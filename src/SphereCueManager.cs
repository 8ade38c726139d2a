using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the overlay cue: an extra material is appended to the chosen object's renderer and
/// removed on hide or timeout.
/// </summary>
public class SphereCueManager : MonoBehaviour
{
    public GameObject[] objectsToHighlight;
    private List<GameObject> availableObjects;
    private GameObject currentObject;

    public Material highlightMaterial;
    private Material originalMaterial;
    private GameTimer gameTimer; // Add reference to GameTimer
    private Coroutine autoHideCoroutine;
    private Dictionary<Renderer, Material> overlayedMaterials = new Dictionary<Renderer, Material>();

    void Start()
    {
        availableObjects = new List<GameObject>(objectsToHighlight);
        gameTimer = FindObjectOfType<GameTimer>(); // Get reference to GameTimer
        if (gameTimer != null)
        {
            gameTimer.SetCueType("Highlight"); // Specify the cue type
        }

        // Same N-2 rule as the particle cue: cueing stops while two objects remain.
        if (availableObjects.Count > 2)
        {
            GameObject firstSelection = GetRandomObject();
            MoveCueToObject(firstSelection);
        }
        else
        {
            Debug.LogWarning("No objects assigned to SphereCueManager!");
        }
    }

    public void HideCueAndMoveToNext()
    {
        if (autoHideCoroutine != null)
        {
            StopCoroutine(autoHideCoroutine);
            autoHideCoroutine = null;
        }

        if (currentObject != null)
        {
            RemoveOverlay(currentObject.GetComponent<Renderer>());
            // The object leaves the pool only here, so an object can be chosen again until this
            // runs.
            availableObjects.Remove(currentObject); // Remove only after player selects
            currentObject = null;
        }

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
            Debug.Log("All objects have had the cue.");
            if (gameTimer != null) gameTimer.EndRun();
            // currentObject was already cleared in HideCueAndMoveToNext, so this only matters if
            // reached otherwise.
            if (currentObject != null)
            {
                RemoveOverlay(currentObject.GetComponent<Renderer>());
            }
        }
    }

    private GameObject GetRandomObject()
    {
        if (availableObjects.Count == 0) return null;
        int randomIndex = Random.Range(0, availableObjects.Count);
        // Left in the list so picking alone never shrinks the pool; HideCueAndMoveToNext removes
        // it.
        return availableObjects[randomIndex]; // Do not remove yet
    }

    private void MoveCueToObject(GameObject target)
    {
        if (target == null) return;

        // Ensure the previous object’s overlay is removed before applying a new one
        if (currentObject != null)
        {
            // Prevents overlays stacking when a new target is set without a hide.
            RemoveOverlay(currentObject.GetComponent<Renderer>());
        }

        // Set new target object
        currentObject = target;

        // Apply new highlight effect
        ApplyCueSettings(target);

        // Ensure only one auto-hide coroutine runs at a time
        if (autoHideCoroutine != null)
        {
            StopCoroutine(autoHideCoroutine);
        }

        autoHideCoroutine = StartCoroutine(AutoHideAfterSeconds(5f));
    }

    private void ApplyCueSettings(GameObject target)
    {
        Renderer rend = target.GetComponent<Renderer>();
        if (rend == null) return;

        // Create a new instance of the highlight material for this specific object
        Material overlayMaterial = new Material(highlightMaterial);

        // Set color & transparency for the new overlay
        SetCueColorAndTransparency(overlayMaterial);

        // Append the overlay to the renderer's materials
        AddOverlay(rend, overlayMaterial);

        // Track assigned materials
        overlayedMaterials[rend] = overlayMaterial;
    }

    /// <summary>
    /// Sets the color and transparency of the current overlay material.
    /// Applies the `currentCueColor` and transparency from `GameTimer`.
    /// </summary>
    private void SetCueColorAndTransparency(Material overlayMaterial)
    {
        if (gameTimer != null)
        {
            // Get the assigned overlay color from GameTimer
            Color cueColor = gameTimer.currentCueColor;

            // Ensure transparency is properly applied
            cueColor.a = Mathf.Clamp01(gameTimer.alpha);

            // Apply color and transparency to the material
            overlayMaterial.SetColor("_OverlayColor", cueColor);

            Debug.Log($"🎨 Applying color: {cueColor} to the highlight material.");
        }
    }
   
    /// <summary>
    /// Adds a stackable overlay by appending the new material to the existing ones.
    /// </summary>
    private void AddOverlay(Renderer renderer, Material overlayMaterial)
    {
        // renderer.materials returns copies, so the array must be reassigned for the change to
        // apply.
        List<Material> materials = new List<Material>(renderer.materials);
        materials.Add(overlayMaterial);
        renderer.materials = materials.ToArray();
    }

    /// <summary>
    /// Removes the overlay by finding the correct instance and deleting it.
    /// </summary>
    private void RemoveOverlay(Renderer renderer)
    {
        if (renderer == null) return;

        List<Material> materials = new List<Material>(renderer.materials);
        bool removed = false;

        // Backwards loop so RemoveAt does not shift items still to be checked; every material
        // sharing the overlay shader is removed, including ones not added here.
        for (int i = materials.Count - 1; i >= 0; i--)
        {
            if (materials[i].shader == highlightMaterial.shader)
            {
                Destroy(materials[i]);
                materials.RemoveAt(i); // Remove the overlay from Unity
                removed = true;
                Debug.Log($"🧹 Removed overlay from {renderer.gameObject.name} at index {i}.");
            }
        }

        if (removed)
        {
            renderer.materials = materials.ToArray();
            Debug.Log($"✅ Overlay removed. Remaining materials: {renderer.materials.Length}");
        }
        else
        {
            Debug.LogWarning($"❌ No overlay found to remove on {renderer.gameObject.name}.");
        }
    }

    public bool IsCueOnObject(GameObject obj)
    {
        return obj == currentObject;
    }

    private IEnumerator AutoHideAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (gameTimer != null && currentObject != null)
        {
            gameTimer.IncrementMissedObjects(); // Count as missed
        }

        HideCueAndMoveToNext();
    }
}

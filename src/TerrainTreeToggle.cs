using UnityEngine;

// You must have this component in your scene to be able to select a Terrain Renderer's Tree Rendering Mode
// And to change your Fog Density
// This is done by accessing the "DrawTrees" Boolean in every Terrain within the scene
// Just place this script on any new GameObject
// This script also toggles Fog Density i.e enabling Trees-> Fog Density increased and vice-versa
public class TerrainTreeToggle : MonoBehaviour
{
    // OnEnable() and OnDisable() is used to avoid non recorded actions on the scene
    private void OnEnable()
    {
        // Only terrains present at enable time are changed; terrains added later keep their own
        // setting.
        foreach (Terrain terrain in FindObjectsOfType<Terrain>())
        {
            terrain.drawTreesAndFoliage = false; // Disables Trees View
        }
        RenderSettings.fogDensity = 0.0001f; // Set Fog Density
    }

    private void OnDisable()
    {
        foreach (Terrain terrain in FindObjectsOfType<Terrain>())
        {
            terrain.drawTreesAndFoliage = true; // Enable Trees View
        }
        RenderSettings.fogDensity = 0.0005f; // Set Fog Density
    }
}

using System;
using UnityEngine;

// This file defines the structure of a Scriptable Object. Scriptable Objects
// are Unity's way of serializing structured data outside of a MonoBehavior and
// can also be used to easily and dynamically access that data outside of play mode.
public class Readme : ScriptableObject
{
    // The first variable in this script allows you to apply your own company's
    // branding icon to your package's welcome screen.
    public Texture2D icon;

    public string title;
    public Section[] sections;

    /// <summary>
    /// Flag kept with the asset so a layout is only loaded once.
    /// </summary>
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        // This section class defines headers and Rich Text text fields in the
        // welcome screen.
        public string heading, text, linkText, url;
    }
}

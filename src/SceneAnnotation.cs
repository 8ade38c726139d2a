using System;
using UnityEngine;

/// <summary>
/// A component class that allows you to attach an annotation to a GameObject.
/// Takes a txt file as input.
/// </summary>
[ExecuteInEditMode]
public class SceneAnnotation : MonoBehaviour, IComparable<SceneAnnotation>
{
    public string headline = "Headline Goes Here";

    public TextAsset textAsset;

    public int id = 0;

    /// <summary>
    /// Ordering by id, then by headline with ordinal comparison, so ties sort the same on every
    /// machine; a null other throws.
    /// </summary>
    public int CompareTo(SceneAnnotation other)
    {
        int returnVal = id.CompareTo(other.id);

        if (returnVal == 0)
        {
            returnVal = String.Compare(headline,
                other.headline,
                StringComparison.Ordinal);
        }

        return returnVal;
    }

    public void OnDrawGizmos()
    {
    }
}

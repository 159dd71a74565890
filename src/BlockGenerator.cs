using UnityEngine;

/// <summary>
/// Counts the columns as the children of the grid object.
/// </summary>
public class BlockGenerator : MonoBehaviour
{
    public static BlockGenerator instance;

    internal int numberOfColumns;

    public GameObject grid;

    void Awake()
    {
        instance = this; // set static reference
    }

    // Use this for initialization
    void Start()
    {
        // Read in Start, so other scripts should not rely on it during Awake.
        numberOfColumns = grid.transform.childCount;
    }
}

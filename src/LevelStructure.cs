/*
 * Singleton holding the level's dimensions. Awake counts child objects as columns and gathers
 * their ColumnStructure components in hierarchy order, so they are ready before any Start reads
 * them.
 */
using UnityEngine;

public class LevelStructure : MonoBehaviour
{
    public static LevelStructure instance;

    public int numberOfRows = 6;

    public int numberOfBlocks = 5;

    internal int numberOfColumns;

    internal ColumnStructure[] columnStructures;

    void Awake()
    {
        instance = this;
        numberOfColumns = transform.childCount;
        columnStructures = GetComponentsInChildren<ColumnStructure>();
    }

    // Use this for initialization
    void Start()
    {

    }
}

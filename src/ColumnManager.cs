/*
 * Creates the level's column objects under this transform and keeps their ColumnScript components
 * in gameColumns, in column order. Start sizes the array from LevelStructure and builds the
 * columns right away only when the game is already Playing; otherwise InitGame has to be called
 * later. ResetGame removes them again.
 */
using UnityEngine;

public class ColumnManager : MonoBehaviour
{
    public static ColumnManager instance;

    public GameObject[] columns;

    internal ColumnScript[] gameColumns;
    internal int numberOfColumns;

    void Awake()
    {
        instance = this; // set static reference
    }

    // Use this for initialization
    void Start()
    {
        numberOfColumns = LevelStructure.instance.numberOfColumns;

        gameColumns = new ColumnScript[numberOfColumns];

        if (GameManager.instance.gameState == GameState.Playing)
        {
            InitGame();
        }
    }

    internal void InitGame()
    {
        for (int i = 0; i < gameColumns.Length; i++)
        {
            // columns must hold at least numberOfColumns prefabs; each copy gets a fresh
            // ColumnScript, whose Start later reads the columnIndex set below.
            GameObject newColumn = Instantiate(columns[i]) as GameObject;
            gameColumns[i] = newColumn.AddComponent<ColumnScript>();
            newColumn.transform.parent = this.transform;
            newColumn.transform.localScale = Vector3.one;
            newColumn.transform.localPosition = Vector3.zero;
        }

        for (int i = 0; i < gameColumns.Length; i++)
        {
            if (i < numberOfColumns)
            {
                gameColumns[i].columnIndex = i;
            }
            else
            {
                Destroy(gameColumns[i].gameObject);
            }
        }

        ColumnScript[] newColums = gameColumns;
        gameColumns = new ColumnScript[numberOfColumns];
        for (int i = 0; i < numberOfColumns; ++i)
        {
            gameColumns[i] = newColums[i];
        }
    }

    internal void ResetGame()
    {
        foreach (Transform trans in transform)
        {
            // Every child except the score and countdown labels is destroyed, which removes the
            // columns InitGame created.
            if (trans.gameObject.name != "ScoreDynamic" && trans.gameObject.name != "CountdownLabel")
                DestroyObject(trans.gameObject);
        }
    }
}

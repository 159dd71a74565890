/*
 * Builds and maintains one column of hexagon blocks as a list indexed from the top row, 0, down to
 * numberOfRows - 1, where a null entry stands for a row the level marks unusable. Start reads the
 * layout and fills the column with random prefabs; AssignNeighbours then links each block to six
 * slots here and in the adjacent columns, so every column must be filled first. After matches, a
 * delete method drops blocks and shortens the list, and AddMissingItems spawns replacements above
 * the column, may turn one into a pending special bomb, realigns the holes, renumbers and tweens
 * every block into its row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColumnScript : MonoBehaviour
{
    /// <summary>
    /// Set by ColumnManager right after the component is added; Start uses it to fetch this
    /// column's layout and AssignNeighbours to reach columns columnIndex - 1 and columnIndex + 1.
    /// </summary>
    internal int columnIndex;

    // contain objects
    internal List<ColorHexagon> ColorHexagonsList;

    public ColorHexagon[] ColorHexagonsScript;

    /// <summary>
    /// Shares the array of the level's ColumnStructure for this column; 0 marks a row with no
    /// block, 1 or more a playable row, and it needs at least numberOfRows entries.
    /// </summary>
    public int[] itemAvailability;

    private int totalNoOfItems;

    private int numberOfRows;

    private int numberOfBlocks;

    private int numberOfItemsToAdd;

    private float fallingDuration;

    /// <summary>
    /// Row anchors, the first numberOfRows children of the column, whose world positions are the
    /// targets of the falling tweens.
    /// </summary>
    private Transform[] blockParents;

    void Start()
    {
        numberOfRows = LevelStructure.instance.numberOfRows;

        numberOfBlocks = LevelStructure.instance.numberOfBlocks;

        ColorHexagonsList = new List<ColorHexagon>();
        itemAvailability = LevelStructure.instance.columnStructures[columnIndex].itemAvailability;

        PopulateInitialColumn();
    }

    public void PopulateInitialColumn()
    {
        for (int i = 0; i < itemAvailability.Length; ++i)
        {
            if (itemAvailability[i] >= 1)
            {
                ++totalNoOfItems;
            }
        }

        blockParents = new Transform[numberOfRows];

        for (int i = 0; i < numberOfRows; ++i)
        {
            blockParents[i] = transform.GetChild(i);
        }

        for (int i = 0; i < numberOfRows; ++i)
        {
            // A null placeholder keeps list indices equal to row numbers, which every other method
            // here relies on.
            if (itemAvailability[i] == 0)
            {
                ColorHexagonsList.Add(null);
            }
            else
            {
                // each block : pick block type randomly (0 -> Number Blocks -1)
                int pickBlockType = Random.Range(0, numberOfBlocks);

                // ColorHexagonPrefabs needs at least numberOfBlocks entries, since pickBlockType
                // can reach numberOfBlocks - 1.
                GameObject HexagonPrefab = GameManager.instance.ColorHexagonPrefabs[pickBlockType];

                GameObject hexagon = (GameObject)Instantiate(HexagonPrefab, Vector3.zero, Quaternion.identity);

                ColorHexagon hexagonScript = hexagon.GetComponent<ColorHexagon>();
                hexagonScript.myColumnScript = this;
                hexagonScript.indexInColumn = i;

                ColorHexagonsList.Add(hexagonScript);

                hexagon.transform.parent = transform;
                hexagon.transform.localScale = Vector3.one;
                hexagon.transform.localPosition = blockParents[i].localPosition;
            }
        }
    }

    /// <summary>
    /// Slot order in adjacentItems is 0 above, 1 upper right, 2 lower right, 3 below, 4 lower left,
    /// 5 upper left; right is column + 1, left column - 1. An even column's cell lies between rows
    /// i and i + 1 of its side columns, an odd column's between i - 1 and i, so the side slots read
    /// different rows by parity. Slots past the grid edge are null, and neighbours in unusable rows
    /// are null as well.
    /// </summary>
    internal void AssignNeighbours()
    {
        for (int i = 0; i < ColorHexagonsList.Count; ++i)
        {
            if (ColorHexagonsList[i] == null)
                continue;
            // Corners are tested before plain edges, so the top or bottom cell of the first or
            // last column takes one of the first four branches; the branches need at least two
            // rows and two columns.
            if (columnIndex == 0 && i == 0)
            {
                SetNeighbours(i, new ColorHexagon[] {
					null, ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i + 1], ColorHexagonsList[i + 1], null, null	});
            }
            else if (columnIndex == ColumnManager.instance.gameColumns.Length - 1 && i == 0)
            {
                SetNeighbours(i, new ColorHexagon[] {
					null, null, null, ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i]	});
            }
            else if (columnIndex == 0 && i == ColorHexagonsList.Count - 1)
            {
                SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], null, null, null, null	});
            }
            else if (columnIndex == ColumnManager.instance.gameColumns.Length - 1 && i == ColorHexagonsList.Count - 1)
            {
                SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], null, null, null, null, ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i]	});
            }
            else if (columnIndex == 0)
            {
                SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i + 1], ColorHexagonsList[i + 1], null, null	});
            }
            else if (columnIndex == ColumnManager.instance.gameColumns.Length - 1)
            {
                SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], null, null, ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i]	});
            }
            else if (i == 0)
            {
                // Example: even column 2, row 0 gets column 3 rows 0 and 1 on the right and column
                // 1 rows 1 and 0 on the left; nothing lies above.
                if (columnIndex % 2 == 0)
                {
                    SetNeighbours(i, new ColorHexagon[] {
					null, ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i + 1], ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i]	});
                }
                else
                {
                    SetNeighbours(i, new ColorHexagon[] {
					null, null, ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i], null	});
                }
            }
            else if (i == ColorHexagonsList.Count - 1)
            {
                if (columnIndex % 2 != 0)
                {
                    SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i - 1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], null, ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i - 1]	});
                }
                else
                {
                    SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], null, null, null, ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i]	});
                }
            }
            else
            {
                if (columnIndex % 2 == 0)
                {
                    SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i + 1], ColorHexagonsList[i+1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i + 1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i]	});
                }
                else
                {
                    SetNeighbours(i, new ColorHexagon[] {
					ColorHexagonsList[i-1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i - 1], ColumnManager.instance.gameColumns[ columnIndex + 1].ColorHexagonsList[i], ColorHexagonsList[i+1], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i], ColumnManager.instance.gameColumns[ columnIndex - 1].ColorHexagonsList[i - 1]	});
                }
            }
        }
    }

    /// <summary>
    /// adjacentItems needs at least six slots; the six values are copied one by one.
    /// </summary>
    void SetNeighbours(int index, ColorHexagon[] values)
    {
        ColorHexagonsList[index].adjacentItems[0] = values[0];
        ColorHexagonsList[index].adjacentItems[1] = values[1];
        ColorHexagonsList[index].adjacentItems[2] = values[2];
        ColorHexagonsList[index].adjacentItems[3] = values[3];
        ColorHexagonsList[index].adjacentItems[4] = values[4];
        ColorHexagonsList[index].adjacentItems[5] = values[5];
    }

    /// <summary>
    /// Destroys every burst block, then removes the emptied entries of playable rows so the list
    /// shrinks, while the nulls of unusable rows stay in place.
    /// </summary>
    internal void DeleteBurstedItems()
    {
        for (int i = 0; i < ColorHexagonsList.Count; ++i)
        {
            if (ColorHexagonsList[i] != null && ColorHexagonsList[i].burst)
            {
                ColorHexagonsList[i].DestroyMe();
                ColorHexagonsList[i] = null;
            }
        }

        // i walks the shrinking list while k keeps the original row number, since i steps back
        // after each removal. Example: availability [1,0,1,1] with [A, hole, B burst, C] becomes
        // [A, null, null, C]; at k = 1 the hole is kept, at k = 2 the null is removed, giving [A,
        // null, C] and numberOfItemsToAdd = 4 - 3 = 1.
        for (int i = 0, k = 0; i < ColorHexagonsList.Count; ++i, ++k)
        {
            if (ColorHexagonsList[i] == null)
            {
                if (itemAvailability[k] >= 1)
                {
                    ColorHexagonsList.RemoveAt(i);
                    --i;
                }
            }
        }

        numberOfItemsToAdd = numberOfRows - ColorHexagonsList.Count;
    }

    /// <summary>
    /// Same removal, limited to burst blocks whose priority equals the argument, so bursts of other
    /// priorities wait for a later call.
    /// </summary>
    internal void DeleteBurstedItems(int priority)
    {
        for (int i = 0; i < ColorHexagonsList.Count; ++i)
        {
            if (ColorHexagonsList[i] != null && ColorHexagonsList[i].burst && ColorHexagonsList[i].priority == priority)
            {
                ColorHexagonsList[i].DestroyMe();
                ColorHexagonsList[i] = null;
            }
        }

        for (int i = 0, k = 0; i < ColorHexagonsList.Count; ++i, ++k)
        {
            if (ColorHexagonsList[i] == null)
            {
                if (itemAvailability[k] >= 1)
                {
                    ColorHexagonsList.RemoveAt(i);
                    --i;
                }
            }
        }

        numberOfItemsToAdd = numberOfRows - ColorHexagonsList.Count;
    }

    /// <summary>
    /// Hands every block to ReInitMe and cuts the list down to the placeholders of unusable rows,
    /// so numberOfItemsToAdd equals the number of playable rows and the next AddMissingItems
    /// refills the whole column.
    /// </summary>
    internal void ReInitItem()
    {
        for (int i = 0; i < ColorHexagonsList.Count; ++i)
        {
            if (ColorHexagonsList[i] != null)
            {
                ColorHexagonsList[i].ReInitMe();
                ColorHexagonsList[i] = null;
            }
        }

        for (int i = 0, k = 0; i < ColorHexagonsList.Count; ++i, ++k)
        {
            if (ColorHexagonsList[i] == null)
            {
                if (itemAvailability[k] >= 1)
                {
                    ColorHexagonsList.RemoveAt(i);
                    --i;
                }
            }
        }

        numberOfItemsToAdd = numberOfRows - ColorHexagonsList.Count;
    }


    /// <summary>
    /// Walks up from the bottom; each playable row holding null takes the nearest block above it.
    /// Example with availability [1,0,1,1]: [N, A, null, C] has A in unusable row 1, so at i = 2 A
    /// moves down, giving [N, null, A, C].
    /// </summary>
    private void ArrangeColumnItems()
    {
        for (int i = numberOfRows - 1; i >= 0; --i)
        {
            if (itemAvailability[i] >= 1 && ColorHexagonsList[i] == null)
            {
                // this list does not contain item (from bottom)
                // loop from i to 0, if see an item which is not null, swap them.
                for (int j = i; j >= 0; --j)
                {
                    if (ColorHexagonsList[j] != null)
                    {
                        ColorHexagonsList[i] = ColorHexagonsList[j];
                        ColorHexagonsList[j] = null;
                        break;
                    }
                }
            }
        }
    }

    internal int GetNumberOfItemsToAdd()
    {
        return numberOfRows - ColorHexagonsList.Count;
    }

    internal void AddMissingItems()
    {
        numberOfItemsToAdd = numberOfRows - ColorHexagonsList.Count;

        if (numberOfItemsToAdd == 0)
        {
            return;
        }

        // The y gap between the child markers Sprite1 and Sprite2 serves as the row spacing, and
        // Sprite1 as the spawn origin.
        float distance = Mathf.Abs(transform.Find("Sprite1").localPosition.y - transform.Find("Sprite2").localPosition.y);

        float offSet_x = transform.Find("Sprite1").localPosition.x;
        float offSet_y = transform.Find("Sprite1").localPosition.y;

        for (int i = 0; i < numberOfItemsToAdd; ++i)
        {
            GameObject newObject = (GameObject)Instantiate(GameManager.instance.ColorHexagonPrefabs[Random.Range(0, LevelStructure.instance.numberOfBlocks)], Vector3.zero, Quaternion.identity);

            newObject.GetComponent<ColorHexagon>().myColumnScript = this;

            // Each new block is inserted at the front, so the first one made ends at index
            // numberOfItemsToAdd - 1 and the last at 0; spawning (i + 1) rows above Sprite1
            // matches that order, with index 0 highest.
            ColorHexagonsList.Insert(0, newObject.GetComponent<ColorHexagon>());

            newObject.transform.parent = transform;
            newObject.transform.localScale = Vector3.one;
            newObject.transform.localPosition = new Vector3(offSet_x, (i + 1) * distance + offSet_y, 0);
        }

        // A pending bomb lands here only if this is the column GameOperations drew; ChangeItem
        // clears the flag so the bomb is made once, and the new blocks already count as
        // candidates.
        if (ControlBlock.instance.makeLinearBomb && columnIndex == GameOperations.instance.randomColumnIndexToMakeLinearBomb)
        {
            ChangeItem(columnIndex, BlockType.LinearBomb, SpecialBlock.NoneColor);
        }

        if (ControlBlock.instance.makeBigBomb && columnIndex == GameOperations.instance.randomColumnIndexToMakeBigBomb)
        {
            ChangeItem(columnIndex, BlockType.BigBomb, SpecialBlock.NoneColor);
        }

        if (ControlBlock.instance.makeColorSplashBomb && columnIndex == GameOperations.instance.randomColumnIndexToMakeColorSplashBomb)
        {
            ChangeItem(columnIndex, BlockType.ColorSplashBomb, SpecialBlock.Color);
        }

        if (ControlBlock.instance.makeColorOutBomb && columnIndex == GameOperations.instance.randomColumnIndexToMakeColorOutBomb)
        {
            ChangeItem(columnIndex, BlockType.ColorOutBomb, SpecialBlock.Color);
        }

        if (ControlBlock.instance.makeBonusBomb && columnIndex == GameOperations.instance.randomColumnIndexToMakeBonusBomb)
        {
            ChangeItem(columnIndex, BlockType.BonusBomb, SpecialBlock.Color);
        }
        
        // Realigning before renumbering makes each indexInColumn match the final row, including
        // the new blocks, whose index is first set here.
        ArrangeColumnItems();

        for (int i = 0; i < ColorHexagonsList.Count; ++i)
        {
            if (ColorHexagonsList[i] != null)
            {
                ColorHexagonsList[i].indexInColumn = i;
            }
        }

        // Example: three new blocks give initial × (0.1 + 0.3) = 0.4 × initial; the float divisor
        // keeps numberOfItemsToAdd / 10 from truncating to 0.
        fallingDuration = GameManager.instance.initialObjectFallingDuration * (0.1f + numberOfItemsToAdd / 10.0f);

        // Keeps the larger of the shared value and this column's duration, so the slowest
        // refilling column sets it.
        GameManager.instance.objectFallingDuration = Mathf.Max(GameManager.instance.objectFallingDuration, fallingDuration);

        StartMovingDownOldPart();
        StartMovingDownNewPart();

        // sound.
        AudioManager.instance.PlaySoundEffect(SoundEffects.BlockFalling);
    }

    private void StartMovingDownOldPart()
    {
        // Existing tiles now sit from index numberOfItemsToAdd onward. A null in an unavailable
        // row in this range is passed over.
        for (int i = numberOfItemsToAdd; i < ColorHexagonsList.Count; ++i)
        {
            if (itemAvailability[i] >= 1)
            {
                iTween.MoveTo(ColorHexagonsList[i].gameObject, blockParents[i].position, 0.05f);
            }

            // A paint bomb that lands in the bottom row starts its effect: actions are locked, the
            // timer is frozen, the time-out sound pauses and GUIManager plays the spray animation
            // at the bomb's row and column.
            if (ColorHexagonsList[i] != null && ColorHexagonsList[i].blockType == BlockType.PaintBomb)
            {
                if (i == numberOfRows - 1)
                {
                    ControlBlock.instance.lockActionWhenPainting = true;

                    // freeze timer when paint bomb begin run.
                    ControlBlock.instance.freezeTimer = true;
                    AudioManager.instance.PauseSound(SoundEffects.TimeOut);

                    StartCoroutine(GUIManager.instance.PlayAnimSpray(ColorHexagonsList[i].indexInColumn, ColorHexagonsList[i].myColumnScript.columnIndex, ColorHexagonsList[i]));
                }
            }
        }
    }

    private void StartMovingDownNewPart()
    {
        for (int i = 0; i < numberOfItemsToAdd; ++i)
        {
            if (itemAvailability[i] >= 1)
            {
                iTween.MoveTo(ColorHexagonsList[i].gameObject, blockParents[i].position, 0.05f);
            }
        }
    }

    /// <summary>
    /// Turns a random plain block of this column into blockType; calls naming another column do
    /// nothing.
    /// </summary>
    internal void ChangeItem(int colIndex, BlockType blockType, SpecialBlock specialBlock)
    {
        if (columnIndex == colIndex)
        {
            // Generate index randomly (exclude old block, bonus bomb, ...).
            int index;
            // For a paint bomb the first draw leaves out the last index. Draws repeat until they
            // hit a non-null block of type None, so the column needs at least one; retries span 0
            // to numberOfRows - 1, which assumes a full-length list.
            if (blockType == BlockType.PaintBomb)
            {
                index = Random.Range(0, ColorHexagonsList.Count - 1);
                while (ColorHexagonsList[index] == null || ColorHexagonsList[index].blockType != BlockType.None)
                {
                    index = Random.Range(0, numberOfRows);
                }
            }
            else
            {
                index = Random.Range(0, ColorHexagonsList.Count);
                while (ColorHexagonsList[index] == null || ColorHexagonsList[index].blockType != BlockType.None)
                {
                    index = Random.Range(0, numberOfRows);
                }
            }


            // change this item to here....
            switch (blockType)
            {
                case BlockType.None:
                    // Restores the sprite named after the block's oldID and keeps its current ID.
                    SetProperties(index, blockType, ColorHexagonsList[index].oldID.ToString(), -1);
                    break;
                // Bombs with a fixed sprite also get a fixed ID in place of the color ID; clock,
                // color splash and color out bombs keep the color ID and append it to the sprite
                // name.
                case BlockType.ColorBomb:
                    SetProperties(index, blockType, "block_colorbomb", 7);
                    ControlBlock.instance.makeColorBomb = false;
                    break;
                case BlockType.LinearBomb:
                    SetProperties(index, blockType, "block_linearbomb", 20);
                    ControlBlock.instance.makeLinearBomb = false;
                    break;
                case BlockType.BigBomb:
                    SetProperties(index, blockType, "block_bigbomb", 16);
                    ControlBlock.instance.makeBigBomb = false;
                    break;
                case BlockType.ClockBomb:
                    SetProperties(index, blockType, "block_clock" + ColorHexagonsList[index].ID, -1);
                    // The clock bomb reverts to a plain block after numberSecondToDisappear
                    // seconds of play, through the coroutine overload below.
                    StartCoroutine(ChangeItem(ColorHexagonsList[index], BlockType.None, SpecialBlock.Color, ControlBlock.instance.numberSecondToDisappear));
                    break;
                case BlockType.PaintBomb:
                    SetProperties(index, blockType, "block_paint", 8);
                    break;
                case BlockType.ColorSplashBomb:
                    SetProperties(index, blockType, "block_colorsplash" + ColorHexagonsList[index].ID, -1);
                    ControlBlock.instance.makeColorSplashBomb = false;
                    break;
                case BlockType.ColorOutBomb:
                    SetProperties(index, blockType, "block_colorout" + ColorHexagonsList[index].ID, -1);
                    ControlBlock.instance.makeColorOutBomb = false;
                    break;
                case BlockType.BonusBomb:
                    SetProperties(index, blockType, "block_bonus", -1);
                    ControlBlock.instance.makeBonusBomb = false;
                    break;
                default:
                    break;
            }
        }
    }

    private void SetProperties(int index, BlockType blockType, string spriteName, int id)
    {
        ColorHexagonsList[index].blockType = blockType;
        ColorHexagonsList[index].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;

        if (id != -1)
            ColorHexagonsList[index].ID = id;
    }

    internal IEnumerator ChangeItem(ColorHexagon po, BlockType blockType, SpecialBlock specialBlock, float delay)
    {
        float time = 0;
        while (true)
        {
            // Time accumulates only in the Playing state, so a delay of 5 with a 2-second pause
            // ends 7 seconds after the start.
            if (GameManager.instance.gameState == GameState.Playing)
            {
                time += Time.deltaTime;
                if (time >= delay)
                {
                    // A block destroyed in the meantime compares equal to null in Unity, so the
                    // revert is skipped; either way the coroutine ends once the delay has passed.
                    if (po != null)
                        if (blockType == BlockType.None)
                        {
                            po.blockType = BlockType.None;

                            po.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = po.ID.ToString();
                        }
                    break;
                }
            }
            yield return null;
        }
    }
}

/*
 * Drives the board cycle after a move. CheckBoardState deletes burst items from every column,
 * either at once or priority by priority with a pause, then scores the clear and, unless the round
 * has ended, refills the columns. Refills are staggered per column and followed by
 * AssignNeighbours, which rebuilds adjacency, reshuffles when no move is possible, picks a hint
 * group, schedules ShowHint and releases ControlBlock's action lock and timer freeze. Special
 * blocks are placed by picking a random column and asking it to change an item, and the paint
 * booster repaints every item from PaintBombData.map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOperations : MonoBehaviour
{
    public static GameOperations instance;
    internal bool doesHaveBurstItem;

    /// <summary>
    /// Column chosen for each kind of special block; set by AddMissingItems or ChangeItem before
    /// the column is told to change or refill.
    /// </summary>
    internal int randomColumnIndexToMakeLinearBomb;
    internal int randomColumnIndexToMakeBigBomb;
    internal int randomColumnIndexToMakeColorBomb;    
    internal int randomColumnIndexToMakePaintBomb;
    internal int randomColumnIndexToMakeClockBomb;
    internal int randomColumnIndexToMakeColorSplashBomb;
    internal int randomColumnIndexToMakeColorOutBomb;
    internal int randomColumnIndexToMakeBonusBomb;

    /// <summary>
    /// Group that ShowHint animates; it is replaced on every AssignNeighbours pass.
    /// </summary>
    internal List<ColorHexagon> suggestionItems;
    /// <summary>
    /// Scratch list filled by the CheckAllPossible flood fill and cleared after each try in
    /// CheckHint.
    /// </summary>
    internal List<ColorHexagon> listHint = new List<ColorHexagon>();
    public float delay = 0.2f;
    /// <summary>
    /// Copy of delay taken in InitGame; delay is reset to it after each clear, so a change to delay
    /// affects only the next refill.
    /// </summary>
    private float baseDelay;

    void Awake()
    {
        instance = this;
    }
	void Start()
    {
        // Only builds the board if the round is already Playing here; otherwise
        // GameManager.StartGame calls InitGame.
        if (GameManager.instance.gameState == GameState.Playing)
        {
            InitGame();
        }
    }

    internal void InitGame()
    {
        baseDelay = delay;
        suggestionItems = new List<ColorHexagon>();
        GameManager.instance.isBusy = true;
        // The first paint bomb is placed after 0.1 s and neighbours are linked after 0.5 s, which
        // gives the board time to spawn.
        Invoke("AssignNeighbours", 0.5f);
        StartCoroutine(ChangeItemFirstTime(BlockType.PaintBomb, SpecialBlock.NoneColor));
    }
    internal void CheckBoardState()
    {
        // isBusy is raised and any hint is stopped before items start disappearing.
        GameManager.instance.isBusy = true;
        doesHaveBurstItem = false;
        StopShowingHint();
        CancelInvoke("ShowHint");
        
        // A priority above 1 means staged bursts, which run as a coroutine so each priority level
        // can pause before the next.
        if (ControlBlock.instance.currentPriority > 1)
        {
            StartCoroutine(RemoveBurstItemsByPriority(ControlBlock.instance.currentPriority, ControlBlock.instance.timeBetweenCombo));
        }
        else
        {
            RemoveBurstItems();

            // Checked only after the removal, so the last clear is still scored before the end
            // screen.
            if (GameManager.instance.gameState == GameState.GameOver)
            {
                StartCoroutine(GameManager.instance.GameOver());
            }
            else
            {
                // The refill waits delay seconds; delay then goes back to baseDelay and the group
                // counter is reset, since AddScore has already used it.
                Invoke("AddMissingItems", delay);
                delay = baseDelay;
                GameManager.numberOfItemsPoppedInaRow = 0;
            }

        }
    }

    internal void RemoveBurstItems()
    {
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            ColumnManager.instance.gameColumns[i].DeleteBurstedItems();
        }

        CalculateScore();
        AudioManager.instance.PlaySoundEffect(SoundEffects.InRows, ControlBlock.instance.countCombo);
        AudioManager.instance.ResumeSound(SoundEffects.TimeOut);
    }

    /// <summary>
    /// Example: priority 3 with delay 0.4 runs passes 1, 2 and 3, each followed by a 0.4 s wait, so
    /// 1.2 s pass with the timer frozen. Scoring happens once, after all passes.
    /// </summary>
    internal IEnumerator RemoveBurstItemsByPriority(int currentPriority, float delay)
    {
        Debug.Log("test2");
        ControlBlock.instance.freezeTimer = true;
        for (int priority = 1; priority <= currentPriority; priority++)
        {
            for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
            {
                ColumnManager.instance.gameColumns[i].DeleteBurstedItems(priority);
                AudioManager.instance.PlaySoundEffect(SoundEffects.InRows, ControlBlock.instance.countCombo);
            }
            yield return new WaitForSeconds(delay);
        }

        ControlBlock.instance.freezeTimer = false;
        // Restarts ControlBlock's timing reference from now, once the frozen stretch is over.
        ControlBlock.instance.currentTime = Time.time;
        CalculateScore();
        AudioManager.instance.ResumeSound(SoundEffects.TimeOut);
        if (GameManager.instance.gameState == GameState.GameOver)
        {
            StartCoroutine(GameManager.instance.GameOver());
        }
        else
        {
            // Unlike the immediate path, the refill starts at once because the staged waits have
            // already passed.
            AddMissingItems();
            this.delay = baseDelay;
            GameManager.numberOfItemsPoppedInaRow = 0;
        }
    }

    /// <summary>
    /// Adds the clear to the score, and shows the floating score at the last valid touch only when
    /// something was scored, then zeroes the per-touch total.
    /// </summary>
    internal void CalculateScore()
    {
        GameManager.instance.AddScore();
        GUIManager.instance.ScoreDynamic = GameManager.instance.totalScorePerTouch;

        if (GameManager.instance.totalScorePerTouch != 0)
        {
            GUIManager.instance.ShowDynamicScore(ControlBlock.instance.validMousePosition);
            GameManager.instance.totalScorePerTouch = 0;
        }
    }

    internal void AddMissingItems()
    {
        float columnDelay = 0f;

        // Each enabled flag picks a random column, retrying until it lands on one whose
        // GetNumberOfItemsToAdd is positive.
        if (ControlBlock.instance.makeLinearBomb)
        {
            randomColumnIndexToMakeLinearBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            while (ColumnManager.instance.gameColumns[randomColumnIndexToMakeLinearBomb].GetNumberOfItemsToAdd() <= 0)
                randomColumnIndexToMakeLinearBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
        }

        if (ControlBlock.instance.makeBigBomb)
        {
            randomColumnIndexToMakeBigBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            while (ColumnManager.instance.gameColumns[randomColumnIndexToMakeBigBomb].GetNumberOfItemsToAdd() <= 0)
                randomColumnIndexToMakeBigBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
        }

        if (ControlBlock.instance.makeColorSplashBomb)
        {
            randomColumnIndexToMakeColorSplashBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            while (ColumnManager.instance.gameColumns[randomColumnIndexToMakeColorSplashBomb].GetNumberOfItemsToAdd() <= 0)
                randomColumnIndexToMakeColorSplashBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
        }

        if (ControlBlock.instance.makeColorOutBomb)
        {
            randomColumnIndexToMakeColorOutBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            while (ColumnManager.instance.gameColumns[randomColumnIndexToMakeColorOutBomb].GetNumberOfItemsToAdd() <= 0)
                randomColumnIndexToMakeColorOutBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
        }

        if (ControlBlock.instance.makeBonusBomb)
        {
            randomColumnIndexToMakeBonusBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            while (ColumnManager.instance.gameColumns[randomColumnIndexToMakeBonusBomb].GetNumberOfItemsToAdd() <= 0)
                randomColumnIndexToMakeBonusBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
        }

        // Columns start refilling 0.05 s apart; with three columns to fill, they start at 0, 0.05
        // and 0.1 s, and AssignNeighbours follows at 0.25 s.
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            if (ColumnManager.instance.gameColumns[i].GetNumberOfItemsToAdd() > 0)
            {
                ColumnManager.instance.gameColumns[i].Invoke("AddMissingItems", columnDelay);
                columnDelay += 0.05f;
            }
        }

        Invoke("AssignNeighbours", columnDelay + 0.1f);
    }

    /// <summary>
    /// Skipped outside Playing, so a hint scheduled before a pause or game over does nothing.
    /// </summary>
    void ShowHint()
    {
        if (GameManager.instance.gameState != GameState.Playing)
            return;

        for (int i = 0; i< suggestionItems.Count; i++)
        {
            suggestionItems[i].Animate();
        }
    }

    internal void StopShowingHint()
    {
        CancelInvoke("ShowHint");

        if (suggestionItems.Count > 0)
        {
            for (int i = 0; i < suggestionItems.Count; i++)
            {
                suggestionItems[i].StopAnimating();
            }
        }
    }

    /// <summary>
    /// When no move is left, the board is reshuffled through ReInitBlock.
    /// </summary>
    void CheckForPossibleMove()
    {
        if (!IsMovePossible())
        {
            print("No Moves Possible");
            ReInitBlock();
        }
    }

    /// <summary>
    /// Null entries are skipped, and the scan stops at the first item that reports a possible move.
    /// </summary>
    bool IsMovePossible()
    {
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count; j++)
            {
                if (ColumnManager.instance.gameColumns[i].ColorHexagonsList[j] != null && ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].isMovePossible())
                {
                    return true;
                }            
            }
        }

        return false;
    }

    /// <summary>
    /// Neighbours are linked first because the move check and the hint flood fill both read
    /// adjacentItems.
    /// </summary>
    internal void AssignNeighbours()
    {
        CancelInvoke("ShowHint");
        suggestionItems = new List<ColorHexagon>();
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            ColumnManager.instance.gameColumns[i].AssignNeighbours();
        }
        CheckForPossibleMove();
        CheckHint();
        Invoke("ShowHint", GameManager.instance.timeShowHint);
        GameManager.instance.objectFallingDuration = GameManager.instance.initialObjectFallingDuration;
        ControlBlock.instance.lockAction = false;
        ControlBlock.instance.freezeTimer = false;
    }

    /// <summary>
    /// Every column re-initialises its items, then AddMissingItems refills them and schedules
    /// AssignNeighbours, which checks again for a possible move.
    /// </summary>
    internal void ReInitBlock()
    {
        ControlBlock.instance.IsReInitBlock = true;
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            ColumnManager.instance.gameColumns[i].ReInitItem();
        }
        AddMissingItems();
    }

    /// <summary>
    /// Makes up to as many random tries as there are items on the board; the first flood-filled
    /// group of 3 or more becomes suggestionItems. If none is found, suggestionItems stays empty.
    /// </summary>
    void CheckHint()
    {
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count; j++)
            {
                // The row index is bounded by the count of the random column it is used on.
                ColumnScript randomColumn = ColumnManager.instance.gameColumns[UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length)];
                ColorHexagon firstHex = randomColumn.ColorHexagonsList[UnityEngine.Random.Range(0, randomColumn.ColorHexagonsList.Count)];
                // If the first pick has checkRandom cleared, one more random pick is taken and
                // flagged, which ends the loop.
                while (!firstHex.checkRandom)
                {
                    randomColumn = ColumnManager.instance.gameColumns[UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length)];
                    firstHex = randomColumn.ColorHexagonsList[UnityEngine.Random.Range(0, randomColumn.ColorHexagonsList.Count)];
                    firstHex.checkRandom = true;
                }

                CheckAllPossible(firstHex);

                // checkHint flags are cleared in both branches, so the next try's flood fill
                // starts with nothing marked as visited.
                if (listHint.Count >= 3)
                {
                    suggestionItems = new List<ColorHexagon>(listHint);
                    for (int k = 0; k < listHint.Count; k++)
                    {
                        listHint[k].checkHint = false;
                    }
                    listHint.Clear();
                    return;
                }
                else
                {
                    for (int k = 0; k < listHint.Count; k++)
                    {
                        listHint[k].checkHint = false;
                    }
                    listHint.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Recursive flood fill over adjacentItems with the same ID and a Normal block type, using
    /// checkHint to mark visited items. Example: if A's neighbour B and B's neighbour C share A's
    /// ID, listHint becomes A, B, C. The starting item is added whatever its type.
    /// </summary>
    void CheckAllPossible(ColorHexagon po)
    {
        if (!po.checkHint)
        {
            po.checkHint = true;
            listHint.Add(po);
        }

        for (int i = 0; i < po.adjacentItems.Length; i++)
        {
            if (po.adjacentItems[i] != null && po.adjacentItems[i].ID == po.ID)
            {
                if (!po.adjacentItems[i].checkHint && po.adjacentItems[i].blockType == BlockType.Normal)
                {
                    po.adjacentItems[i].checkHint = true;
                    listHint.Add(po.adjacentItems[i]);
                    CheckAllPossible(po.adjacentItems[i]);
                }
            }
        }
    }

    /// <summary>
    /// The chosen column index is also passed to the column's ChangeItem; a block type with no
    /// branch here changes nothing.
    /// </summary>
    internal void ChangeItem(BlockType blockType, SpecialBlock specialBlock)
    {
        if (blockType == BlockType.PaintBomb)
        {
            randomColumnIndexToMakePaintBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakePaintBomb].ChangeItem(randomColumnIndexToMakePaintBomb, blockType, specialBlock);
        }
        if (blockType == BlockType.ClockBomb)
        {
            randomColumnIndexToMakeClockBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeClockBomb].ChangeItem(randomColumnIndexToMakeClockBomb, blockType, specialBlock);
        }
        if (blockType == BlockType.ColorSplashBomb)
        {
            randomColumnIndexToMakeColorSplashBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeColorSplashBomb].ChangeItem(randomColumnIndexToMakeColorSplashBomb, blockType, specialBlock);
        }
        if (blockType == BlockType.ColorBomb)
        {
            randomColumnIndexToMakeColorBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeColorBomb].ChangeItem(randomColumnIndexToMakeColorBomb, blockType, specialBlock);
        }
        if (blockType == BlockType.BigBomb)
        {
            randomColumnIndexToMakeBigBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeBigBomb].ChangeItem(randomColumnIndexToMakeBigBomb, blockType, specialBlock);
        }
        if (blockType == BlockType.BonusBomb)
        {
            randomColumnIndexToMakeBonusBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeBonusBomb].ChangeItem(randomColumnIndexToMakeBonusBomb, blockType, specialBlock);
        }
        if (blockType == BlockType.LinearBomb)
        {
            randomColumnIndexToMakeLinearBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeLinearBomb].ChangeItem(randomColumnIndexToMakeLinearBomb, blockType, specialBlock);
        }
    }

    /// <summary>
    /// Only ColorBomb and PaintBomb are handled, each placed 0.5 s after the call.
    /// </summary>
    internal IEnumerator ChangeItemDelay(BlockType blockType, SpecialBlock specialBlock)
    {
        yield return new WaitForSeconds(0.5f);

        if (blockType == BlockType.ColorBomb)
        {
            randomColumnIndexToMakeColorBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakeColorBomb].ChangeItem(randomColumnIndexToMakeColorBomb, blockType, specialBlock);
        }

        if (blockType == BlockType.PaintBomb)
        {
            randomColumnIndexToMakePaintBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
            ColumnManager.instance.gameColumns[randomColumnIndexToMakePaintBomb].ChangeItem(randomColumnIndexToMakePaintBomb, blockType, specialBlock);
        }
    }

    /// <summary>
    /// Places the round's first special block in a random column 0.1 s after InitGame.
    /// </summary>
    private IEnumerator ChangeItemFirstTime(BlockType blockType, SpecialBlock specialBlock)
    {
        yield return new WaitForSeconds(0.1f);

        randomColumnIndexToMakePaintBomb = UnityEngine.Random.Range(0, ColumnManager.instance.gameColumns.Length);
        ColumnManager.instance.gameColumns[randomColumnIndexToMakePaintBomb].ChangeItem(randomColumnIndexToMakePaintBomb, blockType, specialBlock);
    }

    /// <summary>
    /// Each item gets the colour stored at map[row, column]. The items change 0.01 s apart in
    /// column order, so on a board of 72 items the last starts at 0.71 s, and both follow-up calls
    /// run at 0.72 s.
    /// </summary>
    internal void ChangeItemPaint()
    {
        float changeItemPaintDelay = 0f;
        PaintBombData.LoadDataFromLocal();
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count; j++)
            {
                StartCoroutine(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].ChangeToNormalItem(PaintBombData.map[j, i], changeItemPaintDelay));
                changeItemPaintDelay += 0.01f;
            }
        }

        Invoke("SetLockActionWhenPainting", changeItemPaintDelay + 0.01f);
        
        Invoke("AssignNeighbours", changeItemPaintDelay + 0.01f);
    }

    /// <summary>
    /// Releases lockActionWhenPainting once every repaint coroutine has been scheduled to start.
    /// </summary>
    void SetLockActionWhenPainting()
    {
        ControlBlock.instance.lockActionWhenPainting = false;
    }
}

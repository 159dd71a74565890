/*
 * Runs one timed round. InitGame resets state and the GUI from the saved profile. While Playing,
 * Update counts the time down, drains a power bar that triggers a color bomb when it overflows,
 * and spawns clock bombs at the seconds ControlBlock lists. Score, coin and exp are stored XORed
 * with a random mask and read back through GetScore, GetExp and GetCoin, so every write must
 * change a value and its mask together. When time runs out, Update only switches to GameOver;
 * GameOperations then starts the GameOver coroutine, and its SetResultData credits rewards,
 * applies the level bonus and levels up the profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake becomes the one every other script reaches
    /// through instance.
    /// </summary>
    public static GameManager instance = null;
    public GameObject[] ColorHexagonPrefabs;
    public GameObject[] specialObjectPrefabs;
    public float gapBetweenObjects = 0.7f;
    public float swappingTime = 0.8f;
    public float objectFallingDuration = 0.5f;
    /// <summary>
    /// Scoring tier from 1 to 3, set by AddScore from the size of the last cleared group.
    /// </summary>
    internal int levelScore = 1;
    internal int numberOfColumns;
    internal int numberOfRows;
    internal float initialObjectFallingDuration;
    public float totalTime = 60f;
    internal bool isBusy;
    public iTween.EaseType objectfallingEase;
    internal TextMesh scoreText;
    internal TextMesh jellyText;
    /// <summary>
    /// Never holds the plain score, only the score XORed with scoreRandomNumber; read it through
    /// GetScore.
    /// </summary>
    private int score;
    private int exp;
    private int coin;
    private int scoreRandomNumber;
    private int expRandomNumber;
    private int coinRandomNumber;
    private System.Random randomGenerator;
    private float bonus;
    private int bonusScore;
    private int totalScore;
    internal int totalScorePerTouch;

    /// <summary>
    /// Static count of items in the current clear; AddScore reads it, and InitGame and
    /// GameOperations reset it to 0 after each clear.
    /// </summary>
    internal static int numberOfItemsPoppedInaRow;
    public float time;
    public float timeShowHint = 4;

    public GameState gameState;
    /// <summary>
    /// Whole second at which the last clock bomb was spawned; a new one is armed only once the
    /// clock leaves that second.
    /// </summary>
    private int lastTime;
    public float totalPower = 100f;
    internal int NUMBER_OF_ITEMS = 5;
    /// <summary>
    /// Counts PlayAgain calls so that the full-screen ad is shown only on every fifth one.
    /// </summary>
    private int numberPlayAgain;
    internal float power;

    private bool isPlaySound;

    public bool showAd = false;
    public bool showTutorial = false;
    void Awake()
    {
        instance = this;
        // Profile and config are loaded here because Awake runs before Start, and InitGame reads
        // SaveManager.MyConfig for the volumes.
        SaveManager.LoadProfile();
        SaveManager.LoadConfig();
    }

    // Use this for initialization
    void Start()
    {
        InitGame(GameState.Lobby);
    }

    /// <summary>
    /// True only when the NumPlay key is missing or still 0.
    /// </summary>
    internal bool CheckFirstPlay()
    {
        int numPlay = PlayerPrefs.GetInt("NumPlay", 0);

        if (numPlay == 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Adds one to the stored NumPlay count, which makes CheckFirstPlay return false from then on.
    /// </summary>
    internal void SetNumPlay()
    {
        int numPlay = PlayerPrefs.GetInt("NumPlay", 0);
        numPlay += 1;
        PlayerPrefs.SetInt("NumPlay", numPlay);
    }
    void InitGame(GameState _gameState)
    {
        if (showAd)
        {
            AdManager.instance.InitAd();
        }


        gameState = _gameState;

        // Kept so that GameOperations.AssignNeighbours can restore objectFallingDuration after
        // each refill.
        initialObjectFallingDuration = objectFallingDuration;

        numberOfColumns = LevelStructure.instance.numberOfColumns;
        numberOfRows = LevelStructure.instance.numberOfRows;
        numberOfItemsPoppedInaRow = 0;
        isPlaySound = false;

        randomGenerator = new System.Random();

        // 0 XOR the mask equals the mask, so GetScore returns 0 here; the existing mask is reused,
        // not renewed.
        score = 0 ^ scoreRandomNumber;

        GUIManager.instance.Score = GetScore();
        time = totalTime;
        GUIManager.instance.totalTime = totalTime;
        GUIManager.instance.Time = totalTime;
        power = 0f;
        GUIManager.instance.totalPower = totalPower;
        GUIManager.instance.ColorBombBar = 0f;
        GUIManager.instance.ClearItemInGame();
        // Start, PlayAgain and Retry all pass Lobby, so the board is only built later by a
        // separate StartGame call.
        if (gameState == GameState.Playing)
        {
            StartGame();
        }
        SetCommonData();
        AudioManager.instance.SetVolumeBGM(SaveManager.MyConfig.VolumeBGM);
        AudioManager.instance.SetVolumeSFX(SaveManager.MyConfig.VolumeSFX);
    }

    /// <summary>
    /// Columns are set up first, then GameOperations and the clock bomb schedule, then the 3-second
    /// countdown starts on screen.
    /// </summary>
    internal void StartGame()
    {
        ColumnManager.instance.InitGame();
        GameOperations.instance.InitGame();
        ControlBlock.instance.RandomClockBomb();

        StartCoroutine(GUIManager.instance.ShowCountdownTime(3));
    }
    void Update()
    {
        if (gameState == GameState.Playing && !ControlBlock.instance.freezeTimer)
        {
            time -= Time.deltaTime;
            GUIManager.instance.Time = time;

            // Arms a clock bomb as soon as the whole-second part of time differs from the second
            // of the last spawn.
            if (((int)time) != lastTime)
            {
                ControlBlock.instance.makeClockBomb = true;
            }

            // For example, if timeToAppear holds 45, then at time 45.9 the cast gives 45, a bomb
            // spawns, lastTime becomes 45 and every 45 is removed, so the same second cannot spawn
            // twice.
            if (ControlBlock.instance.timeToAppear.Contains((int)time) && ControlBlock.instance.makeClockBomb)
            {
                lastTime = (int)time;
                ControlBlock.instance.makeClockBomb = false;
                ControlBlock.instance.timeToAppear.RemoveAll(x => x == (int)time);

                GameOperations.instance.ChangeItem(BlockType.ClockBomb, SpecialBlock.Color);
            }

            power -= Time.deltaTime * ControlBlock.instance.powerLostPerSecond;
            // On overflow, power is clamped to 100, a color bomb is placed 0.5 s later through
            // ChangeItemDelay, and SetPower zeroes the bar after 1 s while decay goes on.
            if (power > 100)
            {
                power = 100;
                ControlBlock.instance.makeColorBomb = true;
                StartCoroutine(GameOperations.instance.ChangeItemDelay(BlockType.ColorBomb, SpecialBlock.NoneColor));
                StartCoroutine(SetPower());
            }
            if (power < 0)
            {
                power = 0;
            }

            GUIManager.instance.ColorBombBar = power;

            // The timeout sound plays once per round under 12 seconds; isPlaySound is cleared when
            // time runs out and when a round is set up.
            if (time <= 12 && !isPlaySound && time > 0)
            {
                AudioManager.instance.PlaySoundEffect(SoundEffects.TimeOut);
                isPlaySound = true;
            }

            // This only ends the timer branch; the end screen comes when GameOperations sees
            // GameOver and starts the GameOver coroutine.
            if (time <= 0)
            {
                gameState = GameState.GameOver;
                ControlBlock.instance.BurstAllSpecialItemRemaining();
                isPlaySound = false;
            }
        }
    }
    private IEnumerator SetPower()
    {
        yield return new WaitForSeconds(1f);
        power = 0;
    }
    internal IEnumerator GameOver()
    {
        // Stops coroutines started on this GameManager, such as a pending SetPower.
        StopAllCoroutines();
        gameState = GameState.GameOver;
        GameOperations.instance.CancelInvoke("ShowHint");

        yield return new WaitForSeconds(1);
        GUIManager.instance.ShowGUI(GUIState.EndGame);
        AudioManager.instance.PlaySoundEffect(SoundEffects.GameOver);
        // Runs 1 s after the end screen is requested, so the results are filled in while it shows.
        SetResultData();
    }

    internal void SetCommonData()
    {
        SaveManager.LoadProfile();
        GUIManager.instance.Level = SaveManager.MyProfile.Level;
        GUIManager.instance.TotalCoin = SaveManager.MyProfile.Coin;

        // The float cast avoids integer division; for example, Exp 30 of MaxExp 100 gives a bar of
        // 0.3.
        GUIManager.instance.CurrentExp = (float)SaveManager.MyProfile.Exp / SaveManager.MyProfile.MaxExp;
    }
    internal void SetResultData()
    {
        SaveManager.LoadProfile();

        int random1 = randomGenerator.Next();
        // GetScore() / 10 is integer division, so a score of 57 gives 5 coins and CeilToInt
        // changes nothing.
        coin = Mathf.CeilToInt(GetScore() / 10) ^ random1;
        coinRandomNumber = random1;

        int random2 = randomGenerator.Next();
        exp = Mathf.CeilToInt(GetScore() / 10) ^ random2;
        expRandomNumber = random2;

        // The rewards are saved and the profile reloaded before the bonus is computed, so the
        // bonus uses the stored level before this round's level-ups.
        SaveManager.MyProfile.Coin += GetCoin();
        SaveManager.MyProfile.Exp += GetExp();

        SaveManager.SaveProfile();

        GUIManager.instance.Coin = GetCoin();
        GUIManager.instance.Exp = GetExp();

        SaveManager.LoadProfile();
        // Example: level 10 gives a bonus of 0.05; on a score of 57 that is ceil(2.85) = 3, so
        // totalScore is 60.
        bonus = SaveManager.MyProfile.Level / 200f;
        bonusScore = Mathf.CeilToInt(bonus * GetScore());
        totalScore = GetScore() + bonusScore;
        
        GUIManager.instance.Bonus = bonus;
        GUIManager.instance.BonusScore = bonusScore;

        // The best score stored includes the level bonus.
        if (totalScore > SaveManager.MyProfile.BestScore)
        {
            SaveManager.MyProfile.BestScore = totalScore;
            GUIManager.instance.newHighScore = true;
        }
        
        GUIManager.instance.TotalScore = totalScore;
        GUIManager.instance.BestScore = SaveManager.MyProfile.BestScore;

        int currentExp = SaveManager.MyProfile.Exp;
        int currentLevel = 0;
        // Example: Exp 250 with MaxExp 100 runs twice, leaving Exp 50 and the level raised by 2.
        // Exactly 100 does not level up, because the test is strictly greater.
        while (currentExp > SaveManager.MyProfile.MaxExp)
        {
            currentLevel++;
            currentExp -= SaveManager.MyProfile.MaxExp;
            SaveManager.MyProfile.Level += 1;
        }

        SaveManager.MyProfile.Exp = currentExp;

        // currentLevel is the number of levels gained this round, not the profile level.
        StartCoroutine(GUIManager.instance.SetCurrentExp(currentLevel,currentExp, SaveManager.MyProfile.MaxExp));

        FacebookManager.Instance.PostScore();

        // The second save keeps BestScore, Level and the reduced Exp.
        SaveManager.SaveProfile();
    }

    internal void AddScore()
    {
        int currentItemScore = 0;
        // 3–4 items score 2 each, 5–9 score 4 each, and any other count, including 0–2 and 10 or
        // more, scores 10 each; for example, 6 items give 24.
        if (numberOfItemsPoppedInaRow >= 3 && numberOfItemsPoppedInaRow <= 4)
        {
            currentItemScore = numberOfItemsPoppedInaRow * 2;
            levelScore = 1;
        }
        else if (numberOfItemsPoppedInaRow >= 5 && numberOfItemsPoppedInaRow <= 9)
        {
            currentItemScore = numberOfItemsPoppedInaRow * 4;
            levelScore = 2;
        }
        else
        {
            currentItemScore = numberOfItemsPoppedInaRow * 10;
            levelScore = 3;
        }

        // The bonus bomb multiplier applies to one clear only, because its flag is cleared here.
        if (ControlBlock.instance.destroyBonusBomb)
        {
            currentItemScore = currentItemScore * ControlBlock.instance.scoreBonusMultiple;
            ControlBlock.instance.destroyBonusBomb = false;
        }

        int random = randomGenerator.Next();

        // + binds tighter than ^, so this stores (old score + item score) XOR the new mask, and
        // the next line must save that mask.
        score = GetScore() + currentItemScore ^ random;

        scoreRandomNumber = random;

        // Accumulated here and shown, then zeroed, by GameOperations.CalculateScore.
        totalScorePerTouch = totalScorePerTouch + currentItemScore;

        GUIManager.instance.Score = GetScore();
    }

    /// <summary>
    /// XORing the stored value with its mask again gives back the plain score.
    /// </summary>
    public int GetScore()
    {
        return score ^ scoreRandomNumber;
    }

    public int GetExp()
    {
        return exp ^ expRandomNumber; 
    }

    public int GetCoin()
    {
        return coin ^ coinRandomNumber;
    }

    internal void PauseGame()
    {
        gameState = GameState.Pause;
    }

    internal void ResumeGame()
    {
        gameState = GameState.Playing;
    }

    /// <summary>
    /// InitGame runs before the columns reset. The ad is shown when the counter is 0, 5, 10 and so
    /// on, which means the first, sixth and eleventh calls.
    /// </summary>
    internal void PlayAgain()
    {
        InitGame(GameState.Lobby);
        ColumnManager.instance.ResetGame();
        if (numberPlayAgain % 5 == 0 && showAd)
        {
            AdManager.instance.ShowFullScreenAndroid();
        }

        numberPlayAgain++;
    }

    /// <summary>
    /// Unlike PlayAgain, the columns are reset first and the round starts at once through
    /// StartGame.
    /// </summary>
    internal void Retry()
    {
        ColumnManager.instance.ResetGame();
        InitGame(GameState.Lobby);
        StartGame();
    }

    internal void QuitGame()
    {
        if (showAd)
        {
            AdManager.instance.ShowFinishAndroid();
        }
    }
}

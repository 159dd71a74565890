/*
 * Drives a Unity NGUI interface through its screens: ranking, shop, in-game HUD, pause, results,
 * settings, sound config and tutorial. ShowGUI is the central switch: it records guiState, toggles
 * windows and starts rotation coroutines that turn one window edge-on and bring the next in, with
 * isRotating set while they run. Game code pushes values through write-only properties such as
 * Time, Score, Level and TotalCoin, which update labels or, once the game is over, start count-up
 * and icon-flight animations. Ranking rows are built from friend or world score lists, then
 * avatars are downloaded one at a time. Volume sliders and mute toggles persist through
 * SaveManager, and Update maps Escape to a back action chosen from guiState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide UI controller reached through the static instance; the panel groups below are wired
/// in the Inspector and every method reads from them.
/// </summary>
public class GUIManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake so other scripts can use it from their own Start onward.
    /// </summary>
    public static GUIManager instance;

    public DankDriver objDank;

    public LoadingClass loadingClass;

    public CommonClass commonClass;

    public RankClass rankClass;

    public SettingClass settingClass;

    public ConfigClass configClass;

    public ShopClass shopClass;

    public InGameClass inGameClass;

    public ResultClass resultClass;

    //other variable
    internal int clickReady = 0;

    internal int clickPlay = 0;

    internal int clickPlayFromShop = 0;

    internal int clickPlayAgain = 0;

    public GameObject mainUI;

    public GameObject tutorialUI;

    private GameObject tutorialObj;

    /// <summary>
    /// Set only once all friend or world avatar downloads have finished; ShowGridFriend swaps the
    /// visible grid only when the matching flag is true.
    /// </summary>
    private bool loadedFriend = false;

    private bool loadedWorld = false;

    /// <summary>
    /// Row counts of the last loaded friend and world lists; compared with FRIEND_PER_PAGE to
    /// decide whether the ranking view can be dragged.
    /// </summary>
    private int numberFriend = 0;

    private int numberWorld = 0;

    /// <summary>
    /// Mute toggles found under the config buttons; they are assigned only when
    /// ShowConfigWindow(true) runs, and the sound handlers below use them.
    /// </summary>
    private UIToggle toggleBGM;

    private UIToggle toggleSFX;

    /// <summary>
    /// Last non-drag volume for each channel, restored when a mute toggle is switched back off.
    /// </summary>
    private float valueBGM;

    private float valueSFX;

    /// <summary>
    /// More than 3 rows in a ranking list makes the view draggable; more than 4 shop items enables
    /// the shop drag collider.
    /// </summary>
    private int FRIEND_PER_PAGE = 3;

    private int ITEMS_PER_PAGE = 4;

    /// <summary>
    /// Divisor for ColorBombBar, so it has to be nonzero before that property is set.
    /// </summary>
    internal float totalPower;

    /// <summary>
    /// Latches the low-time warning so its tweens start once per countdown; ResetTimerGUI clears
    /// it.
    /// </summary>
    private bool isTimeOut = false;

    /// <summary>
    /// Length in seconds of each half of a window flip, so a screen change takes about 0.6 seconds.
    /// </summary>
    private float rotateDuration = 0.3f;

    /// <summary>
    /// True when PlayAgain was requested while paused; RotateFromResultToRank then skips the
    /// friend-ranking rebuild.
    /// </summary>
    private bool playAgainFromInGame = false;

    /// <summary>
    /// Start positions of the flying exp and coin icons, captured at EndGame so the icons can be
    /// put back after each animation.
    /// </summary>
    private Vector3[] iconExpPosition;

    private Vector3[] iconCoinPosition;

    internal bool newHighScore;

    internal float totalTime;

    /// <summary>
    /// Current screen; ShowGUI, the window methods and the Escape handling in Update read or write
    /// it.
    /// </summary>
    internal GUIState guiState;

    private Vector3 startViewCameraPos;

    private bool showItem;

    public bool isRotating = false;

    /// <summary>
    /// Ranking window position captured in Start; the window is parked far away while the shop is
    /// shown and moved back to this spot.
    /// </summary>
    private Vector3 rankPos;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Calls StartTracking on the Inspector-assigned objDank before any UI setup.
        objDank.StartTracking();

        guiState = GUIState.Rank;

        RegisterEventListener();

        // Read before any transition can move the window, so rankPos holds its real layout
        // position.
        rankPos = rankClass.rankWindow.transform.localPosition;

        GoogleAnalytics.instance.LogScreen("Ranking");

        // When the tutorial is to be shown, the stored NumPlay counter goes back to 0.
        if (GameManager.instance.showTutorial)
        {
            PlayerPrefs.SetInt("NumPlay", 0);
        }
    }

    /// <summary>
    /// Hooks the config buttons and sliders to their handlers once; the configClass references must
    /// be assigned before Start runs.
    /// </summary>
    void RegisterEventListener()
    {
        UIEventListener.Get(configClass.btnSoundBGM).onClick += onClickSoundBGM;
        UIEventListener.Get(configClass.btnSoundSFX).onClick += onClickSoundSFX;
        EventDelegate.Add(configClass.sliderBGM.onChange, onChangeSliderBGM);
        EventDelegate.Add(configClass.sliderSFX.onChange, onChangeSliderSFX);
        configClass.sliderBGM.onDragFinished += onDragFinishedSliderBGM;
        configClass.sliderSFX.onDragFinished += onDragFinishedSliderSFX;
    }

    // display value on inGameClass.mainWindow UI
    internal float Time
    {
        set
        {
            // Example with totalTime 60 and value 45.7: the bar shows 0.76 and the label shows
            // "45", because the cast truncates.
            inGameClass.timeBar.value = (value / totalTime);
            inGameClass.timeLabel.text = ((int)value).ToString();
            // The warning starts the first time the value falls in (0, 10]; isTimeOut stops later
            // frames from restarting the tweens.
            if (value <= 10 && value > 0 && !isTimeOut)
            {
                isTimeOut = true;
                inGameClass.iconTimeTweenRotation.enabled = true;
                inGameClass.iconTimeTweenRotation.PlayForward();
                inGameClass.timeLabelTweenColor.enabled = true;
                inGameClass.timeLabelTweenColor.PlayForward();
            }
            // At zero or below the warning tweens are rewound and the latch cleared, ready for the
            // next round.
            if (value <= 0)
            {
                ResetTimerGUI();
            }
        }
    }

    // display value on inGameClass.mainWindow UI
    internal float ColorBombBar
    {
        set
        {
            // The value is truncated before division, so 7.9 with totalPower 20 gives 7 / 20 =
            // 0.35.
            inGameClass.colorBombBar.value = (int)value / totalPower;
        }
    }

    // display value on commonclass.commonTopWindow UI
    internal int Level
    {
        set
        {
            // During play the label is written directly; once the game is over the value drives
            // the results animation instead.
            if (GameManager.instance.gameState != GameState.GameOver)
            {
                commonClass.lblLevel.text = value.ToString("N0");
            }
            else
            {
                // Score is parsed back from the result label; with no points there is nothing to
                // animate, so only the close button is re-enabled.
                if (Score > 0)
                {
                    StartCoroutine(PlayEarnExpAnim(value));
                }
                else
                {
                    resultClass.closeButton.isEnabled = true;
                }
            }
        }
    }

    // display value on commonclass.commonTopWindow UI
    internal float CurrentExp
    {
        set
        {
            // Ignored after game over, leaving the bar for SetCurrentExp to animate.
            if (GameManager.instance.gameState != GameState.GameOver)
            {
                commonClass.sliderExp.value = value;
            }
        }
    }

    /// <summary>
    /// Animates the exp bar after a game: it climbs 0.02 per frame, wrapping to 0 and adding one to
    /// the level label each time it passes 1, until no level-ups remain and it reaches currentExp /
    /// maxExp.
    /// </summary>
    internal IEnumerator SetCurrentExp(int levelIncrease, int currentExp, int maxExp)
    {
        // The wait equals PlayEarnExpAnim's running time (0.05 seconds per icon plus 1 second), so
        // the bar moves once the icons have landed.
        yield return new WaitForSeconds(resultClass.iconExpTween.Length * 0.05f + 1f);

        float currentSlider = commonClass.sliderExp.value;
        // Example: levelIncrease 1, currentExp 30, maxExp 120 gives target 0.25; the bar fills to
        // past 1, wraps to 0 with the level label up by one, then climbs and clamps at 0.25.
        float targetValue = (float)currentExp / maxExp;

        while (levelIncrease > 0 || currentSlider != targetValue)
        {
            currentSlider += 0.02f;
            if (levelIncrease == 0)
            {
                // Clamping makes currentSlider exactly equal targetValue, which is what ends the
                // float-comparison loop; if the bar already sits above the target it snaps
                // straight down.
                if (currentSlider > targetValue)
                {
                    currentSlider = targetValue;
                }
            }
            else
            {
                if (currentSlider > 1)
                {
                    currentSlider = 0;
                    levelIncrease--;
                    // The level label is written with "N0" group separators, so commas are removed
                    // before it is parsed.
                    int temp = int.Parse(commonClass.lblLevel.text.Replace(",", string.Empty));
                    temp++;
                    commonClass.lblLevel.text = temp.ToString("N0");
                }
            }
            commonClass.sliderExp.value = currentSlider;
            yield return null;
        }
    }

    // display value on commonclass.commonTopWindow UI
    internal int TotalCoin
    {
        set
        {
            // Same split as Level: the label during play, and the coin flight plus count-up after
            // game over.
            if (GameManager.instance.gameState != GameState.GameOver)
            {
                commonClass.lblCoin.text = value.ToString("N0");
            }
            else
            {
                if (Score > 0)
                {
                    StartCoroutine(PlayEarnCoinAnim(value));
                }
                else
                {
                    resultClass.closeButton.isEnabled = true;
                }
            }
        }
    }

    // display value on commonclass.commonTopWindow UI
    internal void SetFBData()
    {
        commonClass.fbName.gameObject.SetActive(true);
        // Requires a logged-in FacebookManager profile; the name is shown at once and the avatar
        // follows asynchronously.
        commonClass.fbName.text = FacebookManager.Instance.myFacebook.name;
        StartCoroutine(LoadMyAvatar());
    }

    // load avatar player on commonclass.commonTopWindow UI
    IEnumerator LoadMyAvatar()
    {
        // Downloads the player's large profile picture from the Facebook Graph API; on error it
        // logs and leaves the avatar hidden.
        WWW www = new WWW("https://graph.facebook.com/" + FacebookManager.Instance.myFacebook.id + "/picture?type=large");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Error attempting to load profile image: " + www.error);
            yield break;
        }
        else
        {
            commonClass.fbAvatar.gameObject.SetActive(true);
            commonClass.fbAvatar.mainTexture = www.texture;
        }
    }

    // display value on resultClass.resultWindow
    internal int Score
    {
        get
        {
            // The getter parses the result label, which the setter fills with plain ToString
            // without separators, so the round-trip parses.
            return int.Parse(resultClass.lblMyScore.text);
        }
        set
        {
            // One assignment updates both the in-game score and the results screen.
            inGameClass.scoreLabel.text = value.ToString();
            resultClass.lblMyScore.text = value.ToString();
        }
    }

    // display value on resultClass.resultWindow
    internal int BestScore
    {
        set
        {
            resultClass.lblBestScore.text = value.ToString();
        }
    }

    // display value on resultClass.resultWindow
    internal int Coin
    {
        set
        {
            resultClass.lblEarnCoin.text = value.ToString();
        }
    }

    // display value on resultClass.resultWindow
    internal int Exp
    {
        set
        {
            resultClass.lblEarnExp.text = value.ToString();
        }
    }

    // display value on resultClass.resultWindow
    internal float Bonus
    {
        set
        {
            // A fraction is shown as a percentage, so 0.25 becomes "(25%):".
            resultClass.lblBonus.text = "(" + (value * 100).ToString() + "%):";
        }
    }

    // display value on resultClass.resultWindow
    internal int BonusScore
    {
        set
        {
            resultClass.lblBonusScore.text = value.ToString();
        }
    }

    // display value on inGameClass.mainWindow UI
    internal float ScoreDynamic
    {
        set
        {
            inGameClass.scoreDynamic.text = value.ToString();
        }
    }

    // display value on resultClass.resultWindow
    internal int TotalScore
    {
        set
        {
            // Starts a count-up from 0 rather than writing the label directly; see AddTotalScore.
            StartCoroutine(AddTotalScore(value));
        }
    }

    /// <summary>
    /// Must run before any earn animation, because ResetPositionEarnExpCoinAnim restores icons from
    /// these arrays; ShowGUI(EndGame) calls it first.
    /// </summary>
    void StorePositionEarnExpCoinAnim()
    {
        iconExpPosition = new Vector3[resultClass.iconExpTween.Length];
        for (int i = 0; i < resultClass.iconExpTween.Length; i++)
        {
            iconExpPosition[i] = resultClass.iconExpTween[i].transform.localPosition;
        }
        iconCoinPosition = new Vector3[resultClass.iconCoinTween.Length];
        for (int i = 0; i < resultClass.iconCoinTween.Length; i++)
        {
            iconCoinPosition[i] = resultClass.iconCoinTween[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Rewinds and disables each icon tween, puts each icon back under its results container at its
    /// stored position, and resets coin icons to 80x80; this ends the animation, so the close
    /// button is enabled again.
    /// </summary>
    void ResetPositionEarnExpCoinAnim()
    {
        for (int i = 0; i < resultClass.iconExpTween.Length; i++)
        {
            resultClass.iconExpTween[i].ResetToBeginning();
            resultClass.iconExpTween[i].enabled = false;
            resultClass.iconExpTween[i].transform.parent = resultClass.earnExpObj.transform;
            resultClass.iconExpTween[i].transform.localPosition = iconExpPosition[i];
        }
        for (int i = 0; i < resultClass.iconCoinTween.Length; i++)
        {
            resultClass.iconCoinTween[i].transform.GetComponent<UISprite>().SetDimensions(80, 80);
            resultClass.iconCoinTween[i].ResetToBeginning();
            resultClass.iconCoinTween[i].enabled = false;
            resultClass.iconCoinTween[i].transform.parent = resultClass.earnCoinObj.transform;
            resultClass.iconCoinTween[i].transform.localPosition = iconCoinPosition[i];
        }
        resultClass.closeButton.isEnabled = true;
    }

    /// <summary>
    /// Flies each exp icon 0.05 seconds apart from its results slot to the top-bar level icon,
    /// re-parenting it first so both positions share one local space; after 1 more second all icons
    /// are reset.
    /// </summary>
    IEnumerator PlayEarnExpAnim(int level)
    {
        for (int i = 0; i < resultClass.iconExpTween.Length; i++)
        {
            resultClass.iconExpTween[i].transform.parent = commonClass.iconLevel.transform.parent;
            // The from position is read after re-parenting, so it is the icon's position in the
            // new parent's local space.
            resultClass.iconExpTween[i].from = resultClass.iconExpTween[i].transform.localPosition;
            resultClass.iconExpTween[i].to = commonClass.iconLevel.transform.localPosition;
            resultClass.iconExpTween[i].enabled = true;
            resultClass.iconExpTween[i].PlayForward();
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(1f);
        ResetPositionEarnExpCoinAnim();
    }

    /// <summary>
    /// Same flight for coin icons toward the top-bar coin icon; each icon grows to 88x88 once
    /// launched, and after 0.5 seconds the icons reset and the coin label counts up to the new
    /// total.
    /// </summary>
    IEnumerator PlayEarnCoinAnim(int coin)
    {
        for (int i = 0; i < resultClass.iconCoinTween.Length; i++)
        {
            resultClass.iconCoinTween[i].transform.parent = commonClass.iconCoin.transform.parent;
            resultClass.iconCoinTween[i].from = resultClass.iconCoinTween[i].transform.localPosition;
            resultClass.iconCoinTween[i].to = commonClass.iconCoin.transform.localPosition;
            resultClass.iconCoinTween[i].enabled = true;
            resultClass.iconCoinTween[i].PlayForward();
            yield return new WaitForSeconds(0.05f);
            resultClass.iconCoinTween[i].transform.GetComponent<UISprite>().SetDimensions(88, 88);
        }
        yield return new WaitForSeconds(0.5f);
        ResetPositionEarnExpCoinAnim();
        StartCoroutine(AddTotalCoin(coin));
    }

    /// <summary>
    /// Counts the level label up to level in about 50 frames; like AddTotalCoin, nothing happens
    /// when the target is not above the current label.
    /// </summary>
    IEnumerator AddLevel(int level)
    {
        int temp = int.Parse(commonClass.lblLevel.text.Replace(",", string.Empty));
        int step = (level - temp) / 50;
        while (temp < level)
        {
            if (step <= 0 && (level - temp) != 0)
            {
                step = 1;
            }
            temp = temp + step;
            if (temp > level)
            {
                temp = level;
            }
            commonClass.lblLevel.text = temp.ToString("N0");
            yield return null;
        }
    }

    /// <summary>
    /// Counts the coin label from its shown value up to coin. Example: "1,200" to 1450 gives step
    /// (1450 - 1200) / 50 = 5, so 50 frames; a gap under 50 gives step 0, which becomes 1 per
    /// frame.
    /// </summary>
    IEnumerator AddTotalCoin(int coin)
    {
        int temp = int.Parse(commonClass.lblCoin.text.Replace(",", string.Empty));
        int step = (coin - temp) / 50;
        // When coin is not above the shown value the loop never runs and the label stays as it is.
        while (temp < coin)
        {
            if (step <= 0 && (coin - temp) != 0)
            {
                step = 1;
            }
            temp = temp + step;
            // Clamps the last step so the label lands exactly on the target.
            if (temp > coin)
            {
                temp = coin;
            }
            commonClass.lblCoin.text = temp.ToString("N0");
            yield return null;
        }
    }

    IEnumerator AddTotalScore(int score)
    {
        // Always counts from 0. A score of 0 or less skips the loop, shows 0 and goes straight to
        // the badge and save.
        int temp = 0;
        resultClass.lblTotalScore.text = temp.ToString();
        // Example: 1000 gives step 20 and 50 frames; 37 gives step 0, raised to 1, so 37 frames.
        int step = (score) / 50;
        while (temp < score)
        {
            if (step <= 0 && score > 0)
            {
                step = 1;
            }
            temp = temp + step;
            if (temp > score)
            {
                temp = score;
            }
            resultClass.lblTotalScore.text = temp.ToString();
            yield return null;
        }
        //set Information to Profile
        if (newHighScore)
        {
            // The badge is shown once and the flag cleared, so a later result screen does not show
            // it again unless it is set anew.
            resultClass.newHighScoreObj.SetActive(true);
            newHighScore = false;
        }

        // Runs after the count-up finishes, including when the loop was skipped.
        GameManager.instance.SetCommonData();
    }

    // set GUI corresponds with gamestate
    internal void ShowGUI(GUIState _guiState)
    {
        // Each case switches windows for the requested screen and stores the resulting state;
        // PlayAgain and InGameFromShop store Rank and InGame rather than their own names.
        switch (_guiState)
        {
            case GUIState.PlayAgain:
                // Must be read before guiState is overwritten below; it decides whether
                // RotateFromResultToRank rebuilds the friend ranking.
                if (guiState == GUIState.Pause)
                {
                    playAgainFromInGame = true;
                }
                else
                {
                    playAgainFromInGame = false;
                }
                guiState = GUIState.Rank;
                inGameClass.pauseWindow.SetActive(false);
                inGameClass.mainWindow.SetActive(false);
                inGameClass.gridWindow.SetActive(true);
                commonClass.commonWindow.SetActive(true);
                commonClass.topBar.SetActive(true);
                commonClass.backgroundGame.SetActive(true);
                commonClass.backgroundResult.SetActive(false);
                ResetTimerGUI();
                ClearItemInGame();
                // The result window flips out and the ranking window flips in; the state is
                // already Rank while this runs.
                StartCoroutine(RotateFromResultToRank());

                AudioManager.instance.ResetSound(SoundEffects.TimeOut);
                break;
            case GUIState.Rank:
                guiState = GUIState.Rank;
                loadingClass.loadingWindow.SetActive(false);
                commonClass.commonWindow.SetActive(true);
                commonClass.commonTopWindow.SetActive(true);
                // Brings the ranking window back from its parked position in case the shop
                // transition moved it.
                rankClass.rankWindow.transform.localPosition = rankPos;
                rankClass.rankWindow.SetActive(true);
                shopClass.shopWindow.SetActive(false);
                resultClass.resultWindow.SetActive(false);
                inGameClass.mainWindow.SetActive(false);
                GoogleAnalytics.instance.LogScreen("Ranking");
                break;
            case GUIState.Shop:
                guiState = GUIState.Shop;
                // Clears any rotation left on the ranking tween before RotateFromRankToShop sets
                // its own from and to values.
                ResetRankTweenRotation();
                StartCoroutine(RotateFromRankToShop());
                break;
            case GUIState.InGameFromShop:
                ResetShopTweenRotation();
                // The flip runs in the background; the lines after it run right away, so the
                // common window hides while the shop is still turning.
                StartCoroutine(RotateFromShopToGame());
                inGameClass.pauseWindow.SetActive(false);
                commonClass.commonWindow.SetActive(false);
                guiState = GUIState.InGame;
                AdManager.instance.MakeBannerAndroidVisible(false);
                break;
            case GUIState.InGame:
                inGameClass.mainWindow.SetActive(true);
                AudioManager.instance.ResumeSound(SoundEffects.TimeOut);
                // Entering the game directly, without the shop flip, so the shop is reset and
                // hidden here and the item slots rebuilt from the saved profile.
                ResetShopTweenRotation();
                ResetTimerGUI();
                shopClass.shopWindow.SetActive(false);
                inGameClass.pauseWindow.SetActive(false);
                ClearItemShop();
                ClearItemInGame();
                InitItemInGame();
                guiState = GUIState.InGame;
                GoogleAnalytics.instance.LogScreen("In Game");
                break;
            case GUIState.EndGame:
                // Icon positions are captured before any Level or TotalCoin write can start an
                // earn animation.
                StorePositionEarnExpCoinAnim();
                inGameClass.mainWindow.SetActive(false);
                inGameClass.gridWindow.SetActive(false);
                resultClass.resultWindow.SetActive(true);
                // Kept disabled until an earn animation ends or a zero-score write re-enables it.
                resultClass.closeButton.isEnabled = false;
                commonClass.commonWindow.SetActive(true);
                commonClass.backgroundGame.SetActive(false);
                commonClass.backgroundResult.SetActive(true);
                guiState = GUIState.EndGame;
                ClearItemInGame();
                // Empties the friend grid; RotateFromResultToRank later rebuilds it through
                // UpdateFriendInRank.
                ClearRank();
                GoogleAnalytics.instance.LogScreen("Result");
                AdManager.instance.MakeBannerAndroidVisible(true);
                break;
            case GUIState.Pause:
                inGameClass.pauseWindow.SetActive(true);
                AudioManager.instance.PauseSound(SoundEffects.TimeOut);
                guiState = GUIState.Pause;
                GoogleAnalytics.instance.LogScreen("Pause");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns the ranking window from 0 to 90 degrees about Y until it is edge-on, parks it far
    /// off-screen, then turns the shop in from -90 to 0 and fills its items.
    /// </summary>
    internal IEnumerator RotateFromRankToShop()
    {
        isRotating = true;

        //hide rank window
        rankClass.rankWindowTweenRotation.enabled = true;
        rankClass.rankWindowTweenRotation.from = new Vector3(0, 0, 0);
        rankClass.rankWindowTweenRotation.to = new Vector3(0, 90, 0);
        rankClass.rankWindowTweenRotation.duration = rotateDuration;
        rankClass.rankWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(rankClass.rankWindowTweenRotation.duration);
        rankClass.rankWindowTweenRotation.ResetToBeginning();
        rankClass.rankWindowTweenRotation.enabled = false;
        // The ranking window is moved away rather than deactivated; rankPos is used to put it
        // back.
        rankClass.rankWindow.transform.localPosition = new Vector3(100000, 100000, 0);

        clickReady = 0;

        //show shop window
        shopClass.shopWindow.SetActive(true);
        shopClass.shopWindowTweenRotation.from = new Vector3(0, -90, 0);
        shopClass.shopWindowTweenRotation.to = new Vector3(0, 0, 0);
        shopClass.shopWindowTweenRotation.duration = rotateDuration;
        shopClass.shopWindowTweenRotation.enabled = true;
        shopClass.shopWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(shopClass.shopWindowTweenRotation.duration);

        isRotating = false;
        // Items are created only after the flip ends, so the new rows appear in the finished shop.
        InitItemShop();

        GoogleAnalytics.instance.LogScreen("Shop");
    }

    /// <summary>
    /// Reverse of RotateFromRankToShop: the shop turns out and is deactivated, then the ranking
    /// window returns to rankPos and turns in.
    /// </summary>
    internal IEnumerator RotateFromShopToRank()
    {
        clickReady = 0;

        isRotating = true;

        //hide shop window
        shopClass.shopWindowTweenRotation.enabled = true;
        shopClass.shopWindowTweenRotation.from = new Vector3(0, 0, 0);
        shopClass.shopWindowTweenRotation.to = new Vector3(0, 90, 0);
        shopClass.shopWindowTweenRotation.duration = rotateDuration;
        shopClass.shopWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(shopClass.shopWindowTweenRotation.duration);
        shopClass.shopWindowTweenRotation.ResetToBeginning();
        shopClass.shopWindowTweenRotation.enabled = false;
        shopClass.shopWindow.SetActive(false);

        //show rank window
        rankClass.rankWindow.transform.localPosition = rankPos;
        rankClass.rankWindowTweenRotation.from = new Vector3(0, -90, 0);
        rankClass.rankWindowTweenRotation.to = new Vector3(0, 0, 0);
        rankClass.rankWindowTweenRotation.duration = rotateDuration;
        rankClass.rankWindowTweenRotation.enabled = true;
        rankClass.rankWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(rankClass.rankWindowTweenRotation.duration);

        isRotating = false;

        GoogleAnalytics.instance.LogScreen("Ranking");
    }

    /// <summary>
    /// Turns the shop out, shows the in-game HUD with the player's owned items, waits 0.05 seconds
    /// and then tells GameManager to start the game.
    /// </summary>
    internal IEnumerator RotateFromShopToGame()
    {
        isRotating = true;

        //hide shop window
        shopClass.shopWindowTweenRotation.enabled = true;
        shopClass.shopWindowTweenRotation.from = new Vector3(0, 0, 0);
        shopClass.shopWindowTweenRotation.to = new Vector3(0, 90, 0);
        shopClass.shopWindowTweenRotation.duration = rotateDuration;
        shopClass.shopWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(shopClass.shopWindowTweenRotation.duration);

        // isRotating clears as soon as the shop is edge-on, before the HUD appears.
        isRotating = false;
        shopClass.shopWindowTweenRotation.ResetToBeginning();
        shopClass.shopWindowTweenRotation.enabled = false;
        shopClass.shopWindow.SetActive(false);

        clickPlayFromShop = 0;

        inGameClass.mainWindow.SetActive(true);

        ClearItemShop();
        InitItemInGame();
        GoogleAnalytics.instance.LogScreen("In Game");
        yield return new WaitForSeconds(0.05f);
        GameManager.instance.StartGame();
    }

    /// <summary>
    /// Turns the result window out, hides the high-score badge, then turns the ranking window in at
    /// rankPos.
    /// </summary>
    internal IEnumerator RotateFromResultToRank()
    {
        isRotating = true;

        //hide result window
        resultClass.resultWindowTweenRotation.enabled = true;
        resultClass.resultWindowTweenRotation.from = new Vector3(0, 0, 0);
        resultClass.resultWindowTweenRotation.to = new Vector3(0, 90, 0);
        resultClass.resultWindowTweenRotation.duration = rotateDuration;
        resultClass.resultWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(resultClass.resultWindowTweenRotation.duration);
        resultClass.resultWindowTweenRotation.ResetToBeginning();
        resultClass.resultWindowTweenRotation.enabled = false;
        resultClass.newHighScoreObj.SetActive(false);
        resultClass.resultWindow.SetActive(false);

        clickPlayAgain = 0;

        //show rank window
        rankClass.rankWindow.transform.localPosition = rankPos;
        rankClass.rankWindowTweenRotation.from = new Vector3(0, -90, 0);
        rankClass.rankWindowTweenRotation.to = new Vector3(0, 0, 0);
        rankClass.rankWindowTweenRotation.duration = rotateDuration;
        rankClass.rankWindowTweenRotation.enabled = true;
        rankClass.rankWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(rankClass.rankWindowTweenRotation.duration);

        isRotating = false;

        // The friend rows are rebuilt only when the restart did not come from the pause menu.
        if (!playAgainFromInGame)
        {
            UpdateFriendInRank();
        }
        GoogleAnalytics.instance.LogScreen("Ranking");
    }

    /// <summary>
    /// Resets the tween's start to 0 rotation, rewinds it and disables it, so the next flip starts
    /// from a flat window.
    /// </summary>
    void ResetRankTweenRotation()
    {
        rankClass.rankWindowTweenRotation.from = new Vector3(0, 0, 0);
        rankClass.rankWindowTweenRotation.ResetToBeginning();
        rankClass.rankWindowTweenRotation.enabled = false;
    }

    void ResetShopTweenRotation()
    {
        shopClass.shopWindowTweenRotation.from = new Vector3(0, 0, 0);
        shopClass.shopWindowTweenRotation.ResetToBeginning();
        shopClass.shopWindowTweenRotation.enabled = false;
    }

    /// <summary>
    /// Showing hides the whole main UI and creates a tutorial instance; hiding destroys that
    /// instance, so each show needs a matching hide.
    /// </summary>
    public void ShowTutorial(bool show)
    {
        if (show)
        {
            mainUI.SetActive(false);
            tutorialObj = (GameObject)Instantiate(tutorialUI);
            guiState = GUIState.Tutorial;
            GoogleAnalytics.instance.LogScreen("Tutorial");
        }
        else
        {
            mainUI.SetActive(true);
            DestroyObject(tutorialObj);
            guiState = GUIState.Rank;
            GoogleAnalytics.instance.LogScreen("Ranking");
        }
    }

    internal void ShowLogin(bool show)
    {
        if (show)
        {
            rankClass.btnLogin.SetActive(true);
        }
        else
        {
            rankClass.btnLogin.SetActive(false);
        }
    }

    internal void ShowLoading(bool show)
    {
        if (show)
        {
            rankClass.loadingIcon.SetActive(true);
        }
        else
        {
            rankClass.loadingIcon.SetActive(false);
        }
    }

    #region Facebook Login
    /// <summary>
    /// Swaps the login button for the loading icon before starting the Facebook login call.
    /// </summary>
    internal void LoginFB()
    {
        ShowLogin(false);
        ShowLoading(true);
        FacebookManager.Instance.CallFBLogin();
    }

    /// <summary>
    /// true shows the friend grid and offers the World button; false does the reverse. The grids
    /// swap only once that list's avatars are loaded, and dragging is enabled when the list has
    /// more than FRIEND_PER_PAGE rows.
    /// </summary>
    internal void ShowGridFriend(bool show)
    {
        if (show)
        {
            rankClass.btnFriend.gameObject.SetActive(!show);
            rankClass.btnWorld.gameObject.SetActive(show);
            // The view camera's drag bounds follow the chosen grid even while the grid is still
            // loading.
            rankClass.viewCamera.rootForBounds = rankClass.gridFriend.transform;
            if (loadedFriend)
            {
                rankClass.gridFriend.gameObject.SetActive(show);
                rankClass.gridWorld.gameObject.SetActive(!show);
                rankClass.loadingIcon.SetActive(false);
            }
            // Example: 5 friends is more than 3, so the drag collider gets the camera; 3 or fewer
            // clears it and the view cannot scroll.
            if (numberFriend > FRIEND_PER_PAGE)
            {
                rankClass.dragCollider.draggableCamera = rankClass.viewCamera;
            }
            else
            {
                rankClass.dragCollider.draggableCamera = null;
            }
        }
        else
        {
            rankClass.btnFriend.gameObject.SetActive(!show);
            rankClass.btnWorld.gameObject.SetActive(show);
            rankClass.viewCamera.rootForBounds = rankClass.gridWorld.transform;
            if (loadedWorld)
            {
                rankClass.gridFriend.gameObject.SetActive(show);
                rankClass.gridWorld.gameObject.SetActive(!show);
                rankClass.loadingIcon.SetActive(false);
            }
            if (numberWorld > FRIEND_PER_PAGE)
            {
                rankClass.dragCollider.draggableCamera = rankClass.viewCamera;
            }
            else
            {
                rankClass.dragCollider.draggableCamera = null;
            }
        }
    }

    internal void LoadFriend(FacebookListPlayed list)
    {
        StartCoroutine(LoadFriendInRank(list));
    }

    internal void LoadFriend(FacebookListScore list)
    {
        StartCoroutine(LoadFriendInRank(list));
    }

    /// <summary>
    /// Builds one friend row per frame: name, id, score, alternating background colour and rank i +
    /// 1, in list order. When all are added it stores the count and starts the avatar downloads.
    /// </summary>
    IEnumerator LoadFriendInRank(FacebookListPlayed list)
    {
        for (int i = 0; i < list.data.Count; i++)
        {
            GameObject temp = Instantiate(rankClass.playerInRank) as GameObject;
            PlayerInRank p = temp.GetComponent<PlayerInRank>();
            temp.name = list.data[i].user.name;
            p.FBName = list.data[i].user.name;
            p.ID = list.data[i].user.id;
            p.Score = list.data[i].score;
            p.rank = i;
            p.background.color = i % 2 == 0 ? new Color32(178, 105, 12, 255) : new Color32(219, 162, 40, 255);
            p.SetRank(i + 1);
            p.transform.parent = rankClass.gridFriend.transform;
            p.transform.localScale = Vector3.one;
            p.transform.localPosition = Vector3.zero;
            // Re-laying out after each row lets the grid grow visibly as rows arrive.
            rankClass.gridFriend.Reposition();
            rankClass.listFriend.Add(p);

            yield return null;
        }
        numberFriend = list.data.Count;
        StartCoroutine(LoadAvatarFriendRank());
    }

    /// <summary>
    /// Same row building as the FacebookListPlayed overload, for a score list.
    /// </summary>
    IEnumerator LoadFriendInRank(FacebookListScore list)
    {
        for (int i = 0; i < list.data.Count; i++)
        {
            GameObject temp = Instantiate(rankClass.playerInRank) as GameObject;
            PlayerInRank p = temp.GetComponent<PlayerInRank>();
            temp.name = list.data[i].user.name;
            p.FBName = list.data[i].user.name;
            p.ID = list.data[i].user.id;
            p.Score = list.data[i].score;
            p.rank = i;
            p.background.color = i % 2 == 0 ? new Color32(178, 105, 12, 255) : new Color32(219, 162, 40, 255);
            p.SetRank(i + 1);
            p.transform.parent = rankClass.gridFriend.transform;
            p.transform.localScale = Vector3.one;
            p.transform.localPosition = Vector3.zero;
            rankClass.gridFriend.Reposition();
            rankClass.listFriend.Add(p);

            yield return null;
        }
        numberFriend = list.data.Count;
        StartCoroutine(LoadAvatarFriendRank());
    }
    
    /// <summary>
    /// Downloads friend avatars one after another; a failed download is logged and that row keeps
    /// its default avatar. When the loop ends the friend grid is marked loaded and shown.
    /// </summary>
    IEnumerator LoadAvatarFriendRank()
    {
        for (int i = 0; i < rankClass.listFriend.Count; i++)
        {
            WWW www = new WWW("https://graph.facebook.com/" + rankClass.listFriend[i].ID + "/picture?type=large");
            yield return www;
            if (www.error != null)
            {
                Debug.Log("Error attempting to load profile image: " + www.error);
            }
            else
            {
                rankClass.listFriend[i].avatar.mainTexture = www.texture;
            }
        }
        loadedFriend = true;
        ShowGridFriend(true);
    }

    /// <summary>
    /// Refreshes the player's own row with the saved best score, sorts listFriend by score from
    /// high to low, then rebuilds the rows.
    /// </summary>
    private void UpdateFriendInRank()
    {
        SaveManager.LoadProfile();
        for (int a = 0; a < rankClass.listFriend.Count; a++)
        {
            // Only the first row matching the player's Facebook id is updated; with no Facebook
            // profile nothing changes.
            if (FacebookManager.Instance.myFacebook != null && rankClass.listFriend[a].ID == FacebookManager.Instance.myFacebook.id)
            {
                rankClass.listFriend[a].Score = SaveManager.MyProfile.BestScore;
                break;
            }
        }
        // Comparing p2 against p1 gives descending order, so the highest score comes first.
        rankClass.listFriend.Sort(delegate(PlayerInRank p1, PlayerInRank p2) { return p2.Score.CompareTo(p1.Score); });

        StartCoroutine(RePositionRank());
    }

    /// <summary>
    /// Creates new rows in gridFriend from listFriend, one per frame, reusing each entry's avatar
    /// texture and numbering ranks from the sorted order; EndGame's ClearRank has already emptied
    /// the grid.
    /// </summary>
    IEnumerator RePositionRank()
    {
        for (int i = 0; i < rankClass.listFriend.Count; i++)
        {
            GameObject temp = Instantiate(rankClass.playerInRank) as GameObject;
            PlayerInRank p = temp.GetComponent<PlayerInRank>();
            temp.name = rankClass.listFriend[i].FBName;
            p.FBName = rankClass.listFriend[i].FBName;
            p.ID = rankClass.listFriend[i].ID;
            p.Score = rankClass.listFriend[i].Score;
            p.rank = i;
            p.avatar.mainTexture = rankClass.listFriend[i].avatar.mainTexture;
            p.background.color = i % 2 == 0 ? new Color32(178, 105, 12, 255) : new Color32(219, 162, 40, 255);
            p.SetRank(i + 1);
            p.transform.parent = rankClass.gridFriend.transform;
            p.transform.localScale = Vector3.one;
            p.transform.localPosition = Vector3.zero;
            rankClass.gridFriend.Reposition();
            yield return null;
        }
    }

    internal void LoadWorld(FacebookListPlayed list)
    {
        StartCoroutine(LoadWorldInRank(list));
    }

    // load data rank world
    IEnumerator LoadWorldInRank(FacebookListPlayed list)
    {
        for (int i = 0; i < list.data.Count; i++)
        {
            GameObject temp = Instantiate(rankClass.playerInRank) as GameObject;
            PlayerInRank p = temp.GetComponent<PlayerInRank>();
            temp.name = list.data[i].user.name;
            p.FBName = list.data[i].user.name;
            p.ID = list.data[i].user.id;
            p.Score = list.data[i].score;
            p.background.color = i % 2 == 0 ? new Color32(178, 105, 12, 255) : new Color32(219, 162, 40, 255);
            p.SetRank(i + 1);
            p.transform.parent = rankClass.gridWorld.transform;
            p.transform.localScale = Vector3.one;
            p.transform.localPosition = Vector3.zero;
            rankClass.gridWorld.Reposition();
            rankClass.listWorld.Add(p);

            yield return null;
        }
        numberWorld = list.data.Count;
        StartCoroutine(LoadAvatarWorlRank());
    }

    // load avatar player in rank world
    IEnumerator LoadAvatarWorlRank()
    {
        for (int i = 0; i < rankClass.listWorld.Count; i++)
        {
            WWW www = new WWW("https://graph.facebook.com/" + rankClass.listWorld[i].ID + "/picture?type=large");
            yield return www;
            if (www.error != null)
            {
                Debug.Log("Error attempting to load profile image: " + www.error);
            }
            else
            {
                rankClass.listWorld[i].avatar.mainTexture = www.texture;
            }
        }
        loadedWorld = true;
    }

    /// <summary>
    /// Writes the saved best score into the player's own world row and re-lays out the grid without
    /// re-sorting.
    /// </summary>
    void UpdateWorldInRank()
    {
        SaveManager.LoadProfile();
        foreach (Transform child in rankClass.gridWorld.transform)
        {
            PlayerInRank p = child.GetComponent<PlayerInRank>();
            if (FacebookManager.Instance.myFacebook != null && p.ID == FacebookManager.Instance.myFacebook.id)
            {
                p.Score = SaveManager.MyProfile.BestScore;
                break;
            }
        }
        rankClass.gridWorld.Reposition();
    }

    /// <summary>
    /// Destroys only the friend grid's rows; listFriend and the world grid are left as they are.
    /// </summary>
    public void ClearRank()
    {
        foreach (Transform child in rankClass.gridFriend.transform)
        {
            DestroyObject(child.gameObject);
        }
    }

    #endregion
    #region Function Setting
    /// <summary>
    /// Opening shows the dimming overlay and plays the window tween forward; closing plays it
    /// backward and returns the state to Rank.
    /// </summary>
    internal void ShowSettingWindow(bool show)
    {
        if (show)
        {
            settingClass.opacitySetting.SetActive(true);
            settingClass.windowSettingTween.enabled = true;
            settingClass.windowSettingTween.PlayForward();
            guiState = GUIState.Setting;
            GoogleAnalytics.instance.LogScreen("Setting");
        }
        else
        {
            settingClass.opacitySetting.SetActive(false);
            settingClass.windowSettingTween.PlayReverse();
            guiState = GUIState.Rank;
            GoogleAnalytics.instance.LogScreen("Ranking");
        }
    }

    /// <summary>
    /// Adds one more-games entry per list item; an empty list adds nothing.
    /// </summary>
    internal void LoadMoreGame(List<Game> lstGame)
    {
        if (lstGame.Count > 0)
        {
            for (int i = 0; i < lstGame.Count; i++)
            {
                GameObject temp = Instantiate(settingClass.moreGamePrefabs) as GameObject;
                MoregameObject p = temp.GetComponent<MoregameObject>();
                temp.name = lstGame[i].Name;
                p.Name = lstGame[i].Name;
                p.Img_Url = lstGame[i].Icon_Url;
                p.Access_Url = lstGame[i].Access_Url;
                p.transform.parent = settingClass.gridMoreGame.transform;
                p.transform.localScale = Vector3.one;
                p.transform.localPosition = Vector3.zero;
                // Scrolling is turned on only when there are more than 3 entries and the settings
                // screen is open at that moment; otherwise the collider is turned off.
                if (lstGame.Count > 3 && guiState == GUIState.Setting)
                {
                    p.transform.GetComponentInChildren<UIDragCamera>().draggableCamera = settingClass.moreGameCamera;
                    settingClass.moreGameCollider.SetActive(true);
                }
                else
                {
                    settingClass.moreGameCollider.SetActive(false);
                }
                settingClass.gridMoreGame.Reposition();
            }
        }
    }

    internal void ShowConfigWindow(bool show)
    {
        // The config is loaded on both paths, so opening reads the latest saved volumes.
        SaveManager.LoadConfig();
        if (show)
        {
            configClass.configWindow.SetActive(true);
            toggleBGM = configClass.btnSoundBGM.GetComponentInChildren<UIToggle>();
            toggleSFX = configClass.btnSoundSFX.GetComponentInChildren<UIToggle>();
            // The chained assignment sets the slider and the remembered restore value to the saved
            // volume together.
            valueBGM = configClass.sliderBGM.value = SaveManager.MyConfig.VolumeBGM;
            valueSFX = configClass.sliderSFX.value = SaveManager.MyConfig.VolumeSFX;

            guiState = GUIState.Config;
            GoogleAnalytics.instance.LogScreen("Config");
        }
        else
        {
            // The animator is switched off so the closing scale tween controls the window;
            // CloseConfigWindow switches it back on.
            configClass.configWindowAnimator.enabled = false;
            configClass.configWindowTweenScale.enabled = true;
            configClass.configWindowTweenScale.PlayForward();
            StartCoroutine(CloseConfigWindow());
        }
    }

    /// <summary>
    /// After the scale tween's duration, hides the window, restores the animator, rewinds the tween
    /// and returns the state to Setting.
    /// </summary>
    IEnumerator CloseConfigWindow()
    {
        yield return new WaitForSeconds(configClass.configWindowTweenScale.duration);
        configClass.configWindow.SetActive(false);
        configClass.configWindowAnimator.enabled = true;
        configClass.configWindowTweenScale.ResetToBeginning();
        configClass.configWindowTweenScale.enabled = false;
        guiState = GUIState.Setting;

        GoogleAnalytics.instance.LogScreen("Setting");
    }

    /// <summary>
    /// A toggle reading true sets the BGM slider to 0; false restores the last dragged level. The
    /// result is saved at once.
    /// </summary>
    public void onClickSoundBGM(GameObject go)
    {
        if (toggleBGM.value)
        {
            configClass.sliderBGM.value = 0;
        }
        else
        {
            configClass.sliderBGM.value = valueBGM;
        }

        // Reloading before writing keeps the other saved config fields as they are on disk.
        SaveManager.LoadConfig();
        SaveManager.MyConfig.VolumeBGM = configClass.sliderBGM.value;
        SaveManager.SaveConfig();
    }

    public void onClickSoundSFX(GameObject go)
    {
        if (toggleSFX.value)
        {
            configClass.sliderSFX.value = 0;
        }
        else
        {
            configClass.sliderSFX.value = valueSFX;
        }

        SaveManager.LoadConfig();
        SaveManager.MyConfig.VolumeSFX = configClass.sliderSFX.value;
        SaveManager.SaveConfig();
    }

    /// <summary>
    /// Applies the volume live and keeps the mute toggle in step: any value above 0 turns it off,
    /// exactly 0 turns it on.
    /// </summary>
    public void onChangeSliderBGM()
    {
        AudioManager.instance.SetVolumeBGM(configClass.sliderBGM.value);
        if (configClass.sliderBGM.value > 0)
            toggleBGM.value = false;
        else
        {
            toggleBGM.value = true;
        }
    }

    public void onChangeSliderSFX()
    {
        AudioManager.instance.SetVolumeSFX(configClass.sliderSFX.value);
        if (configClass.sliderSFX.value > 0)
            toggleSFX.value = false;
        else
        {
            toggleSFX.value = true;
        }
    }

    /// <summary>
    /// The restore value changes only when a drag ends, so muting and unmuting returns to the level
    /// chosen last by dragging.
    /// </summary>
    public void onDragFinishedSliderBGM()
    {
        valueBGM = configClass.sliderBGM.value;

        SaveManager.LoadConfig();
        SaveManager.MyConfig.VolumeBGM = configClass.sliderBGM.value;
        SaveManager.SaveConfig();
    }

    public void onDragFinishedSliderSFX()
    {
        valueSFX = configClass.sliderSFX.value;

        SaveManager.LoadConfig();
        SaveManager.MyConfig.VolumeSFX = configClass.sliderSFX.value;
        SaveManager.SaveConfig();
    }

    #endregion

    #region Item Shop
    /// <summary>
    /// The state becomes Rank at once, while the flip back is still running.
    /// </summary>
    internal void BackFromShopToRank()
    {
        ResetShopTweenRotation();
        ClearItemShop();
        StartCoroutine(RotateFromShopToRank());
        guiState = GUIState.Rank;
    }

    /// <summary>
    /// Rebuilds the shop from scratch: destroys old rows, then makes one block per item index using
    /// ItemData entry i, sprite "item" + (i + 1) and ItemType cast from i, so ItemData's list and
    /// the ItemType enum must follow the same index order.
    /// </summary>
    internal void InitItemShop()
    {
        SaveManager.LoadProfile();
        foreach (Transform child in shopClass.gridItemShop.transform)
        {
            DestroyObject(child.gameObject);
        }

        for (int i = 0; i < GameManager.instance.NUMBER_OF_ITEMS; i++)
        {
            GameObject tempItem = Instantiate(shopClass.itemBlockPrefabs) as GameObject;
            ItemBlock p = tempItem.GetComponent<ItemBlock>();
            p.background.color = i % 2 == 0 ? new Color32(178, 105, 12, 255) : new Color32(219, 162, 40, 255);
            p.transform.parent = shopClass.gridItemShop.transform;
            p.transform.localScale = Vector3.one;
            p.transform.rotation = Quaternion.Euler(0, 0, 0);
            p.transform.localPosition = Vector3.zero;
            p.Name = ItemData.instance.listItemInfo[i].Name;
            p.Description = ItemData.instance.listItemInfo[i].Description;
            p.Price = ItemData.instance.listItemInfo[i].Price;
            p.itemObj.mySprite.spriteName = "item" + (i + 1);
            p.itemObj.itemType = (ItemType)i;
            p.itemObj.ID = i;
            // Example: with item level 5 and profile level 3 the block is disabled and shows 0
            // owned; at level 5 or above it shows the saved count.
            if (SaveManager.MyProfile.Level >= ItemData.instance.listItemInfo[i].Level)
            {
                p.itemObj.Amount = SaveManager.MyProfile.Items[i];
            }
            else
            {
                p.DisableItemBlock = true;
                p.itemObj.Amount = 0;
            }
            // With more than 4 items the rows get the item camera for dragging; with 4 or fewer
            // the drag collider is off.
            if (GameManager.instance.NUMBER_OF_ITEMS > ITEMS_PER_PAGE)
            {
                if (p.transform.GetComponentInChildren<UIDragCamera>() != null)
                {
                    p.transform.GetComponentInChildren<UIDragCamera>().draggableCamera = shopClass.itemCamera;
                }
                shopClass.itemCollider.SetActive(true);
            }
            else
            {
                shopClass.itemCollider.SetActive(false);
            }
            shopClass.gridItemShop.Reposition();
        }
    }

    public void ClearItemShop()
    {
        foreach (Transform child in shopClass.gridItemShop.transform)
        {
            DestroyObject(child.gameObject);
        }
    }

    /// <summary>
    /// Hides and rewinds the label first so a repeated call replays the fade from the start.
    /// </summary>
    internal void ShowLabelNotEnoughCoin()
    {
        ResetLabelNotEnoughCoin();
        shopClass.lblNotEnoughCoin.gameObject.SetActive(true);
        shopClass.lblNotEnoughCoinTweenAlpha.enabled = true;
        shopClass.lblNotEnoughCoinTweenAlpha.PlayForward();
    }

    void ResetLabelNotEnoughCoin()
    {
        shopClass.lblNotEnoughCoinTweenAlpha.ResetToBeginning();
        shopClass.lblNotEnoughCoinTweenAlpha.enabled = false;
        shopClass.lblNotEnoughCoin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the in-game item slots in index order with items the profile owns; indices with none
    /// are skipped, and once every slot is taken further owned items are not shown. Example: counts
    /// [2, 0, 1, 3] with two slots puts item 1 and item 3 in the slots and leaves out item 4.
    /// </summary>
    internal void InitItemInGame()
    {
        int j = 0;
        SaveManager.LoadProfile();
        for (int i = 0; i < GameManager.instance.NUMBER_OF_ITEMS; i++)
        {
            if (SaveManager.MyProfile.Items[i] > 0)
            {
                if (j < inGameClass.itemRootInGame.Length)
                {
                    GameObject tempItem = Instantiate(inGameClass.itemPrefabs) as GameObject;
                    ItemObject p = tempItem.GetComponent<ItemObject>();
                    tempItem.transform.parent = inGameClass.itemRootInGame[j].transform;
                    tempItem.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    tempItem.transform.localPosition = new Vector3(-3.4f, -1.9f, 0);
                    j++;
                    p.mySprite.spriteName = "item" + (i + 1);
                    p.itemType = (ItemType)i;
                    p.ID = i;
                    p.Amount = SaveManager.MyProfile.Items[i];
                }
            }
        }
    }

    /// <summary>
    /// Destroys every child under every in-game item slot, leaving the slots empty for
    /// InitItemInGame.
    /// </summary>
    public void ClearItemInGame()
    {
        for (int i = 0; i < inGameClass.itemRootInGame.Length; i++)
        {
            foreach (Transform child in inGameClass.itemRootInGame[i].transform)
            {
                DestroyObject(child.gameObject);
            }
        }
    }

    #endregion

    #region GUI In Game

    /// <summary>
    /// Example with time 3: shows "3", "2", "1" (playing the ready sound), then "GO!", each for the
    /// alpha tween's duration, then sets the game state to Playing. With 0 only "GO!" is shown; a
    /// negative value sets Playing at once.
    /// </summary>
    internal IEnumerator ShowCountdownTime(int time)
    {
        int i = time;
        while (i >= 0)
        {
            if (i != 0)
            {
                ShowCountdown(i.ToString());
            }
            else
            {
                ShowCountdown("GO!");
            }
            if (i == 1)
            {
                AudioManager.instance.PlaySoundEffect(SoundEffects.Ready);
            }

            // Each number is hidden and its tweens rewound before the next one is shown, so every
            // number plays the full tween.
            yield return new WaitForSeconds(inGameClass.countdownTweenAlpha.duration);
            HideCountdown();
            i--;
        }
        GameManager.instance.gameState = GameState.Playing;
    }

    void ShowCountdown(string value)
    {
        inGameClass.countdownLabel.text = value;
        inGameClass.countdownLabel.enabled = true;
        inGameClass.countdownTweenScale.enabled = true;
        inGameClass.countdownTweenAlpha.enabled = true;
        inGameClass.countdownTweenScale.PlayForward();
        inGameClass.countdownTweenAlpha.PlayForward();
    }

    internal void HideCountdown()
    {
        inGameClass.countdownTweenScale.ResetToBeginning();
        inGameClass.countdownTweenAlpha.ResetToBeginning();
        inGameClass.countdownTweenScale.enabled = false;
        inGameClass.countdownTweenAlpha.enabled = false;
        inGameClass.countdownLabel.enabled = false;
    }

    /// <summary>
    /// Pops a score at pos: levelScore 1, 2 or 3 picks font size 80, 100 or 120 (any other value
    /// uses 80), then the label fades while rising 100 units and is hidden after the fade's
    /// duration.
    /// </summary>
    internal void ShowDynamicScore(Vector3 pos)
    {
        switch (GameManager.instance.levelScore)
        {
            case 1:
                inGameClass.scoreDynamic.fontSize = 80;
                break;
            case 2:
                inGameClass.scoreDynamic.fontSize = 100;
                break;
            case 3:
                inGameClass.scoreDynamic.fontSize = 120;
                break;
            default:
                inGameClass.scoreDynamic.fontSize = 80;
                break;
        }
        
        inGameClass.scoreDynamic.gameObject.SetActive(true);
        inGameClass.scoreDynamic.transform.localPosition = pos;
        inGameClass.scoreDynamicTweenAlpha.enabled = true;
        inGameClass.scoreDynamicTweenAlpha.PlayForward();
        inGameClass.scoreDynamicTweenPosition.from = inGameClass.scoreDynamic.transform.localPosition;
        inGameClass.scoreDynamicTweenPosition.to = new Vector3(inGameClass.scoreDynamic.transform.localPosition.x, inGameClass.scoreDynamic.transform.localPosition.y + 100, inGameClass.scoreDynamic.transform.localPosition.z);
        inGameClass.scoreDynamicTweenPosition.enabled = true;
        inGameClass.scoreDynamicTweenPosition.PlayForward();

        StartCoroutine(ResetDynamicScore(inGameClass.scoreDynamicTweenAlpha.duration));
    }

    /// <summary>
    /// Rewinds and disables both tweens and hides the label once the given time has passed.
    /// </summary>
    IEnumerator ResetDynamicScore(float time)
    {
        yield return new WaitForSeconds(time);
        inGameClass.scoreDynamicTweenAlpha.ResetToBeginning();
        inGameClass.scoreDynamicTweenPosition.ResetToBeginning();
        inGameClass.scoreDynamicTweenAlpha.enabled = false;
        inGameClass.scoreDynamicTweenPosition.enabled = false;
        inGameClass.scoreDynamic.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restyles one cell in every column as a fever block; cells are found by the instantiated
    /// names "Column{n}(Clone)" and "Sprite{k}", where k = column count - level. Example: 7 columns
    /// and level 2 use Sprite5; a level not below the column count changes nothing.
    /// </summary>
    internal void ShowFerverGUI(int level)
    {
        if (level < ColumnManager.instance.gameColumns.Length)
        {
            for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
            {
                UISprite tempSprite = inGameClass.gridRoot.transform.Find("Column" + (i + 1) + "(Clone)").Find("Sprite" + (ColumnManager.instance.gameColumns.Length - level)).GetComponent<UISprite>();
                tempSprite.spriteName = "fever-block";
                tempSprite.SetDimensions(164, 148);
            }
        }
    }

    /// <summary>
    /// Starts the alpha tween on every cell of every column, from Sprite1 to the row count.
    /// </summary>
    internal void BlinkFerverGUI()
    {        
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < LevelStructure.instance.numberOfRows; j++)
            {
                TweenAlpha tempTweenAlpha = inGameClass.gridRoot.transform.Find("Column" + (i + 1) + "(Clone)").Find("Sprite" + (j + 1)).GetComponent<TweenAlpha>();
                tempTweenAlpha.enabled = true;
                tempTweenAlpha.PlayForward();
            }
        }
    }

    /// <summary>
    /// Rewinds every cell's blink and puts back the normal "grid" sprite at 124x108, undoing both
    /// ShowFerverGUI and BlinkFerverGUI.
    /// </summary>
    internal void ClearFerverGUI()
    {
        for (int i = 0; i < ColumnManager.instance.gameColumns.Length; i++)
        {
            for (int j = 0; j < LevelStructure.instance.numberOfRows; j++)
            {                
                TweenAlpha tempTweenAlpha = inGameClass.gridRoot.transform.Find("Column" + (i + 1) + "(Clone)").Find("Sprite" + (j + 1)).GetComponent<TweenAlpha>();                
                tempTweenAlpha.ResetToBeginning();
                tempTweenAlpha.enabled = false;

                UISprite tempSprite = inGameClass.gridRoot.transform.Find("Column" + (i + 1) + "(Clone)").Find("Sprite" + (j + 1)).GetComponent<UISprite>();
                tempSprite.spriteName = "grid";
                tempSprite.SetDimensions(124, 108);
            }
        }
    }

    /// <summary>
    /// Clearing isTimeOut lets the low-time warning fire again in the next countdown.
    /// </summary>
    internal void ResetTimerGUI()
    {
        isTimeOut = false;
        inGameClass.iconTimeTweenRotation.enabled = false;
        inGameClass.iconTimeTweenRotation.ResetToBeginning();
        inGameClass.timeLabelTweenColor.enabled = false;
        inGameClass.timeLabelTweenColor.ResetToBeginning();
    }

    #endregion

    #region Item Effect
    /// <summary>
    /// Waits a zero-length delay, then passes po, priority, blockType and the zero effect time to
    /// ControlBlock's special-bomb burst.
    /// </summary>
    internal IEnumerator PlayAnimHammer(int row, int col, ColorHexagon po, int priority, BlockType blockType, List<ColorHexagon> listBurst)
    {
        float effectTime = 0.0f;

        yield return new WaitForSeconds(effectTime);
        ControlBlock.instance.StartBurstSpecialBomb(po, priority, blockType, effectTime);
    }

    internal IEnumerator PlayAnimSpray(int row, int col, ColorHexagon po)
    {
        yield return new WaitForSeconds(0);
        StartCoroutine(ControlBlock.instance.BurstPaintBomb(po));
    }

    /// <summary>
    /// Places the spray effect over a hex cell: x = -287 + 92 * col, y = 195 - 116 * row, with odd
    /// columns 44 units higher. Example: row 1, col 3 gives (-11, 123); row 1, col 2 gives (-103,
    /// 79).
    /// </summary>
    internal void PlaySmokeEffect(int row, int col)
    {
        inGameClass.sprayEffect.gameObject.SetActive(true);
        if (col % 2 == 0)
        {
            inGameClass.sprayEffect.transform.localPosition = new Vector3(-287 + 92 * col, -116 * row + 195);
        }
        else
        {
            inGameClass.sprayEffect.transform.localPosition = new Vector3(-287 + 92 * col, 44 - 116 * row + 195);
        }
        inGameClass.sprayEffect.enabled = true;
        inGameClass.sprayEffect.Reset();
    }

    internal IEnumerator PlayAnimMagnet(int row, int col, ColorHexagon po, int priority, BlockType blockType, List<ColorHexagon> listBurst)
    {
        float effectTime = 0.0f;

        yield return new WaitForSeconds(effectTime);
        ControlBlock.instance.StartBurstSpecialBomb(po, priority, blockType, effectTime);
    }
    #endregion

    #region Update
    // Update is called once per frame
    void Update()
    {
        // The B key jumps straight to the ranking screen on any platform.
        if (Input.GetKeyDown(KeyCode.B))
        {
            ShowGUI(GUIState.Rank);
        }

        // Escape works as the back button only on Android and in the Windows editor.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                switch (guiState)
                {
                    case GUIState.Rank:
                        // On the ranking screen, back shows the Android finish ad when ads are
                        // enabled and quits the app otherwise.
                        if (GameManager.instance.showAd)
                        {
                            AdManager.instance.ShowFinishAndroid();
                        }
                        else
                        {
                            Application.Quit();
                        }
                        break;
                    case GUIState.Shop:
                        BackFromShopToRank();
                        break;
                    // Back is ignored during play, pause, results, stats and the common screen.
                    case GUIState.InGame:
                        break;
                    case GUIState.EndGame:
                        break;
                    case GUIState.Stats:
                        break;
                    case GUIState.Pause:
                        break;
                    case GUIState.Setting:
                        ShowSettingWindow(false);
                        guiState = GUIState.Rank;
                        break;
                    case GUIState.Common:
                        break;
                    case GUIState.Config:
                        ShowConfigWindow(false);
                        // The state becomes Setting right away, although the config window stays
                        // visible until CloseConfigWindow's tween ends.
                        guiState = GUIState.Setting;
                        break;
                    default:
                        break;
                }
            }
        }
    }
    #endregion
}

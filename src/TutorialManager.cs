/*
 * Runs a scripted, click-driven tutorial across rank, shop, main grid and result windows. Start
 * opens the rank stage, and ShowTutorial swaps windows through coroutines that rotate one window
 * out and the next one in. Each stage brings in a bee with a message bubble through ShowBee. Every
 * mouse press in Update advances a state machine keyed on currentMessage, which ChangeMessage and
 * ShowTutorialMessage write and which hiding the bee resets to WaitForClick, so presses made in
 * between do nothing. On the grid, the InitBlock, NotShowShadow, Play and DestroyBlock methods act
 * on fixed cells of the shared columns array, and most Play steps add to score.
 */
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Assigned in Awake, so Start methods in the scene can already read it; the latest instance to
    /// run Awake wins.
    /// </summary>
    public static TutorialManager instance;

    #endregion

    #region Variables

    #region
    /// <summary>
    /// Stage being shown. Start records Rank here, and ShowTutorial records Shop and Main; the
    /// Result case leaves it unchanged.
    /// </summary>
    private TutorialState currentState;
    /// <summary>
    /// Decides what a mouse press does in Update. WaitForClick, and any value Update has no action
    /// for, makes a press do nothing.
    /// </summary>
    private Message currentMessage;
    #endregion

    #region
    public GameObject[] ColorHexagonPrefabs;
    public GameObject[] specialObjectPrefabs;
    #endregion

    #region
    /// <summary>
    /// Scene references for the windows, buttons, overlays and tweens each stage drives. They are
    /// read without null checks, so each must be assigned before the tutorial starts.
    /// </summary>
    public CharacterTutorial charTutorial;
    public RankTutorial rankTutorial;
    public ShopTutorial shopTutorial;
    public MainTutorial mainTutorial;
    public ResultTutorial resultTutorial;
    #endregion

    #region
    /// <summary>
    /// Grid columns of the main window, fetched in RotateFromShopToGame and null before that, so
    /// every block method must run only after the main stage has begun. Indexed as
    /// columns[column].ColorHexagonsList[cell], with fixed indices up to column 6 and cell 5; a
    /// smaller grid throws IndexOutOfRangeException.
    /// </summary>
    private TutorialColumnScript[] columns;
    #endregion

    /// <summary>
    /// Only set to 0 in this class. TutorialEventReceiver counts the Ready and Play clicks in
    /// them.
    /// </summary>
    public int clickReady { get; set; }
    /// <summary>
    /// Zeroed in RotateFromShopToGame once the shop window is hidden, just as clickReady is in
    /// RotateFromRankToShop.
    /// </summary>
    public int clickPlayFromShop { get; set; }

    /// <summary>
    /// Running tutorial score shown in lblScore; it starts at 0 and only AddScore changes it.
    /// </summary>
    private int score;
   
    internal bool isTutorial = true;

    #endregion

    #region LIFE CYCLE

    /// <summary>
    /// Registers the singleton before any Start runs.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Begins at the rank stage with presses inert: currentMessage stays WaitForClick until the
    /// Welcome bubble has fully scaled in and ShowTutorialMessage sets it.
    /// </summary>
    void Start()
    {
        currentState = TutorialState.Rank;
        currentMessage = Message.WaitForClick;
        ShowTutorial(currentState);
    }

    #endregion

    #region TUTORIAL STATE
    /// <summary>
    /// Moves the tutorial to a stage. Rank only starts the intro coroutine. Shop and Main record
    /// the stage, hide the arrow and reset the outgoing window's rotation tween before starting the
    /// rotate coroutine, and Shop also locks the Play button until the shop message has been
    /// clicked past. Result swaps windows at once, with no rotation.
    /// </summary>
    public void ShowTutorial(TutorialState state)
    {
        switch (state)
        {
            case TutorialState.Rank:
                StartCoroutine(ShowRankTutorial());
                break;
            case TutorialState.Shop:
                currentState = TutorialState.Shop;
                ShowArrow(false);
                // Rewinds the rank tween so it is at rest before RotateFromRankToShop sets its
                // from, to and duration again.
                ResetRankTweenRotation();
                DisableControlShop();
                StartCoroutine(RotateFromRankToShop());
                break;
            case TutorialState.Main:
                currentState = TutorialState.Main;
                ShowArrow(false);
                ResetShopTweenRotation();
                StartCoroutine(RotateFromShopToGame());
                break;
            case TutorialState.Result:
                // The main and grid windows go off and the result window comes on in the same
                // frame.
                mainTutorial.mainWindow.SetActive(false);
                mainTutorial.gridWindow.SetActive(false);
                resultTutorial.resultWindow.SetActive(true);
                StartCoroutine(ShowResultTutorial());
                break;
            default:
                break;
        }
    }

    #endregion

    #region ROTATE WINDOW

    /// <summary>
    /// Turns the rank window from 0 to 90 degrees about Y so it ends edge-on, then hides it and
    /// turns the shop window in from -90 to 0. Each half waits the tween's 0.6 s duration, so the
    /// change takes about 1.2 s before ShowShopTutorial adds its own 0.5 s delay.
    /// </summary>
    internal IEnumerator RotateFromRankToShop()
    {
        rankTutorial.rankWindowTweenRotation.enabled = true;
        rankTutorial.rankWindowTweenRotation.from = new Vector3(0, 0, 0);
        rankTutorial.rankWindowTweenRotation.to = new Vector3(0, 90, 0);
        rankTutorial.rankWindowTweenRotation.duration = 0.6f;
        rankTutorial.rankWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(rankTutorial.rankWindowTweenRotation.duration);
        // The tween is rewound and disabled before the window is hidden, so the same tween can be
        // configured again for a later rotation.
        rankTutorial.rankWindowTweenRotation.ResetToBeginning();
        rankTutorial.rankWindowTweenRotation.enabled = false;
        rankTutorial.rankWindow.SetActive(false);

        // The Ready click count restarts from 0 now that the rank window is gone.
        clickReady = 0;
        shopTutorial.shopWindow.SetActive(true);
        // The shop window starts edge-on at -90 and turns to 0, the opposite half of the rank
        // window's turn.
        shopTutorial.shopWindowTweenRotation.from = new Vector3(0, -90, 0);
        shopTutorial.shopWindowTweenRotation.to = new Vector3(0, 0, 0);
        shopTutorial.shopWindowTweenRotation.duration = 0.6f;
        shopTutorial.shopWindowTweenRotation.enabled = true;

        shopTutorial.shopWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(shopTutorial.shopWindowTweenRotation.duration);

        StartCoroutine(ShowShopTutorial());
    }

    /// <summary>
    /// Same pattern as RotateFromRankToShop, but for shop to main. It waits one frame first and has
    /// no rotate-in: the main and grid windows appear at once. It then loads columns after the grid
    /// window is active and waits 0.05 s before ShowMainTutorial.
    /// </summary>
    internal IEnumerator RotateFromShopToGame()
    {
        yield return null;

        shopTutorial.shopWindowTweenRotation.enabled = true;
        shopTutorial.shopWindowTweenRotation.from = new Vector3(0, 0, 0);
        shopTutorial.shopWindowTweenRotation.to = new Vector3(0, 90, 0);
        shopTutorial.shopWindowTweenRotation.duration = 0.6f;
        shopTutorial.shopWindowTweenRotation.PlayForward();
        yield return new WaitForSeconds(shopTutorial.shopWindowTweenRotation.duration);
        shopTutorial.shopWindowTweenRotation.ResetToBeginning();
        shopTutorial.shopWindowTweenRotation.enabled = false;
        shopTutorial.shopWindow.SetActive(false);

        clickPlayFromShop = 0;
        mainTutorial.mainWindow.SetActive(true);
        mainTutorial.gridWindow.SetActive(true);
        // The first reader of columns is ShowShadowBlock, reached through ShowMainTutorial and
        // ShowBee, so this assignment must stay ahead of that coroutine.
        columns = TutorialColumnManager.instance.tutorialColumns;
        yield return new WaitForSeconds(0.05f);

        StartCoroutine(ShowMainTutorial());
    }

    #endregion

    #region RESET TWEEN ROTATION
    /// <summary>
    /// Puts the rank rotation tween back at 0 degrees and disables it; ShowTutorial calls it just
    /// before RotateFromRankToShop reconfigures the same tween.
    /// </summary>
    void ResetRankTweenRotation()
    {
        rankTutorial.rankWindowTweenRotation.from = new Vector3(0, 0, 0);
        rankTutorial.rankWindowTweenRotation.ResetToBeginning();
        rankTutorial.rankWindowTweenRotation.enabled = false;
    }

    /// <summary>
    /// Same reset for the shop tween, done before RotateFromShopToGame turns the shop window out.
    /// </summary>
    void ResetShopTweenRotation()
    {
        shopTutorial.shopWindowTweenRotation.from = new Vector3(0, 0, 0);
        shopTutorial.shopWindowTweenRotation.ResetToBeginning();
        shopTutorial.shopWindowTweenRotation.enabled = false;
    }
    #endregion

    #region SHOW CONTROL
    /// <summary>
    /// Rank intro: locks the Ready button, waits 0.5 s, shows the overlay and slides in the bee.
    /// Ready stays locked until the second press, in the MoneyAndLevel case of Update.
    /// </summary>
    IEnumerator ShowRankTutorial()
    {
        DisableControlRank();
        yield return new WaitForSeconds(0.5f);
        ShowOpacity(TutorialState.Rank, true);
        StartCoroutine(ShowBee(Message.Welcome, true));
    }

    /// <summary>
    /// Shop intro, started at the end of RotateFromRankToShop; ShowTutorial(Shop) has already
    /// locked the Play button.
    /// </summary>
    IEnumerator ShowShopTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        ShowOpacity(TutorialState.Shop, true);
        StartCoroutine(ShowBee(Message.Shop, true));
    }

    /// <summary>
    /// Main intro: the Main case of ShowOpacity is empty, so no overlay is shown; the BeginPlay
    /// message shadows every grid cell through ShowShadowBlock instead.
    /// </summary>
    IEnumerator ShowMainTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowBee(Message.BeginPlay, true));
    }

    /// <summary>
    /// Result intro, entered from the NearTheEnd press; the Result message it shows is followed by
    /// Finish, whose press ends the tutorial.
    /// </summary>
    IEnumerator ShowResultTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        ShowOpacity(TutorialState.Result, true);
        StartCoroutine(ShowBee(Message.Result, true));
    }

    /// <summary>
    /// Switches a stage window's overlay on or off. Main has no overlay, and every call here passes
    /// true.
    /// </summary>
    void ShowOpacity(TutorialState state, bool show)
    {
        switch (state)
        {
            case TutorialState.Rank:
                rankTutorial.opacity.gameObject.SetActive(show);
                break;
            case TutorialState.Shop:
                shopTutorial.opacity.gameObject.SetActive(show);
                break;
            case TutorialState.Main:
                break;
            case TutorialState.Result:
                resultTutorial.opacity.gameObject.SetActive(show);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets NGUI draw depths, where a higher depth draws on top. For the two button prompts it also
    /// lifts the button's background and label just above the overlay. Example: ClickReady puts the
    /// overlay at 16, the Ready background at 17 and its label at 18, so the button draws over the
    /// dimming. The only calls come from ShowArrow, with MoneyAndLevel, ClickReady, Shop or
    /// ClickPlay.
    /// </summary>
    void SetDepthOpacity(Message message)
    {
        switch (message)
        {
            case Message.Welcome:
                rankTutorial.opacity.depth = 16;
                break;
            case Message.MoneyAndLevel:
                // For the level and coin step the overlay sits at depth 11, lower than the 16 used
                // for the Ready prompt.
                rankTutorial.opacity.depth = 11;
                break;
            case Message.ClickReady:
                rankTutorial.opacity.depth = 16;
                rankTutorial.bgReady.depth = 17;
                rankTutorial.lblReady.depth = 18;
                break;
            case Message.Shop:
                shopTutorial.opacity.depth = 20;
                break;
            case Message.ClickPlay:
                shopTutorial.opacity.depth = 30;
                shopTutorial.bgPlay.depth = 31;
                shopTutorial.lblPlay.depth = 32;
                break;
            case Message.WaitForClick:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Places the bobbing arrow for a prompt. localPosition is set to the tween's from value so the
    /// bob starts there and moves 10 to 15 units along y, then the matching overlay depths are
    /// applied. ClickReady and ClickPlay do not activate the arrow; they rely on it still being on
    /// from MoneyAndLevel or Shop.
    /// </summary>
    void ShowArrow(Message message)
    {
        switch (message)
        {
            case Message.MoneyAndLevel:
                charTutorial.arrowTweenPosition.gameObject.SetActive(true);
                charTutorial.arrowTweenPosition.from = new Vector3(-210, 440, 0);
                charTutorial.arrowTweenPosition.to = new Vector3(-210, 455, 0);
                charTutorial.arrowTweenPosition.transform.localPosition = new Vector3(-210, 440, 0);
                SetDepthOpacity(Message.MoneyAndLevel);
                break;
            case Message.ClickReady:
                charTutorial.arrowTweenPosition.from = new Vector3(-5, -280, 0);
                charTutorial.arrowTweenPosition.to = new Vector3(-5, -295, 0);
                charTutorial.arrowTweenPosition.transform.localPosition = new Vector3(-5, -280, 0);
                // Turned half a turn about z. No other case sets localRotation, so this rotation
                // stays in place for the Shop and ClickPlay positions too.
                charTutorial.arrowTweenPosition.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
                SetDepthOpacity(Message.ClickReady);
                break;
            case Message.Shop:
                charTutorial.arrowTweenPosition.gameObject.SetActive(true);
                charTutorial.arrowTweenPosition.from = new Vector3(-187, 388, 0);
                charTutorial.arrowTweenPosition.to = new Vector3(-187, 378, 0);
                charTutorial.arrowTweenPosition.transform.localPosition = new Vector3(-187, 388, 0);
                SetDepthOpacity(Message.Shop);
                break;
            case Message.ClickPlay:
                charTutorial.arrowTweenPosition.from = new Vector3(-5, -280, 0);
                charTutorial.arrowTweenPosition.to = new Vector3(-5, -295, 0);
                charTutorial.arrowTweenPosition.transform.localPosition = new Vector3(-5, -280, 0);
                SetDepthOpacity(Message.ClickPlay);
                break;
            case Message.WaitForClick:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows or hides the arrow without touching its tween values; ShowTutorial hides it on each
    /// window change.
    /// </summary>
    void ShowArrow(bool show)
    {
        charTutorial.arrowTweenPosition.gameObject.SetActive(show);
    }

    /// <summary>
    /// Positions the bobbing hand for currentMessage, so callers must set currentMessage through
    /// ChangeMessage first. NormalTap puts the hand at (-94, 0). The five tap-bomb steps share (2,
    /// -160). PaintBomb sits 20 units lower, at (2, -180), and is turned -155 degrees about z. Any
    /// other message, ClockBomb included, leaves the hand as it is.
    /// </summary>
    void ShowHand()
    {
        switch (currentMessage)
        {
            case Message.NormalTap:
                charTutorial.handTweenPosition.enabled = true;
                charTutorial.handTweenPosition.gameObject.SetActive(true);
                charTutorial.handTweenPosition.from = new Vector3(-94, 0, 0);
                charTutorial.handTweenPosition.to = new Vector3(-94, -10, 0);
                charTutorial.handTweenPosition.transform.localPosition = new Vector3(-94, 0, 0);
                break;
            case Message.BigBomb:
            case Message.LinearBomb:
            case Message.ColorBomb:
            case Message.ColorSplashBomb:
            case Message.ColorOutBomb:
                charTutorial.handTweenPosition.enabled = true;
                charTutorial.handTweenPosition.gameObject.SetActive(true);
                charTutorial.handTweenPosition.from = new Vector3(2, -160, 0);
                charTutorial.handTweenPosition.to = new Vector3(2, -170, 0);
                charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -160, 0);
                break;
            case Message.PaintBomb:
                charTutorial.handTweenPosition.enabled = true;
                charTutorial.handTweenPosition.gameObject.SetActive(true);
                charTutorial.handTweenPosition.from = new Vector3(2, -180, 0);
                charTutorial.handTweenPosition.to = new Vector3(2, -190, 0);
                // Nothing else here sets the hand's rotation; PaintBomb is the last step that
                // shows the hand.
                charTutorial.handTweenPosition.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -155));
                charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -180, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the hand after each demonstrated tap.
    /// </summary>
    void ShowHand(bool show)
    {
        charTutorial.handTweenPosition.gameObject.SetActive(show);
    }

    /// <summary>
    /// With show true, slides the bee in, waits for its tween to finish, then opens the bubble. For
    /// Welcome the bubble keeps the text already in messageContent; the other listed cases set the
    /// text and currentMessage at once through ChangeMessage. With show false the message argument
    /// is ignored: the bubble starts shrinking, which sets currentMessage to WaitForClick one frame
    /// later, and the bee slides back only after the bubble's duration.
    /// </summary>
    IEnumerator ShowBee(Message message, bool show)
    {
        if (show)
        {
            charTutorial.beeTweenPosition.enabled = true;
            charTutorial.beeTweenPosition.PlayForward();
            yield return new WaitForSeconds(charTutorial.beeTweenPosition.duration);
            switch (message)
            {
                case Message.Welcome:
                    StartCoroutine(ShowTutorialMessage(true, message));
                    break;
                case Message.Shop:
                    StartCoroutine(ShowTutorialMessage(true, message));
                    // ChangeMessage writes currentMessage now, before the bubble has finished
                    // scaling, so a press during the scale-in is already handled by Update.
                    ChangeMessage(message);
                    ShowArrow(Message.Shop);
                    break;
                case Message.BeginPlay:
                    StartCoroutine(ShowTutorialMessage(true, message));
                    ChangeMessage(message);
                    // Runs after ChangeMessage(BeginPlay), so ShowShadowBlock sees BeginPlay and
                    // shadows every cell.
                    ShowShadowBlock();
                    break;
                case Message.ConditionBig:
                case Message.ConditionLinear:
                case Message.ConditionColor:
                case Message.ConditionClock:
                case Message.ConditionPaint:
                case Message.ConditionSplash:
                case Message.ConditionOut:
                case Message.NearTheEnd:
                case Message.Result:
                    StartCoroutine(ShowTutorialMessage(true, message));
                    ChangeMessage(message);
                    break;
            }
        }
        else
        {
            // The bubble starts hiding first. Its coroutine sets currentMessage to WaitForClick
            // after one frame, which overrides the next-step message that Update has just set.
            StartCoroutine(ShowTutorialMessage(false, Message.WaitForClick));
            yield return new WaitForSeconds(charTutorial.messageTweenScale.duration);
            charTutorial.beeTweenPosition.PlayReverse();
            yield return new WaitForSeconds(charTutorial.beeTweenPosition.duration);
        }
    }

    /// <summary>
    /// Scales the bubble in or out after a one-frame wait. On show, currentMessage takes
    /// messageType only once the scale tween has run its full duration; for Welcome, where nothing
    /// else sets it, presses stay inert until the bubble is fully open. On hide, currentMessage
    /// becomes WaitForClick straight after the first frame, before the bubble shrinks.
    /// </summary>
    IEnumerator ShowTutorialMessage(bool show, Message messageType)
    {
        yield return null;
        if (show)
        {
            charTutorial.messageTweenScale.gameObject.SetActive(true);
            charTutorial.messageTweenScale.enabled = true;
            charTutorial.messageTweenScale.PlayForward();
            yield return new WaitForSeconds(charTutorial.messageTweenScale.duration);
            currentMessage = messageType;
        }
        else
        {
            currentMessage = Message.WaitForClick;
            charTutorial.messageTweenScale.PlayReverse();
            yield return new WaitForSeconds(charTutorial.messageTweenScale.duration);
            charTutorial.messageTweenScale.enabled = false;
            charTutorial.messageTweenScale.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets currentMessage and, for most messages, the bubble text. Welcome, ClickReady, ClickPlay,
    /// ConditionBonus, BonusBomb and WaitForClick leave messageContent.text as it is, so the bubble
    /// keeps the last text it had.
    /// </summary>
    void ChangeMessage(Message messageType)
    {
        currentMessage = messageType;
        switch (messageType)
        {
            case Message.Welcome:
                break;
            case Message.MoneyAndLevel:
                charTutorial.messageContent.text = "Levels and coins you earn are shown in the upper ...";
                break;
            case Message.ClickReady:
                break;
            case Message.Shop:
                charTutorial.messageContent.text = "Place where you can buy everything to reach higher scores ...";
                break;
            case Message.ClickPlay:
                break;
            case Message.BeginPlay:
                charTutorial.messageContent.text = "Help me exploit honey ...";
                break;
            case Message.NormalTap:
                charTutorial.messageContent.text = "Dissolve more than 3 BLOCKS in one tap ...";
                break;
            case Message.ConditionBig:
                charTutorial.messageContent.text = "You get a BIG BOMB when you dissolve BLOCKS with the same color 3 times in a row ...";
                break;
            case Message.BigBomb:
                charTutorial.messageContent.text = "Tap BIG BOMB to dissolve 2-tier surrounding it ...";
                break;
            case Message.ConditionLinear:
                charTutorial.messageContent.text = "You get a LINEAR BOMB when you dissolve 8 BLOCKS with one tap ...";
                break;
            case Message.LinearBomb:
                charTutorial.messageContent.text = "Tap LINEAR BOMB to dissolve the BLOCKS with the same linear ...";
                break;
            case Message.ConditionColor:
                charTutorial.messageContent.text = "Fill the gauge on the top by dissolve the BLOCKS continually. A COLOR BLOCKS will be generated";
                break;
            case Message.ColorBomb:
                charTutorial.messageContent.text = "Tap COLOR BOMB to dissolve maximum BLOCKS with the same color ...";
                break;
            case Message.ConditionClock:
                charTutorial.messageContent.text = "You randomly get a CLOCK BOMB in game ...";
                break;
            case Message.ClockBomb:
                charTutorial.messageContent.text = "Dissolve CLOCK BOMB to have extra 5 seconds in game ...";
                break;
            case Message.ConditionPaint:
                charTutorial.messageContent.text = "You get a PAINT BOMB at the beginning of the game ...";
                break;
            case Message.PaintBomb:
                charTutorial.messageContent.text = "If PAINT BOMB reach to the bottom, a beautiful picture will be drawn ...";
                break;
            case Message.ConditionSplash:
                charTutorial.messageContent.text = "You get a COLOR SPLASH BOMB randomly with every 10 or more BLOCKS dissolved ...";
                break;
            case Message.ColorSplashBomb:
                charTutorial.messageContent.text = "Tap COLOR SPLASH BOMB to dissolve all BLOCKS with the same color 3-tier surrounding it ...";
                break;
            case Message.ConditionOut:
                charTutorial.messageContent.text = "You get a COLOR OUT BOMB randomly with every 10 or more BLOCKS dissolved ...";
                break;
            case Message.ColorOutBomb:
                charTutorial.messageContent.text = "Tap COLOR OUT BOMB to dissolve all BLOCKS with the same color ...";
                break;
            case Message.ConditionBonus:
                break;
            case Message.BonusBomb:
                break;
            case Message.NearTheEnd:
                charTutorial.messageContent.text = "Thank you, you are near the end of tutorial, just one step more ...";
                break;
            case Message.Result:
                charTutorial.messageContent.text = "Here are your result, note that you can buy items in shop by coin and more level you have, more score you get ...";
                break;
            case Message.Finish:
                charTutorial.messageContent.text = "Now It's your turn, you need get as many SCORE as you in 60 seconds. Beat your friends and protect the forest! ...";
                break;
            case Message.WaitForClick:
                break;
            default:
                break;
        }
    }

    #endregion

    #region CONTROL CONTROL

    /// <summary>
    /// Sets NGUI UIButton.isEnabled; the four helpers below use this pair to lock and unlock the
    /// Ready and Play buttons.
    /// </summary>
    void DisableSpecificControl(UIButton btn)
    {
        btn.isEnabled = false;
    }

    void EnableSpecificControl(UIButton btn)
    {
        btn.isEnabled = true;
    }

    /// <summary>
    /// Ready is locked for the rank intro and unlocked on the MoneyAndLevel press.
    /// </summary>
    void DisableControlRank()
    {
        DisableSpecificControl(rankTutorial.btnReady);
    }

    void EnableControlRank()
    {
        EnableSpecificControl(rankTutorial.btnReady);
    }

    /// <summary>
    /// Play is locked when the shop stage opens and unlocked on the press that dismisses the Shop
    /// message.
    /// </summary>
    void DisableControlShop()
    {
        DisableSpecificControl(shopTutorial.btnPlay);
    }

    void EnableControlShop()
    {
        EnableSpecificControl(shopTutorial.btnPlay);
    }

    #endregion

    #region BLOCK CONTROL

    /// <summary>
    /// Applies grid shading for currentMessage. BeginPlay shadows every cell, and NormalTap lifts
    /// the shadow from the three cells of the first tap. Other messages leave the shading alone;
    /// the bomb steps call their NotShowShadow methods from Update instead.
    /// </summary>
    void ShowShadowBlock()
    {
        switch (currentMessage)
        {
            case Message.BeginPlay:
                ShowAllShadowBlock(true);
                break;
            case Message.NormalTap:
                ShowShadowTapNormal();
                break;
            case Message.ConditionBig:
                break;
            case Message.BigBomb:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Visits every cell of every column: true calls SelectFail on each cell, and false calls
    /// UnSelectMe on each. It shadows everything before one area is picked out with UnSelectMe, and
    /// clears everything at the start of each Play coroutine.
    /// </summary>
    void ShowAllShadowBlock(bool show)
    {
        for (int i = 0; i < columns.Length; i++)
        {
            ColorHexagon[] items = columns[i].ColorHexagonsList;
            for (int j = 0; j < items.Length; j++)
            {
                if (show)
                {
                    items[j].SelectFail();
                }
                else
                {
                    items[j].UnSelectMe();
                }
            }
        }
    }

    /// <summary>
    /// Lifts the shadow from the three cells that DestroyBlockNormal later hides: column 1 cell 1,
    /// column 2 cell 0 and column 3 cell 1.
    /// </summary>
    void ShowShadowTapNormal()
    {
        columns[1].ColorHexagonsList[1].UnSelectMe();
        columns[2].ColorHexagonsList[0].UnSelectMe();
        columns[3].ColorHexagonsList[1].UnSelectMe();
    }

    /// <summary>
    /// Lifts the shadow from the 19 cells DestroyBlockBig hides, including the Big Bomb at column 3
    /// cell 2. The list matches DestroyBlockBig entry for entry, so the lit area is exactly what
    /// later disappears.
    /// </summary>
    void NotShowShadowBig()
    {
        columns[1].ColorHexagonsList[1].UnSelectMe();
        columns[1].ColorHexagonsList[2].UnSelectMe();
        columns[1].ColorHexagonsList[3].UnSelectMe();
        columns[2].ColorHexagonsList[0].UnSelectMe();
        columns[2].ColorHexagonsList[1].UnSelectMe();
        columns[2].ColorHexagonsList[2].UnSelectMe();
        columns[2].ColorHexagonsList[3].UnSelectMe();
        columns[3].ColorHexagonsList[0].UnSelectMe();
        columns[3].ColorHexagonsList[1].UnSelectMe();
        columns[3].ColorHexagonsList[2].UnSelectMe();
        columns[3].ColorHexagonsList[3].UnSelectMe();
        columns[3].ColorHexagonsList[4].UnSelectMe();
        columns[4].ColorHexagonsList[0].UnSelectMe();
        columns[4].ColorHexagonsList[1].UnSelectMe();
        columns[4].ColorHexagonsList[2].UnSelectMe();
        columns[4].ColorHexagonsList[3].UnSelectMe();
        columns[5].ColorHexagonsList[1].UnSelectMe();
        columns[5].ColorHexagonsList[2].UnSelectMe();
        columns[5].ColorHexagonsList[3].UnSelectMe();
    }

    /// <summary>
    /// Lights the 18 cells DestroyBlockLinear hides, in the same order, with the Linear Bomb at
    /// column 3 cell 2 among them.
    /// </summary>
    void NotShowShadowLinear()
    {
        columns[0].ColorHexagonsList[0].UnSelectMe();
        columns[0].ColorHexagonsList[3].UnSelectMe();
        columns[1].ColorHexagonsList[1].UnSelectMe();
        columns[1].ColorHexagonsList[3].UnSelectMe();
        columns[2].ColorHexagonsList[1].UnSelectMe();
        columns[2].ColorHexagonsList[2].UnSelectMe();
        columns[3].ColorHexagonsList[0].UnSelectMe();
        columns[3].ColorHexagonsList[1].UnSelectMe();
        columns[3].ColorHexagonsList[2].UnSelectMe();
        columns[3].ColorHexagonsList[3].UnSelectMe();
        columns[3].ColorHexagonsList[4].UnSelectMe();
        columns[3].ColorHexagonsList[5].UnSelectMe();
        columns[4].ColorHexagonsList[1].UnSelectMe();
        columns[4].ColorHexagonsList[2].UnSelectMe();
        columns[5].ColorHexagonsList[1].UnSelectMe();
        columns[5].ColorHexagonsList[3].UnSelectMe();
        columns[6].ColorHexagonsList[0].UnSelectMe();
        columns[6].ColorHexagonsList[3].UnSelectMe();
    }

    /// <summary>
    /// Lights the 14 cells DestroyBlockColor hides, the Color Bomb cell included.
    /// </summary>
    void NotShowShadowColor()
    {
        columns[0].ColorHexagonsList[0].UnSelectMe();
        columns[0].ColorHexagonsList[4].UnSelectMe();
        columns[1].ColorHexagonsList[3].UnSelectMe();
        columns[2].ColorHexagonsList[2].UnSelectMe();
        columns[2].ColorHexagonsList[5].UnSelectMe();
        columns[3].ColorHexagonsList[0].UnSelectMe();
        columns[3].ColorHexagonsList[2].UnSelectMe();
        columns[3].ColorHexagonsList[4].UnSelectMe();
        columns[4].ColorHexagonsList[3].UnSelectMe();
        columns[5].ColorHexagonsList[0].UnSelectMe();
        columns[5].ColorHexagonsList[4].UnSelectMe();
        columns[5].ColorHexagonsList[5].UnSelectMe();
        columns[6].ColorHexagonsList[0].UnSelectMe();
        columns[6].ColorHexagonsList[5].UnSelectMe();
    }

    /// <summary>
    /// Lights the 9 cells DestroyBlockSplash hides, the Color Splash Bomb cell included.
    /// </summary>
    void NotShowShadowSplash()
    {
        columns[0].ColorHexagonsList[2].UnSelectMe();
        columns[2].ColorHexagonsList[1].UnSelectMe();
        columns[2].ColorHexagonsList[3].UnSelectMe();
        columns[3].ColorHexagonsList[2].UnSelectMe();
        columns[3].ColorHexagonsList[3].UnSelectMe();
        columns[3].ColorHexagonsList[5].UnSelectMe();
        columns[4].ColorHexagonsList[4].UnSelectMe();
        columns[5].ColorHexagonsList[3].UnSelectMe();
        columns[6].ColorHexagonsList[1].UnSelectMe();
    }

    /// <summary>
    /// Lights the 5 cells DestroyBlockOut hides, the Color Out Bomb cell included.
    /// </summary>
    void NotShowShadowOut()
    {
        columns[0].ColorHexagonsList[3].UnSelectMe();
        columns[0].ColorHexagonsList[5].UnSelectMe();
        columns[3].ColorHexagonsList[1].UnSelectMe();
        columns[3].ColorHexagonsList[2].UnSelectMe();
        columns[4].ColorHexagonsList[5].UnSelectMe();
    }

    /// <summary>
    /// Hides the three cells lit for the normal tap; InitBlockBig shows them again with colours 2,
    /// 3 and 5.
    /// </summary>
    void DestroyBlockNormal()
    {
        columns[1].ColorHexagonsList[1].HideMe();
        columns[2].ColorHexagonsList[0].HideMe();
        columns[3].ColorHexagonsList[1].HideMe();
    }

    /// <summary>
    /// Hides the 19-cell Big Bomb area; InitBlockLinear re-shows the same 19 cells for the next
    /// step.
    /// </summary>
    void DestroyBlockBig()
    {
        columns[1].ColorHexagonsList[1].HideMe();
        columns[1].ColorHexagonsList[2].HideMe();
        columns[1].ColorHexagonsList[3].HideMe();
        columns[2].ColorHexagonsList[0].HideMe();
        columns[2].ColorHexagonsList[1].HideMe();
        columns[2].ColorHexagonsList[2].HideMe();
        columns[2].ColorHexagonsList[3].HideMe();
        columns[3].ColorHexagonsList[0].HideMe();
        columns[3].ColorHexagonsList[1].HideMe();
        columns[3].ColorHexagonsList[2].HideMe();
        columns[3].ColorHexagonsList[3].HideMe();
        columns[3].ColorHexagonsList[4].HideMe();
        columns[4].ColorHexagonsList[0].HideMe();
        columns[4].ColorHexagonsList[1].HideMe();
        columns[4].ColorHexagonsList[2].HideMe();
        columns[4].ColorHexagonsList[3].HideMe();
        columns[5].ColorHexagonsList[1].HideMe();
        columns[5].ColorHexagonsList[2].HideMe();
        columns[5].ColorHexagonsList[3].HideMe();
    }

    /// <summary>
    /// Hides the 18-cell Linear Bomb area; InitBlockColor re-shows exactly these cells.
    /// </summary>
    void DestroyBlockLinear()
    {
        columns[0].ColorHexagonsList[0].HideMe();
        columns[0].ColorHexagonsList[3].HideMe();
        columns[1].ColorHexagonsList[1].HideMe();
        columns[1].ColorHexagonsList[3].HideMe();
        columns[2].ColorHexagonsList[1].HideMe();
        columns[2].ColorHexagonsList[2].HideMe();
        columns[3].ColorHexagonsList[0].HideMe();
        columns[3].ColorHexagonsList[1].HideMe();
        columns[3].ColorHexagonsList[2].HideMe();
        columns[3].ColorHexagonsList[3].HideMe();
        columns[3].ColorHexagonsList[4].HideMe();
        columns[3].ColorHexagonsList[5].HideMe();
        columns[4].ColorHexagonsList[1].HideMe();
        columns[4].ColorHexagonsList[2].HideMe();
        columns[5].ColorHexagonsList[1].HideMe();
        columns[5].ColorHexagonsList[3].HideMe();
        columns[6].ColorHexagonsList[0].HideMe();
        columns[6].ColorHexagonsList[3].HideMe();
    }

    /// <summary>
    /// Hides the 14-cell Color Bomb area; InitBlockSplash re-shows them.
    /// </summary>
    void DestroyBlockColor()
    {
        columns[0].ColorHexagonsList[0].HideMe();
        columns[0].ColorHexagonsList[4].HideMe();
        columns[1].ColorHexagonsList[3].HideMe();
        columns[2].ColorHexagonsList[2].HideMe();
        columns[2].ColorHexagonsList[5].HideMe();
        columns[3].ColorHexagonsList[0].HideMe();
        columns[3].ColorHexagonsList[2].HideMe();
        columns[3].ColorHexagonsList[4].HideMe();
        columns[4].ColorHexagonsList[3].HideMe();
        columns[5].ColorHexagonsList[0].HideMe();
        columns[5].ColorHexagonsList[4].HideMe();
        columns[5].ColorHexagonsList[5].HideMe();
        columns[6].ColorHexagonsList[0].HideMe();
        columns[6].ColorHexagonsList[5].HideMe();
    }

    /// <summary>
    /// Hides the 9-cell splash area; InitBlockOut re-shows them.
    /// </summary>
    void DestroyBlockSplash()
    {
        columns[0].ColorHexagonsList[2].HideMe();
        columns[2].ColorHexagonsList[1].HideMe();
        columns[2].ColorHexagonsList[3].HideMe();
        columns[3].ColorHexagonsList[2].HideMe();
        columns[3].ColorHexagonsList[3].HideMe();
        columns[3].ColorHexagonsList[5].HideMe();
        columns[4].ColorHexagonsList[4].HideMe();
        columns[5].ColorHexagonsList[3].HideMe();
        columns[6].ColorHexagonsList[1].HideMe();
    }

    /// <summary>
    /// Hides the 5-cell Color Out area; InitBlockClock re-shows them.
    /// </summary>
    void DestroyBlockOut()
    {
        columns[0].ColorHexagonsList[3].HideMe();
        columns[0].ColorHexagonsList[5].HideMe();
        columns[3].ColorHexagonsList[1].HideMe();
        columns[3].ColorHexagonsList[2].HideMe();
        columns[4].ColorHexagonsList[5].HideMe();
    }

    /// <summary>
    /// Plays the paint bomb demo as a timed sequence. Five cells vanish for 0.5 s and return with
    /// the paint bomb moved from column 6 cell 4 to cell 5. After 0.2 s every cell is recoloured
    /// one at a time, and after a further 0.5 s all cells are shadowed and the bee brings the
    /// NearTheEnd message. PlayPaintTutorial leaves that last step to this coroutine.
    /// </summary>
    IEnumerator DestroyBlockPaint()
    {
        columns[3].ColorHexagonsList[4].HideMe();
        columns[4].ColorHexagonsList[3].HideMe();
        columns[5].ColorHexagonsList[4].HideMe();
        columns[5].ColorHexagonsList[5].HideMe();
        columns[6].ColorHexagonsList[5].HideMe();

        yield return new WaitForSeconds(0.5f);

        columns[3].ColorHexagonsList[4].Show();
        columns[4].ColorHexagonsList[3].Show();
        columns[5].ColorHexagonsList[4].Show();
        columns[5].ColorHexagonsList[5].Show();
        columns[6].ColorHexagonsList[5].Show();
        // Cell 5 of column 6 becomes the paint bomb, and cell 4, where InitBlockPaint placed it,
        // turns back into a colour-1 cell.
        columns[6].ColorHexagonsList[5].ChangeToSpecialItem(BlockType.PaintBomb);
        columns[6].ColorHexagonsList[4].ChangeToNormalItem(1);

        yield return new WaitForSeconds(0.2f);

        // Each column's colour is (i + 1) % 5, which gives 1, 2, 3 and 4 for columns 0 to 3 and 1
        // and 2 for columns 5 and 6. Column 4 would get 0, so it is given 5 instead. The paint
        // bomb at column 6 cell 5 is included and becomes a colour-2 cell.
        for (int i = 0; i < columns.Length; i++)
        {
            for (int j = 0; j < columns[i].ColorHexagonsList.Length; j++)
            {
                if (i != 4)
                {
                    columns[i].ColorHexagonsList[j].ChangeToNormalItem((i + 1) % 5);
                }
                else
                {
                    columns[i].ColorHexagonsList[j].ChangeToNormalItem(5);
                }

                // The wait sits inside the inner loop, so the sweep recolours one cell per step,
                // column by column, taking about 0.01 s and at least one frame per cell.
                yield return new WaitForSeconds(0.01f);
            }
        }

        yield return new WaitForSeconds(0.5f);

        ShowAllShadowBlock(true);

        StartCoroutine(ShowBee(Message.NearTheEnd, true));
    }


    /// <summary>
    /// Sets up the Big Bomb step. It refills the three cells hidden by the normal tap with colours
    /// 2, 3 and 5, waits 1 s, turns column 3 cell 2 into the Big Bomb, shadows every cell except
    /// that one and brings in ConditionBig. Every InitBlock coroutine except InitBlockPaint puts
    /// its bomb on column 3 cell 2.
    /// </summary>
    IEnumerator InitBlockBig()
    {
        //Init screen
        columns[1].ColorHexagonsList[1].ChangeToNormalItem(2);
        columns[1].ColorHexagonsList[1].Show();
        columns[2].ColorHexagonsList[0].ChangeToNormalItem(3);
        columns[2].ColorHexagonsList[0].Show();
        columns[3].ColorHexagonsList[1].ChangeToNormalItem(5);
        columns[3].ColorHexagonsList[1].Show();
        yield return new WaitForSeconds(1.0f);
        columns[3].ColorHexagonsList[2].ChangeToSpecialItem(BlockType.BigBomb);
        ShowAllShadowBlock(true);
        columns[3].ColorHexagonsList[2].UnSelectMe();
        StartCoroutine(ShowBee(Message.ConditionBig, true));
    }

    /// <summary>
    /// Re-shows the 19 cells DestroyBlockBig hid. Column 3 cell 2 is set to colour 1 first and
    /// becomes the Linear Bomb after the 1 s wait; the prompt is ConditionLinear.
    /// </summary>
    IEnumerator InitBlockLinear()
    {
        //Init screen
        columns[1].ColorHexagonsList[1].Show();
        columns[1].ColorHexagonsList[2].Show();
        columns[1].ColorHexagonsList[3].Show();
        columns[2].ColorHexagonsList[0].Show();
        columns[2].ColorHexagonsList[1].Show();
        columns[2].ColorHexagonsList[2].Show();
        columns[2].ColorHexagonsList[3].Show();
        columns[3].ColorHexagonsList[0].Show();
        columns[3].ColorHexagonsList[1].Show();
        columns[3].ColorHexagonsList[2].Show();
        columns[3].ColorHexagonsList[2].ChangeToNormalItem(1);
        columns[3].ColorHexagonsList[3].Show();
        columns[3].ColorHexagonsList[4].Show();
        columns[4].ColorHexagonsList[0].Show();
        columns[4].ColorHexagonsList[1].Show();
        columns[4].ColorHexagonsList[2].Show();
        columns[4].ColorHexagonsList[3].Show();
        columns[5].ColorHexagonsList[1].Show();
        columns[5].ColorHexagonsList[2].Show();
        columns[5].ColorHexagonsList[3].Show();
        yield return new WaitForSeconds(1.0f);
        columns[3].ColorHexagonsList[2].ChangeToSpecialItem(BlockType.LinearBomb);
        ShowAllShadowBlock(true);
        columns[3].ColorHexagonsList[2].UnSelectMe();
        StartCoroutine(ShowBee(Message.ConditionLinear, true));
    }

    /// <summary>
    /// Re-shows the 18 cells DestroyBlockLinear hid, with column 3 cell 2 reset to colour 1 and
    /// turned into the Color Bomb after 1 s; the prompt is ConditionColor.
    /// </summary>
    IEnumerator InitBlockColor()
    {
        //Init screen
        columns[0].ColorHexagonsList[0].Show();
        columns[0].ColorHexagonsList[3].Show();
        columns[1].ColorHexagonsList[1].Show();
        columns[1].ColorHexagonsList[3].Show();
        columns[2].ColorHexagonsList[1].Show();
        columns[2].ColorHexagonsList[2].Show();
        columns[3].ColorHexagonsList[0].Show();
        columns[3].ColorHexagonsList[1].Show();
        columns[3].ColorHexagonsList[2].Show();
        columns[3].ColorHexagonsList[2].ChangeToNormalItem(1);
        columns[3].ColorHexagonsList[3].Show();
        columns[3].ColorHexagonsList[4].Show();
        columns[3].ColorHexagonsList[5].Show();
        columns[4].ColorHexagonsList[1].Show();
        columns[4].ColorHexagonsList[2].Show();
        columns[5].ColorHexagonsList[1].Show();
        columns[5].ColorHexagonsList[3].Show();
        columns[6].ColorHexagonsList[0].Show();
        columns[6].ColorHexagonsList[3].Show();
        yield return new WaitForSeconds(1.0f);
        columns[3].ColorHexagonsList[2].ChangeToSpecialItem(BlockType.ColorBomb);
        ShowAllShadowBlock(true);
        columns[3].ColorHexagonsList[2].UnSelectMe();
        StartCoroutine(ShowBee(Message.ConditionColor, true));
    }

    /// <summary>
    /// Re-shows the 14 cells from the Color Bomb demo and places the Color Splash Bomb on the same
    /// cell, prompting with ConditionSplash.
    /// </summary>
    IEnumerator InitBlockSplash()
    {
        //Init screen
        columns[0].ColorHexagonsList[0].Show();
        columns[0].ColorHexagonsList[4].Show();
        columns[1].ColorHexagonsList[3].Show();
        columns[2].ColorHexagonsList[2].Show();
        columns[2].ColorHexagonsList[5].Show();
        columns[3].ColorHexagonsList[0].Show();
        columns[3].ColorHexagonsList[2].Show();
        columns[3].ColorHexagonsList[2].ChangeToNormalItem(1);
        columns[3].ColorHexagonsList[4].Show();
        columns[4].ColorHexagonsList[3].Show();
        columns[5].ColorHexagonsList[0].Show();
        columns[5].ColorHexagonsList[4].Show();
        columns[5].ColorHexagonsList[5].Show();
        columns[6].ColorHexagonsList[0].Show();
        columns[6].ColorHexagonsList[5].Show();
        yield return new WaitForSeconds(1.0f);
        columns[3].ColorHexagonsList[2].ChangeToSpecialItem(BlockType.ColorSplashBomb);
        ShowAllShadowBlock(true);
        columns[3].ColorHexagonsList[2].UnSelectMe();
        StartCoroutine(ShowBee(Message.ConditionSplash, true));
    }

    /// <summary>
    /// Re-shows the 9 cells from the splash demo and places the Color Out Bomb, prompting with
    /// ConditionOut.
    /// </summary>
    IEnumerator InitBlockOut()
    {
        //Init screen
        columns[0].ColorHexagonsList[2].Show();
        columns[2].ColorHexagonsList[1].Show();
        columns[2].ColorHexagonsList[3].Show();
        columns[3].ColorHexagonsList[2].Show();
        columns[3].ColorHexagonsList[2].ChangeToNormalItem(1);
        columns[3].ColorHexagonsList[3].Show();
        columns[3].ColorHexagonsList[5].Show();
        columns[4].ColorHexagonsList[4].Show();
        columns[5].ColorHexagonsList[3].Show();
        columns[6].ColorHexagonsList[1].Show();
        yield return new WaitForSeconds(1.0f);
        columns[3].ColorHexagonsList[2].ChangeToSpecialItem(BlockType.ColorOutBomb);
        ShowAllShadowBlock(true);
        columns[3].ColorHexagonsList[2].UnSelectMe();
        StartCoroutine(ShowBee(Message.ConditionOut, true));
    }

    /// <summary>
    /// Re-shows the 5 cells from the Color Out demo and places the Clock Bomb. The clock step hides
    /// no cells, so InitBlockPaint shows none.
    /// </summary>
    IEnumerator InitBlockClock()
    {
        //Init screen
        columns[0].ColorHexagonsList[3].Show();
        columns[0].ColorHexagonsList[5].Show();
        columns[3].ColorHexagonsList[1].Show();
        columns[3].ColorHexagonsList[2].Show();
        columns[3].ColorHexagonsList[2].ChangeToNormalItem(1);
        columns[4].ColorHexagonsList[5].Show();
        yield return new WaitForSeconds(1.0f);
        columns[3].ColorHexagonsList[2].ChangeToSpecialItem(BlockType.ClockBomb);
        ShowAllShadowBlock(true);
        columns[3].ColorHexagonsList[2].UnSelectMe();
        StartCoroutine(ShowBee(Message.ConditionClock, true));
    }

    /// <summary>
    /// Turns the Clock Bomb at column 3 cell 2 back into a shadowed colour-1 cell. After 1 s it
    /// places the paint bomb at column 6 cell 4 and leaves only that cell lit.
    /// </summary>
    IEnumerator InitBlockPaint()
    {
        //Init screen
        columns[3].ColorHexagonsList[2].ChangeToNormalItem(1);
        columns[3].ColorHexagonsList[2].SelectFail();
        yield return new WaitForSeconds(1.0f);
        columns[6].ColorHexagonsList[4].ChangeToSpecialItem(BlockType.PaintBomb);
        ShowAllShadowBlock(true);
        columns[6].ColorHexagonsList[4].UnSelectMe();
    
        StartCoroutine(ShowBee(Message.ConditionPaint, true));
    }

    #endregion

    #region UI CONTROL

    /// <summary>
    /// Shows a floating score label at pos that fades and rises 120 units. Font size follows value:
    /// 1 gives 80, 2 gives 100, 3 gives 120 and anything else 80. Every call here passes 6, 15, 20
    /// or 25, so all of them use 80. Example: pos (2, -70, 0) tweens to (2, 50, 0).
    /// </summary>
    void ShowDynamicScore(Vector3 pos, int value)
    {
        switch (value)
        {
            case 1:
                mainTutorial.lblDynamicScore.fontSize = 80;
                break;
            case 2:
                mainTutorial.lblDynamicScore.fontSize = 100;
                break;
            case 3:
                mainTutorial.lblDynamicScore.fontSize = 120;
                break;
            default:
                mainTutorial.lblDynamicScore.fontSize = 80;
                break;
        }
        mainTutorial.lblDynamicScore.gameObject.SetActive(true);
        mainTutorial.lblDynamicScore.text = value.ToString();
        mainTutorial.lblDynamicScore.transform.localPosition = pos;
        mainTutorial.scoreDynamicTweenAlpha.enabled = true;
        mainTutorial.scoreDynamicTweenAlpha.PlayForward();
        mainTutorial.scoreDynamicTweenPosition.from = pos;
        mainTutorial.scoreDynamicTweenPosition.to = new Vector3(pos.x, pos.y + 120, pos.z);
        mainTutorial.scoreDynamicTweenPosition.enabled = true;
        mainTutorial.scoreDynamicTweenPosition.PlayForward();
        // Cleanup is timed by the alpha tween's duration alone, and both tweens are rewound at
        // that moment.
        StartCoroutine(ResetDynamicScore(mainTutorial.scoreDynamicTweenAlpha.duration));
    }

    /// <summary>
    /// Rewinds and disables both tweens and deactivates the alpha tween's object, ready for the
    /// next ShowDynamicScore call.
    /// </summary>
    IEnumerator ResetDynamicScore(float time)
    {
        yield return new WaitForSeconds(time);
        mainTutorial.scoreDynamicTweenAlpha.ResetToBeginning();
        mainTutorial.scoreDynamicTweenPosition.ResetToBeginning();
        mainTutorial.scoreDynamicTweenAlpha.enabled = false;
        mainTutorial.scoreDynamicTweenPosition.enabled = false;
        mainTutorial.scoreDynamicTweenAlpha.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds to the running total and refreshes lblScore. Over one pass the Play coroutines add 6,
    /// 20, 25, 15, 15 and 15, so the label reads 6, 26, 51, 66, 81 and finally 96; the clock and
    /// paint steps add nothing.
    /// </summary>
    void AddScore(int value)
    {
        score += value;
        mainTutorial.lblScore.text = score.ToString();
    }

    #endregion

    #region PLAY TUTORIAL
    /// <summary>
    /// Demonstrates the first tap after the NormalTap press. It hides the bee, clears all shadows
    /// and presses the hand once to y -40 and back, then restores the bob settings. It then hides
    /// the three cells and shows and adds 6 points, and after 0.5 s it starts InitBlockBig.
    /// </summary>
    IEnumerator PlayNormalTutorial()
    {
        StartCoroutine(ShowBee(Message.BeginPlay, false));

        ShowAllShadowBlock(false);

        charTutorial.handTweenPosition.transform.localPosition = new Vector3(-94, 0, 0);
        charTutorial.handTweenPosition.to = new Vector3(-94, -40, 0);
        // Style Once makes a single press. The tween's from is still (-94, 0) from ShowHand, so
        // the hand travels 40 units down and back.
        charTutorial.handTweenPosition.style = UITweener.Style.Once;
        charTutorial.handTweenPosition.PlayForward();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration);

        charTutorial.handTweenPosition.PlayReverse();
        // The extra 0.3 s covers the reverse press plus a short pause before the cells disappear.
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration + 0.3f);

        // ShowHand sets from and position but not style or to, so both are put back here for the
        // next bobbing hand.
        charTutorial.handTweenPosition.to = new Vector3(-94, -10, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.PingPong;

        ShowHand(false);
        DestroyBlockNormal();
        ShowDynamicScore(new Vector3(-94, 100, 0), 6);
        AddScore(6);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(InitBlockBig());
    }

    /// <summary>
    /// Same sequence as PlayNormalTutorial, starting from the tap-bomb hand position (2, -160). The
    /// press goes to y -200 and the bob returns to -170. The 19 Big Bomb cells vanish, 20 points
    /// float up from (2, -70), and InitBlockLinear follows 0.5 s later.
    /// </summary>
    IEnumerator PlayBigTutorial()
    {
        StartCoroutine(ShowBee(Message.BigBomb, false));

        ShowAllShadowBlock(false);

        charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -160, 0);
        charTutorial.handTweenPosition.to = new Vector3(2, -200, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.Once;
        charTutorial.handTweenPosition.PlayForward();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration);

        charTutorial.handTweenPosition.PlayReverse();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration + 0.3f);

        charTutorial.handTweenPosition.to = new Vector3(2, -170, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.PingPong;

        ShowHand(false);
        DestroyBlockBig();
        ShowDynamicScore(new Vector3(2, -70, 0), 20);
        AddScore(20);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(InitBlockLinear());
    }

    /// <summary>
    /// Same press sequence for the Linear Bomb: 18 cells hidden and 25 points, then InitBlockColor.
    /// </summary>
    IEnumerator PlayLinearTutorial()
    {
        StartCoroutine(ShowBee(Message.LinearBomb, false));

        ShowAllShadowBlock(false);

        charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -160, 0);
        charTutorial.handTweenPosition.to = new Vector3(2, -200, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.Once;
        charTutorial.handTweenPosition.PlayForward();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration);

        charTutorial.handTweenPosition.PlayReverse();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration + 0.3f);

        charTutorial.handTweenPosition.to = new Vector3(2, -170, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.PingPong;

        ShowHand(false);
        DestroyBlockLinear();
        ShowDynamicScore(new Vector3(2, -70, 0), 25);
        AddScore(25);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(InitBlockColor());
    }

    /// <summary>
    /// Same press sequence for the Color Bomb: 14 cells hidden and 15 points, then InitBlockSplash.
    /// </summary>
    IEnumerator PlayColorTutorial()
    {
        StartCoroutine(ShowBee(Message.ColorBomb, false));

        ShowAllShadowBlock(false);

        charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -160, 0);
        charTutorial.handTweenPosition.to = new Vector3(2, -200, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.Once;
        charTutorial.handTweenPosition.PlayForward();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration);

        charTutorial.handTweenPosition.PlayReverse();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration + 0.3f);

        charTutorial.handTweenPosition.to = new Vector3(2, -170, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.PingPong;

        ShowHand(false);
        DestroyBlockColor();
        ShowDynamicScore(new Vector3(2, -70, 0), 15);
        AddScore(15);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(InitBlockSplash());
    }

    /// <summary>
    /// Same press sequence for the Color Splash Bomb: 9 cells hidden and 15 points, then
    /// InitBlockOut.
    /// </summary>
    IEnumerator PlaySplashTutorial()
    {
        StartCoroutine(ShowBee(Message.ColorSplashBomb, false));

        ShowAllShadowBlock(false);

        charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -160, 0);
        charTutorial.handTweenPosition.to = new Vector3(2, -200, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.Once;
        charTutorial.handTweenPosition.PlayForward();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration);

        charTutorial.handTweenPosition.PlayReverse();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration + 0.3f);

        charTutorial.handTweenPosition.to = new Vector3(2, -170, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.PingPong;

        ShowHand(false);
        DestroyBlockSplash();
        ShowDynamicScore(new Vector3(2, -70, 0), 15);
        AddScore(15);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(InitBlockOut());
    }

    /// <summary>
    /// Same press sequence for the Color Out Bomb: 5 cells hidden and 15 points, then
    /// InitBlockClock.
    /// </summary>
    IEnumerator PlayOutTutorial()
    {
        StartCoroutine(ShowBee(Message.ColorOutBomb, false));

        ShowAllShadowBlock(false);

        charTutorial.handTweenPosition.transform.localPosition = new Vector3(2, -160, 0);
        charTutorial.handTweenPosition.to = new Vector3(2, -200, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.Once;
        charTutorial.handTweenPosition.PlayForward();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration);

        charTutorial.handTweenPosition.PlayReverse();
        yield return new WaitForSeconds(charTutorial.handTweenPosition.duration + 0.3f);

        charTutorial.handTweenPosition.to = new Vector3(2, -170, 0);
        charTutorial.handTweenPosition.style = UITweener.Style.PingPong;

        ShowHand(false);
        DestroyBlockOut();
        ShowDynamicScore(new Vector3(2, -70, 0), 15);
        AddScore(15);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(InitBlockClock());
    }

    /// <summary>
    /// The clock step has no hand press, no hidden cells and no score. It only sends the bee away
    /// and hands over to InitBlockPaint after 0.3 s.
    /// </summary>
    IEnumerator PlayClockTutorial()
    {
        StartCoroutine(ShowBee(Message.ClockBomb, false));

        yield return new WaitForSeconds(0.3f);
       
        StartCoroutine(InitBlockPaint());
    }

    /// <summary>
    /// Clears the shadows, hides the hand and starts DestroyBlockPaint without waiting for it; that
    /// coroutine brings up NearTheEnd itself.
    /// </summary>
    IEnumerator PlayPaintTutorial()
    {
        StartCoroutine(ShowBee(Message.PaintBomb, false));

        ShowAllShadowBlock(false);

        ShowHand(false);

        StartCoroutine(DestroyBlockPaint());

        yield return new WaitForSeconds(0.3f);
        
    }

    #endregion

    #region Update

    /// <summary>
    /// Advances the tutorial one step per press of mouse button 0, which GetMouseButtonDown reports
    /// only in the frame of the press. Grid steps alternate. A press on a Condition message
    /// switches to the bomb message, shows the hand and lights the bomb's area. A press on the bomb
    /// message sets the next Condition message and starts the matching Play coroutine. Hiding the
    /// bee resets currentMessage to WaitForClick a frame later, so later presses do nothing until
    /// an Init coroutine brings the bee back.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            switch (currentMessage)
            {
                // The first press swaps the Welcome bubble to the level and coin text without
                // hiding the bee, and places the arrow at (-210, 440).
                case Message.Welcome:
                    ChangeMessage(Message.MoneyAndLevel);
                    ShowArrow(Message.MoneyAndLevel);
                    break;
                case Message.MoneyAndLevel:
                    // Second press: the arrow moves to the Ready button, the bee leaves and Ready
                    // is unlocked. The ClickReady value written here becomes WaitForClick a frame
                    // later when the bubble starts hiding; in both cases presses then do nothing,
                    // and the stage moves on only through ShowTutorial(Shop).
                    ShowArrow(Message.ClickReady);
                    StartCoroutine(ShowBee(Message.Welcome, false));
                    currentMessage = Message.ClickReady;
                    EnableControlRank();
                    break;
                case Message.ClickReady:
                    break;
                case Message.Shop:
                    // Points the arrow at Play, sends the bee away and unlocks Play; the main
                    // stage begins only through ShowTutorial(Main).
                    ShowArrow(Message.ClickPlay);
                    StartCoroutine(ShowBee(Message.Shop, false));
                    EnableControlShop();
                    break;
                case Message.ClickPlay:
                    break;
                case Message.BeginPlay:
                    // ChangeMessage runs first because ShowShadowBlock and ShowHand both read
                    // currentMessage, which must already be NormalTap to select the first tap's
                    // cells and hand position.
                    ChangeMessage(Message.NormalTap);
                    ShowShadowBlock();
                    ShowHand();
                    break;
                case Message.NormalTap:
                    // The ConditionBig text is set now, while the bubble is closing.
                    // currentMessage is overwritten with WaitForClick a frame later, and
                    // InitBlockBig sets ConditionBig again when the bee returns.
                    ChangeMessage(Message.ConditionBig);
                    StartCoroutine(PlayNormalTutorial());
                    break;
                case Message.ConditionBig:
                    // ShowHand sees BigBomb and uses the tap-bomb position, and NotShowShadowBig
                    // lights the area the bomb will clear.
                    ChangeMessage(Message.BigBomb);
                    ShowHand();
                    NotShowShadowBig();
                    break;
                case Message.BigBomb:
                    ChangeMessage(Message.ConditionLinear);
                    StartCoroutine(PlayBigTutorial());
                    break;
                case Message.ConditionLinear:
                    ChangeMessage(Message.LinearBomb);
                    ShowHand();
                    NotShowShadowLinear();
                    break;
                case Message.LinearBomb:
                    ChangeMessage(Message.ConditionColor);
                    StartCoroutine(PlayLinearTutorial());
                    break;
                case Message.ConditionColor:
                    ChangeMessage(Message.ColorBomb);
                    ShowHand();
                    NotShowShadowColor();
                    break;
                case Message.ColorBomb:
                    ChangeMessage(Message.ConditionSplash);
                    StartCoroutine(PlayColorTutorial());
                    break;
                case Message.ConditionSplash:
                    ChangeMessage(Message.ColorSplashBomb);
                    ShowHand();
                    NotShowShadowSplash();
                    break;
                case Message.ColorSplashBomb:
                    ChangeMessage(Message.ConditionOut);
                    StartCoroutine(PlaySplashTutorial());
                    break;
                case Message.ConditionOut:
                    ChangeMessage(Message.ColorOutBomb);
                    ShowHand();
                    NotShowShadowOut();
                    break;
                case Message.ColorOutBomb:
                    ChangeMessage(Message.ConditionClock);
                    StartCoroutine(PlayOutTutorial());
                    break;
                case Message.ConditionClock:
                    // Unlike the other Condition steps, only the text changes: the Clock Bomb gets
                    // no hand and no lit area.
                    ChangeMessage(Message.ClockBomb);
                    break;
                case Message.ClockBomb:
                    ChangeMessage(Message.ConditionPaint);
                    StartCoroutine(PlayClockTutorial());
                    break;
                case Message.ConditionPaint:
                    // ShowHand sees PaintBomb, so the hand is placed lower and rotated; the
                    // shading stays as InitBlockPaint left it.
                    ChangeMessage(Message.PaintBomb);
                    ShowHand();
                    break;
                case Message.PaintBomb:
                    ChangeMessage(Message.NearTheEnd);
                    StartCoroutine(PlayPaintTutorial());
                    break;
                case Message.ConditionBonus:
                    break;
                case Message.BonusBomb:
                    break;
                case Message.NearTheEnd:
                    // Sends the bee away and switches straight to the result window;
                    // ShowResultTutorial brings the bee back with the Result message after 0.5 s.
                    StartCoroutine(ShowBee(Message.NearTheEnd, false));
                    ShowTutorial(TutorialState.Result);
                    break;
                case Message.Result:
                    // Replaces the result text with the Finish text in the open bubble, so the
                    // next press is the last one.
                    ChangeMessage(Message.Finish);
                    break;
                case Message.Finish:
                    GameManager.instance.SetNumPlay();
					GUIManager.instance.ShowTutorial(false);
                    break;
                case Message.WaitForClick:
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}

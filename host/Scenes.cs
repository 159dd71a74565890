/*
 * Builds the two scenes as object trees from a few helpers. Obj creates a positioned object,
 * active or not; Sprite, Label and Button each add one NGUI component to such an object; Tween
 * adds a disabled tweener; Prefab registers a finished tree as a template with the engine.
 * BuildSplash makes only the splash window. BuildMain creates the managers, fills each GUIManager
 * section class with the objects it drives and registers the tile, column, row, item and tutorial
 * templates. Names serve as lookup keys: buttons are named after their ClickType and board anchors
 * Sprite1 to Sprite6, the names the host searches for.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's two scenes in code, the way the scene files would: the objects, their
/// components, the Inspector values and the templates (prefabs). Art is blank; sprites keep only
/// their names.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Seven columns of six rows and five tile colours; a tile's colour id is also its sprite name.
    /// </summary>
    public const int Columns = 7, Rows = 6, Colours = 5;

    public static void BuildSplash()
    {
        GameObject splash = Obj("SplashWindow", null);
        splash.AddComponent<SplashWindow>();
        // Splash holds only its window and logo; Main is built only when the engine loads it.
        Sprite("Logo", splash.transform, "splash", 0, 0);
    }

    public static void BuildMain(Settings settings)
    {
        // The managers stay outside mainUI, which the tutorial deactivates.
        GameObject camera = Obj("UICamera", null);
        // This camera is handed to both ControlBlock and ItemManager below.
        Camera camera2d = camera.AddComponent<Camera>();
        GameObject audioCamera = Obj("AudioCamera", null);
        audioCamera.AddComponent<Camera>();
        // Four sources on one camera; the host's show command lists each of them.
        for (int i = 0; i < 4; i++) audioCamera.AddComponent<AudioSource>();

        // Templates Hexagon1 to Hexagon5, shared by GameManager here and TutorialManager in
        // TutorialUI.
        GameObject[] tiles = Enumerable.Range(1, Colours).Select(id => Prefab(Tile(id, null))).ToArray();

        var gameManager = Obj("GameManager", null).AddComponent<GameManager>();
        gameManager.ColorHexagonPrefabs = tiles;
        gameManager.specialObjectPrefabs = new GameObject[0];
        // A 60 s round, matching the Time label's starting text of 60.
        gameManager.totalTime = 60f;
        gameManager.showAd = true;

        GameObject level = Obj("LevelStructure", null);
        var levelStructure = level.AddComponent<LevelStructure>();
        levelStructure.numberOfRows = Rows;
        levelStructure.numberOfBlocks = Colours;
        for (int c = 0; c < Columns; c++)
        {
            // Each of the seven ColumnStructure children gets one 1 per row, six in all.
            Obj("Column" + (c + 1), level.transform).AddComponent<ColumnStructure>().itemAvailability = Enumerable.Repeat(1, Rows).ToArray();
        }
        // The generator is handed the LevelStructure object that holds those column children.
        Obj("BlockGenerator", null).AddComponent<BlockGenerator>().grid = level;
        Obj("GameOperations", null).AddComponent<GameOperations>();
        Obj("ControlBlock", null).AddComponent<ControlBlock>().camera2d = camera2d;
        Obj("ItemManager", null).AddComponent<ItemManager>().camera2d = camera2d;

        var audio = Obj("AudioManager", null).AddComponent<AudioManager>();
        audio.blockFalling = Clip("blockFalling");
        audio.destroyBlockFever = Clip("destroyBlockFever");
        audio.timeOut = Clip("timeOut");
        audio.startFever = Clip("startFever");
        audio.clickSound = Clip("clickSound");
        audio.gameOver = Clip("gameOver");
        audio.ready = Clip("ready");
        // countCombo reaches 6 before fever starts (ControlBlock.TapContinous), so 7 row sounds.
        audio.inRows = Enumerable.Range(0, 7).Select(i => Clip("inRow" + i)).ToArray();
        // The camera built at the top, the one carrying the four sources.
        audio.audioCamera = audioCamera.GetComponent<Camera>();

        Obj("EffectManager", null).AddComponent<EffectManager>();
        var prefabs = Obj("GamePrefabs", null).AddComponent<GamePrefabs>();
        // One star particle template per colour, each living half a second.
        prefabs.starParticles = Enumerable.Range(1, Colours).Select(id =>
        {
            GameObject star = Sprite("Star" + id, null, "star" + id, 0, 0).gameObject;
            star.AddComponent<Particle>().lifeTime = 0.5f;
            return Prefab(star);
        }).ToArray();
        prefabs.explosionParticles = new GameObject[0];
        Obj("ItemData", null).AddComponent<ItemData>();
        var facebook = Obj("FacebookManager", null).AddComponent<FacebookManager>();
        facebook.appID = "1500000000000001";
        // The rank URL and, on the next line, the more-games URL come from the command-line
        // settings.
        facebook.URL = settings.RankUrl;
        Obj("MoregameManager", null).AddComponent<MoregameManager>().url = settings.MoreGamesUrl;
        Obj("AdManager", null).AddComponent<AdManager>();
        Obj("DirectTap", null).AddComponent<DirectTap>();
        Obj("TapJoyManager", null).AddComponent<TapJoyManager>();
        Obj("GoogleAnalytics", null).AddComponent<GoogleAnalytics>();
        var dank = Obj("DankDriver", null).AddComponent<DankDriver>();

        var gui = Obj("GUIManager", null).AddComponent<GUIManager>();
        gui.objDank = dank;
        GameObject mainUI = Obj("MainUI", null);
        gui.mainUI = mainUI;
        Transform ui = mainUI.transform;

        // Loading screen.
        GameObject loading = Obj("LoadingWindow", ui);
        // The logo animation starts disabled; LoadingWindow and LoadingClass get the same
        // component.
        UISpriteAnimation logo = Sprite("Logo", loading.transform, "logo", 0, 200).gameObject.AddComponent<UISpriteAnimation>();
        logo.enabled = false;
        loading.AddComponent<LoadingWindow>().logoAnim = logo;
        // Button objects are named after their ClickType, so this one is clicked as
        // PlayFromLoading.
        Button(ClickType.PlayFromLoading, loading.transform, 0, -400);
        gui.loadingClass = new LoadingClass { loadingWindow = loading, logoAnim = logo };

        // Backgrounds and the top bar.
        var common = new CommonClass();
        // CommonWindow starts inactive, and its backgrounds and top bar are hidden with it.
        common.commonWindow = Obj("CommonWindow", ui, false);
        common.backgroundGame = Sprite("BackgroundGame", common.commonWindow.transform, "bg_game", 0, 0).gameObject;
        common.backgroundResult = Sprite("BackgroundResult", common.commonWindow.transform, "bg_result", 0, 0).gameObject;
        // Of the two backgrounds, only the game one is active at first.
        common.backgroundResult.SetActive(false);
        common.commonTopWindow = Obj("TopWindow", common.commonWindow.transform);
        common.topBar = Obj("TopBar", common.commonTopWindow.transform, true, 0, 580);
        Transform top = common.topBar.transform;
        common.iconLevel = Sprite("LevelIcon", top, "icon_level", -300, 0).gameObject;
        common.lblLevel = Label("Level", top, "1", -250, 0);
        common.sliderExp = Obj("Exp", top, true, -150, 0).AddComponent<UISlider>();
        common.iconCoin = Sprite("CoinIcon", top, "icon_coin", 100, 0).gameObject;
        common.lblCoin = Label("Coin", top, "0", 150, 0);
        common.fbName = Label("FacebookName", top, "", 0, -60);
        // The Facebook name and avatar both start hidden.
        common.fbName.gameObject.SetActive(false);
        common.fbAvatar = Obj("FacebookAvatar", top, false, -60, -60).AddComponent<UITexture>();
        gui.commonClass = common;

        // Ranking.
        var rank = new RankClass();
        rank.rankWindow = Obj("RankWindow", ui, false);
        Transform rankT = rank.rankWindow.transform;
        // Tween returns the tweener disabled with its duration set; only from, to and style are
        // adjusted after it.
        rank.rankWindowTweenRotation = Tween<TweenRotation>(rank.rankWindow, 0.3f);
        Button(ClickType.Ready, rankT, 0, -500);
        Button(ClickType.Setting, rankT, 280, 480);
        Button(ClickType.ExitGame, rankT, -280, 480);
        rank.btnLogin = Button(ClickType.LoginFacebook, rankT, 0, 0);
        // The login and friend-ranking buttons start hidden; of the three, only the world button
        // is active.
        rank.btnLogin.SetActive(false);
        rank.btnFriend = Button(ClickType.RankFriend, rankT, -150, 400).GetComponent<UIButton>();
        rank.btnFriend.gameObject.SetActive(false);
        rank.btnWorld = Button(ClickType.RankWorld, rankT, 150, 400).GetComponent<UIButton>();
        rank.gridFriend = Obj("GridFriend", rankT, true, 0, 300).AddComponent<UIGrid>();
        // The world grid starts inactive while the friend grid is active.
        rank.gridWorld = Obj("GridWorld", rankT, false, 0, 300).AddComponent<UIGrid>();
        rank.viewCamera = Obj("RankView", rankT).AddComponent<UIDraggableCamera>();
        rank.dragCollider = Obj("RankDrag", rankT).AddComponent<UIDragCamera>();
        rank.loadingIcon = Sprite("LoadingIcon", rankT, "loading", 0, 0).gameObject;
        rank.loadingIcon.SetActive(false);
        // Rank rows are instanced from this template; the host's Row reads its medal.
        rank.playerInRank = Prefab(RankRow());
        gui.rankClass = rank;

        // Settings slide in from the left; the config window opens over them.
        var setting = new SettingClass();
        // Starts at x -720, off to the left, and the tween below slides it from there to the
        // origin.
        setting.settingWindow = Obj("SettingWindow", ui, true, -720, 0);
        Transform settingT = setting.settingWindow.transform;
        setting.windowSettingTween = Tween<TweenPosition>(setting.settingWindow, 0.3f);
        setting.windowSettingTween.from = new Vector3(-720, 0, 0);
        setting.windowSettingTween.to = Vector3.zero;
        // The overlay hangs off MainUI rather than the settings window and starts inactive; the
        // host reads its activity as the settings window being open.
        setting.opacitySetting = Sprite("SettingOpacity", ui, "opacity", 0, 0).gameObject;
        setting.opacitySetting.SetActive(false);
        Button(ClickType.OpenConfig, settingT, 0, 300);
        Button(ClickType.CloseSetting, settingT, 250, 500);
        Button(ClickType.LogoutFacebook, settingT, 0, 200);
        Button(ClickType.OtherGames, settingT, 0, 100);
        setting.gridMoreGame = Obj("GridMoreGame", settingT, true, 0, -50).AddComponent<UIGrid>();
        setting.moreGameCamera = Obj("MoreGameView", settingT).AddComponent<UIDraggableCamera>();
        setting.moreGameCollider = Obj("MoreGameCollider", settingT, false);
        setting.moreGamePrefabs = Prefab(MoreGameRow());
        gui.settingClass = setting;

        var config = new ConfigClass();
        // The config window starts inactive; its panel carries both an Animator and a scale tween
        // that shrinks it to zero.
        config.configWindow = Obj("ConfigWindow", ui, false);
        Transform configT = config.configWindow.transform;
        GameObject panel = Obj("ConfigPanel", configT);
        config.configWindowAnimator = panel.AddComponent<Animator>();
        config.configWindowTweenScale = Tween<TweenScale>(panel, 0.3f);
        config.configWindowTweenScale.to = Vector3.zero;
        config.btnSoundBGM = Sprite("SoundBGM", configT, "sound_bgm", -150, 100).gameObject;
        // Each sound control is a sprite with a UIToggle and a UIButton, so it can be clicked by
        // name and its toggle state is shown.
        config.btnSoundBGM.AddComponent<UIToggle>();
        config.btnSoundBGM.AddComponent<UIButton>();
        config.btnSoundSFX = Sprite("SoundSFX", configT, "sound_sfx", -150, -100).gameObject;
        config.btnSoundSFX.AddComponent<UIToggle>();
        config.btnSoundSFX.AddComponent<UIButton>();
        config.sliderBGM = Obj("SliderBGM", configT, true, 100, 100).AddComponent<UISlider>();
        config.sliderSFX = Obj("SliderSFX", configT, true, 100, -100).AddComponent<UISlider>();
        Button(ClickType.CloseConfig, configT, 250, 250);
        gui.configClass = config;

        // Shop.
        var shop = new ShopClass();
        shop.shopWindow = Obj("ShopWindow", ui, false);
        Transform shopT = shop.shopWindow.transform;
        shop.shopWindowTweenRotation = Tween<TweenRotation>(shop.shopWindow, 0.3f);
        shop.gridItemShop = Obj("GridItemShop", shopT, true, 0, 350).AddComponent<UIGrid>();
        // Shop rows are laid out 150 units apart.
        shop.gridItemShop.cellHeight = 150f;
        shop.itemCamera = Obj("ItemView", shopT).AddComponent<UIDraggableCamera>();
        shop.itemCollider = Obj("ItemCollider", shopT, false);
        shop.lblNotEnoughCoin = Label("NotEnoughCoin", shopT, "Not enough coin", 0, -300);
        // Fades the notice to transparent over 1.5 s; the label starts inactive.
        shop.lblNotEnoughCoinTweenAlpha = Tween<TweenAlpha>(shop.lblNotEnoughCoin.gameObject, 1.5f);
        shop.lblNotEnoughCoinTweenAlpha.to = 0f;
        shop.lblNotEnoughCoin.gameObject.SetActive(false);
        shop.itemBlockPrefabs = Prefab(ItemBlockPrefab());
        Button(ClickType.PlayFromShop, shopT, 0, -500);
        // Play and PlayFromShop are separate buttons, side by side.
        Button(ClickType.Play, shopT, 200, -500);
        Button(ClickType.BackFromShop, shopT, -250, 500);
        gui.shopClass = shop;

        // The board and the in-game screen.
        var inGame = new InGameClass();
        inGame.gridWindow = Obj("GridWindow", ui);
        GameObject gridRoot = Obj("GridRoot", inGame.gridWindow.transform);
        inGame.gridRoot = gridRoot;
        var columnManager = gridRoot.AddComponent<ColumnManager>();
        // One column template per column index, each carrying its six anchors.
        columnManager.columns = Enumerable.Range(0, Columns).Select(c => Prefab(ColumnPrefab(c))).ToArray();
        inGame.scoreDynamic = Label("ScoreDynamic", gridRoot.transform, "", 0, 0);
        inGame.scoreDynamicTweenAlpha = Tween<TweenAlpha>(inGame.scoreDynamic.gameObject, 0.8f);
        inGame.scoreDynamicTweenAlpha.to = 0f;
        inGame.scoreDynamicTweenPosition = Tween<TweenPosition>(inGame.scoreDynamic.gameObject, 0.8f);
        // The floating score starts hidden; its alpha and position tweens both run 0.8 s.
        inGame.scoreDynamic.gameObject.SetActive(false);
        inGame.countdownLabel = Label("CountdownLabel", gridRoot.transform, "", 0, 0);
        // The countdown label's widget is disabled, so show leaves it out until it is enabled.
        inGame.countdownLabel.enabled = false;
        inGame.countdownTweenScale = Tween<TweenScale>(inGame.countdownLabel.gameObject, 0.8f);
        // The countdown scales down from double size while fading out.
        inGame.countdownTweenScale.from = new Vector3(2, 2, 2);
        inGame.countdownTweenAlpha = Tween<TweenAlpha>(inGame.countdownLabel.gameObject, 0.8f);
        inGame.countdownTweenAlpha.to = 0f;

        inGame.mainWindow = Obj("GameWindow", ui, false);
        Transform gameT = inGame.mainWindow.transform;
        inGame.timeBar = Obj("TimeBar", gameT, true, 0, 560).AddComponent<UISlider>();
        GameObject timeIcon = Sprite("TimeIcon", gameT, "icon_time", -300, 560).gameObject;
        inGame.iconTimeTweenRotation = Tween<TweenRotation>(timeIcon, 0.2f);
        // Rocks the time icon to 20 degrees and back.
        inGame.iconTimeTweenRotation.to = new Vector3(0, 0, 20);
        inGame.iconTimeTweenRotation.style = UITweener.Style.PingPong;
        inGame.timeLabel = Label("Time", gameT, "60", -240, 560);
        inGame.timeLabelTweenColor = Tween<TweenColor>(inGame.timeLabel.gameObject, 0.5f);
        // The time label pulses toward red and back.
        inGame.timeLabelTweenColor.to = new Color(1, 0, 0);
        inGame.timeLabelTweenColor.style = UITweener.Style.PingPong;
        inGame.scoreLabel = Label("Score", gameT, "0", 200, 560);
        inGame.colorBombBar = Obj("ColorBombBar", gameT, true, 0, 500).AddComponent<UISlider>();
        // Three slots at x -150, 0 and 150 (-300 plus 150 times i) and y 420; the host's item N
        // taps the ItemObject inside slot N.
        inGame.itemRootInGame = Enumerable.Range(1, 3).Select(i => Obj("ItemSlot" + i, gameT, true, -300 + 150 * i, 420)).ToArray();
        inGame.itemPrefabs = Prefab(ItemInGamePrefab());
        // Hammer, magnet and spray start inactive; the hammer's rotation tween sits on the same
        // object as its position tween.
        inGame.hammerTweenPosition = Tween<TweenPosition>(Obj("Hammer", gameT, false), 0.3f);
        inGame.hammerTweenRotation = Tween<TweenRotation>(inGame.hammerTweenPosition.gameObject, 0.3f);
        inGame.magnetTweenPosition = Tween<TweenPosition>(Obj("Magnet", gameT, false), 0.3f);
        GameObject spray = Obj("Spray", gameT, false);
        inGame.sprayTweenPosition = Tween<TweenPosition>(spray, 0.3f);
        inGame.sprayTweenScale = Tween<TweenScale>(spray, 0.3f);
        inGame.sprayEffect = Sprite("SprayEffect", gameT, "spray", 0, 0).gameObject.AddComponent<UISpriteAnimation>();
        inGame.sprayEffect.gameObject.SetActive(false);
        Button(ClickType.PauseGame, gameT, 300, 500);

        inGame.pauseWindow = Obj("PauseWindow", ui, false);
        // The pause window holds Resume, Retry and PlayAgain buttons stacked 100 units apart.
        Button(ClickType.ResumeGame, inGame.pauseWindow.transform, 0, 100);
        Button(ClickType.Retry, inGame.pauseWindow.transform, 0, 0);
        Button(ClickType.PlayAgain, inGame.pauseWindow.transform, 0, -100);
        gui.inGameClass = inGame;

        // Result.
        var result = new ResultClass();
        result.resultWindow = Obj("ResultWindow", ui, false);
        Transform resultT = result.resultWindow.transform;
        result.resultWindowTweenRotation = Tween<TweenRotation>(result.resultWindow, 0.3f);
        result.lblMyScore = Label("MyScore", resultT, "0", 0, 300);
        result.lblBonus = Label("Bonus", resultT, "", -100, 220);
        result.lblBonusScore = Label("BonusScore", resultT, "", 100, 220);
        result.lblTotalScore = Label("TotalScore", resultT, "", 0, 140);
        result.lblBestScore = Label("BestScore", resultT, "", 0, 60);
        result.newHighScoreObj = Sprite("NewHighScore", resultT, "new_high_score", 200, 140).gameObject;
        result.newHighScoreObj.SetActive(false);
        result.earnExpObj = Obj("EarnExp", resultT, true, -150, -100);
        result.lblEarnExp = Label("EarnExpValue", result.earnExpObj.transform, "", 60, 0);
        // Five exp icons, each with its own position tween; the coin icons below are built the
        // same way.
        result.iconExpTween = Enumerable.Range(1, 5).Select(i => Tween<TweenPosition>(Sprite("ExpIcon" + i, result.earnExpObj.transform, "icon_exp", 0, 0).gameObject, 0.5f)).ToArray();
        result.earnCoinObj = Obj("EarnCoin", resultT, true, 150, -100);
        result.lblEarnCoin = Label("EarnCoinValue", result.earnCoinObj.transform, "", 60, 0);
        result.iconCoinTween = Enumerable.Range(1, 5).Select(i => Tween<TweenPosition>(Sprite("CoinIcon" + i, result.earnCoinObj.transform, "icon_coin", 0, 0).gameObject, 0.5f)).ToArray();
        // This close button is a second PlayAgain, after the pause window's, so click PlayAgain
        // takes whichever is active first in hierarchy order.
        result.closeButton = Button(ClickType.PlayAgain, resultT, 0, -400).GetComponent<UIButton>();
        gui.resultClass = result;

        // The tutorial tree is registered as a template too and shares the same tile templates.
        gui.tutorialUI = Prefab(TutorialUI(tiles));
    }

    // ---- templates ----

    static GameObject Tile(int id, Transform parent)
    {
        // Parent is null for templates and a tutorial column otherwise.
        GameObject tile = Obj("Hexagon" + id, parent);
        tile.tag = "Block";
        // Tagged Block with a 100 by 100 collider.
        tile.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        tile.AddComponent<ColorHexagon>().ID = id;
        // The shadow blinks between alpha 0.3 and full and starts hidden, as does the Fail
        // overlay.
        GameObject shadow = Sprite("Shadow", tile.transform, "shadow", 0, 0).gameObject;
        TweenAlpha blink = Tween<TweenAlpha>(shadow, 0.5f);
        blink.from = 0.3f;
        blink.style = UITweener.Style.PingPong;
        shadow.SetActive(false);
        Sprite("Fail", tile.transform, "fail", 0, 0).gameObject.SetActive(false);
        // The Sprite child is named by colour id, for example 3; the host's board text reads
        // Shadow, Fail and Sprite by these names.
        Sprite("Sprite", tile.transform, id.ToString(), 0, 0);
        return tile;
    }

    /// <summary>
    /// Row anchors of the staggered hex grid: odd columns sit half a row higher, as
    /// ColumnScript.AssignNeighbours links them.
    /// </summary>
    public static Vector3 Anchor(int column, int row)
    {
        // Columns are 92 apart and rows 116 apart, and odd columns are shifted up by 58, half a
        // row. Column 0 row 0 gives (-276, 260), column 1 row 0 gives (-184, 318), and column 6
        // row 5 gives (276, -320).
        return new Vector3(-276 + 92 * column, 260 - 116 * row + (column % 2 == 1 ? 58 : 0), 0);
    }

    static GameObject ColumnPrefab(int column)
    {
        // The root is named Column1 to Column7, 1-based.
        GameObject col = Obj("Column" + (column + 1), null);
        for (int r = 0; r < Rows; r++)
        {
            Vector3 a = Anchor(column, r);
            // Anchors are named Sprite1 to Sprite6, 1-based, at Anchor(column, r) with r 0-based.
            UISprite grid = Sprite("Sprite" + (r + 1), col.transform, "grid", a.x, a.y);
            grid.SetDimensions(124, 108);
            TweenAlpha blink = Tween<TweenAlpha>(grid.gameObject, 0.3f);
            // Each anchor blinks down to alpha 0.3 and back while its tween is enabled.
            blink.to = 0.3f;
            blink.style = UITweener.Style.PingPong;
        }
        return col;
    }

    static GameObject RankRow()
    {
        GameObject row = Obj("PlayerInRank", null);
        var p = row.AddComponent<PlayerInRank>();
        p.background = Sprite("Background", row.transform, "row", 0, 0);
        // The medal starts with an empty sprite name, which the host's rank text treats as no
        // medal.
        p.medal = Sprite("Medal", row.transform, "", -250, 0);
        p.avatar = Obj("Avatar", row.transform, true, -170, 0).AddComponent<UITexture>();
        p.lblName = Label("Name", row.transform, "", 0, 0);
        p.lblScore = Label("Score", row.transform, "", 250, 0);
        return row;
    }

    static GameObject MoreGameRow()
    {
        GameObject row = Obj("MoreGame", null);
        // A row holds an icon texture and a drag collider.
        row.AddComponent<MoregameObject>().icon = Obj("Icon", row.transform).AddComponent<UITexture>();
        Obj("Drag", row.transform).AddComponent<UIDragCamera>();
        return row;
    }

    static GameObject ItemBlockPrefab()
    {
        GameObject block = Obj("ItemBlock", null);
        var b = block.AddComponent<ItemBlock>();
        Transform t = block.transform;
        b.background = Sprite("Background", t, "row", 0, 0);
        b.lblName = Label("Name", t, "", -100, 30);
        b.lblDescription = Label("Description", t, "", -100, -20);
        b.lblPrice = Label("Price", t, "", 150, 30);
        b.disable = Sprite("Disable", t, "disable", 0, 0).gameObject;
        // The disable and lock overlays start hidden; the host marks a row [locked] once the lock
        // is shown.
        b.disable.SetActive(false);
        b.lockItem = Sprite("Lock", t, "lock", -250, 0).gameObject;
        b.lockItem.SetActive(false);
        // The buy button is named BuyItem like any other ClickType button.
        b.btnBuy = Button(ClickType.BuyItem, t, 250, 0).GetComponent<UIButton>();
        // The item icon sits at x -250, under the lock overlay.
        b.itemObj = ItemObjectTree("Item", t, -250);
        Obj("Drag", t).AddComponent<UIDragCamera>();
        return block;
    }

    static GameObject ItemInGamePrefab()
    {
        // Uses the same item tree as shop rows, adding the Item tag and a 100 by 100 collider so
        // it can be tapped.
        ItemObject item = ItemObjectTree("ItemInGame", null, 0);
        item.tag = "Item";
        item.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        return item.gameObject;
    }

    static ItemObject ItemObjectTree(string name, Transform parent, float x)
    {
        GameObject go = Obj(name, parent, true, x, 0);
        var item = go.AddComponent<ItemObject>();
        item.mySprite = Sprite("Sprite", go.transform, "item", 0, 0);
        item.myFail = Sprite("Fail", go.transform, "fail", 0, 0).gameObject;
        item.myFail.SetActive(false);
        item.bgAmount = Sprite("AmountBg", go.transform, "amount", 30, -30).gameObject;
        // The amount label sits inside its background at (30, -30); the scale tween starts from
        // 1.2.
        item.lblAmount = Label("Amount", item.bgAmount.transform, "0", 0, 0);
        item.myTweenScale = Tween<TweenScale>(go, 0.3f);
        item.myTweenScale.from = new Vector3(1.2f, 1.2f, 1.2f);
        return item;
    }

    static GameObject TutorialUI(GameObject[] tiles)
    {
        GameObject root = Obj("TutorialUI", null);
        Transform t = root.transform;
        var manager = root.AddComponent<TutorialManager>();
        // Shares the tile templates built at the top of BuildMain.
        manager.ColorHexagonPrefabs = tiles;
        manager.specialObjectPrefabs = new GameObject[0];

        var character = new CharacterTutorial();
        character.beeTweenPosition = Tween<TweenPosition>(Sprite("Bee", t, "bee", -500, 300).gameObject, 0.5f);
        // The bee slides in from x -500 to -250 at y 300.
        character.beeTweenPosition.from = new Vector3(-500, 300, 0);
        character.beeTweenPosition.to = new Vector3(-250, 300, 0);
        GameObject message = Sprite("Message", t, "bubble", 0, 300).gameObject;
        character.messageTweenScale = Tween<TweenScale>(message, 0.3f);
        character.messageTweenScale.from = Vector3.zero;
        character.messageContent = Label("MessageContent", message.transform, "Welcome to the forest, little bee ...", 0, 0);
        // The speech bubble starts hidden and scales up from zero.
        message.SetActive(false);
        character.arrowTweenPosition = Tween<TweenPosition>(Sprite("Arrow", t, "arrow", 0, 0).gameObject, 0.4f);
        character.arrowTweenPosition.style = UITweener.Style.PingPong;
        // The arrow and the hand bob back and forth and both start hidden.
        character.arrowTweenPosition.gameObject.SetActive(false);
        character.handTweenPosition = Tween<TweenPosition>(Sprite("Hand", t, "hand", 0, 0).gameObject, 0.3f);
        character.handTweenPosition.style = UITweener.Style.PingPong;
        character.handTweenPosition.gameObject.SetActive(false);
        manager.charTutorial = character;

        var rank = new RankTutorial();
        // The rank screen starts active and the shop screen inactive; each screen's button comes
        // back as btnReady and btnPlay.
        GameObject ready = TutorialWindow("TutorialRankWindow", t, true, TutorialClickType.Ready,
            out rank.rankWindow, out rank.rankWindowTweenRotation, out rank.opacity, out rank.bgReady, out rank.lblReady);
        rank.btnReady = ready.GetComponent<UIButton>();
        manager.rankTutorial = rank;

        var shop = new ShopTutorial();
        GameObject play = TutorialWindow("TutorialShopWindow", t, false, TutorialClickType.Play,
            out shop.shopWindow, out shop.shopWindowTweenRotation, out shop.opacity, out shop.bgPlay, out shop.lblPlay);
        shop.btnPlay = play.GetComponent<UIButton>();
        manager.shopTutorial = shop;

        var main = new MainTutorial();
        main.mainWindow = Obj("TutorialMainWindow", t, false);
        main.lblScore = Label("Score", main.mainWindow.transform, "0", 200, 560);
        main.lblDynamicScore = Label("ScoreDynamic", main.mainWindow.transform, "", 0, 0);
        main.scoreDynamicTweenAlpha = Tween<TweenAlpha>(main.lblDynamicScore.gameObject, 0.8f);
        main.scoreDynamicTweenAlpha.to = 0f;
        main.scoreDynamicTweenPosition = Tween<TweenPosition>(main.lblDynamicScore.gameObject, 0.8f);
        main.lblDynamicScore.gameObject.SetActive(false);
        // The tutorial board window starts inactive, and while it is inactive the host reads the
        // game board instead.
        main.gridWindow = Obj("TutorialGridWindow", t, false);
        var columns = main.gridWindow.AddComponent<TutorialColumnManager>();
        columns.tutorialColumns = new TutorialColumnScript[Columns];
        for (int c = 0; c < Columns; c++)
        {
            GameObject col = Obj("TutorialColumn" + (c + 1), main.gridWindow.transform);
            var script = col.AddComponent<TutorialColumnScript>();
            // Tutorial columns hold fixed arrays of six tiles and have no Sprite1 to Sprite6
            // anchors; tiles are placed directly at Anchor positions, the ones the host falls back
            // to.
            script.ColorHexagonsList = new ColorHexagon[Rows];
            for (int r = 0; r < Rows; r++)
            {
                GameObject tile = Tile(TutorialColour(c, r), col.transform);
                tile.transform.localPosition = Anchor(c, r);
                script.ColorHexagonsList[r] = tile.GetComponent<ColorHexagon>();
            }
            columns.tutorialColumns[c] = script;
        }
        manager.mainTutorial = main;

        var result = new ResultTutorial();
        result.resultWindow = Obj("TutorialResultWindow", t, false);
        // The result overlay starts hidden.
        result.opacity = Sprite("Opacity", result.resultWindow.transform, "opacity", 0, 0);
        result.opacity.gameObject.SetActive(false);
        manager.resultTutorial = result;
        return root;
    }

    /// <summary>A tutorial screen with its overlay and its one button, which it returns.</summary>
    static GameObject TutorialWindow(string name, Transform parent, bool active, TutorialClickType type, out GameObject window,
        out TweenRotation rotation, out UIWidget opacity, out UIWidget background, out UILabel label)
    {
        window = Obj(name, parent, active);
        // Tutorial screens turn over 0.6 s, twice as long as the main windows.
        rotation = Tween<TweenRotation>(window, 0.6f);
        opacity = Sprite("Opacity", window.transform, "opacity", 0, 0);
        opacity.gameObject.SetActive(false);
        // The button is named after its TutorialClickType, sits at y -500 and carries a label with
        // the same name.
        GameObject button = Obj(type.ToString(), window.transform, true, 0, -500);
        button.AddComponent<TutorialEventReceiver>().clickType = type;
        button.AddComponent<UIButton>();
        background = Sprite("Background", button.transform, "button", 0, 0);
        label = Label("Label", button.transform, type.ToString(), 0, 0);
        return button;
    }

    /// <summary>The demo board: the three tiles of the normal-tap demo share colour 1.</summary>
    static int TutorialColour(int column, int row)
    {
        // Column and row are 0-based here, so the demo tiles are columns 2, 3 and 4 in the host's
        // 1-based terms.
        if ((column == 1 && row == 1) || (column == 2 && row == 0) || (column == 3 && row == 1)) return 1;
        // All other tiles get 2 to 5, never 1: column 0 row 0 gives 2, column 1 row 0 gives 4, and
        // column 2 row 1 gives 3.
        return (column * 2 + row) % 4 + 2;
    }

    // ---- helpers ----

    static GameObject Prefab(GameObject root)
    {
        // Returns the same root it registered, so callers can store it directly.
        Engine.MakePrefab(root);
        return root;
    }

    static GameObject Obj(string name, Transform parent, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition so the coordinates are relative to it; activity
        // is set last.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static UISprite Sprite(string name, Transform parent, string sprite, float x, float y)
    {
        UISprite s = Obj(name, parent, true, x, y).AddComponent<UISprite>();
        // Sprites keep only their sprite name, which show and the board text print.
        s.spriteName = sprite;
        return s;
    }

    static UILabel Label(string name, Transform parent, string text, float x, float y)
    {
        UILabel l = Obj(name, parent, true, x, y).AddComponent<UILabel>();
        // Label text is set at build time; the host's show skips labels whose text is empty.
        l.text = text;
        return l;
    }

    static T Tween<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.duration = duration;
        // Added disabled, so the tween does not play until it is enabled.
        tween.enabled = false;
        return tween;
    }

    static GameObject Button(ClickType type, Transform parent, float x, float y)
    {
        GameObject button = Obj(type.ToString(), parent, true, x, y);
        // The receiver records the button's ClickType, and the UIButton makes it show up in the
        // host's button list.
        button.AddComponent<GUIClickEventReceiver>().clickType = type;
        button.AddComponent<UIButton>();
        return button;
    }

    static AudioClip Clip(string name)
    {
        // A clip carries only its name, which show reports for sources that are playing.
        return new AudioClip { name = name };
    }
}

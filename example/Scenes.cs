/*
 * Builds each of the game's four scenes from code and registers them with the engine. Register
 * first sets the physics layers so that only the player collides with enemies, enemy projectiles
 * and trigger points. It then pairs each scene index with its builder. Each builder makes a
 * camera, a canvas and the scene's components, and sets their fields directly. Buttons get
 * listeners for the components' public methods. Pooled objects are built as templates under an
 * inactive "Prefabs" holder and passed to the PoolingSystem as startup pools. Only the Home
 * builder creates the kept Managers object. The other builders depend on the helper methods at the
 * end of the class for children, UI elements, sprites, materials and clips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's four scenes as the editor would save them: the game's own components with plain
/// inspector values, buttons wired to public methods, and blank art (named sprites, plain
/// materials, silent clips).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers are shared by Register, Player, Enemy, Shot and MovePoint. Each must stay
    /// under 32 to be a valid layer and a valid bit in a layer mask.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 9, EnemyProjectileLayer = 10, TriggerLayer = 11;

    public static void Register()
    {
        // Only the player touches enemies, their shots and the tutorial's move points.
        for (int a = 0; a < 32; a++)
        {
            // Every one of the 32 x 32 layer pairs is ignored first. Because the call is
            // symmetric, the three calls below then re-enable exactly the player's three pairs.
            for (int b = 0; b < 32; b++) Physics.IgnoreLayerCollision(a, b, true);
        }
        Physics.IgnoreLayerCollision(PlayerLayer, EnemyLayer, false);
        Physics.IgnoreLayerCollision(PlayerLayer, EnemyProjectileLayer, false);
        Physics.IgnoreLayerCollision(PlayerLayer, TriggerLayer, false);

        // Each builder is passed as a delegate, so no scene objects are created until the engine
        // builds that scene.
        EngineHost.RegisterScene(SceneIndex.Home, "Home", BuildHome);
        EngineHost.RegisterScene(SceneIndex.Shop, "Shop", BuildShop);
        EngineHost.RegisterScene(SceneIndex.MainGame, "MainGame", BuildMainGame);
        EngineHost.RegisterScene(SceneIndex.Tutorial, "Tutorial", BuildTutorial);
    }

    #region Scenes
    static void BuildHome()
    {
        // Of the four builders, only this one calls Managers.
        Managers();
        Camera(false);
        // The canvas is a root object, because Ui passes a null parent to Child. HomeControl sits
        // on the canvas so that the buttons below can target its methods.
        Transform canvas = Ui("Canvas", null).transform;
        HomeControl home = canvas.gameObject.AddComponent<HomeControl>();
        home.shareTitle = "My best run";
        home.shareMessage = "Can you beat my score?";

        Button(canvas, "btnPlay", home.PlayGame);
        Button(canvas, "btnTutorial", home.PlayTutorial);
        Button shop = Button(canvas, "btnShop", home.GoToShop);
        // The notification dot is a child of the shop button and starts hidden. The notifier below
        // receives this same object in shopNotifications.
        GameObject notification = Picture(shop.transform, "ShopNotification", "notification").gameObject;
        notification.AddComponent<NotificationIcon>();
        notification.SetActive(false);
        Button(canvas, "btnRate", home.RateApp);
        Button(canvas, "btnShare", home.ShareScreenshot);
        Button(canvas, "btnStore", home.GoToStore);

        SettingButtons settings = Ui("Settings", canvas).AddComponent<SettingButtons>();
        settings.tglSound = Ui("tglSound", settings.transform).AddComponent<Toggle>();
        settings.tglMusic = Ui("tglMusic", settings.transform).AddComponent<Toggle>();

        // This ShopDataManager gets the same pages the Shop scene uses, with
        // isOnlyCheckNotification set. It has no shop UI fields of its own here.
        ShopDataManager notifier = Ui("ShopNotifier", canvas).AddComponent<ShopDataManager>();
        notifier.isOnlyCheckNotification = true;
        notifier.shopPages = ShopPages();
        notifier.shopNotifications = new[] { notification };

        GameObject stageList = Ui("StageList", canvas);
        ScrollRect scrollRect = stageList.AddComponent<ScrollRect>();
        scrollRect.content = Ui("Content", stageList.transform).GetComponent<RectTransform>();
        // Three stage cards, "Stage1" to "Stage3", each 200 x 300. Each card has a CanvasGroup,
        // which gives it an alpha value, and a StageSelectButton.
        for (int i = 1; i <= 3; i++)
        {
            GameObject stage = Picture(scrollRect.content, "Stage" + i, "stage " + i).gameObject;
            stage.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 300);
            stage.AddComponent<CanvasGroup>();
            stage.AddComponent<StageSelectButton>();
        }
        // The snap component is added after the three cards are under Content. Items are 20 apart
        // and scale between 0.7 and 1 within 220 units. Alpha runs between 0.4 and 1 over the same
        // width.
        HorizontalScrollSnap snap = stageList.AddComponent<HorizontalScrollSnap>();
        snap.snapTime = 0.3f;
        snap.itemDistance = 20;
        snap.minScale = 0.7f;
        snap.maxScale = 1f;
        snap.affectScaleWidth = 220;
        snap.minAlpha = 0.4f;
        snap.maxAlpha = 1f;
        snap.affectTransparentWidth = 220;
        // These two buttons get no listener here. They are reached only through the snap's fields.
        snap.btnNextItem = Button(canvas, "btnNextStage", null);
        snap.btnPreviousItem = Button(canvas, "btnPrevStage", null);
    }

    static void BuildShop()
    {
        // No Managers object is created here. The Shop scene depends on the objects made with
        // Home.
        Camera(false);
        Transform canvas = Ui("Canvas", null).transform;
        HomeControl home = canvas.gameObject.AddComponent<HomeControl>();
        // The holder is inactive, so the shop item template built under it stays inactive too.
        Transform prefabs = Prefabs();

        Transform panel = Ui("ShopPanel", canvas).transform;
        panel.gameObject.AddComponent<FixShopSize>();
        ShopDataManager shop = Ui("ShopDataManager", panel).AddComponent<ShopDataManager>();
        shop.txtPlayerMoney = Label(panel, "txtPlayerMoney", "");
        shop.txtPlayerLevel = Label(panel, "txtPlayerLevel", "");
        Image title = Picture(panel, "ShopTitle", "title upgrades");

        GameObject scrollView = Ui("ScrollView", panel);
        ScrollRect scrollRect = scrollView.AddComponent<ScrollRect>();
        scrollRect.content = Ui("Content", scrollView.transform).GetComponent<RectTransform>();
        // The content area is 1300 x 1000. Items are placed 250 apart with 20 of vertical padding,
        // by the component that reads these fields.
        scrollRect.content.sizeDelta = new Vector2(1300, 1000);
        shop.shopRectRoot = scrollRect.content;
        shop.shopItemPrefab = ShopItemPrefab(prefabs);
        shop.paddingVerticle = 20;
        shop.itemDistance = 250;
        shop.shopPages = ShopPages();
        shop.moneyFromAdsEach5Levels = 500;

        // Page 0 is the upgrade page and page 1 the action page, matching the order in which
        // ShopPages returns them.
        Button upgradeTab = Button(panel, "tabUpgrade", () => shop.DrawShopPage(0));
        Button actionTab = Button(panel, "tabAction", () => shop.DrawShopPage(1));
        ToggleShopTab upgradeToggle = ShopTab(upgradeTab, "Upgrades", title, "title upgrades");
        ToggleShopTab actionToggle = ShopTab(actionTab, "Actions", title, "title actions");
        // Each tab's toggle holds the other tab's label and image, so focusing one tab can dim the
        // other.
        upgradeToggle.otherShopTab = new ToggleShopTab.ShopTab { txtShopTabTitle = actionTab.GetComponentInChildren<Text>(), imgShopTab = actionTab.image };
        actionToggle.otherShopTab = new ToggleShopTab.ShopTab { txtShopTabTitle = upgradeTab.GetComponentInChildren<Text>(), imgShopTab = upgradeTab.image };
        // GetChild(1) relies on ShopTab adding its children in order: "Text" first at index 0,
        // then "Notification" at index 1. Adding a child to a tab ahead of these would change
        // which object is picked.
        shop.shopNotifications = new[] { upgradeTab.transform.GetChild(1).gameObject, actionTab.transform.GetChild(1).gameObject };

        Button(panel, "btnAddMoney", shop.AddMoney);
        Button(panel, "btnResetData", shop.RefreshData);
        Button(panel, "btnBack", home.GoHome);

        GameObject tutorial1 = Label(panel, "Tutorial1", "Tap the button to buy your first upgrade").gameObject;
        Image hand = Picture(panel, "TutorialHand", "hand");
        GameObject tutorial2 = Label(panel, "Tutorial2", "Play again to earn gold for more upgrades").gameObject;
        // The OK button hides the second tutorial text and turns the scroll view's ScrollRect back
        // on.
        Button(tutorial2.transform, "btnTutorialOK", () => { tutorial2.SetActive(false); scrollRect.enabled = true; });
        shop.tutorialObjs1 = new[] { tutorial1, hand.gameObject };
        shop.tutorialObjs2 = new[] { tutorial2 };
        shop.tut_Hand = hand.transform;
        // All three tutorial objects start hidden.
        foreach (GameObject tutorial in new[] { tutorial1, hand.gameObject, tutorial2 }) tutorial.SetActive(false);

        // The popup starts hidden, and its OK button hides it again after it is shown.
        UnlockNewItem unlock = Ui("UnlockNewItem", canvas).AddComponent<UnlockNewItem>();
        GameObject popup = Ui("UnlockPopup", unlock.transform);
        unlock.imgItemIcon = Picture(popup.transform, "imgItemIcon", null);
        unlock.txtItemDescription = Label(popup.transform, "txtItemDescription", "");
        Button(popup.transform, "btnUnlockOK", () => popup.SetActive(false));
        popup.SetActive(false);
    }

    static void BuildMainGame()
    {
        // Passing true adds CameraScript to the camera, which the Home and Shop cameras do not
        // get.
        Camera(true);
        GameManager game = GameManager();
        MainCharacter player = Player();
        Transform prefabs = Prefabs();
        Transform canvas = Ui("Canvas", null).transform;
        HomeControl home = canvas.gameObject.AddComponent<HomeControl>();

        PoolingSystem pooling = new GameObject("PoolingSystem").AddComponent<PoolingSystem>();
        // The pool lists are lazy iterators. ToArray runs them here, and that is when every
        // template is actually built under the prefabs holder. The order is enemies, shots,
        // effects, drops, then four skill cooldown UI entries.
        pooling.startupPools = EnemyPools(prefabs).Concat(ShotPools(prefabs)).Concat(EffectPools(prefabs)).Concat(DropPools(prefabs))
            .Append(Pool(ObjectPoolID.UI_SkillCD, 4, SkillCoolDownPrefab(prefabs))).ToArray();

        EnemySpawner spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.delayBetweenStages = 1f;
        spawner.delayBetweenWaves = 1f;
        // Three stages with two waves each. Wave's first argument is maxEnemyInGame. For example,
        // stage 1 wave 2 spawns one Dasher and one Bowman, with at most 2 in play at once.
        spawner.spawnStages = new[]
        {
            Stage(Wave(2, Spawn(ObjectPoolID.Enemy_Melee, 2)), Wave(2, Spawn(ObjectPoolID.Enemy_Dasher, 1), Spawn(ObjectPoolID.Enemy_Bowman, 1))),
            Stage(Wave(2, Spawn(ObjectPoolID.Enemy_SuicideBomber, 1), Spawn(ObjectPoolID.Enemy_Mage, 1)),
                Wave(3, Spawn(ObjectPoolID.Enemy_Melee, 2), Spawn(ObjectPoolID.Enemy_Necromancer, 1))),
            Stage(Wave(1, Spawn(ObjectPoolID.Enemy_Boss, 1)), Wave(1, Spawn(ObjectPoolID.Enemy_FinalBoss, 1))),
        };

        ItemSpawner items = new GameObject("ItemSpawner").AddComponent<ItemSpawner>();
        items.dropForce = 5f;
        // Coins have chance 1 and each power-up item has chance 0.1. The IDs must have pools,
        // which DropPools provides.
        items.itemDrops = new[]
        {
            Drop(ObjectPoolID.Item_Coin, 1f), Drop(ObjectPoolID.Item_Magnet, 0.1f), Drop(ObjectPoolID.Item_PowerUp, 0.1f),
            Drop(ObjectPoolID.Item_Shield, 0.1f), Drop(ObjectPoolID.Item_TimeFreeze, 0.1f), Drop(ObjectPoolID.Item_CircleDash, 0.1f),
        };

        // Each start value is paired with a per-level step. For example, power-up time starts at 5
        // with a step of 1, and revive time starts at 0 with a step of 1.
        UpgradeManager upgrades = new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        upgrades.magnetRange = 1f;
        upgrades.itemMoveSpeed = 5f;
        upgrades.magnetRangeUp = 5f;
        upgrades.itemMoveSpeedUp = 1f;
        upgrades.startMagnetTime = 5f;
        upgrades.magnetTimePerLevel = 1f;
        upgrades.dashSpeedUp = 0.5f;
        upgrades.dashDistanceUp = 0.3f;
        upgrades.movementUp = 0.3f;
        upgrades.startPowerUpTime = 5f;
        upgrades.powerUpTimeEachLevel = 1f;
        upgrades.startShieldTime = 5f;
        upgrades.shieldTimeEachLevel = 1f;
        upgrades.startFreezeTime = 3f;
        upgrades.freezeTimeEachLevel = 1f;
        upgrades.startCircleDashRange = 4f;
        upgrades.circleDashRangeEachLevel = 1f;
        upgrades.startReviveTime = 0;
        upgrades.reviveTimeEachLevel = 1;

        EnviromentManager enviroments = new GameObject("EnviromentManager").AddComponent<EnviromentManager>();
        enviroments.enviroments = new GameObject[3];
        // Three environments, "Enviroment1" to "Enviroment3", each with the matching "ground N"
        // material. Only the first starts active.
        for (int i = 0; i < 3; i++)
        {
            enviroments.enviroments[i] = Child(enviroments.transform, "Enviroment" + (i + 1));
            enviroments.enviroments[i].AddComponent<MeshRenderer>().sharedMaterial = Material("ground " + (i + 1));
            enviroments.enviroments[i].SetActive(i == 0);
        }

        WaveProcessUI wave = Ui("WaveProcess", canvas).AddComponent<WaveProcessUI>();
        wave.txtStage = Label(wave.transform, "txtStage", "");
        wave.sldWaveProcess = Ui("sldWaveProcess", wave.transform).AddComponent<Slider>();
        // The "Stage" and "Final Wave" clips each end in a ResumeSpawnEnemy event at 1.5 s. "End
        // Final Wave" has no event.
        Animator(wave.gameObject, Clip("Stage", 1.5f, "ResumeSpawnEnemy"), Clip("Final Wave", 1.5f, "ResumeSpawnEnemy"), Clip("End Final Wave", 1f, null));

        ComboBar combo = Ui("ComboBar", canvas).AddComponent<ComboBar>();
        combo.comboTime = 1.5f;
        combo.fadeOutTime = 0.5f;
        // The combo bar starts fully transparent.
        combo.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        Animator(combo.gameObject, Clip("Combo", 0.3f, null));
        Label(combo.transform, "txtCombo", "");

        PlayerKillStreak killStreak = Ui("KillStreak", canvas).AddComponent<PlayerKillStreak>();
        killStreak.killStreakTime = 1f;
        killStreak.waitFadeOutTime = 1f;
        killStreak.fadeOutTime = 0.5f;
        killStreak.imgDoubleKill = Sprite("double kill");
        killStreak.imgTripleKill = Sprite("triple kill");
        killStreak.imgUltraKill = Sprite("ultra kill");
        killStreak.imgRampage = Sprite("rampage");
        killStreak.imgMonsterKill = Sprite("monster kill");
        killStreak.imgKillStreak = Picture(killStreak.transform, "imgKillStreak", null);
        Animator(killStreak.gameObject, Clip("Kill Streak", 1f, null));

        EnemyIntros(canvas);
        Label(canvas, "FPS", "").gameObject.AddComponent<FPSDisplay>();
        SkillCDManager skills = Ui("SkillCD", canvas).AddComponent<SkillCDManager>();
        skills.horizontalDistance = 60f;
        // Icons are named from the enum value, for example "skill Magnet". One entry is made for
        // each of the four listed skill types.
        skills.skillSprites = new[] { SkillType.Magnet, SkillType.Frenzy, SkillType.Shield, SkillType.Freeze }
            .Select(type => new SkillCDManager.SkillSprites { skillType = type, icon = Sprite("skill " + type) }).ToArray();

        GameObject pausePanel = Ui("PausePanel", canvas);
        // The pause button pauses the game and shows the panel. btnResume below reverses both
        // steps.
        Button(canvas, "btnPause", () => { game.PauseGame(); pausePanel.SetActive(true); });
        GameProgressBar progress = Ui("ProgressBar", pausePanel.transform).AddComponent<GameProgressBar>();
        progress.gameObject.AddComponent<Slider>();
        // The bar is 600 x 40. Its stage icons use the StageIcon template, with a normal and a
        // completed sprite for each of the three stages.
        progress.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 40);
        progress.txtProgress = Label(progress.transform, "txtProgress", "");
        progress.progressSpeed = 0.5f;
        progress.stageIconPrefab = StageIconPrefab(prefabs);
        progress.stageIcons = Enumerable.Range(1, 3)
            .Select(i => new GameProgressBar.StageIcon { normalIcon = Sprite("stage " + i), completedIcon = Sprite("stage " + i + " done") }).ToArray();
        Button(pausePanel.transform, "btnResume", () => { game.ResumeGame(); pausePanel.SetActive(false); });
        Button(pausePanel.transform, "btnHome", game.ReturnHomeScene);
        Button(pausePanel.transform, "btnRestart", game.ResetGameScene);
        Button(pausePanel.transform, "btnMaxLevel", game.MaxPlayerLevel);
        Button(pausePanel.transform, "btnResetData", game.RefreshData);
        // The panel is hidden only after all its children are added, so everything under it starts
        // inactive.
        pausePanel.SetActive(false);

        ResultTable result = Ui("ResultTable", canvas).AddComponent<ResultTable>();
        result.expPerLevel = 100;
        result.revivePanel = Ui("RevivePanel", result.transform);
        // The revive buttons get no listener here. They are reached through the ResultTable
        // fields.
        result.btnRevive = Button(result.revivePanel.transform, "btnRevive", null);
        result.btnNoRevive = Button(result.revivePanel.transform, "btnNoRevive", null);
        result.resultPanel = Ui("ResultPanel", result.transform);
        result.txtScore = Label(result.resultPanel.transform, "txtScore", "");
        result.txtCoin = Label(result.resultPanel.transform, "txtCoin", "");
        result.txtLevel = Label(result.resultPanel.transform, "txtLevel", "");
        Button(result.resultPanel.transform, "btnResultHome", home.GoHomeAndWatchAds);
        Button(result.resultPanel.transform, "btnReplay", game.ResetGameScene);

        // The flash is a full-canvas image with no sprite.
        FlashScreen flash = Picture(canvas, "Flash", null).gameObject.AddComponent<FlashScreen>();
        flash.fadeInSpeed = 0.2f;
        flash.fadeOutSpeed = 0.3f;
        flash.idleTime = 0.1f;
    }

    static void BuildTutorial()
    {
        Camera(true);
        // The tutorial gets its own GameManager, InputManager and player. The returned objects are
        // not kept, because nothing below needs them.
        GameManager();
        Player();
        Transform prefabs = Prefabs();
        Transform canvas = Ui("Canvas", null).transform;
        HomeControl home = canvas.gameObject.AddComponent<HomeControl>();

        PoolingSystem pooling = new GameObject("PoolingSystem").AddComponent<PoolingSystem>();
        // Only effect pools are built for the tutorial. It has no enemy, shot or drop pools.
        pooling.startupPools = EffectPools(prefabs).ToArray();

        TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        tutorial.UIDragTutorial = Label(canvas, "DragTutorial", "Drag to move").gameObject;
        tutorial.UIDashTutorial = Label(canvas, "DashTutorial", "Tap an enemy to dash through it").gameObject;
        tutorial.UIFinishTutorial = Label(canvas, "FinishTutorial", "Well done!").gameObject;
        Button(tutorial.UIFinishTutorial.transform, "btnTutorialPlay", home.PlayGame);
        tutorial.moveTimeToShowMovePoint = 1f;
        // Three move points on the trigger layer and two stationary dash targets, all created
        // inactive at the given positions.
        tutorial.movePoints = new[] { new Vector3(-4, 0, 2), new Vector3(4, 0, 2), new Vector3(0, 0, -3) }.Select(MovePoint).ToArray();
        tutorial.dashTargets = new[] { new Vector3(-3, 0, 0), new Vector3(3, 0, 0) }.Select(DashTarget).ToArray();
        // All three tutorial panels start hidden.
        foreach (GameObject panel in new[] { tutorial.UIDragTutorial, tutorial.UIDashTutorial, tutorial.UIFinishTutorial }) panel.SetActive(false);
    }
    #endregion

    #region Kept objects and shared parts
    /// <summary>
    /// Built with every Home scene; a second copy destroys itself, as the singletons do.
    /// </summary>
    static void Managers()
    {
        // UndestroyableComponent, the audio, ads, scene, social and confirm components all share
        // one object, so they are kept or destroyed together.
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<UndestroyableComponent>();
        managers.AddComponent<MessengerHelper>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        // One GameAudio is made for each AudioID except None. BGMusic gets 44100 x 120 = 5,292,000
        // samples at 44100 Hz, which is 120 s, set to loop as Music. Every other ID gets 22050
        // samples, which is 0.5 s, as a Sound.
        audio.gameAudios = System.Enum.GetValues(typeof(AudioID)).Cast<AudioID>().Where(id => id != AudioID.None)
            .Select(id => new AudioManager.GameAudio
            {
                clip = AudioClip.Create(id.ToString(), id == AudioID.BGMusic ? 44100 * 120 : 22050, 1, 44100, false),
                id = id,
                type = id == AudioID.BGMusic ? AudioType.Music : AudioType.Sound,
                isLoop = id == AudioID.BGMusic,
                volume = 1f,
            }).ToArray();
        AdsManager ads = managers.AddComponent<AdsManager>();
        ads.startInterstitialAdRate = 30f;
        ads.interstitialAdRate = 60f;
        SceneController scenes = managers.AddComponent<SceneController>();
        scenes.fadeInTime = 0.1f;
        scenes.fadeOutTime = 0.1f;
        scenes.imgCover = Picture(managers.transform, "Cover", null);
        // The cover starts black and fully transparent, so nothing is hidden until a fade raises
        // its alpha.
        scenes.imgCover.color = new Color(0, 0, 0, 0);
        SocialHelper social = managers.AddComponent<SocialHelper>();
        social.shareTitle = "My best run";
        social.shareMessage = "Can you beat my score?";
        ComfirmWindows confirm = managers.AddComponent<ComfirmWindows>();
        confirm.windowsRoot = Ui("ConfirmWindow", managers.transform);
        confirm.txtDesciption = Label(confirm.windowsRoot.transform, "txtDescription", "");
        confirm.btnOK = Button(confirm.windowsRoot.transform, "btnConfirmOK", null);
        confirm.btnCancel = Button(confirm.windowsRoot.transform, "btnConfirmCancel", null);
        // The OK button is moved to (-120, -80). The cancel button keeps its default position.
        confirm.btnOK.GetComponent<RectTransform>().anchoredPosition = new Vector2(-120, -80);
    }

    /// <summary>
    /// The field (16 x 10 round the origin) fills the view; CameraScript sets the angle.
    /// </summary>
    static void Camera(bool inGame)
    {
        GameObject go = new GameObject("Main Camera");
        // The "MainCamera" tag is what Unity's Camera.main looks up.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        // The camera sits 16 up and 12 back, tilted 53 degrees down toward the field.
        go.transform.position = new Vector3(0, 16, -12);
        go.transform.localEulerAngles = new Vector3(53, 0, 0);
        if (inGame) go.AddComponent<CameraScript>();
    }

    static GameManager GameManager()
    {
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.gameObject.AddComponent<GameFieldGizmo>();
        // The Rect starts at (-8, -5) and is 16 x 10, so it covers x from -8 to 8 and y from -5 to
        // 5.
        game.gameField = new Rect(-8, -5, 16, 10);
        game.appearEffect = Child(null, "AppearEffect");
        // The appear effect is a root object with a 1 s lifetime, and it starts hidden.
        game.appearEffect.AddComponent<FXObject>().objectLifeTime = 1f;
        game.appearEffect.SetActive(false);
        // The InputManager is built here, so both the main game and the tutorial get one through
        // this method.
        InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
        input.tapRate = 0.3f;
        input.swipeRate = 0.3f;
        input.swipeMinDistance = 2f;
        return game;
    }

    static MainCharacter Player()
    {
        GameObject go = new GameObject("Player");
        // The player's layer is one of the three layers Register keeps colliding. Its box is a
        // trigger.
        go.layer = PlayerLayer;
        Box(go, true);
        MainCharacter player = go.AddComponent<MainCharacter>();
        player.shadowObj = Body(go, "player");
        player.invulnerableTime = 1.5f;
        player.flashRate = 0.1f;
        player.moveAnimationScale = 3f;
        player.movementSpeed = 6f;
        player.dashDistance = 5f;
        player.dashSpeed = 12f;
        player.hitTime = 0.3f;
        player.deathTime = 1.5f;
        player.reviveTime = 1f;
        player.movementPercentPerLv = 0.05f;
        player.dashSpeedPercentPerLv = 0.05f;
        player.dashDistancePercentPerLv = 0.05f;
        // The mask is 1 << 9 = 512, which selects only the enemy layer.
        player.attackLayer = 1 << EnemyLayer;
        player.shieldEffect = Child(go.transform, "ShieldEffect");
        player.powerUpEffect = Child(go.transform, "PowerUpEffect");
        player.magnetEffect = Child(go.transform, "MagnetEffect");
        player.circleDashEffect = Child(go.transform, "CircleDashEffect");
        player.circleDashEffect.AddComponent<FXObject>().objectLifeTime = 0.5f;
        player.attackTrail = Child(go.transform, "AttackTrail");
        player.attackTrail.AddComponent<TrailRenderer>().time = 0.2f;
        player.attackTrail.AddComponent<TrailRendererHelper>();
        player.directionIndicator = Child(go.transform, "DirectionIndicator");
        // All six effect children start hidden.
        foreach (GameObject effect in new[] { player.shieldEffect, player.powerUpEffect, player.magnetEffect, player.circleDashEffect, player.attackTrail, player.directionIndicator })
        {
            effect.SetActive(false);
        }
        return player;
    }

    /// <summary>
    /// A character's children: Renderer (skinned mesh and animator), Shadow and HealthBar, whose
    /// material belongs to this body.
    /// </summary>
    static GameObject Body(GameObject character, string look)
    {
        // Materials are named from the look. For the player they are "player" and "player health
        // bar", and every body uses "shadow".
        GameObject renderer = Child(character.transform, "Renderer");
        renderer.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Material(look);
        renderer.AddComponent<Animator>();
        GameObject shadow = Child(character.transform, "Shadow");
        shadow.AddComponent<MeshRenderer>().sharedMaterial = Material("shadow");
        GameObject healthBar = Child(character.transform, "HealthBar");
        // The health bar sits 2.5 units above the body's origin.
        healthBar.transform.localPosition = new Vector3(0, 2.5f, 0);
        healthBar.AddComponent<MeshRenderer>().sharedMaterial = Material(look + " health bar");
        healthBar.AddComponent<CharacterHealthBar>();
        // The shadow is returned because every caller stores it as shadowObj.
        return shadow;
    }

    static void Box(GameObject go, bool isTrigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = isTrigger;
        // A center of (0, 1, 0) and a size of (1, 2, 1) make the box span heights 0 to 2, so it
        // stands on the object's origin.
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
    }

    static GameObject MovePoint(Vector3 position)
    {
        // The parent is null, so the point is a root object and its position is a world position.
        GameObject go = Child(null, "MovePoint");
        go.transform.position = position;
        go.layer = TriggerLayer;
        Box(go, true);
        go.AddComponent<TutorialMovePoint>();
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A plain enemy that neither moves nor reaches the player.
    /// </summary>
    static EnemyCharacter DashTarget(Vector3 position)
    {
        // Health 1, speed 0 and attack range 0. Unlike the pooled enemies, the target is a root
        // object, because the parent is null.
        EnemyCharacter target = Enemy<EnemyCharacter>(null, "DashTarget", 1, 0f, 0f);
        target.transform.position = position;
        target.gameObject.SetActive(false);
        return target;
    }
    #endregion

    #region Shop
    static ShopPage[] ShopPages()
    {
        // Nine upgrades, each given a max level and a base price. Only Time Freeze and Blade Swing
        // pass unlock conditions: best stage 1 and player level 3, respectively.
        ItemUpgrade[] upgrades =
        {
            Upgrade("Health", "Max health +1", GameData.ItemUpgrade_Health, 3, 100),
            Upgrade("Damage", "Dash damage +1", GameData.ItemUpgrade_Damage, 3, 150),
            Upgrade("Agility", "Move and dash faster", GameData.ItemUpgrade_Agility, 3, 200),
            Upgrade("Super Power", "Power-ups drop, longer each level", GameData.ItemUpgrade_SuperPower, 3, 250),
            Upgrade("Shield", "Shields drop, longer each level", GameData.ItemUpgrade_Shield, 3, 250),
            Upgrade("Coin Magnet", "Magnets drop, longer each level", GameData.ItemUpgrade_CoinMagnet, 3, 300),
            Upgrade("Time Freeze", "Time freezes drop, longer each level", GameData.ItemUpgrade_TimeFreeze, 3, 350, GameData.Player_BestStage, 1, "Reach stage %d to unlock"),
            Upgrade("Blade Swing", "Circle dashes drop, wider each level", GameData.ItemUpgrade_BladeSwing, 3, 400, GameData.Player_Level, 3, "Reach level %d to unlock"),
            Upgrade("Revive", "One more revive a game", GameData.ItemUpgrade_ReviveTime, 2, 500),
        };
        // The only action item: watching an ad, sent as the Shop_WatchAds event.
        ItemAction freeGold = new ItemAction
        {
            sprIcon = Sprite("free gold"),
            strName = "Free gold",
            strDescription = "Watch an ad to earn gold",
            strStatus = "Watch",
            itemAction = GameEvent.Shop_WatchAds,
        };
        // Page order matters, because the shop tabs call DrawShopPage(0) for upgrades and
        // DrawShopPage(1) for actions.
        return new[]
        {
            new ShopPage { shopItemsInPage = upgrades.Select(u => new ShopItem { itemUpgrade = u, shopItemType = ShopItemType.Upgrade }).ToArray() },
            new ShopPage { shopItemsInPage = new[] { new ShopItem { itemAction = freeGold, shopItemType = ShopItemType.Action } } },
        };
    }

    /// <summary>
    /// Prices rise with the level: price, 2 x price, ...; descriptions run from level 0 to max.
    /// </summary>
    static ItemUpgrade Upgrade(string name, string effect, GameData levelID, int maxLevel, int price,
        GameData unlockID = GameData.Player_Level, int unlockValue = 0, string unlockText = "")
    {
        // Health uses price 100 and max level 3, which gives prices [100, 200, 300]. Its
        // descriptions run "Max health +1 (0/3)" to "(3/3)", four entries. Revive with price 500
        // and max level 2 gets [500, 1000]. Without unlock arguments the condition is Player_Level
        // 0.
        return new ItemUpgrade
        {
            sprIcon = Sprite(name),
            strName = name,
            maxLevel = maxLevel,
            itemLevelID = levelID,
            listPrices = Enumerable.Range(1, maxLevel).Select(level => level * price).ToList(),
            listDescription = Enumerable.Range(0, maxLevel + 1).Select(level => effect + " (" + level + "/" + maxLevel + ")").ToList(),
            unlockID = unlockID,
            unlockValue = unlockValue,
            strUnlockDescription = unlockText,
        };
    }

    static GameObject ShopItemPrefab(Transform prefabs)
    {
        // The template is built under the prefabs holder, so it stays inactive. The shop places
        // copies of it.
        GameObject go = Ui("ShopItem", prefabs);
        ShopItemUI item = go.AddComponent<ShopItemUI>();
        item.imgIcon = Picture(go.transform, "imgIcon", null);
        item.txtItemName = Label(go.transform, "txtItemName", "");
        item.txtItemNameExtend = Label(go.transform, "txtItemNameExtend", "");
        item.txtItemDescription = Label(go.transform, "txtItemDescription", "");
        item.txtItemStatus = Label(go.transform, "txtItemStatus", "");
        item.btnAction = Button(go.transform, "btnAction", null);
        item.moneyIcon = Picture(go.transform, "moneyIcon", "coin").gameObject;
        // Four button looks (locked, buy, upgrade, maxed), each paired with its own pressed
        // sprite.
        item.sprLock = Sprite("locked");
        item.sprUnlock = Sprite("buy");
        item.sprUpgrade = Sprite("upgrade");
        item.sprMaxed = Sprite("maxed");
        item.sprLockState = new SpriteState { pressedSprite = Sprite("locked pressed") };
        item.sprUnlockState = new SpriteState { pressedSprite = Sprite("buy pressed") };
        item.sprUpgradeState = new SpriteState { pressedSprite = Sprite("upgrade pressed") };
        item.sprMaxedState = new SpriteState { pressedSprite = Sprite("maxed pressed") };
        return go;
    }

    static ToggleShopTab ShopTab(Button tab, string title, Image shopTitle, string titleSprite)
    {
        // The order of the two children added here is relied on in BuildShop: "Text" is child 0
        // and "Notification" is child 1.
        Label(tab.transform, "Text", title);
        GameObject notification = Picture(tab.transform, "Notification", "notification").gameObject;
        notification.AddComponent<NotificationIcon>();
        notification.SetActive(false);
        ToggleShopTab toggle = tab.gameObject.AddComponent<ToggleShopTab>();
        // A focused tab shows white text on a white button. An unfocused one shows grey at 0.6 for
        // the text and 0.5 for the button.
        toggle.textFocusColor = Color.white;
        toggle.textLostFocusColor = new Color(0.6f, 0.6f, 0.6f);
        toggle.buttonFocusColor = Color.white;
        toggle.buttonLostFocusColor = new Color(0.5f, 0.5f, 0.5f);
        toggle.imgShopTabTitle = shopTitle;
        toggle.sprShopTabTitle = Sprite(titleSprite);
        return toggle;
    }
    #endregion

    #region Main game
    static SpawnStage Stage(params SpawnWave[] waves) { return new SpawnStage { waves = waves }; }

    static SpawnWave Wave(int maxEnemyInGame, params EnemySpawn[] spawns)
    {
        // Every wave spawns at rate 1. Only the cap on enemies in play and the spawn list differ
        // between waves.
        return new SpawnWave { spawnRate = 1f, maxEnemyInGame = maxEnemyInGame, enemySpawn = spawns };
    }

    static EnemySpawn Spawn(ObjectPoolID enemyID, int count) { return new EnemySpawn { enemyID = enemyID, numEnemy = count }; }
    static ItemDrop Drop(ObjectPoolID itemID, float chance) { return new ItemDrop { itemID = itemID, dropChance = chance }; }
    static StartupPool Pool(ObjectPoolID id, int amount, GameObject prefab) { return new StartupPool { id = id, amount = amount, prefab = prefab }; }

    static void EnemyIntros(Transform canvas)
    {
        // Intros exist only for Bowman, Mage and SuicideBomber. The panel starts hidden once it is
        // filled.
        EnemyIntroManager intros = Ui("EnemyIntro", canvas).AddComponent<EnemyIntroManager>();
        Transform panel = Ui("IntroPanel", intros.transform).transform;
        intros.txtDescription = Label(panel, "txtDescription", "");
        intros.imgLeftIntro = Picture(panel, "imgLeftIntro", null);
        intros.imgLeftIntro.transform.localPosition = new Vector3(-200, 0, 0);
        intros.imgRightIntro = Picture(panel, "imgRightIntro", null);
        intros.imgEnemyName = Picture(panel, "imgEnemyName", null);
        intros.btnOk = Button(panel, "btnIntroOK", null);
        intros.enemyIntros = new[]
        {
            new EnemyIntroManager.EnemyIntro { enemyID = ObjectPoolID.Enemy_Bowman, imgLeftIntro = Sprite("bowman"), sprName = Sprite("name bowman"),
                strDescription = "Bowmen shoot from afar. Dash through their arrows' path to reach them." },
            new EnemyIntroManager.EnemyIntro { enemyID = ObjectPoolID.Enemy_Mage, imgLeftIntro = Sprite("mage"), imgRightIntro = Sprite("mage teleport"),
                sprName = Sprite("name mage"), strDescription = "Mages throw fireballs, then teleport away." },
            new EnemyIntroManager.EnemyIntro { enemyID = ObjectPoolID.Enemy_SuicideBomber, imgLeftIntro = Sprite("bomber"), sprName = Sprite("name bomber"),
                strDescription = "Bombers blow up when they reach you. Keep away from the red circle." },
        };
        panel.gameObject.SetActive(false);
    }

    static T Enemy<T>(Transform prefabs, string name, int health, float speed, float attackRange) where T : EnemyCharacter
    {
        // Enemy templates are children of the holder passed in. DashTarget passes null instead.
        GameObject go = Child(prefabs, name);
        go.tag = GameTag.Enemy;
        go.layer = EnemyLayer;
        // Unlike the player's box, the enemy box is solid, not a trigger.
        Box(go, false);
        T enemy = go.AddComponent<T>();
        enemy.shadowObj = Body(go, name);
        enemy.material_freeze = Material("ice");
        enemy.totalHealth = health;
        enemy.movementSpeed = speed;
        enemy.attackRange = attackRange;
        enemy.invulnerableTime = 0.2f;
        enemy.flashRate = 0.05f;
        enemy.moveAnimationScale = 2f;
        enemy.hitTime = 0.3f;
        enemy.deathTime = 1f;
        enemy.fx_die = ObjectPoolID.FX_Smoke;
        enemy.chargeTime = 0.5f;
        enemy.attackDamage = 1;
        enemy.attackTime = 1f;
        // Score and experience are both 10 x health. The Boss, with 6 health, gives 60. The
        // FinalBoss, with 10, gives 100.
        enemy.score = 10 * health;
        enemy.exp = 10 * health;
        return enemy;
    }

    static IEnumerable<StartupPool> EnemyPools(Transform prefabs)
    {
        EnemyCharacter melee = Enemy<EnemyCharacter>(prefabs, "Melee", 2, 2f, 1.5f);
        // Pool sizes set how many copies are made up front: 4 Melee, 2 each of Dasher, Bowman,
        // SuicideBomber and Mage, and 1 each of Necromancer, Boss and FinalBoss.
        yield return Pool(ObjectPoolID.Enemy_Melee, 4, melee.gameObject);

        EnemyDasher dasher = Enemy<EnemyDasher>(prefabs, "Dasher", 2, 2f, 5f);
        dasher.dashSpeed = 6f;
        dasher.chargeTime = 0.8f;
        dasher.dashFX = ObjectPoolID.FX_Smoke;
        yield return Pool(ObjectPoolID.Enemy_Dasher, 2, dasher.gameObject);

        EnemyBowman bowman = Enemy<EnemyBowman>(prefabs, "Bowman", 2, 1.5f, 7f);
        bowman.arrowRenderer = Child(bowman.transform, "Bow");
        bowman.arrowRenderer.SetActive(false);
        bowman.arrowSpeed = 8f;
        bowman.reloadSpeed = 1f;
        bowman.numArrow = 1;
        bowman.spreadAngle = 10;
        bowman.arrowObjectID = ObjectPoolID.Arrow;
        yield return Pool(ObjectPoolID.Enemy_Bowman, 2, bowman.gameObject);

        EnemyExplode bomber = Enemy<EnemyExplode>(prefabs, "SuicideBomber", 1, 2.5f, 1.5f);
        bomber.chargeTime = 1f;
        // The bomber overrides Enemy's defaults: it charges for 1 s, dies in 0.5 s and deals 2
        // damage.
        bomber.deathTime = 0.5f;
        bomber.attackDamage = 2;
        bomber.flashMaterial = Material("bomber flash");
        GameObject circle = Child(bomber.transform, "Circle");
        bomber.sprCircle = circle.AddComponent<SpriteRenderer>();
        bomber.sprCircle.sprite = Sprite("danger circle");
        circle.SetActive(false);
        yield return Pool(ObjectPoolID.Enemy_SuicideBomber, 2, bomber.gameObject);

        yield return Pool(ObjectPoolID.Enemy_Mage, 2, Witch(prefabs, "Mage", false).gameObject);
        yield return Pool(ObjectPoolID.Enemy_Necromancer, 1, Witch(prefabs, "Necromancer", true).gameObject);

        EnemyBoss boss = Enemy<EnemyBoss>(prefabs, "Boss", 6, 2f, 5f);
        boss.dashFX = ObjectPoolID.FX_Smoke;
        boss.endDashFX = ObjectPoolID.FX_Explode;
        boss.dashSpeed = 6f;
        boss.dashRange = 5f;
        boss.rangedRange = 7f;
        boss.arrowSpeed = 7f;
        boss.reloadTime = 1f;
        boss.numArrow = 5;
        boss.spreadAngle = 12;
        boss.arrowPoolID = ObjectPoolID.Fireball_Red;
        boss.slowMotionTime = 0.5f;
        yield return Pool(ObjectPoolID.Enemy_Boss, 1, boss.gameObject);

        EnemyBoss2 finalBoss = Enemy<EnemyBoss2>(prefabs, "FinalBoss", 10, 2f, 5f);
        finalBoss.dashFX = ObjectPoolID.FX_Smoke;
        finalBoss.dashSpeed = 6f;
        finalBoss.dashRange = 5f;
        finalBoss.swingRange = 2f;
        finalBoss.swingTime = 1.5f;
        finalBoss.swingMoveSpeed = 3f;
        finalBoss.summonRate = 6f;
        // The final boss summons from the Melee pool: 2 per summon and at most 2 summoned.
        finalBoss.enemyID = ObjectPoolID.Enemy_Melee;
        finalBoss.numEnemeyEachSpawn = 2;
        finalBoss.maxEnemySpawn = 2;
        finalBoss.deathTime = 3f;
        yield return Pool(ObjectPoolID.Enemy_FinalBoss, 1, finalBoss.gameObject);
    }

    static EnemyWitch Witch(Transform prefabs, string name, bool isBoss)
    {
        // The Necromancer passes isBoss true, which gives it 4 health and red fireballs. The Mage
        // gets 2 health and blue fireballs. Both fire three shots spread 15 apart.
        EnemyWitch witch = Enemy<EnemyWitch>(prefabs, name, isBoss ? 4 : 2, 1.5f, 7f);
        witch.arrowRenderer = Child(witch.transform, "Staff");
        witch.arrowSpeed = 7f;
        witch.reloadSpeed = 1f;
        witch.numArrow = 3;
        witch.spreadAngle = 15;
        witch.arrowObjectID = isBoss ? ObjectPoolID.Fireball_Red : ObjectPoolID.Fireball_Blue;
        witch.deathEffect = ObjectPoolID.FX_Smoke;
        witch.isBoss = isBoss;
        witch.kathusReload = 1.5f;
        witch.kathusChargeTime = 0.5f;
        witch.qTime = 3;
        witch.fx_teleportIn = ObjectPoolID.FX_Smoke;
        witch.fx_teleportOut = ObjectPoolID.FX_Smoke;
        return witch;
    }

    static IEnumerable<StartupPool> ShotPools(Transform prefabs)
    {
        // Arrows are built destroyable with no explosion effect. Both fireball kinds explode with
        // FX_Explode. The fireball pools are larger, holding 9 and 10.
        yield return Pool(ObjectPoolID.Arrow, 6, Shot(prefabs, "Arrow", true, ObjectPoolID.None));
        yield return Pool(ObjectPoolID.Fireball_Blue, 9, Shot(prefabs, "Fireball_Blue", false, ObjectPoolID.FX_Explode));
        yield return Pool(ObjectPoolID.Fireball_Red, 10, Shot(prefabs, "Fireball_Red", false, ObjectPoolID.FX_Explode));
    }

    static GameObject Shot(Transform prefabs, string name, bool isDestroyable, ObjectPoolID explodeFX)
    {
        GameObject go = Child(prefabs, name);
        go.layer = EnemyProjectileLayer;
        // A 0.5 trigger cube at height 1 on the projectile layer, so only the player's layer meets
        // it.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(0.5f, 0.5f, 0.5f);
        FlyObject shot = go.AddComponent<FlyObject>();
        shot.isDestroyable = isDestroyable;
        shot.explodeFX = explodeFX;
        Child(go.transform, "Renderer").AddComponent<MeshRenderer>().sharedMaterial = Material(name);
        return go;
    }

    /// <summary>
    /// Every effect the game spawns, each a plain FXObject with a lifetime unless it has a script
    /// of its own.
    /// </summary>
    static IEnumerable<StartupPool> EffectPools(Transform prefabs)
    {
        // Each of these nine effects gets a plain object named from the enum value, with a 0.8 s
        // lifetime and five copies.
        foreach (ObjectPoolID id in new[] { ObjectPoolID.FX_Blood, ObjectPoolID.FX_CollectItem, ObjectPoolID.FX_Explode, ObjectPoolID.FX_IceBreak,
            ObjectPoolID.FX_IceDeath, ObjectPoolID.FX_PreAttackNecromancer, ObjectPoolID.FX_Revive, ObjectPoolID.FX_ShieldBeAttacked, ObjectPoolID.FX_Smoke })
        {
            GameObject fx = Child(prefabs, id.ToString());
            fx.AddComponent<FXObject>().objectLifeTime = 0.8f;
            yield return Pool(id, 5, fx);
        }

        // The swing attack lasts 2 s and has a single pooled copy.
        GameObject swing = Child(prefabs, "FX_SwingAttack");
        swing.AddComponent<FXObject>().objectLifeTime = 2f;
        yield return Pool(ObjectPoolID.FX_SwingAttack, 1, swing);

        GameObject moneyText = Child(prefabs, "FX_MoneyText");
        moneyText.AddComponent<TextMesh>();
        // The money text starts 1 unit up and floats at 2 for 0.5 s, then fades over 0.5 s.
        MoneyText money = moneyText.AddComponent<MoneyText>();
        money.startPosY = 1f;
        money.floatSpeed = 2f;
        money.floatTime = 0.5f;
        money.fadeOutTime = 0.5f;
        yield return Pool(ObjectPoolID.FX_MoneyText, 5, moneyText);

        GameObject ice = Child(prefabs, "FreezeIce");
        ice.AddComponent<FreezeIceScript>();
        Child(ice.transform, "Ice").AddComponent<MeshRenderer>().sharedMaterial = Material("ice");
        yield return Pool(ObjectPoolID.FreezeIce, 5, ice);

        // The ground bomb has warm and explode children and explodes after 0.5 s. Two copies are
        // pooled.
        GameObject bomb = Child(prefabs, "Q_Kathus");
        GroundBombScript groundBomb = bomb.AddComponent<GroundBombScript>();
        groundBomb.warmEffect = Child(bomb.transform, "Warm");
        groundBomb.explodeEffect = Child(bomb.transform, "Explode");
        groundBomb.explodeTime = 0.5f;
        yield return Pool(ObjectPoolID.Q_Kathus, 2, bomb);
    }

    static IEnumerable<StartupPool> DropPools(Transform prefabs)
    {
        // Coins get 8 copies and every other drop gets 2. The pool IDs match the ones listed in
        // the item spawner's drops.
        yield return Pool(ObjectPoolID.Item_Coin, 8, DropPrefab<DropCoin>(prefabs, "Item_Coin"));
        yield return Pool(ObjectPoolID.Item_Magnet, 2, DropPrefab<DropMagnet>(prefabs, "Item_Magnet"));
        yield return Pool(ObjectPoolID.Item_PowerUp, 2, DropPrefab<DropPowerUp>(prefabs, "Item_PowerUp"));
        yield return Pool(ObjectPoolID.Item_Shield, 2, DropPrefab<DropShield>(prefabs, "Item_Shield"));
        yield return Pool(ObjectPoolID.Item_TimeFreeze, 2, DropPrefab<DropTimeFreeze>(prefabs, "Item_TimeFreeze"));
        yield return Pool(ObjectPoolID.Item_CircleDash, 2, DropPrefab<DropCircleDash>(prefabs, "Item_CircleDash"));
    }

    static GameObject DropPrefab<T>(Transform prefabs, string name) where T : DropObject
    {
        GameObject go = Child(prefabs, name);
        Child(go.transform, "Renderer").AddComponent<MeshRenderer>().sharedMaterial = Material(name);
        T drop = go.AddComponent<T>();
        // Every drop shares the same timing: it is available for 10 s, cannot be collected for its
        // first 0.5 s, and fades over 3 s.
        drop.bounceMagnitude = 0.5f;
        drop.dragMagnitude = 2f;
        drop.rotateSpeed = 180f;
        drop.availableTime = 10f;
        drop.uncollectableTime = 0.5f;
        drop.fadeOutTime = 3f;
        drop.flashRate = 0.2f;
        drop.collectAudioID = AudioID.Click;
        return go;
    }

    static GameObject SkillCoolDownPrefab(Transform prefabs)
    {
        GameObject go = Ui("SkillCoolDown", prefabs);
        SkillCoolDownUI skill = go.AddComponent<SkillCoolDownUI>();
        skill.imgIcon = Picture(go.transform, "imgIcon", null);
        // The icon image has no sprite here. The cover uses the "cooldown cover" sprite.
        skill.imgCover = Picture(go.transform, "imgCover", "cooldown cover");
        return go;
    }

    static GameObject StageIconPrefab(Transform prefabs)
    {
        GameObject go = Picture(prefabs, "StageIcon", null).gameObject;
        // The animator is added and then disabled at once.
        Animator(go, Clip("Completed", 0.5f, null)).enabled = false;
        Picture(go.transform, "Completed", null);
        return go;
    }
    #endregion

    #region Building blocks
    static Transform Prefabs()
    {
        GameObject holder = new GameObject("Prefabs");
        // Disabling the holder makes every template created under it inactive in the hierarchy.
        holder.SetActive(false);
        return holder.transform;
    }

    /// <summary>
    /// A new object at its parent's origin.
    /// </summary>
    static GameObject Child(Transform parent, string name)
    {
        // A null parent makes the new object a root object at the world origin.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        // The local position and scale are reset after parenting, so the child sits at its
        // parent's origin at unit scale.
        go.transform.localScale = Vector3.one;
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = Child(parent, name);
        // Every UI element gets a RectTransform before any UI component is added to it.
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(Transform parent, string name, string sprite)
    {
        Image image = Ui(name, parent).AddComponent<Image>();
        // A null name leaves the image without a sprite. Any other name creates a new 1 x 1 sprite
        // with that name.
        image.sprite = sprite == null ? null : Sprite(sprite);
        return image;
    }

    /// <summary>
    /// An image button that grows when pressed, wired to the method as the inspector would.
    /// </summary>
    static Button Button(Transform parent, string name, UnityAction onClick)
    {
        // The button's image uses a sprite with the same name as the button itself.
        Image image = Picture(parent, name, name);
        Button button = image.gameObject.AddComponent<Button>();
        button.image = image;
        image.gameObject.AddComponent<ButtonPushScript>();
        // With a null action the button has no listener. Callers that pass null reach the button
        // through a component field instead.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Animator Animator(GameObject go, params AnimationClip[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        // The clips are stored in the given order.
        animator.clips = clips;
        return animator;
    }

    static AnimationClip Clip(string state, float length, string eventAtEnd)
    {
        AnimationClip clip = new AnimationClip { name = state, length = length };
        // The event time equals the clip length, so it fires as the clip ends. For example,
        // Clip("Stage", 1.5f, "ResumeSpawnEnemy") fires at 1.5 s.
        if (eventAtEnd != null) clip.events = new[] { new AnimationEvent { time = length, functionName = eventAtEnd } };
        return clip;
    }

    static Sprite Sprite(string name)
    {
        // Each call makes a new 1 x 1 texture with a zero pivot. Two calls with the same name give
        // two separate sprites.
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Each call makes a new material on the "Standard" shader, so no two callers share one.
    /// </summary>
    static Material Material(string name) { return new Material(Shader.Find("Standard")) { name = name }; }
    #endregion
}

// The engine's part for the example and the tests: Unity's two scenes, 0 (home) and 1 (battle),
// built from code on each load with every object the scripts look up by name, the public fields
// they read set and each UI button wired to its handler. Register hands them, with the Resources
// assets, to the host.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds the home and battle scenes entirely from code and hands them to Host. Register makes
    /// the assets and registers the builders for scenes 0 and 1, plus the Resources entries the
    /// scripts load by path. Start resets the host, optionally fixes the language and random seed,
    /// registers, then loads scene 0. Each builder creates its objects under one root, fills the
    /// scripts' public fields with the objects and assets they use, and wires each button to a
    /// handler. The helpers Obj, UI, Btn, Label, Loc, Sound and Cam give elements one shape: UI has
    /// a RectTransform and one Graphic, sounds have silent clips.
    /// </summary>
    public static class Scenes
    {
        // The canvases' size: a portrait phone, as the game's layouts assume.
        public const float Width = 1080, Height = 1920;

        /// <summary>
        /// Runs on every Start. Assets.Make builds only on the first call, while the scene and
        /// resource registrations are made again each time.
        /// </summary>
        public static void Register()
        {
            Assets.Make();
            Host.RegisterScene(0, BuildHome);
            Host.RegisterScene(1, BuildBattle);
            // Paths match what the scripts load: Screw and LocalizedMessages by asset name, clouds
            // as Model/Cloud/Cloud_01 to Model/Cloud/Cloud_06.
            Host.RegisterResource("Screw", Assets.Screw);
            Host.RegisterResource("LocalizedMessages", Assets.Messages);
            for (int i = 0; i < 6; i++)
            {
                Host.RegisterResource("Model/Cloud/" + Assets.Clouds[i].name, Assets.Clouds[i]);
            }
        }

        // Starts the game as the device does: the engine on dataPath, then scene 0.
        public static void Start(string dataPath, SystemLanguage? language = null, int? seed = null)
        {
            // Reset comes first, so the language, seed and registrations set after it are the ones
            // in force when scene 0 loads. A null language keeps Host.Language, and a seed makes
            // UnityEngine.Random repeat across runs.
            Host.Reset(dataPath);
            Host.Language = language ?? Host.Language;
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            Register();
            Host.LoadFirstScene();
        }

        static void BuildHome()
        {
            // The services come first, so that EventManager wakes before anything listens.
            Object.Instantiate(Assets.Screw).name = "Screw";
            // HomeRoot is the name Commands.Screen looks for to report the home screen.
            GameObject root = Obj(null, "HomeRoot");
            HomeController home = root.AddComponent<HomeController>();
            Cam(root, "Main Camera");
            Obj(root, "EventSystem", typeof(EventSystem));
            // Sound gives the looping music a 60-second silent clip and the button a half-second
            // one.
            home.bgAudioSource = Sound(root, "HomeMusic", true);
            home.buttonAudioSource = Sound(root, "ButtonSound");
            home.prefFaderCanvas = Assets.Fader;
            home.prefBrick = Assets.Brick;
            home.prefBrickMaterial = Assets.BrickMaterial;
            home.prefBrickTexture = Assets.BrickTextures[0];
            // Same cloud band as the battle scene's CloudController, so clouds sit alike in both
            // scenes.
            home.cloudColor = new Color(0.9f, 0.95f, 1f);
            home.CloudMinY = 3;
            home.CloudMaxY = 6;
            home.CloudDz = 6;
            home.CloudX = -7;

            GameObject canvas = MakeCanvas(root, "Canvas");
            // Positions are offsets from the canvas centre in canvas units, so y 678 is 678 above
            // the middle of the 1920-high canvas.
            home.prefFlipLb = UI(canvas, "FlipLabel", 0, 678);
            home.prefHippoLb = UI(canvas, "HippoLabel", 0, 350);
            home.mellaLinPanel = UI(canvas, "MellaLinPanel", 0, 473);
            home.dotPanel = UI(canvas, "DotPanel", 83, 1285);
            home.playPanel = UI(canvas, "PlayPanel");
            Btn(home.playPanel, "PlayButton", home.OnPlayBtnTouch);
            // Transparent, as HomeController's fade in expects.
            GameUtil.SetAlphaRecursiveUI(home.playPanel, 0);
            // The bottom bar spans the canvas width. Its buttons sit 320 apart, at x -480, -160,
            // 160 and 480.
            GameObject bottom = home.bottomPanel = UI(canvas, "BottomPanel", 0, -700, Width, 200);
            // The sound on and off buttons share x -480 and the handler OnTouchSoundBtn.
            home.soundOnBtn = Btn(bottom, "SoundOnButton", home.OnTouchSoundBtn, -480);
            home.soundOffBtn = Btn(bottom, "SoundOffButton", home.OnTouchSoundBtn, -480);
            home.soundOnTransform = Rect(home.soundOnBtn);
            home.soundOffTransform = Rect(home.soundOffBtn);
            home.rateTransform = Rect(Btn(bottom, "RateButton", home.OnTouchRateBtn, -160));
            home.helpTransform = Rect(Btn(bottom, "HowToPlayButton", home.OnTouchHowPlayBtn, 160));
            home.removeAdsTransform = Rect(Btn(bottom, "RemoveAdsButton", home.OnTouchAdsBtn, 480));

            // Full-canvas panel made inactive. Components added to it below do not wake until it
            // is activated.
            GameObject how = home.howPlayPanel = UI(canvas, "HowPlayPanel", 0, 0, Width, Height, false);
            HowPlayCtrl howCtrl = how.AddComponent<HowPlayCtrl>();
            // Shares the home's button sound source rather than making its own.
            howCtrl.buttonAudioSource = home.buttonAudioSource;
            Label(how, "HowToPlayText", "Tap to turn: stand on one brick, lie on two.");
            Btn(how, "HowToPlayCloseButton", howCtrl.OnTouchExitBtn, 400, 850);
            Btn(how, "HowToPlayPlayButton", home.OnHowPlayExit, 0, -600);

            // LaguageMenu makes a row per language from its "_tmp" template.
            GameObject languages = UI(canvas, "LanguageMenu", 0, -300, 400, 300);
            languages.AddComponent<LaguageMenu>().source = Assets.Localized;
            // The template row is a Text with a Button, 100 above the menu's centre.
            Label(languages, "_tmp", "", 0, 100).gameObject.AddComponent<Button>();
        }

        /// <summary>
        /// Everything hangs under the BattleController root, the name Commands.Screen looks for.
        /// The final loop, which hands the one AudioController to every script, must stay after all
        /// scripts are added.
        /// </summary>
        static void BuildBattle()
        {
            // Background is made before BattleController so that its SeasonController starts first
            // (the engine starts scripts in the order their objects were made): BattleController's
            // Start adds the rows that the season counts.
            GameObject background = Obj(null, "Background");
            GameObject root = Obj(null, "BattleController");
            // Reparented with worldPositionStays false, so the background keeps its local origin
            // under the root.
            background.transform.SetParent(root.transform, false);
            BattleController battle = root.AddComponent<BattleController>();
            TutorCtrl tutor = root.AddComponent<TutorCtrl>();
            root.AddComponent<Characters>().hippos = Assets.Characters;
            // Initial pool sizes per entity type: 60 bricks, 6 items, 30 broken cubes, 20 gift
            // coins and 8 trees per season.
            root.AddComponent<Pool>().poolDataArray = new[]
            {
                Pooled(EntityType.Enemy, Assets.Brick, 60), Pooled(EntityType.Item, Assets.Item, 6),
                Pooled(EntityType.BrokenCube, Assets.BrokenCube, 30), Pooled(EntityType.GiftCoin, Assets.GiftCoin, 20),
                Pooled(EntityType.SpringTree, Assets.Trees[0], 8), Pooled(EntityType.WinterTree, Assets.Trees[1], 8),
                Pooled(EntityType.LavaTree, Assets.Trees[2], 8), Pooled(EntityType.SeaTree, Assets.Trees[3], 8),
            };
            // The same fader prefab goes in both fields.
            battle.fader = battle.prefFaderCanvas = Assets.Fader;
            battle.prefMark = Assets.Mark;
            battle.eventSystem = Obj(root, "EventSystem", typeof(EventSystem));
            // A unit box standing two high: upright it covers slot 3, lying slots 1 and 2.
            GameObject hero = Obj(root, "Hero", typeof(BoxCollider));
            hero.tag = Tags.Hero;
            // BoxCollider's default unit box is scaled to 1x2x1 with the transform.
            hero.transform.localScale = new Vector3(1, 2, 1);
            battle.hero = hero.AddComponent<Hero>();
            // The main camera also gets ColorBackground, which is given its own material and a
            // distance of 60.
            ColorBackground colors = Cam(root, "Main Camera", typeof(ColorBackground)).GetComponent<ColorBackground>();
            colors.mat = Assets.Mat("ColorBackground");
            colors.distance = 60;

            GameObject sounds = Obj(root, "Audio");
            AudioController audio = sounds.AddComponent<AudioController>();
            // Each public AudioSource field of AudioController gets its own child source named
            // after the field. Fields whose name contains Bg loop, so a new field of either kind
            // needs no change here.
            foreach (FieldInfo f in typeof(AudioController).GetFields())
            {
                if (f.FieldType == typeof(AudioSource))
                {
                    f.SetValue(audio, Sound(sounds, f.Name, f.Name.Contains("Bg")));
                }
            }

            SeasonController season = background.AddComponent<SeasonController>();
            season.brickMat = Assets.BrickMaterial;
            Color[] bg = { new Color(0.55f, 0.85f, 0.95f), new Color(0.8f, 0.9f, 1f), new Color(0.95f, 0.45f, 0.3f), new Color(0.25f, 0.55f, 0.85f) };
            season.seasonDataArray = new SeasonData[4];
            for (int i = 0; i < 4; i++)
            {
                // Index i holds season value i + 1, so the first season sits at enum value 1.
                // Cloud colour is 20% from white toward the background colour: the fourth colour
                // (0.25, 0.55, 0.85) gives (0.85, 0.91, 0.97).
                season.seasonDataArray[i] = new SeasonData { season = (Season)(i + 1), bgColor = bg[i], cloudColor = Color.Lerp(Color.white, bg[i], 0.2f), brickTexture = Assets.BrickTextures[i] };
            }
            CloudController clouds = background.AddComponent<CloudController>();
            // Same cloud band as the home scene.
            clouds.CloudMinY = 3;
            clouds.CloudMaxY = 6;
            clouds.CloudDz = 6;
            clouds.CloudX = -7;
            background.AddComponent<TreesController>();

            GameObject canvas = MakeCanvas(root, "GameCanvas");
            Menu menu = canvas.AddComponent<Menu>();
            UILocalizeCtrl layout = canvas.AddComponent<UILocalizeCtrl>();
            // Caches the ten digits at size 90 from a font named Score, for the score texts.
            canvas.AddComponent<FontCacher>().caches = new[] { new FontCacher.CacheFont { description = "digits", font = new Font("Score"), size = 90, characters = "0123456789" } };

            GameObject ingame = menu.ingamePanel = UI(canvas, "InGamePanel", 0, 0, Width, Height);
            InGameMenu inGame = ingame.AddComponent<InGameMenu>();
            inGame.scoreText = Label(ingame, "ScoreText", "0", 0, 750);
            // The best-score text starts empty, while score and coins start at "0".
            inGame.hightScoreText = Label(ingame, "BestText", "", 0, 650);
            inGame.coinText = Label(ingame, "CoinText", "0", 380, 850);
            inGame.coinImage = UI(ingame, "CoinImage", 470, 850, 60, 60);
            // The field holds the button's Image, not its GameObject.
            inGame.characterButton = Btn(ingame, "CharacterButton", inGame.OnCharacterButtonClicked, -400, -750).GetComponent<Image>();
            Btn(ingame, "PauseButton", inGame.OnPauseButtonClicked, -450, 850);

            GameObject over = menu.gameOverPanel = UI(canvas, "GameOverPanel", 0, 0, Width, Height);
            GameOverMenu gameOver = over.AddComponent<GameOverMenu>();
            gameOver.localizeSource = Assets.Localized;
            gameOver.coinValuePanel = UI(over, "CoinValuePanel", -323, 850);
            // The field holds the PlusCoinButton object, and PlusCoinBackground is made inside it.
            gameOver.coinPlusPanel = Btn(over, "PlusCoinButton", gameOver.OnPlusCoinClicked, -72, 850);
            gameOver.coinPlusBackGroundImage = UI(gameOver.coinPlusPanel, "PlusCoinBackground").GetComponent<Image>();
            GameObject watch = gameOver.watchToEarnPanel = UI(over, "WatchPanel", 0, 1194, 900, 200);
            // WatchPanel takes clicks through a PointerEventsController listener rather than a
            // Button.
            watch.AddComponent<PointerEventsController>().onClick.AddListener(gameOver.OnWatchButtonClicked);
            gameOver.freeGiftPanel = UI(watch, "FreeGiftPanel");
            Label(gameOver.freeGiftPanel, "FreeGiftText", "FREE GIFT");
            gameOver.nonFreeGiftPanel = UI(watch, "VideoPanel");
            gameOver.watchImage = UI(gameOver.nonFreeGiftPanel, "WatchImage").GetComponent<Image>();
            Label(gameOver.nonFreeGiftPanel, "VideoText", "WATCH A VIDEO");
            gameOver.bonusCoinPanel = UI(watch, "BonusCoinPanel");
            gameOver.bonusCoinText = Label(gameOver.bonusCoinPanel, "BonusCoinText", "");
            GameObject go = gameOver.goPanel = Btn(over, "GoButton", gameOver.OnGoButtonClicked, 0, 952, 900, 200);
            gameOver.winHippoPanel = UI(go, "WinHippoPanel");
            Label(gameOver.winHippoPanel, "WinHippoText", "WIN A CHARACTER");
            GameObject toGo = gameOver.nonWinHippoPanel = UI(go, "NonWinHippoPanel");
            // One Text serves both GameOverMenu and UILocalizeCtrl.
            layout.toGoCoinText = gameOver.coinToGoText = Label(toGo, "CoinToGoText", "");
            layout.toGoCoinImage = UI(toGo, "ToGoCoinImage").GetComponent<Image>();
            // The TO_GO image is laid out by UILocalizeCtrl.ToGO each time its language sprite is
            // set.
            layout.toGoLbImage = Loc(toGo, "ToGoLabel", "TO_GO", layout.ToGO);
            GameObject again = gameOver.playAgainPanel = UI(over, "PlayAgainPanel", 0, 719, 900, 200);
            Btn(again, "PlayAgainButton", gameOver.OnPlayButtonClicked);
            layout.playAgainImage = Loc(again, "PlayAgainLabel", "PLAY_AGAIN", layout.NormalGameOverUI);
            gameOver.bottomPanel = UI(over, "BottomPanel", 0, -700, Width, 200);
            // actions and names pair by index, so both arrays must keep the same length and order.
            // The seven buttons sit at x -450 + 150 * i: -450, -300, and so on up to 450.
            UnityAction[] actions = { gameOver.OnHomeButtonClicked, gameOver.OnShareButtonClicked, gameOver.OnGCButtonClicked, gameOver.OnTouchLikeBtn,
                gameOver.OnHelpButtonClicked, gameOver.OnUnlockButtonClicked, gameOver.OnAddCoinButtonClicked };
            string[] names = { "HomeButton", "ShareButton", "LeaderboardButton", "LikeButton", "HelpButton", "UnlockButton", "AddCoinButton" };
            for (int i = 0; i < names.Length; i++)
            {
                Btn(gameOver.bottomPanel, names[i], actions[i], -450 + 150 * i);
            }
            gameOver.askObj = UI(over, "Ask", 400, 1194, 80, 80);
            gameOver.birdObj = UI(over, "Bird", -400, 400, 80, 80);

            GameObject chars = menu.charactersPanel = UI(canvas, "CharactersPanel", 0, 0, Width, Height, false);
            SelectCharacterMenu select = chars.AddComponent<SelectCharacterMenu>();
            // The selector is a scene object under the root, not a UI element, and starts
            // inactive.
            select.characterSelector = Obj(root, "CharacterSelector", typeof(CharacterSelector));
            select.characterSelector.SetActive(false);
            select.characterName = Label(chars, "CharacterName", "", 0, 600);
            select.characterCategory = Label(chars, "CharacterCategory", "", 0, 500);
            select.playButton = Btn(chars, "CharacterPlayButton", select.OnPlayButtonClicked, 0, -600);
            // The character play button's Image draws with its own PlayButton material.
            select.playButton.GetComponent<Image>().material = Assets.Mat("PlayButton");
            select.likeButton = Btn(chars, "CharacterLikeButton", select.OnLikeButtonClicked, 300, -600);
            Btn(chars, "CharacterBackButton", select.OnBackButtonClicked, -400, 850);

            // The slot machine: its UI on the canvas, its 3D machine (with its own camera) apart.
            GameObject slot = menu.slotMachinePanel = UI(canvas, "SlotMachinePanel", 0, 0, Width, Height, false);
            UISlotMachineCtrl slotUI = slot.AddComponent<UISlotMachineCtrl>();
            // A Button on the whole panel calls OnTouchPanel; the buttons made inside it are its
            // children.
            slot.AddComponent<Button>().onClick.AddListener(slotUI.OnTouchPanel);
            slotUI.backBtn = Btn(slot, "SlotBackButton", slotUI.OnTouchBackBtn, -400, 850);
            slotUI.coinTopPanel = UI(slot, "SlotTopPanel", 0, 700);
            slotUI.coinBottomPanel = UI(slot, "SlotCoinPanel", 0, -700);
            slotUI.coinText = Label(slotUI.coinBottomPanel, "SlotCoinText", "");
            slotUI.playPanel = Btn(slot, "SlotPlayButton", slotUI.OnTouchPlayBtn, 0, -500);
            slotUI.heroNameText = Label(slot, "SpinName", "", 0, 500);
            slotUI.heroCategoryText = Label(slot, "SpinCategory", "", 0, 400);
            // The 3D machine lives under the root, not the canvas, 100 below the root's origin.
            GameObject machine = slotUI.machine = Obj(root, "SlotMachine", typeof(SlotMachineCtrl), typeof(SlotMachinePreShaker));
            machine.transform.localPosition = new Vector3(0, -100, 0);
            Obj(machine, "SlotCamera", typeof(Camera), typeof(SlotMachineCameraCtrl)).GetComponent<SlotMachineCameraCtrl>().opacityBgMaterial = Assets.Mat("OpacityBg");
            SlotMachineCtrl slotCtrl = machine.GetComponent<SlotMachineCtrl>();
            slotCtrl.machineObj = Assets.Model(machine, "MachineModel");
            Assets.Animate(slotCtrl.machineObj, "PressDown", "PressUp");
            // The machine's own material, which Model made for it, is handed to the controller as
            // machineMat.
            slotCtrl.machineMat = slotCtrl.machineObj.GetComponent<Renderer>().sharedMaterial;
            // Slot is a child of the machine model, so it moves with the model.
            slotCtrl.slotObj = Assets.Model(slotCtrl.machineObj, "Slot");
            slotCtrl.giftBox = Assets.Model(machine, "SlotGiftBox");
            slotCtrl.particles = Obj(machine, "SlotParticles", typeof(ParticleSystem));
            slotCtrl.particles.SetActive(false);
            slotCtrl.nonGrayscaleShader = Shader.Find("Screw/NonGrayscale");
            // The machine starts inactive along with its camera and models, and so do the
            // particles.
            machine.SetActive(false);

            GameObject shop = menu.coinShop = UI(canvas, "CoinShop", 0, 0, Width, Height, false);
            CoinShopCtrl shopCtrl = shop.AddComponent<CoinShopCtrl>();
            shopCtrl.opacityBg = UI(shop, "ShopBackground", 0, 0, Width, Height);
            shopCtrl.pack1Panel = Btn(shop, "Pack1Button", shopCtrl.OnTouchPack1, -319, 200);
            shopCtrl.pack2Panel = Btn(shop, "Pack2Button", shopCtrl.OnTouchPack2, 320, 200);
            shopCtrl.pack3Panel = Btn(shop, "Pack3Button", shopCtrl.OnTouchPack3, 0, -250);
            shopCtrl.backPanel = Btn(shop, "ShopBackButton", shopCtrl.OnTouchBackBtn, -400, 850);
            shopCtrl.bonusRemoveAdsPanel = UI(shop, "BonusRemoveAds", 0, -600);
            shopCtrl.waitPanel = UI(shop, "WaitPanel", 0, 0, Width, Height);
            shopCtrl.waitCircle = UI(shopCtrl.waitPanel, "WaitCircle");
            // Turns the wait circle at speed -360.
            shopCtrl.waitCircle.AddComponent<UIRotater>().speed = -360;

            GameObject gift = menu.giftBoxObject = Obj(canvas, "GiftBox", typeof(GiftBoxCtrl));
            GiftBoxCtrl giftCtrl = gift.GetComponent<GiftBoxCtrl>();
            giftCtrl.giftCamera = Obj(gift, "GiftCamera", typeof(Camera)).GetComponent<Camera>();
            giftCtrl.giftObject = Assets.Model(gift, "GiftObject");
            // The gift model sits 5 in front of the gift camera on z. Its own material becomes
            // giftMat, and the whole gift box starts inactive.
            giftCtrl.giftObject.transform.localPosition = new Vector3(0, 0, 5);
            giftCtrl.giftMat = giftCtrl.giftObject.GetComponent<Renderer>().sharedMaterial;
            giftCtrl.coinPanel = UI(gift, "GiftCoinPanel", 0, -300);
            giftCtrl.coinText = Label(giftCtrl.coinPanel, "GiftCoinText", "");
            gift.SetActive(false);

            menu.coinRewardEffect = Obj(root, "CoinRewardEffect", typeof(CoinRewardEffectCtrl));
            // The effect has its own follow camera and starts inactive.
            menu.coinRewardEffect.GetComponent<CoinRewardEffectCtrl>().followCamera = Obj(menu.coinRewardEffect, "EffectCamera", typeof(Camera));
            menu.coinRewardEffect.SetActive(false);
            menu.pausePanel = UI(canvas, "PausePanel", 0, 0, Width, Height, false);
            // The pause panel starts inactive, and its resume button calls BattleController
            // directly.
            Btn(menu.pausePanel, "ResumeButton", battle.OnTouchResumeBtn);
            tutor.tutorMenu = UI(canvas, "TutorMenu", 0, 0, Width, Height);
            // The tutorial panel is a full-canvas button over the tutor menu, so a tap anywhere
            // reaches OnTouchTutor.
            tutor.lbPanel = Btn(tutor.tutorMenu, "TutorialPanel", tutor.OnTouchTutor, 0, 0, Width, Height);
            tutor.tutorLieLb = Label(tutor.lbPanel, "TutorLieLabel", "Tap to lie down").gameObject;
            tutor.tutorStandUpLb = Label(tutor.lbPanel, "TutorStandUpLabel", "Tap to stand up").gameObject;

            // Every script that plays sounds reaches them through the one AudioController.
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Inactive objects are included, so hidden panels' scripts get it too. Only public
                // fields are matched.
                foreach (FieldInfo f in script.GetType().GetFields())
                {
                    if (f.FieldType == typeof(AudioController))
                    {
                        f.SetValue(script, audio);
                    }
                }
            }
        }

        static PoolData Pooled(EntityType type, GameObject prefab, int count)
        {
            return new PoolData { entityType = type, prefObject = prefab, initCount = count };
        }

        // A GameObject under parent (none: a root) with the components, in that order.
        internal static GameObject Obj(GameObject parent, string name, params Type[] types)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays false, the local position stays zero, so a child starts at
            // its parent's origin; a null parent leaves it at the scene root.
            go.transform.SetParent(parent != null ? parent.transform : null, false);
            // Components are added in the order given, so a component can find those listed before
            // it when it is added.
            Array.ForEach(types, t => go.AddComponent(t));
            return go;
        }

        static RectTransform Rect(GameObject go)
        {
            // Returns null for an object without a RectTransform, so this is only used on UI
            // elements.
            return go.GetComponent<RectTransform>();
        }

        // The main camera, over the track and to its right, looking ahead.
        static GameObject Cam(GameObject parent, string name, params Type[] types)
        {
            // Every camera made here gets the Grayscale component before any extra types. The
            // MainCamera tag is the one Camera.main finds.
            GameObject go = Obj(parent, name, typeof(Camera), typeof(Screw.Grayscale));
            Array.ForEach(types, t => go.AddComponent(t));
            go.tag = "MainCamera";
            go.transform.localPosition = new Vector3(8, 10, -8);
            go.transform.localRotation = Quaternion.Euler(40, -30, 0);
            return go;
        }

        static GameObject MakeCanvas(GameObject parent, string name)
        {
            GameObject go = Obj(parent, name, typeof(RectTransform), typeof(Canvas));
            // Sized to the portrait canvas, so child offsets such as Width and Height match its
            // extent.
            Rect(go).sizeDelta = new Vector2(Width, Height);
            return go;
        }

        // A UI element with an Image: GameUtil's fades need a Graphic on every element.
        static GameObject UI(GameObject parent, string name, float x = 0, float y = 0, float w = 200, float h = 100, bool active = true, Type graphic = null)
        {
            // Each element gets exactly one Graphic: an Image by default, or the type given, as
            // Label does with Text.
            GameObject go = Obj(parent, name, typeof(RectTransform), graphic ?? typeof(Image));
            Rect(go).anchoredPosition = new Vector2(x, y);
            Rect(go).sizeDelta = new Vector2(w, h);
            // Deactivated only after building, and children made later under an inactive panel
            // stay hidden with it.
            go.SetActive(active);
            return go;
        }

        static GameObject Btn(GameObject parent, string name, UnityAction click, float x = 0, float y = 0, float w = 200, float h = 100)
        {
            GameObject go = UI(parent, name, x, y, w, h);
            // The handler is added as a persistent-free runtime listener on the new Button.
            go.AddComponent<Button>().onClick.AddListener(click);
            return go;
        }

        static Text Label(GameObject parent, string name, string text, float x = 0, float y = 0)
        {
            // Labels are 600x90 with font size 60, enough for the longest texts set here.
            Text label = UI(parent, name, x, y, 600, 90, true, typeof(Text)).GetComponent<Text>();
            label.text = text;
            label.fontSize = 60;
            return label;
        }

        // An image whose sprite follows the language (LocalizeSource term), laid out by `done`.
        static Image Loc(GameObject parent, string name, string term, UnityAction<SystemLanguage, string, Object> done)
        {
            // UI's Image receives the sprite for the term. done is called through the event
            // created here, which has only this listener.
            GameObject go = UI(parent, name);
            Localize localize = go.AddComponent<Localize>();
            localize.source = Assets.Localized;
            localize.termName = term;
            localize.onLocalizedCallback = new Localize.OnLocalizedEvent();
            localize.onLocalizedCallback.AddListener(done);
            return go.GetComponent<Image>();
        }

        static AudioSource Sound(GameObject parent, string name, bool loop = false)
        {
            AudioSource source = Obj(parent, name, typeof(AudioSource)).GetComponent<AudioSource>();
            // 44100 Hz mono, not streamed: a looping source gets 44100 * 60 samples, or 60 s, and
            // a one-shot 22050 samples, or 0.5 s.
            source.clip = AudioClip.Create(name, loop ? 44100 * 60 : 22050, 1, 44100, false);
            source.loop = loop;
            return source;
        }
    }
}

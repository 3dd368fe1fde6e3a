/*
 * Builds every scene in code and registers each builder with Engine under its scene number, so
 * Register has to run before the first scene load, which calls the builder stored for that number.
 * Buttons, toggles, sliders and pressable spots are wired to game-component methods by name as
 * persistent listeners, each with an optional fixed argument. The click field is shared state:
 * Menu and Hud set it before any button of their scene is made, and Btn adds it as every button's
 * first call. Trees that are copied at run time (the item panel, walkers, cars and the achievement
 * panel) are handed to Engine.Asset, which takes them out of the live scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds in code what each scene holds, in place of the scene files: 0 menu, 1 Home, 2 Street, 3 Store, 4 Clinic.
// Art and sounds are blank placeholders with a name; texts are short placeholders in English and Indonesian.
public static class Scenes
{
    //The items on sale: 6 mask, 7 vitamin, 10 hand sanitizer, the rest food
    static readonly ScriptableItems[] items = Enumerable.Range(0, 19).Select(Item).ToArray();

    //What each of MakeFood's recipes uses, by item code
    static readonly int[][] recipes =
    {
        null, new[] { 17, 17 }, new[] { 14, 15 }, new[] { 8, 8 }, new[] { 16, 14, 9 }, new[] { 8, 8, 5, 13 },
        new[] { 12, 2 }, new[] { 12 }, new[] { 9, 8 }, new[] { 11, 5, 13 }, new[] { 5, 8, 4 }, new[] { 4 },
        new[] { 11, 11, 8, 5 }, new[] { 1 }, new[] { 3 }, new[] { 18, 9, 8 }
    };

    //The click sound that the buttons of the scene being built play
    static (Object target, string method) click;

    /// <summary>
    /// Door stores (int)Location as the scene it loads, so Location's values have to equal the
    /// numbers registered below: Home 1, Street 2, Store 3, Clinic 4.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, Home);
        Engine.Register(2, Street);
        Engine.Register(3, Store);
        Engine.Register(4, Clinic);
    }

    /// <summary>
    /// Its buttons click through MainMenuManager, and settings, achievements and how-to-play sit on
    /// separate canvases that buttons switch to with ChangeCanvas.
    /// </summary>
    static void Menu()
    {
        GameObject root = Go("Menu");
        MainMenuManager m = root.AddComponent<MainMenuManager>();
        // Set before the first Btn below, so every menu button plays the manager's Click before
        // its own calls.
        click = (m, "Click");
        m.musicSource = root.AddComponent<AudioSource>();
        m.musicSource.clip = new AudioClip("MenuMusic", 60);
        m.musicSource.loop = true;
        m.click = new AudioClip("Click", 0.2f);
        // Twelve names each, 'Achievement 1' to 'Achievement 12', the same count as the sprites,
        // texts and icons below.
        m.achievementTitleEnglish = Numbered("Achievement");
        m.achievementTitleIndo = Numbered("Pencapaian");
        m.achievementLocked = Numbered("Locked").Select(n => new Sprite(n)).ToArray();
        m.achievementUnlocked = Numbered("Unlocked").Select(n => new Sprite(n)).ToArray();
        m.howtoplayEng = new Sprite("HowToPlayEnglish");
        m.howtoplayIndo = new Sprite("HowToPlayIndonesian");
        m.ach12DescEng = "You started over.";
        m.ach12DescIndo = "Kamu memulai dari awal.";

        m.mainCanvas = Canvas("MainCanvas", 0);
        Canvas settings = Canvas("SettingsCanvas", -1), achievements = Canvas("AchievementsCanvas", -1), howToPlay = Canvas("HowToPlayCanvas", -1);
        GameObject main = m.mainCanvas.gameObject;
        m.continueButton = Btn("Continue", main, (m, "Play", null));
        Btn("NewGame", main, (m, "CreateNewGame", null));
        Btn("Settings", main, (m, "ChangeCanvas", settings));
        Btn("Achievements", main, (m, "ChangeCanvas", achievements));
        Image howToPlayImage = Go("HowToPlayImage", howToPlay.gameObject).AddComponent<Image>();
        // After the click come two calls in order: show the how-to-play canvas, then call
        // SetHowToPlay with its image.
        Btn("HowToPlay", main, (m, "ChangeCanvas", howToPlay), (m, "SetHowToPlay", howToPlayImage));
        Btn("Quit", main, (m, "Quit", null));
        // Panels made inactive are left out when the scene wakes, so they stay hidden until
        // something activates them.
        m.newGamePanel = Go("NewGamePanel", main, false);
        Btn("NewGameYes", m.newGamePanel, (m, "NewGame", null));
        Btn("NewGameNo", m.newGamePanel, (m, "CancelCreateNewGame", null));
        m.achievement12Panel = Go("Achievement12Panel", main, false);
        m.ach12Desc = Label("Achievement12Text", m.achievement12Panel, "");
        Btn("Achievement12Play", m.achievement12Panel, (m, "Play", null));
        // Lang keeps the Indonesian text in the updater's before field and the English in after.
        m.langList = new[]
        {
            Lang("ContinueLabel", main, "Lanjutkan", "Continue"), Lang("NewGameLabel", main, "Permainan baru", "New game"),
            Lang("NewGameQuestion", m.newGamePanel, "Hapus progres dan mulai lagi?", "Delete progress and start again?"),
            Lang("SettingsLabel", main, "Pengaturan", "Settings"), Lang("QuitLabel", main, "Keluar", "Quit")
        };

        GameObject s = settings.gameObject;
        m.musicToggle = Switch("Music", s, true, (m, "MuteMusic"));
        m.sfxToggle = Switch("Sfx", s, true, (m, "MuteSfx"));
        // The volume sliders run from 0 to 5 and start full at 5.
        m.musicSlider = Bar("MusicVolume", s, 5, 5, (m, "ChangeMusicVolume"));
        m.sfxSlider = Bar("SfxVolume", s, 5, 5, (m, "ChangeSfxVolume"));
        // No manager method is bound to the English toggle; only the Indonesian one calls
        // ChangeToIndo.
        m.engToggleLang = Switch("English", s, true);
        m.indoToggleLang = Switch("Indonesian", s, false, (m, "ChangeToIndo"));
        //One language on at a time, as a toggle group keeps them
        m.engToggleLang.onValueChanged.AddListener(on => m.indoToggleLang.isOn = !on);
        m.indoToggleLang.onValueChanged.AddListener(on => m.engToggleLang.isOn = !on);
        // Save and Cancel each call the manager first and then return to MainCanvas.
        Btn("Save", s, (m, "SaveChanges", null), (m, "ChangeCanvas", m.mainCanvas));
        Btn("Cancel", s, (m, "Cancel", null), (m, "ChangeCanvas", m.mainCanvas));

        GameObject a = achievements.gameObject;
        // 'Achievement 1' loses its space to name the object Achievement1, giving twelve texts
        // and, below, twelve icons.
        m.achievementTexts = Numbered("Achievement").Select(n => Label(n.Replace(" ", ""), a, "")).ToArray();
        m.achievementImages = Numbered("AchievementIcon").Select(n => Go(n.Replace(" ", ""), a).AddComponent<Image>()).ToArray();
        Btn("BackFromAchievements", a, (m, "ChangeCanvas", m.mainCanvas));
        Btn("BackFromHowToPlay", howToPlay.gameObject, (m, "ChangeCanvas", m.mainCanvas));
    }

    /// <summary>
    /// Only this builder creates a GameManager; it holds the stat maxima and all three music clips.
    /// </summary>
    static void Home()
    {
        GameManager manager = Go("GameManager").AddComponent<GameManager>();
        // All four maxima are 100, the same maximum the HUD bars get in Hud.
        manager.maxHP = manager.maxImmunity = manager.maxFtg = manager.maxHyg = 100;
        manager.BGM = new AudioClip("StoreMusic", 60);
        manager.BGM1 = new AudioClip("HomeMusic", 60);
        manager.BGM3 = new AudioClip("ClinicMusic", 60);
        manager.click = new AudioClip("Click", 0.2f);
        // Hud runs before any button here, so Home's buttons click through the HUD's
        // CurrentSceneManager, not through the GameManager.
        Hud(CurrentSceneManager.Location.Home);
        Player();

        GameObject root = Go("HomeItemManager");
        HomeItemManager h = root.AddComponent<HomeItemManager>();
        h.laptopOpenSfx = new AudioClip("LaptopOpen", 0.5f);
        h.laptopCloseSfx = new AudioClip("LaptopClose", 0.5f);
        h.bedSfx = new AudioClip("Bed", 1);
        h.tvKlikSfx = new AudioClip("TVClick", 0.2f);
        h.tvStaticSource = root.AddComponent<AudioSource>();
        h.tvStaticSource.clip = new AudioClip("TVStatic", 5);
        h.tvStaticSource.loop = true;
        // Engine plays each woken AudioSource that has a clip and playOnAwake, so without this the
        // static would start as soon as the scene loads.
        h.tvStaticSource.playOnAwake = false;
        h.lemariBuka = new Sprite("WardrobeOpen");
        h.lemariTutup = new Sprite("WardrobeClosed");
        h.laptopBuka = new Sprite("LaptopOpen");
        h.laptopTutup = new Sprite("LaptopClosed");
        h.tvBadEng = "News: cases are rising fast.";
        h.tvBadIndo = "Berita: kasus meningkat pesat.";
        h.tvNormalEng = "News: cases hold steady.";
        h.tvNormalIndo = "Berita: kasus stabil.";
        h.tvGoodEng = "News: cases are falling.";
        h.tvGoodIndo = "Berita: kasus menurun.";

        GameObject ui = Canvas("HomeCanvas", 0).gameObject;
        GameObject kitchen = Go("KitchenPanel", ui, false);
        // Starts at 1 because recipes[0] is null; each button first calls TutupDapur with the
        // kitchen panel, then MakeFood with its recipe number r as the fixed argument.
        for (int r = 1; r < recipes.Length; r++)
        {
            Button recipe = Btn("Recipe" + r, kitchen, (h, "TutupDapur", kitchen), (h, "MakeFood", r));
            // Repeated codes become one counter with the amount needed: recipe 5, {8, 8, 5, 13},
            // gives item 8 needing 2 and items 5 and 13 needing 1 each.
            foreach (IGrouping<int, int> use in recipes[r].GroupBy(code => code))
                Count("Recipe" + r + "Item" + use.Key, recipe, use.Key, use.Count());
        }
        Btn("CloseKitchen", kitchen, (h, "TutupDapur", kitchen));

        GameObject bathroom = Go("BathroomPanel", ui, false);
        // Shower gets 1 here and 2 from WashHands; all three bathroom buttons also call X.
        Btn("Shower", bathroom, (h, "TutupPanel", bathroom), (h, "X", null), (h, "Shower", 1));
        Btn("WashHands", bathroom, (h, "TutupPanel", bathroom), (h, "X", null), (h, "Shower", 2));
        Btn("CloseBathroom", bathroom, (h, "TutupPanel", bathroom), (h, "X", null));

        GameObject wardrobe = Go("WardrobePanel", ui, false);
        // The count label sits inside the button and tracks item 6 with one needed per use; the
        // next two lines do the same for items 7 and 10.
        Count("MaskCount", Btn("Mask", wardrobe, (h, "TutupLemari", wardrobe), (h, "Masker", null)), 6, 1);
        Count("VitaminCount", Btn("Vitamin", wardrobe, (h, "TutupLemari", wardrobe), (h, "Vitamin", null)), 7, 1);
        Count("SanitizerCount", Btn("Sanitizer", wardrobe, (h, "HandSanitizer", wardrobe)), 10, 1);
        Btn("CloseWardrobe", wardrobe, (h, "TutupLemari", wardrobe));

        GameObject laptop = Go("LaptopPanel", ui, false);
        Btn("Work", laptop, (h, "TutupLaptop", laptop), (h, "Kerja", null));
        Btn("CloseLaptop", laptop, (h, "TutupLaptop", laptop));

        GameObject tv = Go("TVPanel", ui, false);
        h.tvText = Label("News", tv, "");
        Btn("CloseTV", tv, (h, "TutupTV", tv));

        h.verificationCanvas = Go("VerificationPanel", ui, false);
        Label("Again", h.verificationCanvas, "Again? / Lagi?");
        // true and false are not null, so Listen binds them as fixed arguments.
        Btn("Yes", h.verificationCanvas, (h, "Verify", true));
        Btn("No", h.verificationCanvas, (h, "Verify", false));

        // The position and facing are passed on to Doors as given.
        Door("Door", CurrentSceneManager.Location.Street, new Vector2(-20, 0), GameManager.Facing.Front);
        Spot(Go("Bed"), h, "Tidur", null);
        Spot(Go("Kitchen"), h, "BukaDapur", kitchen);
        Spot(Go("Bathroom"), h, "BukaPanel", bathroom);
        // Spot returns the object, so the renderer goes on the same object as the trigger; it
        // starts with the closed sprite.
        h.lemari = Spot(Go("Wardrobe"), h, "BukaLemari", wardrobe).AddComponent<SpriteRenderer>();
        h.lemari.sprite = h.lemariTutup;
        h.laptop = Spot(Go("Laptop"), h, "BukaLaptop", laptop).AddComponent<SpriteRenderer>();
        h.laptop.sprite = h.laptopTutup;
        Spot(Go("TV"), h, "BukaTV", tv);
    }

    static void Street()
    {
        Hud(CurrentSceneManager.Location.Street);
        Player();
        NPCSpawner walkers = Go("NPCSpawner").AddComponent<NPCSpawner>();
        walkers.source = walkers.gameObject.AddComponent<AudioSource>();
        // Walker1 to Walker3 become assets, so only the spawner's copies take part in the scene.
        walkers.NPCPrefab = Enumerable.Range(1, 3).Select(i => Walker("Walker" + i)).ToArray();
        // Four points, WalkerSpawn1 to WalkerSpawn4, at x of 30 or -30 and y of 2 or -2.
        walkers.spawnPos = Points("WalkerSpawn", new Vector2(30, 2), new Vector2(-30, 2), new Vector2(30, -2), new Vector2(-30, -2));
        // Three minimum and three maximum speeds, as many as there are walker prefabs.
        walkers.minSpeed = new[] { 1f, 1.5f, 2f };
        walkers.maxSpeed = new[] { 2f, 2.5f, 3f };
        walkers.spawnDelay = 2;
        walkers.despawnDelay = 40;

        CarSpawner cars = Go("CarSpawner").AddComponent<CarSpawner>();
        cars.CarPrefab = new[] { Car("Car1"), Car("Car2") };
        // Two points: CarSpawn1 at (40, -8) and CarSpawn2 at (-40, -10).
        cars.spawnPos = Points("CarSpawn", new Vector2(40, -8), new Vector2(-40, -10));
        cars.minSpeed = 8;
        cars.maxSpeed = 12;
        cars.spawnDelay = 4;
        cars.despawnDelay = 10;

        // All three street doors pass Back as the facing; the home door gets nextPos (0, -4), the
        // other two (0, -6).
        Door("HomeDoor", CurrentSceneManager.Location.Home, new Vector2(0, -4), GameManager.Facing.Back);
        Door("StoreDoor", CurrentSceneManager.Location.Store, new Vector2(0, -6), GameManager.Facing.Back);
        Door("ClinicDoor", CurrentSceneManager.Location.Clinic, new Vector2(0, -6), GameManager.Facing.Back);
    }

    static void Store()
    {
        Hud(CurrentSceneManager.Location.Store);
        // The returned player gives the store its prompt canvas, which Player built.
        PlayerMovement player = Player();
        GameObject barrier = Go("Barrier");
        BoxCollider2D col = barrier.AddComponent<BoxCollider2D>();
        col.isTrigger = true;
        StoreManager s = barrier.AddComponent<StoreManager>();
        s.col = col;
        s.cashier = new AudioClip("Cashier", 1);
        // Child 0 of the prompt is the PromptE label that Player adds first; ItemImage, added on
        // the next line, becomes child 1, so this order has to stay.
        s.textEButton = player.UI_Canvas.transform.GetChild(0).gameObject;
        s.imagePlayerUI = Go("ItemImage", player.UI_Canvas, false).AddComponent<Image>();

        GameObject ui = Canvas("StoreCanvas", 0).gameObject;
        // The cast relies on each object having a RectTransform, which Engine's copying also
        // assumes.
        s.shoppingListContent = (RectTransform)Go("Cart", ui).transform;
        s.totalPriceText = Label("CartTotal", ui, "0");
        // Built without a parent and made an asset below, so the store gets a prefab to copy
        // rather than a live panel.
        GameObject panel = Go("ItemPanel");
        ItemPanel item = panel.AddComponent<ItemPanel>();
        item.icon = Go("ItemIcon", panel).AddComponent<Image>();
        item.price = Label("ItemPrice", panel, "");
        item.quantity = Label("ItemQuantity", panel, "");
        // Listen rather than Btn: the minus button calls DecreaseQuantity and then ItemPanel's own
        // Click, not the HUD's click.
        Listen(Go("Minus", panel).AddComponent<Button>().onClick, (item, "DecreaseQuantity", null), (item, "Click", null));
        s.itemPanelPrefab = Engine.Asset(panel);

        GameObject pay = Go("PayPanel", ui, false), noMoney = Go("NoMoneyPanel", ui, false);
        s.kasirPrice1 = Label("Bill", pay, "");
        s.kasirPrice2 = Label("Receipt", pay, "");
        Btn("Pay", pay, (s, "PayTheBill", noMoney));
        Btn("ClosePay", pay, (s, "TutupPanel", pay));
        Label("NoMoney", noMoney, "Not enough coins. / Uang tidak cukup.");
        Btn("CloseNoMoney", noMoney, (s, "TutupPanel", noMoney));
        s.panelMaling = Go("CaughtPanel", ui, false);
        Label("Caught", s.panelMaling, "Pay before you leave! / Bayar dulu sebelum keluar!");
        Btn("CloseCaught", s.panelMaling, (s, "TutupPanel", s.panelMaling));
        s.canvasBorong = Go("LimitPanel", ui, false);
        s.borongBarang = Label("Limit", s.canvasBorong, "");
        Btn("CloseLimit", s.canvasBorong, (s, "TutupPanel", s.canvasBorong));

        // The cashier trigger starts disabled, and Engine.Touch ignores disabled colliders, so the
        // pay panel can't be reached until this collider is enabled again.
        s.kasir = Spot(Go("Cashier"), s, "BukaPanelBayar", pay).GetComponent<BoxCollider2D>();
        s.kasir.enabled = false;
        // Skip(1) leaves codes 1 to 18: eighteen shelves, Shelf1 to Shelf18, each calling
        // AddToCart on its own StoreShelves.
        foreach (ScriptableItems forSale in items.Skip(1))
        {
            StoreShelves shelf = Go("Shelf" + forSale.itemCode).AddComponent<StoreShelves>();
            shelf.itemForSale = forSale;
            Spot(shelf.gameObject, shelf, "AddToCart", null);
        }
        Door("StreetDoor", CurrentSceneManager.Location.Street, new Vector2(0, -1), GameManager.Facing.Front);
    }

    static void Clinic()
    {
        Hud(CurrentSceneManager.Location.Clinic);
        Player();
        ClinicManager c = Go("ClinicManager").AddComponent<ClinicManager>();
        c.termometer = new AudioClip("Thermometer", 1);
        // A separate, inactive PlayerCheckUp object whose Animator is also switched off; nothing
        // in this builder turns either on.
        c.playerAnim = Go("PlayerCheckUp", null, false).AddComponent<Animator>();
        c.playerAnim.enabled = false;
        // Points makes one transform, AfterCheckUp1 at (0, -3), and the manager keeps that one.
        c.position = Points("AfterCheckUp", new Vector2(0, -3))[0];
        // The check-up panel starts as a hidden child of a new ClinicCanvas at sorting order 0.
        c.canvasCheckUp = Go("CheckUpPanel", Canvas("ClinicCanvas", 0).gameObject, false);
        Label("CheckUpQuestion", c.canvasCheckUp, "Check-up for 100 coins? / Periksa seharga 100 koin?");
        c.yes = Btn("Yes", c.canvasCheckUp, (c, "CheckUpYes", null));
        Btn("No", c.canvasCheckUp, (c, "X", null));
        Spot(Go("Desk"), c, "CheckUp", null);
        Door("StreetDoor", CurrentSceneManager.Location.Street, new Vector2(20, -1), GameManager.Facing.Front);
    }

    //The HUD that every game scene has
    static void Hud(CurrentSceneManager.Location location)
    {
        // Each game scene gets its own HUD canvas, with a CurrentSceneManager holding the bars,
        // texts and the pause and game-over panels.
        GameObject root = Canvas("HUD", 0).gameObject;
        CurrentSceneManager c = root.AddComponent<CurrentSceneManager>();
        // From here on, buttons built for this scene click through this manager.
        click = (c, "Click");
        c._currentLoc = location;
        // The default call has a null target, so Bar binds nothing: these bars only show values
        // from 0 to 100, starting at 0.
        c._sliderHP = Bar("Health", root, 100, 0, default);
        c._sliderImm = Bar("Immunity", root, 100, 0, default);
        c._sliderFtg = Bar("Fatigue", root, 100, 0, default);
        c._sliderHyg = Bar("Hygiene", root, 100, 0, default);
        c._status = Label("Status", root, "");
        c._coin = Label("Coins", root, "");
        c._days = Label("Days", root, "");
        c._transitionScreen = Go("Transition", root).AddComponent<Animator>();
        c._pauseCanvas = Go("PausePanel", root, false);
        Label("Paused", c._pauseCanvas, "Paused / Jeda");
        Btn("Resume", c._pauseCanvas, (c, "Unpause", null));
        Btn("Menu", c._pauseCanvas, (c, "Quit", null));

        // GameOver starts hidden; OverPanel inside it is active and ScorePanel is not, so showing
        // GameOver shows OverPanel first.
        GameOverScreen g = Go("GameOver", root, false).AddComponent<GameOverScreen>();
        c._gameOverScreen = g;
        g.zeroHPEng = "You ran out of health.";
        g.zeroHPIndo = "Kesehatanmu habis.";
        g.TotalFatigueEng = "You collapsed from fatigue.";
        g.TotalFatigueIndo = "Kamu pingsan karena kelelahan.";
        g.LongerQEng = "The quarantine goes on.";
        g.LongerQIndo = "Karantina diperpanjang.";
        g.BackToNormalEng = "Life is back to normal.";
        g.BackToNormalIndo = "Hidup kembali normal.";
        g.achievementTitleEnglish = Numbered("Achievement");
        g.achievementTitleIndo = Numbered("Pencapaian");
        g.achievementDescriptionEnglish = Numbered("You earned achievement");
        g.achievementDescriptionIndo = Numbered("Kamu meraih pencapaian");
        g.overPanel = Go("OverPanel", g.gameObject);
        g.gameOverTxt = Label("Ending", g.overPanel, "");
        Btn("Next", g.overPanel, (g, "Next", null));
        g.scorePanel = Go("ScorePanel", g.gameObject, false);
        g.score = Label("Score", g.scorePanel, "");
        g.hp = Label("FinalHealth", g.scorePanel, "");
        g.imm = Label("FinalImmunity", g.scorePanel, "");
        g.ftg = Label("FinalFatigue", g.scorePanel, "");
        g.hyg = Label("FinalHygiene", g.scorePanel, "");
        g.stt = Label("FinalStatus", g.scorePanel, "");
        Btn("End", g.scorePanel, (g, "End", g.scorePanel));
        // Built as a root and made an asset below, so GameOverScreen receives a prefab; its End
        // button passes the panel itself as the argument.
        GameObject achievement = Go("AchievementPanel");
        g.achTitle = Label("AchievementTitle", achievement, "");
        g.achDesc = Label("AchievementText", achievement, "");
        Btn("AchievementEnd", achievement, (g, "End", achievement));
        g.achievementPanel = Engine.Asset(achievement);
    }

    /// <summary>
    /// Every game scene builds its own player, tagged Player, with a body, an animator and a solid
    /// collider.
    /// </summary>
    static PlayerMovement Player()
    {
        GameObject o = Go("Player");
        o.tag = "Player";
        o.AddComponent<SpriteRenderer>().sprite = new Sprite("Player");
        PlayerMovement p = o.AddComponent<PlayerMovement>();
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<Animator>();
        // Not a trigger: touching a trigger spot makes Engine.Touch send trigger messages, and
        // touching another solid collider sends OnCollisionEnter2D.
        o.AddComponent<BoxCollider2D>();
        p.steppingSfx = new AudioClip("Step", 0.3f);
        p.maskedController = new RuntimeAnimatorController("Masked");
        p.unmaskedController = new RuntimeAnimatorController("Unmasked");
        // The prompt starts hidden; its first child is the E label that Store reads by index.
        p.UI_Canvas = Go("Prompt", o, false);
        Label("PromptE", p.UI_Canvas, "E");
        return p;
    }

    static GameObject Walker(string name)
    {
        GameObject o = Go(name);
        o.AddComponent<NPC>();
        o.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        o.AddComponent<Animator>();
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        // Walkers and cars get trigger colliders and become assets, for the spawners to copy.
        return Engine.Asset(o);
    }

    static GameObject Car(string name)
    {
        GameObject o = Go(name);
        o.AddComponent<Car>();
        o.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        return Engine.Asset(o);
    }

    static void Door(string name, CurrentSceneManager.Location to, Vector2 nextPos, GameManager.Facing now)
    {
        GameObject o = Go(name);
        Doors door = o.AddComponent<Doors>();
        // (int)to is the scene number Doors loads, so it has to match a number in Register.
        door.sceneId = (int)to;
        door.nextPos = nextPos;
        door.now = now;
        door.door_sfx = new AudioClip("Door", 0.5f);
        Spot(o, door, "MoveScene", null);
    }

    //Something the player presses E at: a trigger with an Interactable
    static GameObject Spot(GameObject o, Object target, string method, object argument)
    {
        // A trigger, so the player's solid collider gets trigger messages from it; the new event
        // gets exactly one persistent listener.
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        Interactable interactable = o.AddComponent<Interactable>();
        interactable.interact = new UnityEvent();
        Listen(interactable.interact, (target, method, argument));
        return o;
    }

    //How many of an item there are, on the button that uses it
    static void Count(string name, Button button, int itemCode, int req)
    {
        Text text = Label(name, button.gameObject, "");
        // The label is a child of the button, and the updater also keeps that button, the item and
        // how many are needed.
        AutoTextUpdater updater = text.gameObject.AddComponent<AutoTextUpdater>();
        updater.text = text;
        updater.button = button;
        updater.item = items[itemCode];
        updater.req = req;
        // before and after frame the count: for recipe 5's item 8 they are 'Food8 ' and '/2'.
        updater.before = items[itemCode].name + " ";
        updater.after = "/" + req;
    }

    static AutoTextUpdater Lang(string name, GameObject parent, string indo, string eng)
    {
        AutoTextUpdater updater = Label(name, parent, "").gameObject.AddComponent<AutoTextUpdater>();
        // The same Text that Label has just added.
        updater.text = updater.GetComponent<Text>();
        updater.before = indo;
        updater.after = eng;
        return updater;
    }

    static ScriptableItems Item(int code)
    {
        ScriptableItems item = ScriptableObject.CreateInstance<ScriptableItems>();
        item.itemCode = code;
        // Codes 6, 7 and 10 get names; every other code is 'Food' followed by the code.
        item.name = code == 6 ? "Mask" : code == 7 ? "Vitamin" : code == 10 ? "Sanitizer" : "Food" + code;
        // Food prices follow code mod 4: code 3 gives 10 + 5 × 3 = 25 and code 8 gives 10, so food
        // costs 10 to 25.
        item.price = code == 6 ? 20 : code == 7 ? 30 : code == 10 ? 25 : 10 + 5 * (code % 4);
        item.icon = new Sprite(item.name);
        return item;
    }

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        // A null parent makes the object a root.
        o.transform.SetParent(parent?.transform);
        // Engine.Activated does nothing while a scene is being built; afterwards LoadNow wakes
        // only the active roots and their active children.
        o.SetActive(active);
        return o;
    }

    static Canvas Canvas(string name, int sortingOrder)
    {
        Canvas canvas = Go(name).AddComponent<Canvas>();
        canvas.sortingOrder = sortingOrder;
        return canvas;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Names count from 1, so the first point of WalkerSpawn is WalkerSpawn1.
    /// </summary>
    static Transform[] Points(string name, params Vector2[] positions) =>
        positions.Select((p, i) => { Transform t = Go(name + (i + 1)).transform; t.position = p; return t; }).ToArray();

    /// <summary>
    /// Twelve names with a space before the number, such as 'Pencapaian 1' to 'Pencapaian 12'.
    /// </summary>
    static string[] Numbered(string name) => Enumerable.Range(1, 12).Select(i => name + " " + i).ToArray();

    //A button that plays the click sound and calls each (target, method, fixed argument or null)
    static Button Btn(string name, GameObject parent, params (Object, string, object)[] calls)
    {
        Button button = Go(name, parent).AddComponent<Button>();
        // The click call goes first and takes no argument; the cast gives its tuple the same type
        // as the others.
        Listen(button.onClick, calls.Prepend(((Object, string, object))(click.target, click.method, null)).ToArray());
        return button;
    }

    static Toggle Switch(string name, GameObject parent, bool on, params (Object, string)[] calls)
    {
        Toggle toggle = Go(name, parent).AddComponent<Toggle>();
        toggle.gameObject.AddComponent<Animator>();
        // isOn is set before any listener is added, so the starting state calls nothing.
        toggle.isOn = on;
        Listen(toggle.onValueChanged, calls.Select(c => (c.Item1, c.Item2, (object)null)).ToArray());
        return toggle;
    }

    static Slider Bar(string name, GameObject parent, float max, float value, (Object, string) call)
    {
        Slider slider = Go(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        // As with toggles, the value is set before the listener exists.
        slider.value = value;
        // A default tuple has a null target and means no listener.
        if (call.Item1 != null)
            Listen(slider.onValueChanged, (call.Item1, call.Item2, null));
        return slider;
    }

    static void Listen(UnityEventBase e, params (Object target, string method, object argument)[] calls)
    {
        // A null argument picks the overload with no fixed argument, so null can't be bound as a
        // value; any other value, such as an int, a bool or a GameObject, is bound as it is given.
        foreach ((Object target, string method, object argument) in calls)
            if (argument == null)
                e.AddPersistentListener(target, method);
            else
                e.AddPersistentListener(target, method, argument);
    }
}

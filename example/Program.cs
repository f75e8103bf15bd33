// The console host: it does Unity's part for the game's scripts. It builds the scenes in code, with
// blank sprites and clips that have only names, wires the scripts' fields as Unity's scenes would,
// and plays the game at 60 frames a second from commands read one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host stands in for Unity's scene loading and input. Each scene's build method makes the objects
/// and registers their buttons in controls. Run then turns each command into a button tap, key,
/// pause or dialog answer, and plays one frame after it.
/// </summary>
public static class Host
{
    /// <summary>
    /// One entry per button that Btn makes. A command names a button by name and, where given, by
    /// arg. The button's enabled flag and its object's activity decide whether a command can reach
    /// it.
    /// </summary>
    class Control
    {
        public string name;
        /// <summary>
        /// This is null for buttons made without a number. Find compares it with the command's
        /// third word, so "tap Skin" does not match "Skin 1", and "tap Play 1" does not match Play.
        /// </summary>
        public int? arg;
        public Behaviour button;
        /// <summary>
        /// up is non-null only for hold buttons (Jump, Slide). Find with hold set skips every other
        /// button, so "down" and "up" work only on those.
        /// </summary>
        public Action tap, up;
    }

    /// <summary>
    /// A wait converts seconds to frames through this step. For example, "wait 2" gives round(2 /
    /// (1/60)) = 120 frames, "wait 0.5" gives 30, and "wait 0.005" rounds to 0 frames.
    /// </summary>
    const float FrameTime = 1f / 60;
    /// <summary>
    /// The hero's and the camera's CharacterMovement get the same moveSpeed, so they move alike
    /// once the camera's mover is enabled.
    /// </summary>
    const float Speed = 0.12f;
    /// <summary>
    /// The ground strips and the one-way platform go on this layer. CharacterState.groundLayer gets
    /// the mask 1 &lt;&lt; 9 = 512, so only these objects fall inside that mask.
    /// </summary>
    const int GroundLayer = 9;
    /// <summary>
    /// Scene clears this list before each build. It therefore holds only the current scene's
    /// buttons, including those in hidden popups, which Visible filters out.
    /// </summary>
    static readonly List<Control> controls = new List<Control>();

    /// <summary>
    /// Plays the game from standard input until input ends or Engine.quit is set.
    /// </summary>
    public static void Main()
    {
        // Home is loaded and has played one frame before the first command is read.
        Begin();
        string line;
        // Engine.quit is checked before reading, so no further line is read after a quit command.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
        // Unity writes the prefs out when the program ends.
        ObscuredPrefs.Save();
    }

    /// <summary>A fresh start: the scenes are registered and Home is loaded and shown.</summary>
    public static void Begin()
    {
        Engine.Reset();
        // The index is what Application.loadedLevel reports. LevelScene serves both level scenes
        // and works out the level as index - 2, so index 3 is level 1 and index 4 is level 2.
        Scene(0, "Home", HomeScene);
        Scene(1, "SelectLevel", SelectLevelScene);
        Scene(2, "CashShop", CashShopScene);
        Scene(3, "Level1", LevelScene);
        Scene(4, "Level2", LevelScene);
        Engine.Load(0);
        // As with every other command, a frame follows the load, so Home has had its first frame
        // before any command arrives.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Wrapping every build clears the old scene's buttons first. Without this, Find could match a
    /// button of an unloaded scene, whose tap Btn's target check would then drop without a word.
    /// </summary>
    static void Scene(int index, string name, Action build) => Engine.AddScene(index, name, () =>
    {
        controls.Clear();
        build();
    });

    /// <summary>Carries out one command; every command but wait, show and quit plays one frame after it.</summary>
    public static void Run(string line)
    {
        // Runs of spaces are ignored, and a blank line does nothing, not even play a frame.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // Any failure is printed as "error: ..." instead of ending the program. This covers an
        // unknown button, a non-numeric number, a missing word (w[1] out of range) or an unknown
        // key name. Because the frame call sits inside the try after the switch, a failed command
        // plays no frame.
        try
        {
            switch (w[0])
            {
                // tap matches any visible button of that name. down matches only hold buttons but
                // calls the same tap action, and up calls their release action.
                case "tap": Find(w, false).tap(); break;
                case "down": Find(w, true).tap(); break;
                case "up": Find(w, true).up(); break;
                // Key names are parsed ignoring case, so "key escape" and "key Escape" are the
                // same. The key is passed with true here and with false by keyup.
                case "key": Engine.Press(Enum.Parse<KeyCode>(w[1], true), true); break;
                case "keyup": Engine.Press(Enum.Parse<KeyCode>(w[1], true), false); break;
                // Forwards to the engine's pause hook, as when the app goes to the background.
                case "pause": Engine.ApplicationPause(true); break;
                case "resume": Engine.ApplicationPause(false); break;
                case "answer":
                    // Checked first so that answering with no dialog open is reported as an error.
                    if (BaseAndroidPopup.open == null)
                        throw new InvalidOperationException("no dialog is open");
                    BaseAndroidPopup.Answer(Enum.Parse<AndroidDialogResult>(w[1], true));
                    break;
                case "wait":
                    // The loop plays the rounded frame count and stops early once the game quits.
                    // It returns rather than breaks, so no extra frame is added after the wait.
                    for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime); i > 0 && !Engine.quit; i--)
                        Engine.Frame(FrameTime);
                    return;
                // show and quit return directly, so neither plays a frame.
                case "show": Show(); return;
                case "quit": Application.Quit(); return;
                // Thrown so that the catch below prints it as an error.
                default: throw new ArgumentException("unknown command " + w[0]);
            }
            Engine.Frame(FrameTime);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// A button counts only if its Button component is enabled and its object and all its parents
    /// are active. Hiding a popup with Off hides every button in it. Level buttons, built with
    /// enabled false, stay out of reach until something enables them.
    /// </summary>
    static bool Visible(Control c) => c.button.enabled && c.button.gameObject.activeInHierarchy;

    /// <summary>
    /// The optional third word is parsed as the number. "tap Level x" throws a FormatException,
    /// which Run prints. Words after the third are ignored when matching but appear in the error
    /// text.
    /// </summary>
    static Control Find(string[] w, bool hold)
    {
        int? arg = w.Length > 2 ? int.Parse(w[2]) : null;
        // The first match in creation order wins. The pause, lose and win canvases each have a
        // Replay button, made in that order. If more than one were visible, "tap Replay" would
        // press the pause canvas's button.
        return controls.FirstOrDefault(c => c.name == w[1] && c.arg == arg && (!hold || c.up != null) && Visible(c))
            ?? throw new ArgumentException("no " + (hold ? "hold " : "") + "button " + string.Join(" ", w.Skip(1)));
    }

    /// <summary>
    /// Prints the scene index and name, the visible buttons as commands would name them, and then
    /// one line per active object that has no Button. Each such line gives the object's position
    /// and whatever text, sprite, fill, scrollbar value, texture offset or reporter window it
    /// carries.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
        Console.WriteLine("buttons: " + string.Join(", ", controls.Where(Visible).Select(c => c.name + (c.arg == null ? "" : " " + c.arg))));
        // Objects with a Button are skipped here because the buttons line already lists them.
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() == null))
        {
            // UI objects with a RectTransform show their anchored position. For example, a
            // settings knob shows (40.0, 0.0). Other objects show their world position.
            var at = o.transform is RectTransform r ? r.anchoredPosition3D : o.transform.position;
            var line = "  " + o.name + " (" + Num(at.x) + ", " + Num(at.y) + ")";
            var text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMesh>()?.text;
            var sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
            // With no Image the fill counts as 1. A fill is shown only for an Image without a
            // sprite whose fill is below 1, such as a loading bar at 0, which prints "[0.0]".
            var fill = o.GetComponent<Image>()?.fillAmount ?? 1;
            if (text != null)
                line += " \"" + text + "\"";
            if (sprite != null)
                line += " [" + sprite.name + "]";
            else if (fill < 1)
                line += " [" + Num(fill) + "]";
            if (o.GetComponent<Scrollbar>() != null)
                line += " value " + Num(o.GetComponent<Scrollbar>().value);
            // A non-zero offset of the renderer's material is shown, so texture scrolling such as
            // the background's can be seen.
            var offset = o.GetComponent<Renderer>()?.material.mainTextureOffset ?? Vector2.zero;
            if (offset.x != 0 || offset.y != 0)
                line += " offset (" + Num(offset.x) + ", " + Num(offset.y) + ")";
            if (o.GetComponent<Reporter>() != null)
                line += " " + o.GetComponent<Reporter>().window;
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Rounds to one decimal. Values within 0.05 of zero print as 0.0, so small drifts do not show
    /// as noise. For example, 0.04 prints "0.0" and 1.26 prints "1.3".
    /// </summary>
    static string Num(float value) => (Math.Abs(value) < 0.05f ? 0 : value).ToString("0.0", CultureInfo.InvariantCulture);

    // Building blocks. Scene objects are made while the scene loads; Awake runs once all exist.

    static GameObject Obj(string name, GameObject parent, float x, float y, params Type[] types)
    {
        var o = new GameObject(name, types);
        // With a null parent the object has no parent. Otherwise the position set next is relative
        // to the parent, as in Unity. PumpkinSlot at (-7, 4) under the camera at (0, 3) sits at
        // world (-7, 7).
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// UI objects start at their parent's origin.
    /// </summary>
    static GameObject UI(string name, GameObject parent, params Type[] types) => Obj(name, parent, 0, 0, types);

    /// <summary>
    /// Returns the same object, so it can wrap a construction call and leave the object inactive
    /// from the start.
    /// </summary>
    static GameObject Off(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The sprite carries only a name, which Show prints in brackets.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };

    static Text Label(GameObject parent, string name, string text)
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(GameObject parent, string name, string sprite = null)
    {
        var i = UI(name, parent).AddComponent<Image>();
        // A null sprite leaves the Image without one, so Show prints its fill instead.
        i.sprite = sprite == null ? null : Spr(sprite);
        return i;
    }

    /// <summary>A button calling target's method; like Unity's event, it does nothing once target is destroyed.</summary>
    static GameObject Btn(GameObject parent, string name, Component target, Action tap, int? arg = null, Action up = null)
    {
        // The object name joins name, number and "Button". Skin with 3 gives "Skin3Button", and a
        // null number adds nothing, giving "PlayButton".
        var o = UI(name + arg + "Button", parent);
        // Registration order is the order in which Find searches, so the sequence of Btn calls
        // within a scene matters for duplicate names.
        controls.Add(new Control
        {
            name = name, arg = arg, button = o.AddComponent<Button>(),
            tap = () => { if (target) tap(); }, up = up == null ? null : () => { if (target) up(); }
        });
        // The object is returned so that callers can add components to it (ButtonLevel) or hide it
        // (Off on the skin panels' Buy buttons).
        return o;
    }

    /// <summary>
    /// offsetY moves the box up from the object's pivot. The hero's 2 × 5 box with offset 2.5 spans
    /// y 0 to 5 above its feet. A ground strip's height 2 with offset -1 spans y -2 to 0, so its
    /// top is at 0.
    /// </summary>
    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger, float offsetY = 0)
    {
        var b = o.AddComponent<BoxCollider2D>();
        b.size = new Vector2(width, height);
        b.offset = new Vector2(0, offsetY);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>For private [SerializeField] fields.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>An effect: its clip ends 0.5 s after it shows, and DisableObject puts it away.</summary>
    static GameObject Effect(string name, GameObject parent = null)
    {
        // DisableObject is added at creation, next to the animator whose clip event calls it.
        var e = Off(Obj(name, parent, 0, 0, typeof(DisableObject)));
        e.AddComponent<Animator>().Clip("", "EventDisableObject", 0.5f);
        return e;
    }

    /// <summary>
    /// The same popup serves Home (fromPause false) and the level's pause menu (true). Each has
    /// Skin 1 to 5, Buy, Use, CoinShop and Close.
    /// </summary>
    static GameObject SkinPopup(string name, bool fromPause)
    {
        var popup = Off(UI(name, null));
        var cs = popup.AddComponent<CanvasSkin>();
        var close = popup.AddComponent<DisableCanvasOnClose>();
        var anim = popup.AddComponent<Animator>().Clip("Close", "DisableOnClose", 0.5f);
        // Unscaled time lets the close clip play while the game's time scale is 0, as it is when
        // paused.
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        cs.skeAnim = UI("SkinPreview", popup).AddComponent<SkeletonAnimation>();
        cs.skeAnim.skeletonDataAsset = new SkeletonDataAsset { name = "SmallCharacter" };
        cs.totalCoinText = Label(popup, "TotalCoin", "");
        cs.imageAvailableText = Label(popup, "Available", "available").gameObject;
        cs.imagePrice = UI("Price", popup);
        cs.textPrice = Label(cs.imagePrice, "PriceText", "");
        for (int n = 1; n <= 5; n++)
        {
            // A for loop's variable is shared across iterations, so each lambda needs its own
            // copy. Without it, every Skin button would call SelectSkin(6).
            int skin = n;
            Btn(popup, "Skin", cs, () => cs.SelectSkin(skin), n);
        }
        Btn(popup, "Buy", cs, cs.Purchase);
        Btn(popup, "Use", cs, cs.SetSkin);
        // From the pause menu the button also sets time going again, as DisableCanvasOnClose offers.
        Btn(popup, "CoinShop", cs, fromPause ? () => { close.ResumeGame(); cs.CashShop(); } : cs.CashShop);
        // Close targets the DisableCanvasOnClose component rather than CanvasSkin, so its tap
        // depends on that component still existing.
        Btn(popup, "Close", close, close.CloseCanvas);
        return popup;
    }

    static void HomeScene()
    {
        var canvas = UI("Home", null, typeof(ButtonBackEvent));
        var home = canvas.AddComponent<Home>();

        var sound = Obj("SoundManager", null, 0, 0, typeof(AudioSource));
        sound.tag = "SoundManager";
        var sm = sound.AddComponent<SoundManager>();
        // Every public AudioClip field gets a clip named after the field with "Sound" removed; a
        // field named xSound gets a clip named x. Array fields are filled just below.
        foreach (var f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sm, new AudioClip { name = f.Name.Replace("Sound", "") });
        sm.pumpkinWin = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "pumpkinWin" + i }).ToArray();
        sm.rockSoundObj = Off(UI("RockSound", sound));
        sm.menuSoundObj = Off(UI("MenuMusic", sound));
        sm.waitingSoundObj = Off(UI("WaitingMusic", sound));
        sm.gameplayMusicObj = Enumerable.Range(1, 3).Select(i => Off(UI("GameplayMusic" + i, sound))).ToArray();
        sm.warningObj = Off(UI("WarningSound", sound));
        // The object is handed over only after all its children and fields are set.
        Engine.MakePrefab(sound);
        home.soundManger = sound;

        // Both components are added at creation, and the one object is stored in
        // home.canvasSetting and used below.
        var settings = home.canvasSetting = Off(UI("Settings", null, typeof(CanvasSetting), typeof(DisableCanvasOnClose)));
        settings.AddComponent<Animator>().Clip("Close", "DisableOnClose", 0.5f);
        Btn(settings, "OK", settings.GetComponent<CanvasSetting>(), settings.GetComponent<CanvasSetting>().PressOK);
        string[] names = { "Music", "Sound", "Vibrate" };
        for (int i = 0; i < 3; i++)
        {
            var holder = UI(names[i] + "Switch", settings);
            var sb = holder.AddComponent<SettingButtons>();
            // The numbers follow the names array: Music is 1, Sound is 2 and Vibrate is 3.
            sb.buttonNumber = i + 1;
            // Index 0 is the Off sprite and index 1 the On sprite. Each knob starts showing On, 40
            // units right.
            sb.imageMode = new[] { Spr("Off"), Spr("On") };
            // The RectTransform is listed in the types so the cast to RectTransform below
            // succeeds.
            var knob = UI(names[i] + "Knob", holder, typeof(RectTransform), typeof(Image));
            sb.imageNut = knob.GetComponent<Image>();
            sb.imageNut.sprite = Spr("On");
            sb.nut = (RectTransform)knob.transform;
            sb.nut.anchoredPosition3D = new Vector3(40, 0, 0);
            Btn(holder, names[i], sb, sb.SwitchMode);
        }

        home.canvasInfo = Off(UI("Info", null));
        // Credits has a RectTransform and a speed of 200, and it lives in the Info canvas, which
        // starts inactive.
        UI("Credits", home.canvasInfo, typeof(RectTransform)).AddComponent<Credit>().speed = 200;
        home.canvasSelectCharacter = SkinPopup("SkinPopup", false);
        UI("Reporter", null, typeof(Reporter), typeof(ReporterGUI));

        // Home's own buttons come after the settings and skin popup buttons in controls. This
        // matters only when names repeat, such as Skins here and Skin in the popup, which differ.
        Btn(canvas, "Play", home, home.SelectLevel);
        Btn(canvas, "Setting", home, home.PressSetting);
        Btn(canvas, "Info", home, home.PressInfo);
        Btn(canvas, "Rate", home, home.RateGame);
        Btn(canvas, "Skins", home, home.SelectSkin);
    }

    static void SelectLevelScene()
    {
        var canvas = UI("SelectLevel", null, typeof(ButtonBackEvent));
        var csl = canvas.AddComponent<CanvasSelectLevel>();
        // Both arrays are indexed by map number - 1.
        csl.scrollLevel = new GameObject[2];
        csl.led = new GameObject[2];
        csl.spriteName = new[] { Spr("Map1Name"), Spr("Map2Name") };
        csl.imageName = Picture(canvas, "MapName");
        for (int m = 1; m <= 2; m++)
        {
            int map = m;
            // Both map pages and LEDs start inactive.
            csl.scrollLevel[m - 1] = Off(UI("Map" + m + "Page", canvas));
            csl.led[m - 1] = Off(UI("Map" + m + "Led", canvas));
            Btn(canvas, "Map", csl, () => csl.SelectScene(map), m);
        }
        for (int l = 1; l <= 2; l++)
        {
            int level = l;
            // Both level buttons are children of the map 1 page, so they stay hidden while that
            // page is inactive.
            var button = Btn(csl.scrollLevel[0], "Level", csl, () => csl.SelectLevel(level), l);
            var bl = button.AddComponent<ButtonLevel>();
            bl.buttonLevel = button.GetComponent<Button>();
            // A level button is also unreachable by commands while this flag is off, even on an
            // active page.
            bl.buttonLevel.enabled = false;
            bl.lockLevel = UI("Level" + l + "Lock", button);
            bl.slotStar = Enumerable.Range(1, 3).Select(s => Off(UI("Level" + l + "Star" + s, button))).ToArray();
            // The cast is needed because FieldInfo.SetValue applies no user-defined conversion. A
            // plain int into an ObscuredInt field would throw.
            Set(bl, "level", (ObscuredInt)l);
        }

        var panel = csl.panelSkin = Off(UI("SkinPanel", null));
        var sssv = panel.AddComponent<SelectSkinScrollView>();
        sssv.canvasSelectSkin = panel;
        sssv.totalCoinText = Label(panel, "TotalCoin", "");
        // Prices follow the panels in order: skin 1 costs 0, skin 2 5000, up to skin 5 at 15000.
        // The array type must match the private field exactly.
        Set(sssv, "skinsPrice", new ObscuredInt[] { 0, 5000, 7000, 10000, 15000 });
        var panels = new PanelSkin[5];
        for (int n = 1; n <= 5; n++)
        {
            var ps = panels[n - 1] = UI("Panel" + n, panel).AddComponent<PanelSkin>();
            ps.skinID = n;
            ps.sssvScript = sssv;
            // Each panel's Buy button starts hidden, so "tap Buy 3" gives an error until it is
            // shown.
            ps.buttonBuy = Off(Btn(ps.gameObject, "Buy", ps, ps.PressBuy, n));
            ps.imageAvailable = Off(UI("Available" + n, ps.gameObject));
            ps.imageSelected = Off(UI("Selected" + n, ps.gameObject));
            // Index 0 is the closed coffin and index 1 the open one. The image below starts with
            // the closed one.
            ps.spriteQT = new[] { Spr("Coffin"), Spr("CoffinOpen") };
            ps.imgQuanTai = Picture(ps.gameObject, "Coffin" + n, "Coffin");
            Btn(ps.gameObject, "Select", ps, ps.PressSelect, n);
        }
        // The array is assigned only after the loop has filled all five entries.
        Set(sssv, "panelSkin", panels);
        sssv.notifiPanel = Off(UI("Notice", panel));
        Label(sssv.notifiPanel, "NoticeText", "Not enough coins. Get more?");
        Btn(sssv.notifiPanel, "Yes", sssv, sssv.ChoseYes);
        Btn(sssv.notifiPanel, "No", sssv, sssv.ChoseNo);
        Btn(panel, "CoinShop", sssv, sssv.CashShop);
        Btn(panel, "Close", sssv, sssv.ClosePopUp);

        // Show prints this object's scrollbar value.
        var pages = UI("Pages", canvas, typeof(Scrollbar));
        var sp = pages.AddComponent<SwitchPage>();
        sp.canvasSelectCharacter = panel;
        Btn(pages, "Previous", sp, sp.PreviousPage);
        Btn(pages, "Next", sp, sp.NextPage);
        // The number is the scene index each button passes, so "tap StartLevel 3" starts Level1
        // and "tap StartLevel 4" starts Level2.
        Btn(pages, "StartLevel", sp, () => sp.StartLevel(3), 3);
        Btn(pages, "StartLevel", sp, () => sp.StartLevel(4), 4);
        Btn(pages, "Back", sp, sp.Back);
        Btn(pages, "SelectSkin", sp, sp.SelectSkin);

        Btn(canvas, "Home", csl, csl.Home);
        Btn(canvas, "Skins", csl, csl.OpenPanelSkin);
        // The loading canvas starts hidden, with its bar at fill 0.
        csl.loadingCanvas = Off(UI("Loading", null));
        csl.progressBar = Picture(csl.loadingCanvas, "LoadingBar");
        csl.progressBar.fillAmount = 0;
    }

    static void CashShopScene()
    {
        var shop = UI("CashShop", null, typeof(ButtonBackEvent));
        var cs = shop.AddComponent<CashShop>();
        var iap = shop.AddComponent<InAppPurcharse>();
        cs.totalCoinText = Label(shop, "TotalCoin", "");
        cs.viewPort = (RectTransform)UI("ViewPort", shop, typeof(RectTransform)).transform;
        // Buy 1 to 5 map in order to the five coin pack SKUs.
        string[] packs = { InAppPurcharse.COIN_PACK1, InAppPurcharse.COIN_PACK2, InAppPurcharse.COIN_PACK3, InAppPurcharse.COIN_PACK4, InAppPurcharse.COIN_PACK5 };
        for (int n = 1; n <= 5; n++)
        {
            // Declared inside the loop body, so each lambda keeps its own SKU.
            string sku = packs[n - 1];
            Btn(shop, "Buy", iap, () => iap.purchase(sku), n);
        }
        Btn(shop, "RemoveAds", iap, () => iap.purchase(InAppPurcharse.REMOVE_ADS));
        Btn(shop, "Back", cs, cs.SelectLevel);
    }

    /// <summary>
    /// One course for both levels, on ground at y = 0, the hero running right at 6 a second from
    /// x = -6: start line, coins, pumpkin, frog, one-way platform, falling trap, STAR, CC magnet
    /// with a coin row, water (jump it), LAK up high (jump for it), ghost box, stake (layer 13),
    /// clap, hanging trap (slide under it), rolling rock, arrow, fire, hunter (at 104 in level 2),
    /// finish at 150.
    /// </summary>
    static void LevelScene()
    {
        // Level1 at index 3 gives 1 and Level2 at index 4 gives 2. The value feeds the level label
        // and the hunter's position.
        int level = Application.loadedLevel - 2;
        var control = UI("GameController", null, typeof(ButtonBackEvent));
        var gc = control.AddComponent<GameController>();
        var cc = control.AddComponent<CanvasController>();
        control.AddComponent<AdsManager>();
        // The same component is handed to CharacterState through Set below.
        var hashes = control.AddComponent<AnimatorHashIDs>();

        gc.effectCoin = Effect("CoinEffect");
        Engine.MakePrefab(gc.effectCoin);
        gc.effectGetItem = Effect("ItemEffect");
        gc.effectGetPumpkin = Effect("PumpkinEffect");
        gc.effectEnemyDisapear = Effect("EnemyGoneEffect");

        // The camera starts at y 3, and several background and HUD objects are its children, so
        // their positions are relative to it.
        var cam = Obj("Main Camera", null, 0, 3, typeof(Camera));
        cam.tag = "MainCamera";
        var camMove = cam.AddComponent<CharacterMovement>();
        camMove.moveSpeed = new Vector3(Speed, 0, 0);
        // The camera's mover starts disabled, so the camera stays put until it is enabled.
        camMove.enabled = false;
        var vibrateCam = cam.AddComponent<VibrateCam>();
        Obj("Background", cam, 0, 0, typeof(MeshRenderer)).AddComponent<Background>().speed = 0.1f;
        var backs = new MovingBackground[2];
        for (int i = 0; i < 2; i++)
        {
            // Hills1 sits at local x 0 and Hills2 at x 15. Each gets the other's transform just
            // below, and both movers start disabled.
            backs[i] = Obj("Hills" + (i + 1), cam, 15 * i, -1, typeof(SpriteRenderer)).AddComponent<MovingBackground>();
            backs[i].speed = 0.04f;
            backs[i].enabled = false;
        }
        backs[0].otherBack = backs[1].transform;
        backs[1].otherBack = backs[0].transform;
        var slot = Obj("PumpkinSlot", cam, -7, 4);
        var warn = Obj("Warning", cam, 8, 0);
        var warning = warn.AddComponent<Warning>();
        // The warning sits 8 units ahead of the camera. The arrow added to listArrow at the end of
        // the course is the one it watches.
        warning.distanceToWarning = 10;
        warning.child = new[] { Off(Obj("WarningSign", warn, 0, 0)), Off(Obj("WarningLight", warn, 0, 0)) };
        warn.AddComponent<Animator>().enabled = false;

        var hero = Obj("Hero", null, -6, 0, typeof(Rigidbody2D));
        hero.tag = "Player";
        // A gravity scale of 4 makes the hero fall four times as fast as the default.
        hero.GetComponent<Rigidbody2D>().gravityScale = 4;
        Box(hero, 2, 5, false, 2.5f);
        // Clip returns the Animator, so calls chain. The default and "Run" clips both carry the
        // MakeStepSound event at 0.5 s, and the final true is passed to both.
        hero.AddComponent<Animator>().Clip("", "MakeStepSound", 0.5f, true).Clip("Run", "MakeStepSound", 0.5f, true);
        var small = new SkeletonDataAsset { name = "SmallCharacter" };
        // The same asset object later goes into dataSetSmallChar.
        hero.AddComponent<SkeletonAnimator>().skeletonDataAsset = small;
        var cs = hero.AddComponent<CharacterState>();
        var ci = hero.AddComponent<CharacterInteract>();
        hero.AddComponent<CharacterMovement>().moveSpeed = new Vector3(Speed, 0, 0);
        Set(cs, "animHashIDs", hashes);
        // flyDurationTime is 3 s, with the cast needed for reflection as with the level field.
        Set(cs, "flyDurationTime", (ObscuredFloat)3f);
        cs.timeText = Off(Obj("TimeText", hero, 0, 6)).AddComponent<TextMesh>();
        cs.spriteHead = Enumerable.Range(1, 5).Select(i => Spr("Head" + i)).ToArray();
        cs.effectLandingSmoke = Effect("LandingSmoke");
        cs.transformDuration = 8;
        cs.phuThuyAC = new RuntimeAnimatorController { name = "Witch" };
        cs.littleBoyAC = new RuntimeAnimatorController { name = "Small" };
        cs.bigBoyAC = new RuntimeAnimatorController { name = "Big" };
        cs.effectSlice = Off(Obj("SlideDust", hero, 0, 0));
        cs.effectJump1 = Effect("Jump1Effect");
        cs.effectJump2 = Effect("Jump2Effect");
        cs.effectTransform = Effect("TransformEffect");
        cs.effectDuoiChoi = Off(Obj("BroomTail", hero, -1, 1));
        cs.dataSetSmallChar = small;
        cs.dataSetBigChar = new SkeletonDataAsset { name = "BigCharacter" };
        cs.dataSetFly = new SkeletonDataAsset { name = "FlyingCharacter" };
        // This mask is 512, which selects layer 9 only, the ground strips and the platform.
        cs.groundLayer = 1 << GroundLayer;
        // The coin collector starts inactive, 3 units above the hero's feet.
        var collectorObject = Off(Obj("CoinCollector", hero, 0, 3));
        var collector = collectorObject.AddComponent<CoinCollector>();
        // The value must be a float literal. Reflection would reject a double such as 2.5 for a
        // float field.
        Set(collector, "durationTime", 2.5f);
        collector.speed = 2;
        ci.coinCollector = collectorObject.transform;
        ci.effectDie = Effect("DieEffect");
        // The die effect alone is activated before being made a prefab. The other effects stay
        // inactive from Effect.
        ci.effectDie.SetActive(true);
        Engine.MakePrefab(ci.effectDie);
        ci.vibrateCam = vibrateCam;

        var hud = UI("HUD", null);
        gc.totalCoinText = Label(hud, "TotalCoin", "");
        cs.imageHeadPos = Picture(hud, "Head");
        var uiPumpkin = hud.AddComponent<UIPumpkin>();
        uiPumpkin.pumpkinSprite = Spr("Pumpkin");
        uiPumpkin.image = Enumerable.Range(1, 3).Select(i => Picture(hud, "HudPumpkin" + i, "NoPumpkin")).ToArray();
        var progress = UI("Progress", hud).AddComponent<ProgressMove>();
        progress.imagePosition = (RectTransform)UI("ProgressHead", progress.gameObject, typeof(RectTransform)).transform;
        progress.playerPos = hero.transform;
        // Shows "Level 1" or "Level 2" from the index computed above.
        var levelText = Label(hud, "LevelText", "Level " + level).gameObject;
        levelText.AddComponent<Animator>().enabled = false;
        levelText.AddComponent<ActiveTextLevel>();
        Btn(hud, "Pause", cc, cc.PauseGame);
        // A hold button: "down Jump" calls PoiterJumpDown and "up Jump" calls PointerJumpUp. Slide
        // works the same way.
        Btn(hud, "Jump", cs, cs.PoiterJumpDown, null, cs.PointerJumpUp);
        Btn(hud, "Slide", cs, cs.PointerSliceDown, null, cs.PointerSliceUp);

        var pause = cc.canvasPause = Off(UI("PauseCanvas", null));
        Btn(pause, "Resume", cc, cc.ResumeGame);
        Btn(pause, "Replay", cc, cc.RePlay);
        Btn(pause, "Home", cc, cc.Home);
        Btn(pause, "SelectLevel", cc, cc.SelectLevel);
        Btn(pause, "SelectSkin", cc, cc.SelectSkin);
        Btn(pause, "Next", cc, cc.NextLevel);
        var lose = cc.canvasLose = Off(UI("LoseCanvas", null));
        cc.textCoinGO = Label(lose, "CoinEarned", "0");
        Btn(lose, "Replay", cc, cc.RePlay);
        Btn(lose, "Home", cc, cc.Home);
        Btn(lose, "SelectLevel", cc, cc.SelectLevel);
        var win = gc.canvasWin = Off(UI("WinCanvas", null));
        // The win canvas's clip runs 4 s, with the VibrateOnFinish event.
        win.AddComponent<Animator>().Clip("", "VibrateOnFinish", 4f);
        var result = win.AddComponent<PumpkinResult>();
        result.imgPumpkin = Enumerable.Range(1, 3).Select(i => Off(UI("WinPumpkin" + i, win))).ToArray();
        result.gcScript = gc;
        result.vibrateCam = vibrateCam;
        result.coinEarnedText = Label(win, "WinCoinEarned", "0");
        Btn(win, "Replay", cc, cc.RePlay);
        Btn(win, "Home", cc, cc.Home);
        Btn(win, "Next", cc, cc.NextLevel);
        cc.canvasSelectSkin = SkinPopup("SkinCanvas", true);
        cc.loadingCanvas = Off(UI("Loading", null));
        cc.progressBar = Picture(cc.loadingCanvas, "LoadingBar");
        cc.progressBar.fillAmount = 0;

        // Ground1 spans x -30 to 90, centred at 30 with width 120. Ground2 spans 93 to 260,
        // centred at 176.5 with width 167. This leaves a gap from 90 to 93 where the water sits.
        foreach (var (name, from, to) in new[] { ("Ground1", -30f, 90f), ("Ground2", 93f, 260f) })
        {
            var ground = Obj(name, null, (from + to) / 2, 0);
            ground.layer = GroundLayer;
            Box(ground, to - from, 2, false, -1);
        }
        // The start line is a 0.2-wide trigger at x -4.5, just ahead of the hero at -6.
        Box(Obj("StartLine", null, -4.5f, 0, typeof(global::Start)), 0.2f, 5, true, 2.5f);

        // Gives the sprite the object's own name, so Show prints it in brackets.
        GameObject Thing(string name, float x, float y, string tag = "Untagged")
        {
            var o = Obj(name, null, x, y, typeof(SpriteRenderer));
            o.GetComponent<SpriteRenderer>().sprite = Spr(name);
            o.tag = tag;
            return o;
        }
        // Every pickup is a 1 × 1 trigger carrying EffectOnTaken with its Item kind. Its animator
        // and FlyIdle start disabled.
        GameObject Pickup(string name, float x, float y, Item kind)
        {
            var o = Thing(name, x, y);
            Box(o, 1, 1, true);
            var e = o.AddComponent<EffectOnTaken>();
            e.gcScript = gc;
            e.whichItem = kind;
            e.cmScript = cs;
            e.ciScript = ci;
            o.AddComponent<Animator>().enabled = false;
            var idle = o.AddComponent<FlyIdle>();
            idle.speed = 1;
            idle.offsetY = 0.3f;
            idle.enabled = false;
            return o;
        }
        // A coin gets an attraction check within 8 units of the collector and a mover toward the
        // collector. Both start disabled.
        void Coin(float x, float y)
        {
            var coin = Pickup("Coin", x, y, Item.COIN);
            var check = coin.AddComponent<CheckForAttracted>();
            check.ccPos = collectorObject.transform;
            check.attractedDistance = 8;
            check.enabled = false;
            var move = coin.AddComponent<MoveToward>();
            move.destPos = collectorObject.transform;
            move.speed = 1;
            move.coinCollector = collector;
            move.effectOnTaken = coin.GetComponent<EffectOnTaken>();
            move.flyIdle = coin.GetComponent<FlyIdle>();
            move.enabled = false;
        }

        // Three coins sit at x 4, 5 and 6, at height 1.
        for (int x = 4; x <= 6; x++)
            Coin(x, 1);
        var pumpkin = Pickup("Pumpkin", 10, 1, Item.PUMPKIN).AddComponent<PumpkinMoveTo>();
        pumpkin.moveToPosition = slot.transform;
        pumpkin.speed = 10;
        pumpkin.uiPumpkin = uiPumpkin;
        pumpkin.gcScript = gc;
        pumpkin.enabled = false;
        var frog = Thing("Frog", 16, 0);
        Box(frog, 1, 1, true, 0.5f);
        frog.AddComponent<Animator>().enabled = false;
        frog.AddComponent<Frog>().cmScript = cs;
        // Passing "Untagged" here is the same as the default.
        var bat = Thing("Bat", 20, 6, "Untagged");
        bat.AddComponent<Animator>().enabled = false;
        bat.AddComponent<EnableAnimatorOnVisible>();

        // The platform spans x 24 to 30. Its 0.5-high box with offset -0.25 covers y 1.0 to 1.5,
        // so its top is at 1.5. Being on layer 9 makes it count as ground.
        var platform = Obj("Platform", null, 27, 1.5f);
        platform.layer = GroundLayer;
        Box(platform, 6, 0.5f, false, -0.25f);
        var oneWay = platform.AddComponent<CheckForEnableCollider>();
        oneWay.playerTrans = hero.transform;
        oneWay.cameraTrans = cam.transform;
        Obj("PlatformSprite", platform, 0, 0, typeof(SpriteRenderer));

        var falling = Thing("FallingTrap", 38, 9);
        // Kinematic, so the trap hangs at y 9 until TrapDe is given its body.
        falling.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(falling, 1, 1, false, 0.5f);
        falling.AddComponent<VibrateOnDeCollision>().surface = Off(Obj("FallenSurface", falling, 0, 0));
        var zone = Obj("FallZone", null, 38, 0);
        // The zone's box, 6 high with offset 3, covers y 0 to 6 around x 38, so the running hero
        // passes through it.
        Box(zone, 2, 6, true, 3);
        zone.AddComponent<TrapDe>().rigidDe = falling.GetComponent<Rigidbody2D>();

        Pickup("Star", 46, 1, Item.STAR).AddComponent<Rotate>();
        Pickup("Magnet", 66, 1, Item.CC).AddComponent<ItemCC>();
        // Eight coins, at x 72, 74, and so on up to 86, sit at height 3 after the magnet at 66.
        for (int x = 72; x <= 86; x += 2)
            Coin(x, 3);

        // The water's box, 3 wide, spans x 90 to 93, which is the gap between the ground strips.
        var water = Obj("Water", null, 91.5f, -1);
        Box(water, 3, 1, true);
        water.AddComponent<PlayerKiller>().effectBanNuoc = Effect("Splash").transform;

        Pickup("Lak", 100, 6.5f, Item.LAK);
        var box = Thing("GhostBox", 108, 0.5f);
        Box(box, 1, 1, true);
        var itemBox = box.AddComponent<ItemBox>();
        itemBox.gcScript = gc;
        itemBox.ghost = new GameObject[3];
        // Three ghosts start hidden in the box. Each has a rise to local (0, 1.5) and a rightward
        // mover at speed 20 that starts disabled.
        for (int i = 0; i < 3; i++)
        {
            var ghost = itemBox.ghost[i] = Off(Obj("Ghost" + (i + 1), box, 0, 0, typeof(SpriteRenderer)));
            ghost.tag = "Ghost";
            Box(ghost, 1, 1, true);
            var rise = ghost.AddComponent<GhostMovement>();
            rise.destTop = new Vector3(0, 1.5f, 0);
            rise.speed = 3;
            var fly = ghost.AddComponent<MoveDirection>();
            fly.direction = Direction.RIGHT;
            fly.speed = 20;
            fly.enabled = false;
            ghost.AddComponent<GhostClearTrap>().gcScript = gc;
        }

        var stake = Thing("Stake", 114, 0, "Trap");
        // Layer 13 sets the stake apart from the ground's layer 9.
        stake.layer = 13;
        Box(stake, 1, 2, true, 1);
        var chong = stake.AddComponent<TrapChong>();
        chong.spriteDestroyed = Spr("StakeBroken");
        chong.effectDestroyed = Effect("StakeEffect");
        chong.csScript = cs;
        var clap = Thing("Clap", 118, 0, "Trap");
        Box(clap, 1, 1.5f, true, 0.75f);
        clap.AddComponent<Animator>().enabled = false;
        var trapClap = clap.AddComponent<TrapClap>();
        trapClap.csScript = cs;
        trapClap.effectDestroyed = Effect("ClapEffect", clap);
        var hanging = Thing("HangingTrap", 122, 4);
        // The blade's 1 × 1 box at y 4 covers 3.5 to 4.5, inside the standing hero's 0 to 5. That
        // is why the course description says to slide under it.
        var blade = Obj("HangingBlade", hanging, 0, 0);
        blade.tag = "Trap";
        Box(blade, 1.5f, 1, true);
        var treo = blade.AddComponent<TrapTreoEffect>();
        treo.effectDestroyed = Effect("HangingEffect");
        treo.csScript = cs;
        treo.root = hanging;

        var rock = Thing("Rock", 130, 0);
        var rockBody = rock.AddComponent<Rigidbody2D>();
        rockBody.isKinematic = true;
        // The rock's body is kinematic with a leftward velocity of 2, and DaLan starts disabled.
        rockBody.velocity = new Vector2(-2, 0);
        Box(rock, 2, 2, false, 1);
        var daLan = rock.AddComponent<DaLan>();
        daLan.enabled = false;
        // The rock's box spans x 129 to 131. The 1-wide death trigger at 128.6 spans 128.1 to
        // 129.1, so it overlaps the rock's left face.
        var death = Obj("RockDeath", null, 128.6f, 0);
        death.tag = "Trap";
        Box(death, 1, 2, true, 1);
        var deathRock = death.AddComponent<DeathRock>();
        deathRock.effectDestroyed = Effect("RockEffect");
        deathRock.scScript = cs;
        deathRock.rock = rock;
        daLan.deathTrans = death.transform;
        // RockTop at y 2 marks the rock box's top edge, since the box has height 2 and offset 1.
        daLan.standableTrans = Obj("RockTop", null, 130, 2).transform;

        var arrow = Thing("Arrow", 148, 3.5f, "Trap");
        Box(arrow, 1, 0.3f, true);
        var arrowMove = arrow.AddComponent<MoveDirection>();
        arrowMove.direction = Direction.LEFT;
        arrowMove.speed = 4;
        arrowMove.disableOnInvisible = true;
        // The arrow flies left at speed 4 once its mover is enabled, and it starts disabled.
        arrowMove.enabled = false;
        arrow.AddComponent<TrapArrowMove>().csScript = cs;
        arrow.AddComponent<Animator>().enabled = false;
        warning.listArrow.Add(arrow.transform);

        var fire = Thing("Fire", 138, 0, "Trap");
        Box(fire, 1, 2, true, 1);
        fire.AddComponent<Rigidbody2D>().isKinematic = true;
        var trapFire = fire.AddComponent<TrapFire>();
        trapFire.flame = Obj("Flame", fire, 0, 1);
        trapFire.smoke = Off(Obj("Smoke", fire, 0, 1));
        trapFire.csScript = cs;
        // In level 2 the hunter stands before the ghost box, so that a small hero can be caught.
        var hunter = Thing("Hunter", level == 2 ? 104 : 142, 0, "Hunter");
        // The hunter's box, 3 high with offset 1.5, covers y 0 to 3.
        Box(hunter, 1.5f, 3, true, 1.5f);
        hunter.AddComponent<Rigidbody2D>().isKinematic = true;
        hunter.AddComponent<Animator>().Clip("Catch", "Catched", 0.3f);
        var trapHunter = hunter.AddComponent<TrapHunter>();
        trapHunter.effectFight = Effect("FightEffect", hunter);
        trapHunter.effectKick = Effect("KickEffect", hunter);
        trapHunter.csScript = cs;
        trapHunter.child = Obj("HunterBody", hunter, 0, 0);

        // The finish is a 10-high trigger at x 150, covering y 0 to 10. ProgressMove uses its
        // transform as the far end.
        var finish = Obj("Finish", null, 150, 0);
        Box(finish, 0.2f, 10, true, 5);
        var end = finish.AddComponent<Finish>();
        end.gcScript = gc;
        end.ciScript = ci;
        progress.dichPos = finish.transform;
    }
}

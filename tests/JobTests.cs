/*
 * Drives the game through the Play helpers, and each test begins with Start, or with Fresh and
 * Boot in J01. These take a script of host commands and return the printed log: "tap" a button,
 * "wait" seconds of game time, "key" and "keyup", "down" and "up" of an input, "answer" to a
 * dialog, and "pause". Run carries on in the same session with more commands. Assertions read
 * saved values through Int and Bool, which see what ObscuredPrefs.SetInt writes. Scene objects are
 * read through Active, Obj and Get, and log lines through Contains and Count. Level1, Big and
 * OverWater are ready-made command arrays, so waits appended to them count from where they end.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test a job of shared/JOBS.md, through the host from Home.</summary>
public class JobTests
{
    [Fact]
    public void J01_FirstStartWritesPrefsStartsServicesAndKeepsOneSoundManager()
    {
        // The COIN_PACK2 payment is recorded before Boot, so the first launch both writes the
        // default prefs checked below and consumes that pack while billing starts.
        Fresh();
        AndroidInAppPurchaseManager.paid.Add(InAppPurcharse.COIN_PACK2);
        var log = Boot("tap Play", "tap Home", "wait 0.1");
        Assert.True(Bool("UnlockedSkin1") && Bool("SoundOn") && Bool("MusicOn") && Bool("VibrateOn"));
        Assert.Equal(1, Int("SelectedSkin"));
        Assert.Equal(3, Int("Pumpkin0"));
        // GameRated must exist and still be false, so the first launch has to write the key itself
        // and not just leave it missing.
        Assert.True(ObscuredPrefs.HasKey("GameRated") && !Bool("GameRated"));
        Assert.Contains("analytics: tracking started", log);
        Assert.Contains("analytics: view Home Screen", log);
        Assert.Contains("billing: products retrieved", log);
        Assert.Contains("billing: consumed " + InAppPurcharse.COIN_PACK2, log);
        // Home is shown at boot and again after Play then Home, yet just one SoundManager clone
        // may exist.
        Assert.Single(Engine.objects, o => o.name == "SoundManager(Clone)");
        Assert.True(Active("MenuMusic"));
    }

    [Fact]
    public void J02_PlayLoadsSelectLevelWithTheWaitingMusic()
    {
        Start("tap Play");
        Assert.Equal("SelectLevel", Scene);
        Assert.True(Active("WaitingMusic"));
        Assert.False(Active("MenuMusic"));
    }

    [Fact]
    public void J03_SettingsSwitchesSaveAndTakeEffect()
    {
        var log = Start("tap Setting", "tap Music", "tap Sound", "tap Vibrate");
        Assert.False(Bool("MusicOn") || Bool("SoundOn") || Bool("VibrateOn"));
        // The count of two leaves no click for Vibrate, which is tapped once Sound is already off.
        Assert.Equal(2, Count(log, "sound: click"));
        Assert.False(Active("MenuMusic"));
        Assert.Equal("Off", Get<Image>("MusicKnob").sprite.name);
        // -40 is the knob's x on the off side.
        Assert.Equal(-40, Get<SettingButtons>("MusicSwitch").nut.anchoredPosition3D.x);
        // OK starts a close that takes between 0.3 s and 0.6 s: Settings is still active after the
        // first 0.3 s wait and gone after the second.
        Assert.Contains("Settings: Close", Run("tap OK", "wait 0.3"));
        Assert.True(Active("Settings"));
        Run("wait 0.3");
        Assert.False(Active("Settings"));
        // The falling trap lands at about 8.5 s: no sound and no vibration any more.
        log = Run(Level1.Concat(new[] { "wait 9" }).ToArray());
        Assert.True(Active("FallenSurface"));
        Assert.DoesNotContain("sound:", log);
        Assert.DoesNotContain("vibrate", log);
    }

    [Fact]
    public void J04_InfoShowsCreditsThatScrollAndStartAgain()
    {
        Start("tap Info", "wait 1");
        var credits = (RectTransform)Obj("Credits").transform;
        float first = credits.anchoredPosition3D.y;
        // After 1 s the credits sit between 150 and 250, and 4 s later they must have moved down
        // toward 0 without passing it.
        Assert.InRange(first, 150, 250);
        Run("wait 4");
        Assert.InRange(credits.anchoredPosition3D.y, 0, first);
        // A second tap on Info closes the panel.
        Run("tap Info");
        Assert.False(Active("Info"));
    }

    [Fact]
    public void J05_RateOpensTheStorePage()
    {
        Assert.Contains("store page: market://details?id=", Start("tap Rate"));
    }

    [Fact]
    public void J06_SkinPopupShowsPricesBuysAndUses()
    {
        Start();
        // 6000 coins cover skin 2's price of 5000 shown below, leaving 1000 after Buy.
        ObscuredPrefs.SetInt("TotalCoin", 6000);
        Assert.Contains("SkinPreview: skin 1 of SmallCharacter", Run("tap Skins"));
        Assert.True(Active("Available"));
        // Use on a locked skin only previews it: SelectedSkin stays 1 and Available stays hidden.
        Assert.Contains("SkinPreview: skin 2 of SmallCharacter", Run("tap Skin 2", "tap Use"));
        Assert.Equal("5000", Get<Text>("PriceText").text);
        Assert.False(Active("Available"));
        Assert.Equal(1, Int("SelectedSkin"));
        Run("tap Buy", "tap Use");
        Assert.Equal(1000, Int("TotalCoin"));
        Assert.True(Bool("UnlockedSkin2") && Active("Available") && !Active("Price"));
        Assert.Equal(2, Int("SelectedSkin"));
        Run("tap CoinShop");
        Assert.Equal("CashShop", Scene);
        // From a level's pause menu, YES to "Not enough money" leaves with time running again.
        Run("tap Back", "tap Level 1", "wait 1", "tap Pause", "tap SelectSkin", "tap Skin 5", "tap Buy", "answer YES");
        Assert.Equal("CashShop", Scene);
        // Time must be running again after the shop: in 2.2 s the same three coins as in J21 are
        // collected.
        Run("tap Back", "tap Level 1", "wait 2.2");
        Assert.Equal(3, (int)Get<GameController>("GameController").CoinEarned);
    }

    [Fact]
    public void J07_BackKeyQuitsGoesBackOrPauses()
    {
        // Escape backs out one screen at a time, first from CashShop to SelectLevel and then from
        // SelectLevel to Home.
        Start("tap Play", "tap Skins", "tap CoinShop", "key Escape");
        Assert.Equal("SelectLevel", Scene);
        Run("key Escape");
        Assert.Equal("Home", Scene);
        Run(Level1.Concat(new[] { "wait 1", "key Escape" }).ToArray());
        Assert.True(Active("PauseCanvas"));
        // Pausing with Escape freezes time at timeScale 0.
        Assert.Equal(0, Time.timeScale);
        // Resumed, the hero dies within 18 s, and Escape on the lose screen must not bring back
        // the pause menu.
        Run("tap Resume", "wait 18", "key Escape");
        Assert.True(Active("LoseCanvas"));
        Assert.False(Active("PauseCanvas"));
        // From Home, Escape sets the engine's quit flag.
        Run("tap Home", "key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void J08_ReporterGuiDrawsEveryLineIntoTheWindow()
    {
        Start();
        // Lines takes the third space-separated word of the Reporter's window text as a count, so
        // that word must parse as an int.
        int Lines() => int.Parse(Get<Reporter>("Reporter").window.Split(' ')[2]);
        int before = Lines();
        var log = Run("tap Rate");
        // Each non-blank log line from tap Rate must add one to that count: 10 before and 2 new
        // lines give 12.
        Assert.Equal(before + log.Split('\n').Count(l => l.Trim() != ""), Lines());
    }

    [Fact]
    public void J09_MapPagesShowOneMap()
    {
        Start("tap Play");
        Assert.True(Active("Map1Page") && Active("Map1Led") && !Active("Map2Page"));
        Assert.Equal("Map1Name", Get<Image>("MapName").sprite.name);
        // Map 2 swaps page, indicator and name sprite together, so no Map1 part may stay visible.
        Run("tap Map 2");
        Assert.True(Active("Map2Page") && Active("Map2Led") && !Active("Map1Page") && !Active("Map1Led"));
        Assert.Equal("Map2Name", Get<Image>("MapName").sprite.name);
    }

    [Fact]
    public void J10_LevelsOpenWithAPumpkinBeforeAndShowTheirStars()
    {
        // Level 2 is locked at first, so its tap fails with an error line, and no star of level 1
        // shows.
        Assert.Contains("error: no button Level 2", Start("tap Play", "tap Level 2"));
        Assert.True(Active("Level2Lock") && !Active("Level1Lock") && !Active("Level1Star1"));
        // Pumpkin1 set to 2 opens level 2 and lights two of level 1's three stars; the menu is
        // reached again through Home so it reads the new value.
        ObscuredPrefs.SetInt("Pumpkin1", 2);
        Run("tap Home", "tap Play");
        Assert.False(Active("Level2Lock"));
        Assert.True(Active("Level1Star2") && !Active("Level1Star3"));
        Run("tap Level 2", "wait 0.2");
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void J11_StartingALevelShowsTheLoadingBar()
    {
        Start("tap Play", "tap Level 1", "wait 0.1");
        Assert.True(Active("Loading"));
        // At 0.1 s the bar is partly filled, strictly between 0.1 and 0.9, and by 0.2 s the scene
        // with build index 3 has loaded.
        Assert.InRange(Get<Image>("LoadingBar").fillAmount, 0.1f, 0.9f);
        Run("wait 0.1");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void J12_SkinPanelBuysSelectsClosesAndDErases()
    {
        // With no coins, Buy 2 opens the Notice and buys nothing, and skin 1 stays selected.
        Start("tap Play", "tap Skins", "tap Buy 2");
        Assert.True(Active("Selected1") && Active("Notice"));
        Run("tap No");
        Assert.False(Active("Notice"));
        // 5000 is exactly skin 2's price, so TotalCoin falls to 0.
        ObscuredPrefs.SetInt("TotalCoin", 5000);
        Run("tap Buy 2", "tap Select 2");
        Assert.Equal(0, Int("TotalCoin"));
        Assert.True(Bool("UnlockedSkin2") && !Active("Buy2Button"));
        Assert.Equal(2, Int("SelectedSkin"));
        Assert.True(Active("Selected2") && !Active("Selected1") && Active("Available1"));
        Assert.Equal("CoffinOpen", Get<Image>("Coffin2").sprite.name);
        Run("tap Close");
        Assert.False(Active("SkinPanel"));
        // Key D with the panel open deletes SelectedSkin from the prefs.
        Run("tap Skins", "key D");
        Assert.False(ObscuredPrefs.HasKey("SelectedSkin"));
        // Without coins, Yes on the notice for skin 3 leads to the CashShop.
        Run("tap Buy 3", "tap Yes");
        Assert.Equal("CashShop", Scene);
    }

    [Fact]
    public void J13_PageSwitcherSlidesAndWraps()
    {
        Start("tap Play");
        var bar = Get<Scrollbar>("Pages");
        // The first page may be any of the three scrollbar values 0, 0.5 and 1.
        float start = bar.value;
        Assert.Contains(start, new[] { 0f, 0.5f, 1f });
        Run("tap Next", "wait 0.1");
        // Next moves by 0.5 and wraps from the last page to the first: 0 goes to 0.5, 0.5 goes to
        // 1, and 1 goes to 0.
        float next = start == 1 ? 0 : start + 0.5f;
        // After 0.1 s the bar must still be moving, at least 0.01 away from both ends; with start
        // 1 and next 0 that means 0.01 to 0.99.
        Assert.InRange(bar.value, System.Math.Min(start, next) + 0.01f, System.Math.Max(start, next) - 0.01f);
        // 0.4 s in all lets the slide end exactly on the target, and Previous returns to the start
        // in the same time.
        Run("wait 0.3");
        Assert.Equal(next, bar.value);
        Run("tap Previous", "wait 0.4");
        Assert.Equal(start, bar.value);
        Run("tap SelectSkin");
        Assert.True(Active("SkinPanel"));
        Run("tap Back", "tap Play", "tap StartLevel 3");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void J14_HomeButtonGoesHome()
    {
        Start("tap Play", "tap Home");
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void J15_CoinPackIsUnpaidUnlessATestPays()
    {
        var log = Start("tap Play", "tap Skins", "tap CoinShop", "tap Buy 1");
        // Without an entry in paid the purchase fails and no coins are added.
        Assert.Contains("message: Product Purchase Failed: Payment not made", log);
        Assert.Equal(0, Int("TotalCoin"));
        // With COIN_PACK3 in paid the next purchase succeeds and adds 5000 coins.
        AndroidInAppPurchaseManager.paid.Add(InAppPurcharse.COIN_PACK3);
        log = Run("tap Buy 3", "wait 0.5");
        Assert.Contains("billing: consumed " + InAppPurcharse.COIN_PACK3, log);
        Assert.Contains("sound: buySuccess", log);
        Assert.Equal(5000, Int("TotalCoin"));
        // The saved prefs file in Folder must already hold the new total after 0.5 s.
        Assert.Contains("TotalCoin=5000", File.ReadAllText(Path.Combine(Folder, "ObscuredPrefs.txt")));
        // The label counts up: at 0.5 s it shows a number between 1000 and 4000, and 0.6 s later
        // the final 5000.
        Assert.InRange(int.Parse(Get<Text>("TotalCoin").text), 1000, 4000);
        Run("wait 0.6");
        Assert.Equal("5000", Get<Text>("TotalCoin").text);
    }

    [Fact]
    public void J16_RemovedAdsShowNoBannerOrInterstitial()
    {
        Start("tap Play", "tap Skins", "tap CoinShop");
        // REMOVE_ADS is paid before its button is tapped, so RemovedAds is saved at once.
        AndroidInAppPurchaseManager.paid.Add(InAppPurcharse.REMOVE_ADS);
        Run("tap RemoveAds");
        Assert.True(Bool("RemovedAds"));
        // The level is started and then replayed, giving PlayTime 2. The hero has lost 18.6 s
        // after the replay, and no ad line may appear on the way, not even at the lose screen that
        // shows a banner in J27.
        var log = Run("tap Back", "tap Level 1", "wait 1", "tap Pause", "tap Replay", "wait 18.6");
        Assert.Equal(2, Int("PlayTime"));
        Assert.True(Active("LoseCanvas"));
        Assert.DoesNotContain("ads:", log);
    }

    [Fact]
    public void J17_BackInTheShopGoesToSelectLevel()
    {
        Start("tap Play", "tap Skins", "tap CoinShop", "tap Back");
        Assert.Equal("SelectLevel", Scene);
    }

    [Fact]
    public void J18_LevelStartsWithViewMusicBannerSkinAndRun()
    {
        Start();
        // Skin 3 and 42 coins are saved before the level loads so that its start picks them up.
        ObscuredPrefs.SetInt("SelectedSkin", 3);
        ObscuredPrefs.SetInt("TotalCoin", 42);
        var log = Run(Level1.Concat(new[] { "wait 0.3" }).ToArray());
        // The level title animator starts disabled and must be on between 0.3 s and 0.4 s.
        Assert.False(Get<Animator>("LevelText").enabled);
        Assert.Contains("analytics: view Gameplay level 1", log);
        Assert.Contains("Hero: skin 3 of SmallCharacter", log);
        Assert.Contains("ads: banner hidden", log);
        Assert.DoesNotContain("interstitial", log);
        Assert.Equal(1, Int("PlayTime"));
        Assert.Equal("42", Get<Text>("TotalCoin").text);
        Assert.Equal("Head3", Get<Image>("Head").sprite.name);
        // Exactly one of the three gameplay music objects is active, whichever one is chosen.
        Assert.Single(Enumerable.Range(1, 3), i => Active("GameplayMusic" + i));
        Run("wait 0.1");
        Assert.True(Get<Animator>("LevelText").enabled);
        Assert.True(Get<CharacterMovement>("Main Camera").enabled && Get<MovingBackground>("Hills1").enabled);
        // The camera set off later, when the hero crossed the start line.
        Assert.InRange(Hero.transform.position.x + 6 - Obj("Main Camera").transform.position.x, 0.2f, 1);
        float x = Hero.transform.position.x, bar = ((RectTransform)Obj("ProgressHead").transform).anchoredPosition3D.x;
        Run("wait 1");
        // Past the start line the hero covers 5.5 to 6.5 units a second.
        Assert.InRange(Hero.transform.position.x - x, 5.5f, 6.5f);
        Assert.True(((RectTransform)Obj("ProgressHead").transform).anchoredPosition3D.x > bar);
    }

    [Fact]
    public void J19_JumpDoubleJumpLandAndFallOffAnEdge()
    {
        // Space jumps, and down Jump 0.2 s later in the air makes the second jump; the jump sound
        // plays once for each.
        var log = Start(Level1.Concat(new[] { "wait 1", "key Space", "wait 0.2", "down Jump" }).ToArray());
        Assert.Contains("Hero: Jump1", log);
        Assert.Contains("Hero: Jump2", log);
        Assert.Equal(2, Count(log, "sound: jump1"));
        Assert.True(Active("Jump2Effect"));
        Assert.Equal(PlayerState.JUMP2, State.state);
        Assert.Contains("Hero: Run", Run("wait 0.9"));
        Assert.True(Active("LandingSmoke"));
        // Up on the platform (x 24 to 30, top 1.5), then off its end.
        Run("wait 2.65", "down Jump", "wait 0.6");
        // 1.5 is the platform top, compared to three decimals.
        Assert.Equal(1.5f, Hero.transform.position.y, 3);
        log = Run("wait 1.2");
        Assert.Contains("Hero: Fall", log);
        // The last Hero line in the log must be Run, so the fall ended in a landing.
        Assert.EndsWith("Hero: Run", log.Split('\n').Last(l => l.StartsWith("Hero:")).TrimEnd());
        Assert.Equal(PlayerState.RUN, State.state);
    }

    [Fact]
    public void J20_SlideWhileHeldAndOnLanding()
    {
        // Sliding shrinks the hero's box from 5 to 3 units high, and letting go restores it.
        Start(Level1.Concat(new[] { "wait 1", "down Slide" }).ToArray());
        Assert.Equal(PlayerState.SLICE, State.state);
        Assert.Equal(3, Get<BoxCollider2D>("Hero").size.y);
        Assert.True(Active("SlideDust"));
        Run("up Slide");
        Assert.Equal(PlayerState.RUN, State.state);
        Assert.Equal(5, Get<BoxCollider2D>("Hero").size.y);
        // Slide pressed in mid-jump waits for the landing: the state stays JUMP1 and turns to
        // SLICE once he is down 0.6 s later.
        Run("down Jump", "wait 0.2", "down Slide");
        Assert.Equal(PlayerState.JUMP1, State.state);
        Run("wait 0.6");
        Assert.Equal(PlayerState.SLICE, State.state);
        // keyup S also ends a slide begun by the held button.
        Run("keyup S");
        Assert.Equal(PlayerState.RUN, State.state);
    }

    [Fact]
    public void J21_CoinsAreCountedShownAndHeard()
    {
        // In the first 2.2 s of level 1 the hero takes 3 coins, and each is counted, heard and
        // added to the HUD once.
        var log = Start(Level1.Concat(new[] { "wait 2.2" }).ToArray());
        Assert.Equal(3, Count(log, "sound: coinCollect"));
        Assert.Equal(3, (int)Get<GameController>("GameController").CoinEarned);
        Assert.Equal("3", Get<Text>("TotalCoin").text);
        Assert.Contains(Engine.objects, o => o.name == "CoinEffect(Clone)" && o.activeSelf);
    }

    [Fact]
    public void J22_MagnetPullsCoinsOnScreenUntilItEnds()
    {
        Start(Level1.Concat(new[] { "wait 1" }).ToArray());
        // A second magnet after the row: the first one is gone by then.
        Object.Instantiate(Obj("Magnet"), new Vector3(85, 1, 0), Quaternion.identity);
        Run("wait 10");
        // The row is every object named Coin beyond x 70, taken 10 s in.
        var row = Engine.objects.Where(o => o.name == "Coin" && o.transform.position.x > 70).ToList();
        // The collector's wander is random: held still, the last coins are still flying at its end.
        Get<CoinCollector>("CoinCollector").speed = 0;
        Assert.Contains("sound: magnet", Run("wait 1"));
        GameObject[] flying = { };
        // Polled every 0.02 s, one physics step; flying keeps the row coins still moving toward
        // the collector at the last poll before it turns off.
        while (Active("CoinCollector"))
        {
            // A destroyed coin tests false, so it drops out of flying.
            flying = row.Where(o => o && o.activeSelf && o.GetComponent<MoveToward>() is { enabled: true }).ToArray();
            Run("wait 0.02");
        }
        int earned = Get<GameController>("GameController").CoinEarned;
        // Earned coins are the 3 from the level's start plus each row coin that is destroyed or
        // inactive, so every taken coin counts exactly once.
        Assert.Equal(3 + row.Count(o => !o || !o.activeSelf), earned);
        Assert.True(earned > 3);
        // Coins that were in flight when the magnet ended and are still present must go back to
        // hovering: FlyIdle on and MoveToward off.
        var stopped = flying.Where(o => o.activeSelf).ToArray();
        Assert.NotEmpty(stopped);
        foreach (var coin in stopped)
        {
            Assert.True(coin.GetComponent<FlyIdle>().enabled);
            Assert.False(coin.GetComponent<MoveToward>().enabled);
        }
        Assert.False(Active("Magnet"));
        // The copy placed at x 85 gives a second magnet within 0.7 s.
        Assert.Contains("sound: magnet", Run("wait 0.7"));
        Assert.True(Active("CoinCollector"));
    }

    [Fact]
    public void J23_PumpkinFliesToItsSlotThenCounts()
    {
        // 3 s in, the hero takes the first pumpkin: the count is 1, the first HUD slot is filled,
        // the second is empty and the pickup is gone.
        var log = Start(Level1.Concat(new[] { "wait 3" }).ToArray());
        Assert.Contains("sound: powerUp", log);
        Assert.Equal(1, (int)Get<GameController>("GameController").Pumpkin);
        Assert.Equal("Pumpkin", Get<Image>("HudPumpkin1").sprite.name);
        Assert.Equal("NoPumpkin", Get<Image>("HudPumpkin2").sprite.name);
        Assert.False(Active("Pumpkin"));
    }

    [Fact]
    public void J24_BigHeroBreaksEveryTrapThenTurnsSmall()
    {
        var log = Start(Level1.Concat(new[] { "wait 1" }).ToArray());
        // A second LAK, met on the ground just after the first one.
        Object.Instantiate(Obj("Lak"), new Vector3(102, 1, 0), Quaternion.identity);
        // The new lines are added to the earlier log, so the counts below cover the whole run.
        log += Run("wait 15.05", "down Jump", "wait 1", "down Jump", "wait 0.8");
        Assert.Contains("Hero: skin 1 of BigCharacter", log);
        Assert.False(State.isSmall);
        Assert.Equal("8", Get<TextMesh>("TimeText").text);
        Assert.Contains("sound: powerUp", Run("wait 0.6"));
        Assert.False(State.isSmall);
        Assert.Equal("8", Get<TextMesh>("TimeText").text);
        // Over the ghost box, so that the hero meets the fire and the hunter himself.
        log = Run("down Jump", "wait 0.3", "down Jump", "wait 7");
        Assert.False(Active("Ghost1"));
        Assert.True(Active("Hero"));
        Assert.Equal("StakeBroken", Get<SpriteRenderer>("Stake").sprite.name);
        Assert.Contains("Clap: Destroyed", log);
        Assert.False(Active("HangingTrap") || Active("Rock"));
        // The three vibrations and three broken sounds match the traps broken in this run.
        Assert.Equal(3, Count(log, "vibrate"));
        Assert.Equal(3, Count(log, "sound: broken"));
        Assert.False(Get<MoveDirection>("Arrow").enabled);
        Assert.True(Active("Smoke") && !Active("Flame"));
        Assert.Contains("Hunter: Kick", log);
        // The big form ends 1.5 s later with the small skin back on.
        Assert.Contains("Hero: skin 1 of SmallCharacter", Run("wait 1.5"));
        Assert.True(State.isSmall);
    }

    [Fact]
    public void J25_StarFliesWithFlapsUnderTheCapThenLands()
    {
        // 8.75 s in, the hero has the star: he is flying with 3 s on the timer.
        var log = Start(Level1.Concat(new[] { "wait 8.75" }).ToArray());
        Assert.Contains("Hero: skin 1 of FlyingCharacter", log);
        Assert.Equal(PlayerState.FLY, State.state);
        Assert.Equal("3", Get<TextMesh>("TimeText").text);
        float top = 0;
        // Twenty flaps 0.05 s apart, one second in all, must carry the hero to a top between 3 and
        // 3.4.
        for (int i = 0; i < 20; i++)
        {
            Run("down Jump", "wait 0.05");
            top = System.Math.Max(top, Hero.transform.position.y);
        }
        Assert.InRange(top, 3f, 3.4f);
        Assert.Contains("Hero: skin 1 of SmallCharacter", Run("wait 2"));
        Assert.Contains(State.state, new[] { PlayerState.RUN, PlayerState.FALL });
        // After the flight the hero's body has gravityScale 4.
        Assert.Equal(4, Get<Rigidbody2D>("Hero").gravityScale);
    }

    [Fact]
    public void J26_FrogBouncesTheHeroIntoADoubleJump()
    {
        // Sliding into the frog at about 3 s bounces the hero straight into the second jump.
        var log = Start(Level1.Concat(new[] { "wait 3", "down Slide", "wait 0.8" }).ToArray());
        Assert.Contains("Frog: Jumped", log);
        Assert.Contains("Hero: Jump2", log);
        Assert.True(Hero.transform.position.y > 1);
        // Bounced out of a slide and let go in the air: he lands running at full height.
        Run("up Slide", "wait 1.5");
        Assert.Equal(PlayerState.RUN, State.state);
        Assert.Equal(5, Get<BoxCollider2D>("Hero").size.y);
    }

    [Fact]
    public void J27_DeathSavesCoinsThenShowsTheLoseCanvas()
    {
        // The death at 16.7 s saves the 11 coins taken so far before the lose canvas appears, up
        // to 3.6 s later.
        var log = Start(Level1.Concat(new[] { "wait 16.7" }).ToArray());
        Assert.False(Active("Hero"));
        Assert.Contains("sound: water", log);
        Assert.Contains("vibrate", log);
        Assert.Contains("sound: lose", log);
        Assert.True(Active("Splash") && Active("DieEffect(Clone)"));
        Assert.Equal(11, Int("TotalCoin"));
        Assert.False(Active("LoseCanvas"));
        log = Run("wait 3.6");
        Assert.True(Active("LoseCanvas"));
        Assert.Equal("11", Get<Text>("CoinEarned").text);
        Assert.Contains("ads: banner shown", log);
        // In level 2 the hunter catches the small hero who skips the LAK.
        ObscuredPrefs.SetInt("Pumpkin1", 1);
        // Pumpkin1 set to 1 unlocks level 2; a jump at 16.05 s carries the small hero over the
        // LAK.
        log = Run("tap SelectLevel", "tap Level 2", "wait 16.05", "down Jump", "wait 2.8");
        Assert.Contains("Hunter: Catch", log);
        Assert.True(Active("FightEffect") && !Active("HunterBody") && !Active("Hero"));
        // One lose sound per death, and this run's 11 coins are added to the 11 saved before,
        // giving 22.
        Assert.Equal(1, Count(log, "sound: lose"));
        Assert.Equal(22, Int("TotalCoin"));
        Run("wait 3.5");
        Assert.True(Active("LoseCanvas"));
    }

    [Fact]
    public void J28_FinishWinsShowsPumpkinsAndOpensTheNextLevel()
    {
        var log = Start(Big.Concat(new[] { "wait 9" }).ToArray());
        Assert.Contains("sound: win", log);
        float cam = Obj("Main Camera").transform.position.x, hero = Hero.transform.position.x;
        Run("wait 1");
        // At the finish the camera holds still while the hero runs on more than 5 units in 1 s.
        Assert.Equal(cam, Obj("Main Camera").transform.position.x);
        Assert.True(Hero.transform.position.x > hero + 5);
        Assert.True(Active("WinCanvas") && !Active("WinPumpkin1"));
        // Pumpkins appear one at a time: the first comes between 1 s and 2.5 s after the win with
        // its own sound, and the second has not come yet.
        Assert.Contains("sound: pumpkinWin1", Run("wait 1.5"));
        Assert.True(Active("WinPumpkin1") && !Active("WinPumpkin2"));
        Run("wait 1.2");
        Assert.Equal("11", Get<Text>("WinCoinEarned").text);
        Assert.True(Shake(1.5f, out _) > 0.1f);
        // Level 1 is saved with 1 pumpkin, which unlocks level 2, as in J10.
        Assert.Equal(1, Int("Pumpkin1"));
        Run("tap Home", "tap Play");
        Assert.False(Active("Level2Lock"));
    }

    [Fact]
    public void J29_PauseMenu()
    {
        Start(Level1.Concat(new[] { "wait 1", "tap Pause" }).ToArray());
        Assert.True(Active("PauseCanvas"));
        float x = Hero.transform.position.x;
        Run("wait 1");
        // While paused the hero's x stays the same for a whole second.
        Assert.Equal(x, Hero.transform.position.x);
        Run("tap Resume", "wait 0.5");
        Assert.True(Hero.transform.position.x > x && !Active("PauseCanvas"));
        // SelectSkin in the pause menu hides the banner and opens the skin canvas on top of the
        // pause canvas.
        Assert.Contains("ads: banner hidden", Run("pause", "tap SelectSkin"));
        Assert.True(Active("PauseCanvas") && Active("SkinCanvas"));
        Run("tap Close", "wait 0.6");
        Assert.False(Active("SkinCanvas"));
        // Next without a pumpkin saved for level 1 only shows Level Failed.
        Assert.Contains("message: Level Failed", Run("tap Next"));
        Run("tap Replay", "wait 0.2");
        // Replay counts as a second play and must leave time running at scale 1.
        Assert.Equal(2, Int("PlayTime"));
        Assert.Equal(1, Time.timeScale);
        Run("tap Pause", "tap SelectLevel");
        Assert.Equal("SelectLevel", Scene);
        Run("tap Level 1", "wait 0.2", "tap Pause", "tap Home");
        Assert.Equal("Home", Scene);
        // With pumpkins saved for levels 1 and 2, Next from the pause menu goes to Level2 with
        // time running, and from Level2 it returns Home.
        ObscuredPrefs.SetInt("Pumpkin1", 1);
        ObscuredPrefs.SetInt("Pumpkin2", 1);
        Run(Level1.Concat(new[] { "wait 0.2", "tap Pause", "tap Next", "wait 0.2" }).ToArray());
        Assert.Equal("Level2", Scene);
        Assert.Equal(1, Time.timeScale);
        Run("tap Pause", "tap Next", "wait 0.1");
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void J30_RatePopUpAsksUntilRatedOrDeclined()
    {
        Start();
        ObscuredPrefs.SetInt("Pumpkin1", 1);
        // Each start adds one to PlayTime, as J18 shows, so the prompt is expected as PlayTime
        // goes from 4 to 5 here and from 9 to 10 below.
        ObscuredPrefs.SetInt("PlayTime", 4);
        var log = Run("tap Play", "tap Level 2", "wait 16.6");
        Assert.Contains("dialog: Rate Us: ", log);
        // REMIND leaves GameRated false, so the prompt can come again.
        Run("answer REMIND");
        Assert.False(Bool("GameRated"));
        ObscuredPrefs.SetInt("PlayTime", 9);
        // Each round waits 3 s for the lose canvas, then replays and dies again at 16.6 s.
        Assert.Contains("dialog: Rate Us: ", Run("wait 3", "tap Replay", "wait 16.6"));
        Run("answer RATED");
        Assert.True(Bool("GameRated"));
        ObscuredPrefs.SetInt("PlayTime", 14);
        // Once RATED is saved, PlayTime 15 brings no dialog.
        Assert.DoesNotContain("dialog:", Run("wait 3", "tap Replay", "wait 16.6"));
    }

    [Fact]
    public void J31_GhostsRiseFlyRightAndClearHunterAndFire()
    {
        Start(OverWater.Concat(new[] { "wait 3.2" }).ToArray());
        var ghost = Obj("Ghost1").transform.position;
        // 3.2 s after OverWater the first ghost is at x 108 to one decimal and has risen above
        // 0.5.
        Assert.Equal(108, ghost.x, 1);
        Assert.True(ghost.y > 0.5f);
        Run("wait 0.8");
        // 0.8 s later it has flown right past x 115, and 1.5 s after that the hunter is gone and
        // the fire has turned to smoke.
        Assert.True(Obj("Ghost1").transform.position.x > 115);
        Run("wait 1.5");
        Assert.False(Active("Hunter"));
        Assert.True(Active("Smoke") && !Active("Flame"));
    }

    [Fact]
    public void J32_ArrowWarningShowsForTwoSeconds()
    {
        Start(Big.Concat(new[] { "wait 5.5" }).ToArray());
        Assert.True(Active("WarningSign") && Active("WarningSound"));
        // The sign hangs at y 3.5 and stays for 2 s with its sound; by then the arrow has flown
        // left of x 147.
        Assert.Equal(3.5f, Obj("Warning").transform.position.y, 3);
        Run("wait 2");
        Assert.False(Active("WarningSign") || Active("WarningSound"));
        Assert.True(Obj("Arrow").transform.position.x < 147);
    }

    [Fact]
    public void J33_FallingTrapAndRollingRock()
    {
        Start(Level1.Concat(new[] { "wait 7.5" }).ToArray());
        Assert.True(Obj("FallingTrap").transform.position.y < 9);
        // Shake over 1.5 s and its log show that the trap's landing shakes the view and vibrates.
        Assert.True(Shake(1.5f, out var log) > 0.1f);
        Assert.Contains("vibrate", log);
        // Once down, the trap's body is kinematic and it rests at y 0 to three decimals.
        Assert.True(Get<Rigidbody2D>("FallingTrap").isKinematic);
        Assert.True(Active("FallenSurface"));
        Assert.Equal(0, Obj("FallingTrap").transform.position.y, 3);
        Run("tap Pause", "tap Replay");
        Run(Big.Skip(2).Concat(new[] { "wait 3.3" }).ToArray());
        Assert.True(Active("RockSound"));
        float rock = Obj("Rock").transform.position.x;
        Assert.True(rock < 130);
        // RockDeath stays 1.4 units behind the rock, to one decimal.
        Assert.Equal(rock - 1.4f, Obj("RockDeath").transform.position.x, 1);
        Run("wait 1.5");
        Assert.False(Active("Rock") || Active("RockSound"));
    }

    [Fact]
    public void J34_OneWayPlatformHoldsFromAboveAndIsPutAway()
    {
        Start(Level1.Concat(new[] { "wait 4.8", "down Jump", "wait 0.25" }).ToArray());
        // A jump at 4.8 s puts the hero above the platform top of 1.5 while its collider is on.
        Assert.True(Hero.transform.position.y > 1.5f);
        Assert.True(Get<BoxCollider2D>("Platform").enabled);
        Run("wait 0.5");
        // He then lands on it at exactly 1.5.
        Assert.Equal(1.5f, Hero.transform.position.y, 3);
        // The platform stays for 2 s more and is removed within the following second.
        Run("wait 2");
        Assert.True(Active("Platform"));
        Run("wait 1");
        Assert.False(Active("Platform"));
    }

    [Fact]
    public void J35_SceneryScrollsBobsSpinsAnimatesAndSteps()
    {
        var log = Start(Level1.Concat(new[] { "wait 1" }).ToArray());
        // Running makes step sounds within 1 s.
        Assert.Contains("sound: step", log);
        var coin = Obj("Coin");
        Assert.True(coin.GetComponent<FlyIdle>().enabled && coin.GetComponent<Animator>().enabled);
        float y = coin.transform.position.y;
        Run("wait 0.2");
        // A coin bobs, so its y changes within 0.2 s.
        Assert.NotEqual(y, coin.transform.position.y);
        Assert.True(Get<MeshRenderer>("Background").material.mainTextureOffset.x > 0);
        Assert.True(Obj("Star").transform.eulerAngles.y > 100);
        // The bat animator starts off and is on by 5.3 s into the level.
        Assert.False(Get<Animator>("Bat").enabled);
        Run("down Jump", "wait 0.4");
        // The jump effect shows 0.4 s after the jump and is gone 0.2 s later.
        Assert.True(Active("Jump1Effect"));
        Run("wait 0.2");
        Assert.False(Active("Jump1Effect"));
        Run("wait 3.5");
        Assert.True(Get<Animator>("Bat").enabled);
        // The two hill layers have moved apart by the end of the run.
        Assert.True(Obj("Hills1").transform.localPosition.x > Obj("Hills2").transform.localPosition.x);
    }
}

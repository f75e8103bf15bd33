/*
 * Tests play the game through the host's text commands and then check the scene, the active
 * objects, their components and the values saved in ObscuredPrefs. Each test opens with Start,
 * which erases prefs and resets billing before booting the host. Later Run calls continue the same
 * session, while Boot restarts the host on the prefs already saved. The last test instead launches
 * the assembly as a separate dotnet process and feeds it commands on standard input.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on, and the program's own start.</summary>
public class RuleTests
{
    [Fact]
    public void SkinsCostTheirFullPriceOnBothScreens()
    {
        Start();
        // 6999 is one coin below the 7000 that PriceText shows, so Buy must open the
        // not-enough-money dialog, and answering NO leaves coins and scene unchanged.
        ObscuredPrefs.SetInt("TotalCoin", 6999);
        var log = Run("tap Skins", "tap Skin 3", "tap Buy", "answer NO");
        Assert.Equal("7000", Get<Text>("PriceText").text);
        Assert.Contains("dialog: Not enough money: ", log);
        Assert.Equal("Home", Scene);
        Assert.Equal(6999, Int("TotalCoin"));
        Assert.False(Bool("UnlockedSkin3"));
        // Exactly the price is enough, and the purchase takes the balance to 0.
        ObscuredPrefs.SetInt("TotalCoin", 7000);
        Run("tap Buy");
        Assert.Equal(0, Int("TotalCoin"));
        Assert.True(Bool("UnlockedSkin3"));
        // Buying an already unlocked skin opens no dialog.
        Assert.DoesNotContain("dialog:", Run("tap Buy"));
        // With 0 coins, answering YES to the not-enough-money dialog leads to the CashShop scene.
        Run("tap Skin 5", "tap Buy", "answer YES");
        Assert.Equal("CashShop", Scene);
        ObscuredPrefs.SetInt("TotalCoin", 9999);
        // The Buy 4 button on the skins screen is checked separately: 9999 only shows Notice,
        // while 10000 buys skin 4 and spends all of it.
        Run("tap Back", "tap Skins", "tap Buy 4");
        Assert.True(Active("Notice"));
        Assert.Equal(9999, Int("TotalCoin"));
        ObscuredPrefs.SetInt("TotalCoin", 10000);
        Run("tap No", "tap Buy 4");
        Assert.Equal(0, Int("TotalCoin"));
        Assert.True(Bool("UnlockedSkin4") && Active("Available4"));
    }

    [Fact]
    public void PumpkinsAreSavedOnlyOnAWinWhileCoinsAlwaysAre()
    {
        // At 16.7 s the hero has taken one pumpkin and then died in the water, so the pumpkin is
        // counted in GameController but not saved, while the 11 coins are.
        Start(Level1.Concat(new[] { "wait 16.7" }).ToArray());
        Assert.Equal(1, (int)Get<GameController>("GameController").Pumpkin);
        Assert.Equal(0, Int("Pumpkin1"));
        Assert.Equal(11, Int("TotalCoin"));
        // Replay restarts level 1 itself, so the first two commands of Big are skipped. The coins
        // of both runs add up to 22.
        Run(new[] { "wait 3", "tap Replay" }.Concat(Big.Skip(2)).Concat(new[] { "wait 9" }).ToArray());
        Assert.Equal(1, Int("Pumpkin1"));
        Assert.Equal(22, Int("TotalCoin"));
    }

    [Fact]
    public void InterstitialOnEverySecondPlayAndRatePopUpNotBeforeScene4()
    {
        var log = Start(Level1.Concat(new[] { "wait 19" }).ToArray());
        Assert.True(Active("LoseCanvas"));
        Assert.DoesNotContain("interstitial", log);
        // The second play loads and shows an interstitial, and the first did not.
        log = Run("tap Replay", "wait 19");
        Assert.Contains("ads: interstitial loaded", log);
        Assert.Contains("ads: interstitial shown", log);
        // PlayTime goes from 4 to 5 on this play, and at that count neither a dialog nor an
        // interstitial appears.
        ObscuredPrefs.SetInt("PlayTime", 4);
        log = Run("tap Replay", "wait 19");
        Assert.Equal(5, Int("PlayTime"));
        Assert.DoesNotContain("dialog:", log);
        Assert.DoesNotContain("interstitial shown", log);
    }

    [Fact]
    public void HeroStates()
    {
        // Three presses give only two Jump log lines, since the press made in JUMP2 changes
        // nothing.
        var log = Start(Level1.Concat(new[] { "wait 1", "down Jump", "wait 0.2", "down Jump", "wait 0.1", "down Jump" }).ToArray());
        Assert.Equal(PlayerState.JUMP2, State.state);
        Assert.Equal(2, log.Split('\n').Count(l => l.StartsWith("Hero: Jump")));
        Assert.Contains("Hero: Slice", Run("wait 1", "down Slide", "up Slide"));
        // Off the platform's end: the pointer does nothing in a fall, Space still double-jumps.
        Run("wait 2.6", "down Jump", "wait 1");
        // Polls in 0.02 s steps, for at most 1.2 s, until the hero is falling.
        for (int i = 0; i < 60 && State.state != PlayerState.FALL; i++)
            Run("wait 0.02");
        Run("down Jump");
        Assert.Equal(PlayerState.FALL, State.state);
        Run("key Space");
        Assert.Equal(PlayerState.JUMP2, State.state);
        // The big hero doesn't slide.
        Start(Big.Concat(new[] { "wait 0.8", "down Slide" }).ToArray());
        Assert.False(State.isSmall);
        Assert.Equal(PlayerState.RUN, State.state);
        Assert.Equal(7.2f, Get<BoxCollider2D>("Hero").size.y);
    }

    [Fact]
    public void ALayer13TrapKillsTheHeroInPlaceAndAnyTrapEndsTheGameOnce()
    {
        // The trap reached 4.1 s after crossing the water kills the hero in place. The Hero object
        // stays active without its CharacterState, and its collider shrinks from 5 to 3.17 a
        // second later.
        var log = Start(OverWater.Concat(new[] { "wait 4.1" }).ToArray());
        Assert.Contains("Hero: Die", log);
        Assert.Contains("sound: dieOfHit", log);
        Assert.True(Active("Hero") && Active("DieEffect(Clone)"));
        Assert.Null(Get<CharacterState>("Hero"));
        Assert.Equal(5, Get<BoxCollider2D>("Hero").size.y);
        Run("wait 1");
        Assert.Equal(3.17f, Get<BoxCollider2D>("Hero").size.y);
        Assert.Equal(1, Count(log + Run("wait 3"), "sound: lose"));
        Assert.Equal(11, Int("TotalCoin"));
        // Over the stake, onto the clap, a trap on another layer.
        log = Run(new[] { "tap Home" }.Concat(OverWater).Concat(new[] { "wait 3.4", "down Jump", "wait 0.3", "down Jump", "wait 4" }).ToArray());
        Assert.Equal(1, Count(log, "sound: lose"));
        Assert.Equal(22, Int("TotalCoin"));
        Assert.False(Active("Hero"));
        Assert.Single(Engine.objects, o => o.name == "DieEffect(Clone)");
    }

    [Fact]
    public void SettingKnobsStartOnTheSavedSide()
    {
        // Turns Music and Vibrate off, then reboots on those prefs. The knobs must read x = -40
        // for off and 40 for on.
        Start("tap Setting", "tap Music", "tap Vibrate");
        Boot("tap Setting");
        float Side(string name) => Get<SettingButtons>(name + "Switch").nut.anchoredPosition3D.x;
        Assert.Equal(-40, Side("Music"));
        Assert.Equal(40, Side("Sound"));
        Assert.Equal(-40, Side("Vibrate"));
        Assert.Equal("Off", Get<Image>("MusicKnob").sprite.name);
        Assert.Equal("On", Get<Image>("SoundKnob").sprite.name);
        Assert.False(Active("MenuMusic"));
        Run("tap Music");
        Assert.Equal(40, Side("Music"));
        Assert.True(Bool("MusicOn") && Active("MenuMusic"));
    }

    [Fact]
    public void TheStartedProgramKeepsProgressForTheNextStart()
    {
        // A separate folder, deleted first, gives the child process fresh prefs apart from
        // Play.Folder.
        var folder = Path.Combine(Path.GetTempPath(), "runner-restart");
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        string Launch(string input)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.Environment["XDG_DATA_HOME"] = folder;
            using var program = Process.Start(start);
            program.StandardInput.Write(input);
            // Closing input ends the command stream. Reading all output before WaitForExit keeps a
            // full pipe from blocking the child.
            program.StandardInput.Close();
            var output = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            return output;
        }
        Assert.Contains("sound: water", Launch("tap Setting\ntap Music\ntap Play\ntap Level 1\nwait 17\n"));
        // The second launch sees the 11 coins and the music left off by the first one.
        var shown = Launch("tap Skins\nshow\n");
        Assert.Contains("TotalCoin (0.0, 0.0) \"11\"", shown);
        Assert.DoesNotContain("MenuMusic", shown);
    }
}

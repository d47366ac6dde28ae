/*
 * Checks the game's scene flow, dialogue, movement, map unlocking, localisation and ad timing from
 * the player's side. Each test starts a scene through Play, optionally changing the save first,
 * then drives it with text commands ("wait", "tap x y", "press Name") and asserts on the text dump
 * from Play.Show, on captured printed output, or on SaveData and static singletons. Tests share
 * SaveData.Instance and static fields such as Hero.s_hero, so each one sets up its own starting
 * state and does not rely on an earlier test.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoryTests
{
    [Fact]
    public void TitleMovesOnToPrologueWithNewSaveAndHomeWithSavedGame()
    {
        // With no setup the title stays up for at least half a second and has moved on to the
        // prologue by 1.5 seconds in total.
        Play.Start("Title");
        Play.Run("wait 0.5");
        Assert.Contains("scene Title", Play.Show());
        Play.Run("wait 1");
        Assert.Contains("scene Prologe", Play.Show());

        // The setup callback changes the save before the scene starts, so a save with firstGame
        // set skips the prologue and goes to Home.
        Play.Start("Title", save => save.firstGame = 1);
        Play.Run("wait 1.5");
        Assert.Contains("scene Home", Play.Show());
    }

    [Fact]
    public void PrologueShowsLinesOneByOneGivesItemsThenHomeGreetsOnce()
    {
        Play.Start("Prologe");
        // Starting the prologue alone has already given three of the first item.
        Assert.Equal(3, SaveData.Instance.itemSaveDataList[0].haveAmount);
        Assert.Contains("TalkText: ここは山あいの小さな村。", Play.Show());
        Play.Run("press PrologeBox");
        Assert.Contains("TalkText: 今日もおだやかな一日……のはずだった。", Play.Show());
        Play.Run("press PrologeBox", "press PrologeBox");
        Assert.Contains("TalkText: ドォォォン！！", Play.Show());
        Assert.Contains("scene Prologe", Play.Show());

        // The fourth press ends the prologue; the first Home visit then opens with the greeting
        // line and marks firstGame.
        Play.Run("press PrologeBox", "wait 0.5");
        string home = Play.Show();
        Assert.Contains("scene Home", home);
        Assert.Contains("TalkText: ……ここは、村の広場？", home);
        Assert.Equal(1, SaveData.Instance.firstGame);
        Play.Run("press TextBox", "press TextBox");

        // Reloading Home with firstGame already 1 must not show the greeting again.
        SceneManager.LoadScene("Home");
        Play.Run("wait 0.5");
        Assert.Contains("scene Home", Play.Show());
        Assert.DoesNotContain("村の広場", Play.Show());
    }

    [Fact]
    public void HeroWalksToTapAndStopsOnBumpingVillager()
    {
        Play.Home();
        Play.Run("tap 0 1.5", "wait 1");
        // A tap at (0, 1.5) is reached within a second, within 0.05 on each axis.
        Assert.InRange(Hero.s_hero.transform.position.y, 1.45f, 1.55f);
        Assert.InRange(Hero.s_hero.transform.position.x, -0.05f, 0.05f);

        Play.Run("tap 0 5", "wait 1");
        // Tapping at y 5 stops the hero near y 1.9, blocked by the villager standing at (0, 2.5);
        // a second tap there must not push through.
        Assert.InRange(Hero.s_hero.transform.position.y, 1.89f, 1.91f);
        Play.Run("tap 0 5", "wait 1");
        Assert.InRange(Hero.s_hero.transform.position.y, 1.89f, 1.91f);
    }

    [Fact]
    public void VillagersTalkPlainRandomAndByStoryRank()
    {
        Play.Home(save => save.eventRank = 1);
        Play.Run("tap -2.5 0", "wait 1");
        Assert.Contains("TalkText: ようこそ、はじまりの村へ。", Play.Show());
        Play.Run("press TextBox");
        Assert.Contains("TalkText: 階段から外のマップへ行けるよ。", Play.Show());
        Play.Run("press TextBox", "wait 0.5");
        // After two lines the box closes and no TalkText is left on screen.
        Assert.DoesNotContain("TalkText", Play.Show());

        string[] random = { "今日はいい天気だね。", "魔物は夜に強くなるらしい。", "セーブポイントで体力が戻るよ。" };
        HashSet<string> heard = new HashSet<string>();
        Play.Run("tap 2.5 0", "wait 1.5");
        // This villager picks one of three lines at random, so the loop talks up to 12 times until
        // two different lines are heard; only a long streak of one line could make it fail.
        for (int i = 0; i < 12 && heard.Count < 2; i++)
        {
            Assert.Contains(CommonCanvas.s_commonCanvas.textBox.talkText.text, random);
            heard.Add(CommonCanvas.s_commonCanvas.textBox.talkText.text);
            Play.Run("press TextBox", "wait 0.5", "tap 2.5 0", "wait 0.5");
        }
        Assert.Equal(2, heard.Count);
        // Closing the box and walking back to the middle keeps the next tap from landing while the
        // hero is still next to this villager.
        Play.Run("press TextBox", "wait 0.5", "tap 0 0", "wait 1");

        Play.Run("tap -2.5 2.5", "wait 1");
        Assert.Contains("TalkText: 森の主が倒されたって本当？", Play.Show());
    }

    [Fact]
    public void ChiefTellsRankStoryOpensNextMapAndAsksReviewAtRankThree()
    {
        Play.Home(save =>
        {
            save.eventRank = 1;
            save.mapRank = 1;
        });
        Play.Run("tap 0 2.5", "wait 1");
        // At eventRank 1 the chief tells the story and raises mapRank from 1 to 2; talking again
        // gives a plain line and leaves mapRank at 2.
        Assert.Contains("TalkText: 森の主を倒したか！次は Map 2 の洞窟じゃ。", Play.Show());
        Assert.Equal(2, SaveData.Instance.mapRank);
        Play.Run("press TextBox", "wait 0.5", "tap 0 2.5", "wait 0.5");
        Assert.Contains("TalkText: おぬしのおかげで村に活気が戻ってきたわい。", Play.Show());
        Assert.Equal(2, SaveData.Instance.mapRank);

        Play.Home(save =>
        {
            save.eventRank = 3;
            save.mapRank = 3;
        });
        // At rank 3 the chief opens the review panel and sets openReviewBoolInt instead of raising
        // mapRank.
        Play.Run("tap 0 2.5", "wait 1.5");
        Assert.Contains("ReviewPanel/Text: Please review the game!", Play.Show());
        Assert.Equal(3, SaveData.Instance.mapRank);
        Assert.Equal(1, SaveData.Instance.openReviewBoolInt);
        // Play.Output captures what is printed while the button is pressed, so the opened address
        // can be checked in the log.
        string printed = Play.Output(false, () => Play.Run("press ReviewButton1"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.ralbevia.yupara", printed);
        Assert.DoesNotContain("ReviewPanel", Play.Show());
    }

    [Fact]
    public void StairsChangeFloorAndReturnPointGoesHome()
    {
        Play.Start("Game1");
        Play.Run("tap 8 0", "wait 2.5");
        Assert.Contains("scene Game1-2", Play.Show());
        Assert.Contains("object Hero (0.00, 0.00)", Play.Show());

        Play.Run("tap 0 -3", "wait 1.5");
        // The trailing newline keeps "scene Game1-2" from matching; going back down puts the hero
        // at (8, 2) on the first floor.
        Assert.Contains("scene Game1\n", Play.Show());
        Assert.Contains("object Hero (8.00, 2.00)", Play.Show());

        Play.Run("tap -5 0", "wait 4");
        Assert.Contains("scene Home", Play.Show());
        Assert.Contains("object Hero (0.00, 0.00)", Play.Show());
    }

    [Fact]
    public void KaidanHintsBeforeChiefThenListsOpenedMapsAndLoadsChosen()
    {
        Play.Home();
        Play.Run("tap 5 -2.5", "wait 2");
        // Before the chief has raised mapRank, the stairs only give a hint.
        Assert.Contains("TalkText: まずは村長の話を聞いてみよう...。", Play.Show());

        Play.Home(save =>
        {
            save.mapRank = 2;
            save.pressMapRank = 1;
        });
        Play.Run("tap 5 -2.5", "wait 2");
        string list = Play.Show();
        // With mapRank 2 only Map1 and Map2 are listed; pressMapRank 1 marks Map2 as NEW but not
        // Map1.
        Assert.Contains("button CommonCanvas/KaidanPanel/ContentBG/Map1\n", list);
        Assert.Contains("button CommonCanvas/KaidanPanel/ContentBG/Map2\n", list);
        Assert.DoesNotContain("Map3", list);
        Assert.DoesNotContain("Map1/NewImage", list);
        Assert.Contains("Map2/NewImage: NEW", list);

        Play.Run("press Map2", "wait 0.5");
        // Choosing Map2 raises pressMapRank to 2, so the NEW mark goes away, and loads Game2.
        Assert.Equal(2, SaveData.Instance.pressMapRank);
        Assert.Contains("scene Game2\n", Play.Show());
    }

    [Fact]
    public void StageStartShowsNameMusicAndPutsHeroAtStartPoint()
    {
        // The callback ignores the save and sets the static floor number, which places the hero at
        // (8, 2) like a return from the second floor.
        Play.Start("Game3", save => GameMaster.s_floorInt = 1);
        string screen = Play.Show();
        Assert.Contains("text CommonCanvas/Header/StageName: Map 3\n", screen);
        Assert.Contains("text CommonCanvas/StageLogo/StageLogoText: Map 3\n", screen);
        Assert.Contains("bgm bgm3 ", screen);
        Assert.Contains("object Hero (8.00, 2.00)", screen);
    }

    [Fact]
    public void StageMusicPlaysAndBgmSpotChangesItWithFog()
    {
        Play.Start("Game2");
        Assert.Contains("bgm bgm2 ", Play.Show());
        // Fog starts off and is switched on together with bgm9 when the hero walks onto the spot
        // at (-2.5, -2.5).
        Assert.False(UnityEngine.Object.FindObjectOfType<BGMChanger>().fog.activeSelf);

        Play.Run("tap -2.5 -2.5", "wait 1.5");
        Assert.Contains("bgm bgm9 ", Play.Show());
        Assert.True(UnityEngine.Object.FindObjectOfType<BGMChanger>().fog.activeSelf);
    }

    [Fact]
    public void SignShowsEnglishOrChineseOnSuchSystems()
    {
        // The system language is read from this variable, which is restored in finally so later
        // tests see the value they started with.
        string language = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
        try
        {
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "English");
            Play.Home();
            Assert.Contains("text HomeCanvas/Sign: The First Village\n", Play.Show());

            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Chinese");
            Play.Home();
            Assert.Contains("text HomeCanvas/Sign: 起始之村\n", Play.Show());
            // Both Chinese variants give the same sign text.
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "ChineseSimplified");
            Play.Home();
            Assert.Contains("text HomeCanvas/Sign: 起始之村\n", Play.Show());

            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Japanese");
            Play.Home();
            Assert.Contains("text HomeCanvas/Sign: はじまりの村\n", Play.Show());
        }
        finally
        {
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", language);
        }
    }

    [Fact]
    public void FifthStageStartOfANewGameShowsTheInterstitial()
    {
        Play.Home();
        List<int> ads = new List<int>();
        // Together with Play.Home these are seven scene loads; only the fifth, Game2, prints an
        // interstitial, and the final count matches the seven loads.
        foreach (string scene in new[] { "Game1", "Game1-2", "Home", "Game2", "Game2-2", "Home" })
        {
            string printed = Play.Output(false, () =>
            {
                SceneManager.LoadScene(scene);
                Play.Run("wait 0.5");
            });
            ads.Add(Regex.Matches(printed, "Interstitial ad shown").Count);
        }
        Assert.Equal(new[] { 0, 0, 0, 1, 0, 0 }, ads);
        Assert.Equal(7, SaveData.Instance.koukokuAmount);
    }

    [Fact]
    public void SecondInterstitialShowsAfterFirstClosed()
    {
        string printed = Play.Output(false, () =>
        {
            // The test expects two interstitials in total across both loads: one from starting
            // Home with the count at 4, and one from reloading Home after the count is set to 11.
            Play.Home(save => save.koukokuAmount = 4);
            SaveData.Instance.koukokuAmount = 11;
            SceneManager.LoadScene("Home");
            Play.Run("wait 0.5");
        });
        Assert.Equal(2, Regex.Matches(printed, "Interstitial ad shown").Count);
    }
}

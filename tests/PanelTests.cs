/*
 * Drives whole game sessions through the Play host to check the crystal shop, companions, the
 * reward video, sound settings, rebirth and saving. Each test starts a fresh game with Play.Home
 * or Play.Start, after a setup callback edits the save as an earlier run would have. It then
 * presses buttons and taps world positions, and asserts on the printed screen from Play.Show and
 * on SaveData.Instance. Play.Restart keeps only the save file and resets everything else, so
 * values read after it show what was really saved. The private helpers build a save's companion
 * slots and repeat the walk to a villager or an enemy.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PanelTests
{
    // Companion slots as the canvas makes them, with companion n recruited.
    static void Friends(SaveData save, int n, int plus)
    {
        // Every slot gets an empty FriendData first, so code that walks the whole list meets no
        // null entries.
        for (int i = 0; i < save.friendDataList.Length; i++)
        {
            save.friendDataList[i] = new FriendData();
        }
        // Slot n is the only recruited companion, at upgrade level plus.
        save.friendDataList[n] = new FriendData { getBoolInt = 1, plusAmount = plus };
    }

    [Fact]
    public void CrystalShopAnswersUnpaidAndLetsThePlayerTryAgain()
    {
        Play.Home();
        // Standard error is captured while Kakin1 is pressed twice, because the failure message
        // goes there and not to the screen.
        string log = Play.Output(true, () => Play.Run("press ShopButton", "press Kakin1", "wait 0.5", "press Kakin1", "wait 0.5"));
        // Splitting on the failure text gives one more piece than it has matches, so two failures
        // give three pieces and a count of 2.
        Assert.Equal(2, log.Split("購入失敗").Length - 1);
        // The default Home save holds 5 red crystals, and failed purchases leave that amount as it
        // was.
        Assert.Equal(5, SaveData.Instance.moneyData.redCrystal);
        Assert.Contains("RedCrystal: 5", Play.Show());
    }

    [Fact]
    public void PaidCrystalPurchaseAddsItsAmountAndSaves()
    {
        Play.Home();
        Play.Run("press ShopButton");
        KakinManager kakin = UnityEngine.Object.FindObjectOfType<KakinManager>();
        foreach (string id in new[] { "red_crystal_30", "red_crystal_7" })
        {
            // The product is built with no receipt and handed straight to ProcessPurchase, which
            // skips the store and its payment flow.
            Product product = new Product(new ProductDefinition(id, ProductType.Consumable), null);
            Assert.Equal(PurchaseProcessingResult.Complete, kakin.ProcessPurchase(new PurchaseEventArgs(product)));
        }
        Assert.Contains("RedCrystal: 35", Play.Show());
        Play.Restart();
        // Restart keeps only the save file, so this value can come only from what the purchases
        // saved.
        Assert.Equal(35, SaveData.Instance.moneyData.redCrystal);
    }

    // Walks to the villager at (x, y) who recruits a companion, talks and reads its lines up to the question.
    static string AskRecruit(string x = "-5", string y = "2.5", string firstLine = "やあ、旅の人。")
    {
        // The first tap walks the hero over and the second tap, after the walk, starts the talk.
        string tap = "tap " + x + " " + y;
        Play.Run(tap, "wait 2", tap, "wait 0.2");
        Assert.Contains("TalkText: " + firstLine, Play.Show());
        // Two presses move through the villager's lines to the recruit question, and the trailing
        // show returns that screen.
        return Play.Run("press FriendTextBox", "press FriendTextBox", "show");
    }

    [Fact]
    public void RecruitCompanionsForRedCrystalsEachFromItsVillager()
    {
        Play.Home(save => save.moneyData.redCrystal = 11);
        // With 11 crystals the first companion costs 3, so 8 are left after Yes is pressed.
        Assert.Contains("ValueText: x 3", AskRecruit());
        Play.Run("press FriendTextBox/YesButton", "wait 1.2");
        Assert.Equal(8, SaveData.Instance.moneyData.redCrystal);
        Assert.Equal(1, SaveData.Instance.friendDataList[0].getBoolInt);
        string screen = Play.Show();
        Assert.Contains("MsgText: <color=yellow>Mina</color>", screen);
        // After recruiting, the villager object is removed from the scene, so it can't offer the
        // same companion twice.
        Assert.DoesNotContain("object FriendVillager ", screen);
        Play.Run("press FriendTextBox");
        Assert.DoesNotContain("FriendTextBox", Play.Show());

        // The second villager asks 8, exactly the 8 left, so a price equal to the balance is still
        // allowed and leaves 0.
        Assert.Contains("ValueText: x 8", AskRecruit("-2.5", "-5", "おれは旅の剣士だ。"));
        Play.Run("press FriendTextBox/YesButton", "wait 1.2");
        Assert.Equal(0, SaveData.Instance.moneyData.redCrystal);
        Assert.Equal(1, SaveData.Instance.friendDataList[1].getBoolInt);
        Assert.Contains("MsgText: <color=yellow>Garo</color>", Play.Show());
    }

    [Fact]
    public void RecruitRefusedOrShortOfCrystalsSpendsNothing()
    {
        Play.Home();
        AskRecruit();
        Play.Run("press FriendTextBox/NoButton");
        Assert.Contains("TalkText: そっか", Play.Show());
        Play.Run("press FriendTextBox");
        Assert.DoesNotContain("FriendTextBox", Play.Show());
        // Answering No keeps the 5 starting crystals and leaves slot 0 unrecruited.
        Assert.Equal(5, SaveData.Instance.moneyData.redCrystal);
        Assert.Equal(0, SaveData.Instance.friendDataList[0].getBoolInt);

        Play.Home(save => save.moneyData.redCrystal = 2);
        // With 2 crystals, which is below the price of 3, the question still appears but its Yes
        // button is shown as off.
        Assert.Contains("button CommonCanvas/FriendTextBox/YesButton (off)", AskRecruit());

        Play.Home();
        // The villager's talk list is cut to one line, to check that No and a close still end the
        // dialog when the list is that short.
        Array.Find(UnityEngine.Object.FindObjectsOfType<FriendNPC>(), f => f.name == "FriendVillager").friendTextSet.talkList = new[] { "やあ、旅の人。" };
        AskRecruit();
        Play.Run("press FriendTextBox/NoButton", "press FriendTextBox");
        Assert.DoesNotContain("FriendTextBox", Play.Show());
    }

    [Fact]
    public void CompanionIsUpgradedCalledOutAndBack()
    {
        Play.Home(save =>
        {
            Friends(save, 0, 25);
            save.moneyData.blueCrystal = 10;
        });
        Play.Run("press FriendButton", "press Friend0/KyokaButton");
        // At plusAmount 25 the upgrade costs 7 blue crystals, so 10 becomes 3, and with only 3
        // left the button goes off.
        Assert.Equal(3, SaveData.Instance.moneyData.blueCrystal);
        Assert.Equal(26, SaveData.Instance.friendDataList[0].plusAmount);
        Assert.Contains("button CommonCanvas/FriendPanel/ContentBG/Friend0/KyokaButton (off)", Play.Show());

        Play.Run("press Friend0/CallButton");
        Friend friend = Friend.s_friend;
        Assert.True(friend.gameObject.activeSelf);
        // A called companion appears at the hero's position, within 0.1 units.
        Assert.True(Vector2.Distance(friend.transform.position, Hero.s_hero.transform.position) < 0.1f);
        Assert.Equal(180, friend.friendStatus.hp);
        // At plusAmount 26 the companion has 180 hp and 31 attack.
        Assert.Equal(31, friend.friendStatus.atk);
        // Pressing Call a second time puts the companion away, which deactivates its object.
        Play.Run("press Friend0/CallButton");
        Assert.False(friend.gameObject.activeSelf);
    }

    // Sends the hero to dy below the Enemy (it comes back at a random offset); gives the Enemy.
    static Enemy GoBelowEnemy(float dy)
    {
        // The match is by exact name, because other objects that carry an Enemy component have
        // other names.
        Enemy enemy = Array.Find(UnityEngine.Object.FindObjectsOfType<Enemy>(), e => e.name == "Enemy");
        Vector3 p = enemy.transform.position;
        // Invariant formatting keeps a dot as the decimal mark in the tap command whatever the
        // machine's culture.
        Play.Run(FormattableString.Invariant($"tap {p.x} {p.y - dy}"), "wait 2");
        return enemy;
    }

    // Calls companion 0 out in scene, then puts the hero 2.5 below the Enemy.
    static Enemy CallAndGoNearEnemy(string scene)
    {
        Play.Start(scene, save => Friends(save, 0, 0));
        // The panel is closed before moving, and the short wait lets the companion take its place
        // beside the hero.
        Play.Run("press FriendButton", "press Friend0/CallButton", "press FriendPanel/CloseButton", "wait 0.5");
        return GoBelowEnemy(2.5f);
    }

    [Fact]
    public void CalledCompanionFollowsTheHeroAndFights()
    {
        Enemy enemy = CallAndGoNearEnemy("Game1");
        Vector3 heroAt = Hero.s_hero.transform.position;
        // This polls in 0.1 s steps for at most 100 steps, about 10 seconds, and stops once the
        // enemy has lost any hp.
        for (int i = 0; i < 100 && enemy.status.hp == enemy.maxHp; i++)
        {
            Play.Run("wait 0.1");
        }
        Assert.True(enemy.status.hp < enemy.maxHp);
        // The hero has hit nothing and has not moved, so the damage can only have come from the
        // companion, which stands within 1 unit of the enemy.
        Assert.Empty(Hero.s_hero.hitEnemyList);
        Assert.Equal(heroAt, Hero.s_hero.transform.position);
        Assert.True(Vector2.Distance(Friend.s_friend.transform.position, enemy.transform.position) < 1f);
    }

    [Fact]
    public void FallenCompanionCannotBeCalled()
    {
        CallAndGoNearEnemy("Game8");
        // This polls until the companion's object goes inactive, which is how a fallen companion
        // leaves the field.
        for (int i = 0; i < 100 && Friend.s_friend.gameObject.activeSelf; i++)
        {
            Play.Run("wait 0.1");
        }
        Assert.False(Friend.s_friend.gameObject.activeSelf);
        Assert.True(FriendPanel.s_FriendPanel.contentList[0].isDeath);
        Play.Run("press FriendButton");
        // Once the panel marks the slot isDeath, its Call button refuses the press.
        Assert.Contains("Friend0/CallButton is not interactable", Play.Run("press Friend0/CallButton"));
    }

    [Fact]
    public void CompanionStatsAndUpgradePriceFollowPlusAmount()
    {
        Play.Home(save =>
        {
            Friends(save, 1, 3);
            save.friendDataList[2] = new FriendData { getBoolInt = 1, plusAmount = 1005 };
        });
        Play.Run("press FriendButton");
        FriendStatus garo = FriendPanel.s_FriendPanel.contentList[1].friendStatus;
        // At plusAmount 3, Garo has 97 hp, 11 attack, 7 defence and 6 luck, and the expected speed
        // comes from that formula with 6, compared to 4 decimal places.
        Assert.Equal(new[] { 97, 11, 7, 6 }, new[] { garo.hp, garo.atk, garo.def, garo.luck });
        Assert.Equal(2f - Mathf.Log10(6f) / 1.5f, garo.speed, 4);
        FriendStatus lulu = FriendPanel.s_FriendPanel.contentList[2].friendStatus;
        Assert.Equal(10150, lulu.hp);
        // At plusAmount 1005, Lulu has 10150 hp and a speed of 0.13.
        Assert.Equal(0.13f, lulu.speed);
        string screen = Play.Show();
        Assert.Contains("Friend1/ValueText: x10\n", screen);
        // The upgrade price on each row follows plusAmount: x10 at 3 and x120 at 1005.
        Assert.Contains("Friend2/ValueText: x120\n", screen);
    }

    [Fact]
    public void RewardVideoGivesTenBlueMetalThenTheVillagerJustTalks()
    {
        // The save starts with koukokuAmount at 8.
        Play.Home(save => save.koukokuAmount = 8);
        Play.Run("tap 2.5 2.5", "wait 1.5", "tap 2.5 2.5");
        Assert.Contains("Rewarded video shown", Play.Output(false, () => Play.Run("press DougaPanel/YesButton")));
        Assert.Equal(10, SaveData.Instance.moneyData.blueCrystal);
        Play.Run("tap 2.5 2.5", "wait 0.2");
        string screen = Play.Show();
        // After the reward the same villager only talks and no longer offers the video panel.
        Assert.Contains("TalkText: たくさん冒険したら", screen);
        Assert.DoesNotContain("DougaPanel", screen);
    }

    [Fact]
    public void SoundTogglesMuteAndAreKeptAfterQuit()
    {
        Play.Home();
        Play.Run("press SettingButton", "press BgmToggle", "press SeToggle");
        Assert.Contains("bgmMute=true seMute=true", Play.Show());
        // Quit, Restart and Boot together play an exit and a relaunch, so the mute flags can only
        // come back through the save.
        UnityPlayer.Quit();
        Play.Restart();
        Play.Boot("Home");
        Assert.Contains("bgmMute=true seMute=true", Play.Show());
        string screen = Play.Run("press SettingButton", "show");
        // The toggles read the kept flags back, so they show off.
        Assert.Contains("toggle CommonCanvas/Setting/BgmToggle off", screen);
        Assert.Contains("toggle CommonCanvas/Setting/SeToggle off", screen);
    }

    [Fact]
    public void RebirthAtLevel100ResetsTheHeroForStartingPoints()
    {
        Play.Home(save =>
        {
            // A total of 30,000,000 exp puts the hero at level 110.
            save.heroSaveData.totalExp = 30000000;
            save.heroSaveData.pointList[1] = 50;
            save.heroSaveData.buki_number = 1;
        });
        Assert.Equal(110, Hero.s_hero.status.level);
        Play.Run("tap 5 2.5", "wait 2");
        // Right after the rebirth panel opens its Yes button can't be pressed, and it works only
        // after the wait below.
        Assert.Contains("is not interactable", Play.Run("press TenseiPanel/YesButton"));
        // At level 110 the rebirth offers 19 starting points.
        Assert.Contains("PlusText: 初期振分Pt = 19", Play.Show());
        Play.Run("wait 2", "press TenseiPanel/YesButton");
        HeroSaveData hero = SaveData.Instance.heroSaveData;
        Assert.Equal(1, Hero.s_hero.status.level);
        // Exp, spent points and weapon all go back to 0, the rebirth count becomes 1, and the 19
        // points become both the starting and the free points; the leading 0L makes the array
        // long[], so the int values widen to fit.
        Assert.Equal(new[] { 0L, 0, 0, 1, 19, 19 }, new[] { hero.totalExp, hero.pointList[1], hero.buki_number, hero.tenseiCount, hero.tenseiFuriwakePoint, hero.furiwakePoint });
    }

    [Fact]
    public void RebirthPointsAreCappedAndTheShrineOnlyTalksBelowLevel100()
    {
        Play.Home(save => save.heroSaveData.totalExp = 2000000000);
        Play.Run("tap 5 2.5", "wait 2");
        // 2,000,000,000 exp shows 110 points, the cap of this rebirth offer.
        Assert.Contains("PlusText: 初期振分Pt = 110", Play.Show());

        // 8,000,000 exp is below level 100, so the shrine shows a line of talk and no rebirth
        // panel.
        Play.Home(save => save.heroSaveData.totalExp = 8000000);
        Play.Run("tap 5 2.5", "wait 2");
        string screen = Play.Show();
        Assert.Contains("TalkText: 古いほこらがある。", screen);
        Assert.DoesNotContain("TenseiPanel", screen);
    }

    [Fact]
    public void ProgressSavedOnPauseComesBackAndResetStartsOver()
    {
        Play.Start("Game1", save =>
        {
            save.firstGame = 1;
            // Ten points in attack let the hero beat the enemy within the wait.
            save.heroSaveData.pointList[1] = 10;
        });
        // A dy of 0 sends the hero straight onto the enemy.
        GoBelowEnemy(0f);
        // The pause command is what writes exp and gold to the save here.
        Play.Run("wait 4", "pause");
        long exp = SaveData.Instance.heroSaveData.totalExp;
        int gold = SaveData.Instance.moneyData.gold;
        Assert.True(exp > 0 && gold > 100);
        Play.Restart();
        Play.Boot("Title");
        Play.Run("wait 1.5");
        // When a save exists, the title screen moves on to Home.
        Assert.Contains("scene Home", Play.Show());
        Assert.Equal(exp, SaveData.Instance.heroSaveData.totalExp);
        Assert.Equal(gold, SaveData.Instance.moneyData.gold);

        Play.Run("press SettingButton", "press ResetButton");
        UnityPlayer.Quit();
        Play.Restart();
        Play.Boot("Title");
        Play.Run("wait 1.5");
        // After the reset and a relaunch there is no save, so the title screen moves on to the
        // prologue.
        Assert.Contains("scene Prologe", Play.Show());
    }

    [Fact]
    public void SaveComesBackAfterRestart()
    {
        Play.New();
        // This value lies above the int range, so it shows that totalExp keeps a full long through
        // saving.
        SaveData.Instance.heroSaveData.totalExp = 12345678901L;
        SaveData.Instance.heroSaveData.pointList[3] = 4;
        SaveData.Instance.itemSaveDataList[2] = new ItemSaveData { haveAmount = 7 };
        SaveData.Instance.bukiSaveDataList[1] = new SoubiSaveData { getBoolInt = 1, plusAmount = 3 };
        SaveData.Instance.friendDataList[0] = new FriendData { getBoolInt = 1, plusAmount = 2 };
        SaveData.Instance.Save();

        Play.Restart();

        SaveData save = SaveData.Instance;
        Assert.Equal(12345678901L, save.heroSaveData.totalExp);
        Assert.Equal(4, save.heroSaveData.pointList[3]);
        Assert.Equal(7, save.itemSaveDataList[2].haveAmount);
        // Slots that were never set stay null after the reload.
        Assert.Null(save.itemSaveDataList[0]);
        Assert.Equal(3, save.bukiSaveDataList[1].plusAmount);
        Assert.Equal(2, save.friendDataList[0].plusAmount);
        // The armour list keeps its full length of 30 after the round trip.
        Assert.Equal(30, save.bouguSaveDataList.Length);
    }
}

/*
 * Drives the status screen, stat points, equipment, the shops, the bag and gear upgrades through
 * the Play host, and checks both what the screen prints and the numbers in the save and on the
 * hero. Each test seeds its save through Play.Home or Play.Start, presses named buttons or taps
 * world positions, and reads text back through the Text helper. The Off helper asserts that a
 * button refuses a press. Several expected values are worked out from base stats plus equipment,
 * plus points times a per-point gain.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using UnityEngine;

public class ShopTests
{
    // What a player reads on the screen at that path (the end of a text's path).
    static string Text(string path)
    {
        // The regex takes the first screen line that starts with text and has this path in it,
        // followed by a colon, and captures the rest of that line, so a path can be given by its
        // final segments only.
        Match m = Regex.Match(Play.Show(), "text [^\\n]*" + Regex.Escape(path) + ": ([^\\n]*)");
        Assert.True(m.Success, path);
        return m.Groups[1].Value;
    }

    static void Off(string button)
    {
        // A disabled button prints exactly this one line, so the match is exact and not a
        // containment check.
        Assert.Equal(button + " is not interactable\n", Play.Run("press " + button));
    }

    [Fact]
    public void StatusShowsLevelStatsEquipmentRebirthsAndSharesTheLevel()
    {
        Play.Home(save =>
        {
            save.heroSaveData.totalExp = 25;
            save.heroSaveData.pointList = new[] { 1, 2, 0, 0, 0 };
            save.heroSaveData.tenseiCount = 2;
        });
        Play.Run("press StatusButton");
        Assert.Equal("Lv.3", Text("StatusPanel/Level"));
        Assert.Equal("25", Text("StatusPanel/TotalExp"));
        // 25 total exp puts the hero at level 3 with 8 exp left to the next level.
        Assert.Equal("8", Text("StatusPanel/NextExp"));
        // One hp point adds 35 to the base of 100 to give 135, and the equipment adds 15.
        Assert.Equal("135", Text("StatusPanel/HpBase"));
        Assert.Equal("15", Text("StatusPanel/HpSoubi"));
        Assert.Equal("150", Text("StatusPanel/HpTotal"));
        // Two attack points add 3 each to the base of 3, giving 9.
        Assert.Equal("9", Text("StatusPanel/AtkBase"));
        Assert.Equal("3", Text("StatusPanel/AtkSoubi"));
        Assert.Equal("12", Text("StatusPanel/AtkTotal"));
        Assert.Equal("Wooden Sword", Text("StatusPanel/BukiName"));
        Assert.Equal("Cloth", Text("StatusPanel/BouguName"));
        Assert.Equal("+2", Text("StatusPanel/TenseiCount"));

        // Standard output is captured because the share text goes there and not to the screen.
        string shared = Play.Output(false, () => Play.Run("press TweetButton"));
        Assert.Contains("Share: 勇パラRPG　現在レベル3\n転生回数2", shared);
    }

    [Fact]
    public void StatPointsGoUpAndDownByPressAndLongPressAndDecideRaisesStats()
    {
        Play.Home(save => save.heroSaveData.kakinFuriwakePoint = 40);
        Play.Run("press StatusButton", "press FuriwakeButton");
        Assert.Equal("40", Text("FuriwakePanel/PointAmount"));
        // With nothing assigned, both Decide and Minus start out disabled.
        Off("DecideButton");
        Off("Minus1");

        Play.Run("press Plus0", "hold Plus1 1.5");
        int held = int.Parse(Text("FuriwakePanel/AtkAdd").TrimStart('+'));
        // Holding repeats the plus step, so 1.5 s gives a count between 10 and 39, and the exact
        // count depends on timing, so later values are computed from it.
        Assert.InRange(held, 10, 39);
        Play.Run("press Minus1");
        Assert.Equal("+" + (held - 1), Text("FuriwakePanel/AtkAdd"));
        // One point went to hp and held - 1 to attack, which leaves 40 - held.
        Assert.Equal((40 - held).ToString(), Text("FuriwakePanel/PointAmount"));

        Play.Run("press DecideButton");
        HeroSaveData hero = SaveData.Instance.heroSaveData;
        Assert.Equal(new[] { 1, held - 1, 0, 0, 0 }, hero.pointList);
        Assert.Equal(40 - held, hero.furiwakePoint);
        // Each attack point adds 3 to a base of 3, and the single hp point adds 35 to a base of
        // 100.
        Assert.Equal(3 + 3 * (held - 1), Hero.s_hero.status.kiso_atk);
        Assert.Equal(100 + 35, Hero.s_hero.status.kiso_hp);
        Assert.Equal((held - 1).ToString(), Text("FuriwakePanel/AtkPoint"));
    }

    [Fact]
    public void StatResetOnlyAboveLevelTwentyCostsFiveRedCrystalsAndRefundsThePoints()
    {
        Play.Home(save =>
        {
            save.heroSaveData.totalExp = 560;
            save.moneyData.redCrystal = 10;
        });
        // 560 exp is exactly level 20, the highest level at which the reset is still hidden.
        Assert.Equal(20, Hero.s_hero.status.level);
        Assert.Equal("FuriwakeResetButton is inactive\n", Play.Run("press StatusButton", "press FuriwakeButton", "press FuriwakeResetButton"));

        Play.Home(save =>
        {
            save.heroSaveData.totalExp = 561;
            save.heroSaveData.pointList = new[] { 4, 0, 3, 0, 0 };
            save.moneyData.redCrystal = 4;
        });
        Assert.Equal(21, Hero.s_hero.status.level);
        Play.Run("press StatusButton", "press FuriwakeButton");
        // At level 21 the reset button is shown but disabled with 4 red crystals, one short of the
        // 5 it costs.
        Off("FuriwakeResetButton");

        SaveData.Instance.moneyData.redCrystal = 5;
        // The panel is closed and reopened before the reset is pressed, so it reads the new
        // crystal count.
        Play.Run("press FuriwakePanel/CloseButton", "press FuriwakeButton", "press FuriwakeResetButton");
        Assert.Equal(0, SaveData.Instance.moneyData.redCrystal);
        Assert.Equal(new int[5], SaveData.Instance.heroSaveData.pointList);
        // The reset refunds every spent point, leaves 60 free points, and puts attack and defence
        // back to their bases of 3 and 1.
        Assert.Equal(60, SaveData.Instance.heroSaveData.furiwakePoint);
        Assert.Equal("60", Text("FuriwakePanel/PointAmount"));
        Assert.Equal(3, Hero.s_hero.status.kiso_atk);
        Assert.Equal(1, Hero.s_hero.status.kiso_def);
        // With 0 crystals left the reset is disabled again.
        Off("FuriwakeResetButton");
    }

    [Fact]
    public void EquipPicksAnOwnedWeaponAndTheHeroStatsFollow()
    {
        Play.Home(save => save.bukiSaveDataList[1] = new SoubiSaveData { getBoolInt = 1 });
        Play.Run("press StatusButton", "press BukiButton");
        // Slot 0 holds the weapon already equipped, so it refuses the press, and slot 2 isn't
        // owned, so no button exists for it.
        Off("SoubiPanel/ContentBG/0");
        Assert.Equal("no SoubiPanel/ContentBG/2\n", Play.Run("press SoubiPanel/ContentBG/2"));

        Play.Run("press SoubiPanel/ContentBG/1");
        Assert.Equal(1, SaveData.Instance.heroSaveData.buki_number);
        Play.Run("press SoubiPanel/CloseButton");
        // The Fire Sword adds 8 to the base attack of 3 and gives element 1.
        Assert.Equal(3 + 8, Hero.s_hero.status.atk);
        Assert.Equal(1, Hero.s_hero.status.atkZokuseiNum);
        Assert.Equal("Fire Sword", Text("StatusPanel/BukiName"));
        Assert.Equal("11", Text("StatusPanel/AtkTotal"));
    }

    [Fact]
    public void EquipmentShopSellsForGoldAndUpgradesWithBlueMetal()
    {
        Play.Home(save =>
        {
            save.moneyData.gold = 60;
            save.moneyData.blueCrystal = 4;
        });
        Play.Run("tap 0 -2.5", "wait 1");
        Assert.Contains("SoubiShopPanel/BuyView/ContentBG/SoubiShopContent(Clone)/SoubiName: Water Mail", Play.Show());
        // The owned starting sword is left out of the buy list, so buy row 0 is the Fire Sword.
        Assert.DoesNotContain("SoubiName: Wooden Sword", Play.Show());
        Off("BuyView/ContentBG/1/BuyButton");

        Play.Run("press BuyView/ContentBG/0/BuyButton");
        // The sword costs 50, so 60 gold becomes 10, and with 10 left row 2 can't be bought.
        Assert.Equal(10, SaveData.Instance.moneyData.gold);
        Assert.Equal(1, SaveData.Instance.bukiSaveDataList[1].getBoolInt);
        Assert.Equal("10", Text("Header/Gold"));
        Off("BuyView/ContentBG/2/BuyButton");

        Play.Run("press KyokaTab");
        // Only one item appears in the upgrade list, and it is the sword just bought.
        Assert.Equal(1, CommonCanvas.s_commonCanvas.soubiShopPanel.contentBG2.childCount);
        Assert.Equal("Fire Sword", Text("KyokaView/ContentBG2/SoubiKyokaContent(Clone)/SoubiName"));
        Play.Run("press KyokaView/ContentBG2/0/KyokaButton");
        Assert.Equal(1, SaveData.Instance.bukiSaveDataList[1].plusAmount);
        Assert.Equal(1, SaveData.Instance.moneyData.blueCrystal);
        // One upgrade costs 3 blue metal, so 4 becomes 1, and it raises the sword's hp from 10 to
        // 11; the 1 left is too little to upgrade again.
        Assert.Equal(11, Soubi.s_soubi.bukiList[1].hp);
        Assert.Equal("+1", Text("ContentBG2/SoubiKyokaContent(Clone)/PlusAmount"));
        Off("KyokaView/ContentBG2/0/KyokaButton");
    }

    [Fact]
    public void ItemShopSellsForGoldUpToTenOfEach()
    {
        Play.Home(save =>
        {
            save.moneyData.gold = 130;
            save.itemSaveDataList[0] = new ItemSaveData { haveAmount = 8 };
        });
        Play.Run("tap -2.5 -2.5", "wait 1", "press ContentBG/0/BuyButton", "press ContentBG/0/BuyButton");
        // Each item costs 20, so two buys take 130 gold to 90 and the stack from 8 to the cap of
        // 10.
        Assert.Equal(10, SaveData.Instance.itemSaveDataList[0].haveAmount);
        Assert.Equal(90, SaveData.Instance.moneyData.gold);
        // Row 0 is at its cap and row 1 can't be bought, so both refuse the press.
        Off("ItemShopPanel/ContentBG/0/BuyButton");
        Off("ItemShopPanel/ContentBG/1/BuyButton");

        Play.Run("press ItemShopPanel/ContentBG/2/BuyButton");
        Assert.Equal(1, SaveData.Instance.itemSaveDataList[2].haveAmount);
        // Item 2 costs 50, which leaves 40.
        Assert.Equal("40", Text("Header/Gold"));
    }

    [Fact]
    public void ItemsFromTheBagHealGiveAndTakeTheHeroHome()
    {
        Play.Start("Game1", save =>
        {
            for (int i = 0; i < 4; i++)
            {
                // Each of the four items is held once, except item 2, held twice so that one
                // remains to be counted after use.
                save.itemSaveDataList[i] = new ItemSaveData { haveAmount = i == 2 ? 2 : 1 };
            }
        });
        Hero.s_hero.status.nowHp = 10;
        Play.Run("press ItemButton", "press ItemPanel/ContentBG/0/UseButton");
        // Item 0 heals 50, taking hp from 10 to 60.
        Assert.Equal(60, Hero.s_hero.status.nowHp);
        Assert.Equal(0, SaveData.Instance.itemSaveDataList[0].haveAmount);
        Play.Run("press ItemPanel/ContentBG/1/UseButton");
        Assert.Equal(Hero.s_hero.status.maxHp, Hero.s_hero.status.nowHp);
        Play.Run("press ItemPanel/ContentBG/2/UseButton");
        Assert.Equal(1, SaveData.Instance.itemSaveDataList[2].haveAmount);
        Assert.Equal("X 1", Text("ItemPanel/ContentBG/ItemContent(Clone)/ItemAmount"));
        // Item 2 grants 20 exp, which lifts the hero to level 2.
        Assert.Equal(20, SaveData.Instance.heroSaveData.totalExp);
        Assert.Equal(2, Hero.s_hero.status.level);

        Play.Run("press ItemPanel/ContentBG/3/UseButton", "wait 0.5");
        // Item 3 sends the hero back to Home once the 0.5 s wait is over.
        Assert.Contains("scene Home", Play.Show());
        Assert.Equal(0, SaveData.Instance.itemSaveDataList[3].haveAmount);
    }

    [Fact]
    public void RareShopTradesRedCrystalsForGoldPointsAndBlueMetal()
    {
        Play.Home(save => save.moneyData.redCrystal = 9);
        Play.Run("tap 2.5 -2.5", "wait 1", "press Rare0");
        // Rare0 turns the starting 100 gold into 100100.
        Assert.Equal(100100, SaveData.Instance.moneyData.gold);
        Play.Run("press Rare2");
        Assert.Equal(3, SaveData.Instance.heroSaveData.furiwakePoint);
        // Rare0 and Rare2 together spend 6 of the 9 red crystals, and with 3 left Rare1 can't be
        // bought.
        Assert.Equal(3, SaveData.Instance.moneyData.redCrystal);
        Off("Rare1");

        Play.Run("press Rare4");
        // Rare4 takes the last 3 crystals for 30 blue metal, after which Rare0 is disabled too.
        Assert.Equal(30, SaveData.Instance.moneyData.blueCrystal);
        Assert.Equal("0", Text("Header/RedCrystal"));
        Off("Rare0");
    }

    [Fact]
    public void UpgradedGearFromTheSaveAddsATenthOfItsStatsPerLevelRoundedDown()
    {
        Play.Home(save =>
        {
            save.bukiSaveDataList[1] = new SoubiSaveData { getBoolInt = 1, plusAmount = 7 };
            save.bouguSaveDataList[0] = new SoubiSaveData { getBoolInt = 1, plusAmount = 15 };
            save.heroSaveData.buki_number = 1;
        });
        SoubiStatus sword = Soubi.s_soubi.bukiList[1];
        // At +7 the sword's 8 attack gains floor(8 × 7 / 10) = 5 to reach 13, and its 10 hp gains
        // 7 to reach 17.
        Assert.Equal(new[] { 17, 13, 0, 1, 1 }, new[] { sword.hp, sword.atk, sword.def, sword.speed, sword.luck });
        SoubiStatus cloth = Soubi.s_soubi.bouguList[0];
        // At +15 the cloth's 10 hp gains 15 to reach 25, and its 2 defence gains 3 to reach 5.
        Assert.Equal(new[] { 25, 0, 5 }, new[] { cloth.hp, cloth.atk, cloth.def });
        HeroStatus hero = Hero.s_hero.status;
        // Max hp 142 is 100 + 17 + 25, attack 16 is 3 + 13, and defence 6 is 1 + 0 + 5.
        Assert.Equal(new[] { 142, 16, 6, 2 }, new[] { hero.maxHp, hero.atk, hero.def, hero.luck });
    }

    [Fact]
    public void StarterGearCountsOnABrandNewSave()
    {
        Play.Start("Game1");
        HeroStatus hero = Hero.s_hero.status;
        // On a new save the Wooden Sword adds 3 attack and 5 hp, and the Cloth adds 2 defence and
        // 10 hp, on top of the bases of 3, 1 and 100.
        Assert.Equal(3 + 3 + 0, hero.atk);
        Assert.Equal(1 + 0 + 2, hero.def);
        Assert.Equal(100 + 5 + 10, hero.maxHp);
        Assert.Equal(1, SaveData.Instance.bukiSaveDataList[0].getBoolInt);
    }
}

/*
 * Exercises fights, deaths, bosses, pick-ups and stat formulas by driving the game through Play.
 * Play.Start loads a scene, optionally after editing the new save, Play.Run feeds commands such as
 * "tap x y", "wait s" and "press Name", and Play.Show and Play.Output capture what is on screen or
 * printed. The results are read back from Hero.s_hero, SaveData.Instance,
 * CommonCanvas.s_commonCanvas and the scene's objects. Some tests call the hero's calculation
 * methods (AtkCalc, CriCalc, DamageCalc, ZokuseiAtkCalc) many times in a row so that their random
 * spread is pinned between bounds. Several tests start a scene more than once and read only the
 * objects found after the latest start.
 */
using System;
using System.Linq;
using Xunit;
using UnityEngine;

public class FightTests
{
    /// <summary>
    /// First() throws if no Enemy in the scene has exactly this name, which fails the test.
    /// </summary>
    static Enemy Foe(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Enemy>().First(e => e.name == name);
    }

    // Runs the game in steps of 0.1 s until done() or the time is up.
    static void WaitFor(Func<bool> done, float seconds)
    {
        // done() is checked before every step, so a condition already met costs no game time.
        // Because t sums 0.1f, one second comes to about ten steps.
        for (float t = 0f; t < seconds && !done(); t += 0.1f)
        {
            Play.Run("wait 0.1");
        }
    }

    // The damage numbers and MISS texts on screen.
    static bool Shown(Func<GoldTextObject, bool> match)
    {
        return UnityEngine.Object.FindObjectsOfType<GoldTextObject>().Any(match);
    }

    static bool RedCrystalDropped()
    {
        return UnityEngine.Object.FindObjectsOfType<DropItem>().Any(d => d.isRed);
    }

    [Fact]
    public void HeroFightsEnemyForExpGoldAndLevelAndEnemyComesBack()
    {
        Play.Start("Game1");
        // These locals are read again after the fight, so the test relies on them being the live
        // status objects that the fight changes.
        HeroStatus hero = Hero.s_hero.status;
        Enemy enemy = Foe("StrongEnemy");
        EnemyStatus beaten = enemy.status;
        beaten.atk = 12; // hurts the hero (def 3) whichever enemy came out, the rare one too
        int hurt = 0;
        int hp = hero.nowHp;
        bool numbers = false;
        Play.Run("tap 3 7");
        // The loop runs at most 300 steps of 0.1 s, which is 30 s of game time. hurt counts the
        // steps in which the hero's hp fell. numbers turns true once a positive number is shown at
        // the enemy's position.
        for (int i = 0; i < 300 && beaten.hp > 0; i++)
        {
            Play.Run("wait 0.1");
            hurt += hero.nowHp < hp ? 1 : 0;
            hp = hero.nowHp;
            numbers |= Shown(g => g.transform.position == enemy.transform.position && int.TryParse(g.goldText.text, out int n) && n > 0);
        }
        Assert.True(beaten.hp <= 0);
        Assert.True(hurt >= 2, "hurt " + hurt);
        Assert.True(numbers);
        // totalExp must equal exactly this enemy's exp, so this kill is the new save's only gain.
        // The expected 100 + coin gold means the new save starts with 100 gold.
        Assert.Equal(beaten.exp, SaveData.Instance.heroSaveData.totalExp);
        Assert.Equal(100 + beaten.coin, SaveData.Instance.moneyData.gold);
        Assert.True(hero.level > 1);
        Assert.Contains("HeroLevel: Lv." + hero.level, Play.Show());

        // The collider is still off 2.8 s after the kill and back on 1.8 s later (4.6 s in all),
        // with hp refilled to maxHp.
        Play.Run("wait 2.8");
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Play.Run("wait 1.8");
        Assert.True(enemy.GetComponent<Collider2D>().enabled);
        Assert.True(enemy.status.hp > 0 && enemy.status.hp == enemy.maxHp);

        long gold = SaveData.Instance.moneyData.gold;
        int redCrystal = SaveData.Instance.moneyData.redCrystal;
        // AddMoney(2) is expected to add 200 gold (100 per unit) and 2 red crystals.
        Hero.s_hero.AddMoney(2);
        Assert.Equal(gold + 200, SaveData.Instance.moneyData.gold);
        Assert.Equal(redCrystal + 2, SaveData.Instance.moneyData.redCrystal);

        // Two enemies touch the hero and the first falls to another hand: the hero goes on to the second.
        Play.Start("Game1");
        // Offsets of 0.4 up, and 0.1 to the right for StrongEnemy, put both enemies against the
        // hero, so within 1 s both should be in hitEnemyList.
        Foe("Enemy").transform.position = Hero.s_hero.transform.position + new Vector3(0f, 0.4f, 0f);
        Foe("StrongEnemy").transform.position = Hero.s_hero.transform.position + new Vector3(0.1f, 0.4f, 0f);
        WaitFor(() => Hero.s_hero.hitEnemyList.Count == 2, 1f);
        // Setting the first enemy's hp to 0 stands for a kill by someone else. The hero then has 5
        // s to damage the second enemy.
        Hero.s_hero.hitEnemyList[0].status.hp = 0;
        Enemy other = Hero.s_hero.hitEnemyList[1];
        WaitFor(() => other.status.hp < other.maxHp, 5f);
        Assert.True(other.status.hp < other.maxHp);
    }

    // A new game at Game8 with that gold and red crystals, where the first enemy beats the hero.
    static void DieInGame8(int redCrystal)
    {
        // The lambda edits the new save before Game8 runs. With 1000 gold, a death should leave
        // 500.
        Play.Start("Game8", save =>
        {
            save.moneyData.gold = 1000;
            save.moneyData.redCrystal = redCrystal;
        });
        Play.Run("tap -3 7");
        WaitFor(() => Hero.s_hero.status.nowHp == 0, 10f);
    }

    [Fact]
    public void DeathHalvesGoldThenContinueForCrystalOrHomeWithAd()
    {
        // With one red crystal the continue button is absent right after death and appears within
        // 4 s. Using it takes the crystal, gives the 500 lost gold back (1000) and refills hp.
        DieInGame8(1);
        Assert.Equal(500, SaveData.Instance.moneyData.gold);
        Assert.DoesNotContain("ContinueButton", Play.Show());
        Play.Run("wait 4", "press ContinueButton");
        Assert.Equal(0, SaveData.Instance.moneyData.redCrystal);
        Assert.Equal(1000, SaveData.Instance.moneyData.gold);
        Assert.Equal(Hero.s_hero.status.maxHp, Hero.s_hero.status.nowHp);

        // With no crystal the continue button shows as off. Going home loads Home, prints the
        // interstitial line and keeps the halved 500 gold.
        DieInGame8(0);
        Play.Run("wait 4");
        Assert.Contains("ContinueButton (off)", Play.Show());
        string printed = Play.Output(false, () => Play.Run("press HomeButton", "wait 1"));
        Assert.Contains("scene Home", Play.Show());
        Assert.Contains("Interstitial ad shown", printed);
        Assert.Equal(500, SaveData.Instance.moneyData.gold);
    }

    // Walks to the boss at (x, y), closes its opening lines and fights until it falls.
    static string BeatBoss(string scene, float x, float y, string name, Action<SaveData> setup)
    {
        Play.Start(scene, save =>
        {
            // pointList[1] is set to 30 in every boss run before the test's own setup, which may
            // override it.
            save.heroSaveData.pointList[1] = 30;
            setup(save);
        });
        // met holds the screen 3 s after the tap, when the opening line is expected. The two
        // presses then advance the TextBox before the fight is timed.
        Play.Run("tap " + x + " " + y, "wait 3");
        string met = Play.Show();
        Play.Run("press TextBox", "press TextBox");
        Enemy boss = Foe(name);
        WaitFor(() => boss.status.hp <= 0, 20f);
        // One more step after hp reaches 0 lets the closing line show. The two snapshots are
        // joined so that both lines can be searched.
        Play.Run("wait 0.1");
        return met + Play.Show();
    }

    [Fact]
    public void BossTalksGivesCrystalOnceAndRaisesRankLastBossStaysAway()
    {
        string shown = BeatBoss("Game1-2", -4f, 9f, "Boss", save => { });
        Assert.Contains("TalkText: よくぞここまで来た……。", shown);
        Assert.Contains("TalkText: ぐ……ぐはぁっ……！", shown);
        // A first win sets eventRank to 1, marks bossCrystalBoolIntList[1] and drops a red
        // crystal. With that flag already set, the second run drops nothing and eventRank stays 0.
        Assert.Equal(1, SaveData.Instance.eventRank);
        Assert.Equal(1, SaveData.Instance.bossCrystalBoolIntList[1]);
        Assert.True(RedCrystalDropped());

        BeatBoss("Game1-2", -4f, 9f, "Boss", save => save.bossCrystalBoolIntList[1] = 1);
        Assert.Equal(0, SaveData.Instance.eventRank);
        Assert.False(RedCrystalDropped());

        // LastBoss is expected at eventRank 7 but not at 8, where no Boss object is listed either.
        Play.Start("Game8-2", save => save.eventRank = 7);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<LastBoss>());
        Play.Start("Game8-2", save => save.eventRank = 8);
        Assert.Null(UnityEngine.Object.FindObjectOfType<LastBoss>());
        Assert.DoesNotContain("object Boss", Play.Show());
    }

    [Fact]
    public void EventFloorHasStrongerEnemiesAndEventBossGivesCrystalOnce()
    {
        string shown = BeatBoss("Game1-2", 4f, 9f, "EventBoss", save => { });
        // On Game1-2 the EventEnemy is expected to have defaultHp 36 and atk 8.
        EnemyStatus ev = Foe("EventEnemy").status;
        Assert.Equal(36, ev.defaultHp);
        Assert.Equal(8, ev.atk);
        Assert.Contains("TalkText: ここは特別な場所……。", shown);
        Assert.Contains("TalkText: 見事だ……。これを持っていけ。", shown);
        Assert.Equal(1, SaveData.Instance.eventBossCrystalBoolIntList[1]);
        Assert.True(RedCrystalDropped());

        BeatBoss("Game1-2", 4f, 9f, "EventBoss", save => save.eventBossCrystalBoolIntList[1] = 1);
        Assert.False(RedCrystalDropped());
    }

    [Fact]
    public void PickUpsGiveMetalAndCrystalAndOneTimeOneStaysGone()
    {
        Play.Start("Game1");
        MoneyData money = SaveData.Instance.moneyData;
        int blue = money.blueCrystal;
        // The BlueMetal at (-2.5, 2.5) adds 2 blue crystals within 1.5 s and leaves the scene.
        Play.Run("tap -2.5 2.5", "wait 1.5");
        Assert.Equal(blue + 2, money.blueCrystal);
        Assert.Contains("MsgText: <color=blue>ブルーメタル</color>を2個手に入れた。", Play.Show());
        Assert.DoesNotContain("object BlueMetal (", Play.Show());

        // The message says one red crystal and the total becomes 6, so a new save holds 5.
        // oneDropItemList[1] records that the stone was taken.
        Play.Run("tap 2.5 2.5", "wait 2");
        Assert.Equal(6, money.redCrystal);
        Assert.Equal(1, SaveData.Instance.oneDropItemList[1]);
        Assert.Contains("MsgText: <color=red>赤の秘石</color>を1個手に入れた。", Play.Show());

        // The taps leave Game1 and come back. BlueMetal returns, but RedStone stays gone and the
        // red crystal count is unchanged at 6.
        Play.Run("tap 8 0", "wait 2", "tap 0 -3", "wait 2");
        string shown = Play.Show();
        Assert.Contains("scene Game1\n", shown);
        Assert.Contains("object BlueMetal (", shown);
        Assert.DoesNotContain("object RedStone", shown);
        Assert.Equal(6, SaveData.Instance.moneyData.redCrystal);
    }

    [Fact]
    public void SavePointTappedBesideHeroHealsFully()
    {
        Play.Start("Game1");
        HeroStatus hero = Hero.s_hero.status;
        hero.nowHp = 10;
        // A tap at (0, -4) leaves hp at 10 after 1.5 s, while the tap at (0, -2.5) heals to maxHp
        // within 1 s.
        Play.Run("tap 0 -4", "wait 1.5");
        Assert.Equal(10, hero.nowHp);
        Play.Run("tap 0 -2.5", "wait 1");
        Assert.Equal(hero.maxHp, hero.nowHp);
        Assert.Contains("MsgText: 体力が全回復した！", Play.Show());
    }

    [Fact]
    public void MagicHitsTappedEnemySeveralTimesThenCoolsDown()
    {
        Play.Start("Game1-2");
        // No speed: the longest burst.
        Hero.s_hero.status.speed = 0f;
        Enemy boss = Foe("Boss");
        long hp = boss.status.hp;
        // No damage lands within 0.3 s. By 1.3 s at least 36 hp is gone and MagicText reads 98,
        // and after 4 more seconds no DamageText remains.
        Play.Run("press MagicButton", "tap -4 9", "wait 0.3");
        Assert.Equal(hp, boss.status.hp);
        Play.Run("wait 1");
        // At least four hits of 10 (the weak hero's magic) x 0.9 or more.
        Assert.True(boss.status.hp <= hp - 4 * 9);
        Assert.Contains("MagicText: 98", Play.Show());
        Play.Run("wait 4");
        Assert.DoesNotContain("DamageText", Play.Show());

        // A press during the cooldown shows no MagicButtonEffect. After 95 more seconds MagicText
        // is back to MAGIC and a press shows the effect.
        Play.Run("press MagicButton");
        Assert.DoesNotContain("MagicButtonEffect", Play.Show());
        Play.Run("wait 95");
        Assert.Contains("MagicText: MAGIC", Play.Show());
        Play.Run("press MagicButton");
        Assert.Contains("MagicButtonEffect", Play.Show());
    }

    [Fact]
    public void AttackMissesOnlyAgainstLuckierEnemyAndWeakHitDoesOne()
    {
        Play.Start("Game1");
        Hero hero = Hero.s_hero;
        Enemy enemy = Foe("FixedEnemy");
        long hp = enemy.status.hp;
        // With the enemy 100 luck ahead, all 50 AtkCalc calls return -1, and AttackCalc then shows
        // MISS and leaves hp unchanged.
        enemy.status.luck = hero.status.luck + 100;
        Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(-1, hero.AtkCalc(enemy)));
        hero.AttackCalc(enemy);
        Assert.True(Shown(g => g.goldText.text == "MISS"));
        Assert.Equal(hp, enemy.status.hp);

        // atk 6 against def 0: 6 x 0.9..1.1.
        enemy.status.luck = hero.status.luck;
        Assert.All(Enumerable.Range(0, 200), i => Assert.InRange(hero.AtkCalc(enemy), 5L, 6L));

        // At def 1000 AtkCalc gives 0, yet AttackCalc still takes 1 hp and shows "1".
        enemy.status.def = 1000;
        Assert.Equal(0, hero.AtkCalc(enemy));
        hero.AttackCalc(enemy);
        Assert.Equal(hp - 1, enemy.status.hp);
        Assert.True(Shown(g => g.goldText.text == (hp - enemy.status.hp).ToString()));
    }

    [Fact]
    public void ElementRatesFireWaterWoodAndNone()
    {
        Play.Start("Game1");
        Hero hero = Hero.s_hero;
        // Rows are the attacking element and columns the defending one, indexed 0 to 3. Index 0
        // gives 1 against everything. For example, rate[1, 3] is 1.2 and rate[1, 2] is 0.8. The
        // rates are compared exactly as floats.
        float[,] rate =
        {
            { 1f, 1f, 1f, 1f },
            { 1f, 1f, 0.8f, 1.2f },
            { 1f, 1.2f, 1f, 0.8f },
            { 1f, 0.8f, 1.2f, 1f },
        };
        for (int atk = 0; atk < 4; atk++)
        {
            for (int def = 0; def < 4; def++)
            {
                Assert.Equal(rate[atk, def], hero.ZokuseiAtkCalc(atk, def));
            }
        }
    }

    [Fact]
    public void CriticalOnlyWhenHeroIsLuckier()
    {
        Play.Start("Game1");
        Hero hero = Hero.s_hero;
        Enemy enemy = Foe("FixedEnemy");
        enemy.status.luck = hero.status.luck;
        // Equal luck, and an enemy 50 luck ahead, never give a critical in 300 tries. A hero 2000
        // luck ahead gets one on all 50 tries.
        Assert.All(Enumerable.Range(0, 300), i => Assert.False(hero.CriCalc(enemy)));
        enemy.status.luck = hero.status.luck + 50;
        Assert.All(Enumerable.Range(0, 300), i => Assert.False(hero.CriCalc(enemy)));
        hero.status.luck = enemy.status.luck + 2000;
        Assert.All(Enumerable.Range(0, 50), i => Assert.True(hero.CriCalc(enemy)));
    }

    [Fact]
    public void EnemyHitLowersHeroHpAndZeroHpOpensDeathPanel()
    {
        Play.Start("Game1", save => save.moneyData.gold = 300);
        Hero hero = Hero.s_hero;
        Enemy enemy = Foe("FixedEnemy");
        enemy.status.luck = hero.status.luck;
        enemy.status.atk = 20;
        hero.DamageCalc(enemy);
        // atk 20 against def 3: 20 x 17/15 x 0.9..1.1, or a critical (n + 1) x 3.
        int lost = hero.status.maxHp - hero.status.nowHp;
        Assert.True((lost >= 20 && lost <= 24) || (lost >= 63 && lost <= 75), "lost " + lost);
        Assert.True(Shown(g => g.goldText.text == lost.ToString()));
        Assert.False(CommonCanvas.s_commonCanvas.heroDeathPanel.gameObject.activeSelf);

        // atk 100000 stops hp at 0 rather than below, opens the death panel and halves the 300
        // gold to 150.
        enemy.status.atk = 100000;
        hero.DamageCalc(enemy);
        Assert.Equal(0, hero.status.nowHp);
        Assert.True(CommonCanvas.s_commonCanvas.heroDeathPanel.gameObject.activeSelf);
        Assert.True(CommonCanvas.isSomeThingPanelOpen);
        Assert.Equal(150, SaveData.Instance.moneyData.gold);
        Assert.Contains("HeroHp: 0/" + hero.status.maxHp, Play.Show());
    }

    [Fact]
    public void LevelFollowsExpCurveAndGivesStatPoints()
    {
        Play.Start("Game1", save =>
        {
            save.heroSaveData.totalExp = 1000;
            save.heroSaveData.pointList[1] = 1;
            save.heroSaveData.kakinFuriwakePoint = 2;
            save.heroSaveData.tenseiFuriwakePoint = 5;
        });
        Hero hero = Hero.s_hero;
        // totalExp 1000 is expected to give level 25 with 22 exp to the next level. The points
        // come to 25 × 3 − 3 − pointList[1] (1) + 2 + 5 = 78.
        Assert.Equal(25, hero.status.level);
        Assert.Equal(22, hero.nextLevelAmount);
        Assert.Equal(25 * 3 - 3 - 1 + 2 + 5, SaveData.Instance.heroSaveData.furiwakePoint);

        hero.status.nowHp = 1;
        // 21 exp changes nothing. The 22nd reaches level 26, refills hp from 1 and adds 3 points
        // (81).
        hero.AddHeroExp(21);
        Assert.Equal(25, hero.status.level);
        Assert.Equal(1, hero.status.nowHp);
        hero.AddHeroExp(1);
        Assert.Equal(26, hero.status.level);
        Assert.Equal(hero.status.maxHp, hero.status.nowHp);
        Assert.Equal(26 * 3 - 3 - 1 + 2 + 5, SaveData.Instance.heroSaveData.furiwakePoint);
        Assert.Contains("HeroLevel: Lv.26", Play.Show());
    }

    [Fact]
    public void EventInitScalesStatsByRate()
    {
        Play.Start("Game1-2");
        // The first prefab in s_randamEnemyList2 provides the base stats. EventInit(golem, 3) is
        // expected to overwrite the EventEnemy's stats with the listed values, copy speed and
        // zokuseiNum unchanged, and clear the bossBool set just before.
        EnemyStatus golem = GameMaster.s_randamEnemyList2[0].GetComponent<Enemy>().status;
        EnemyStatus status = Foe("EventEnemy").status;
        status.bossBool = true;
        status.EventInit(golem, 3);
        Assert.Equal(new object[] { 135, 135L, 24, 3, 3, 46, 36, golem.speed, golem.zokuseiNum, false },
            new object[] { status.defaultHp, status.hp, status.atk, status.def, status.luck, status.exp, status.coin, status.speed, status.zokuseiNum, status.bossBool });
    }
}

/*
 * Sells items for red crystals. Each Buy method adds its reward to the save, deducts the price,
 * saves, and refreshes every RareContent entry through Init. Buy2 through Buy5 also call
 * Hero.CalcHeroLevel after saving.
 */
using UnityEngine;
using UnityEngine.UI;

public class RareShopPanel : MonoBehaviour
{
    public RareContent[] contentList;

    /// <summary>
    /// Re-initialises each entry so it reflects the new balances after a purchase.
    /// </summary>
    public void Init() {
        gameObject.SetActive(true);
        for (int i = 0; i < contentList.Length; i++) {
            contentList[i].Init();
        }

    }

    public void SelfClose() {
        SoundManager.Instance.PlaySE(1);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Prices and rewards: Buy0 gives 100000 gold for 3 crystals and Buy1 gives 300000 gold for 5.
    /// Buy2 gives 3 kakinFuriwakePoint for 3 crystals and Buy3 gives 30 for 20. Buy4 gives 30 blue
    /// crystals for 3 and Buy5 gives 100 for 7. These methods do not check the crystal balance, so
    /// callers must only invoke them when the price is affordable.
    /// </summary>
    public void Buy0() {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.moneyData.gold += 100000;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 3;
        SavableSingleton<SaveData>.Instance.Save();
        Init();
    }
    public void Buy1() {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.moneyData.gold += 300000;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 5;
        SavableSingleton<SaveData>.Instance.Save();
        Init();
    }
    public void Buy2() {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.heroSaveData.kakinFuriwakePoint += 3;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 3;
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.CalcHeroLevel();
        Init();
    }
    public void Buy3() {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.heroSaveData.kakinFuriwakePoint += 30;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 20;
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.CalcHeroLevel();
        Init();
    }
    public void Buy4() {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.moneyData.blueCrystal += 30;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 3;
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.CalcHeroLevel();
        Init();
    }
    public void Buy5() {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.moneyData.blueCrystal += 100;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 7;
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.CalcHeroLevel();
        Init();
    }
}

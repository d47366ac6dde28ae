/*
 * Confirms a reset of the hero that carries a bonus forward. Init works out the bonus from the
 * hero's level and keeps the yes button disabled for 2.5 seconds through Invoke. PressYesButton
 * adds the bonus to tenseiFuriwakePoint and clears the allocated points, experience, unspent
 * points and both equipment indices. It then increments tenseiCount, saves, and calls
 * Hero.TenseiHero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TenseiPanel : MonoBehaviour
{
    public GameObject setumeiPanel;
    public Button yesButton;
    public Text plusText;

    int plusPoint;

    public void Init() {
        yesButton.interactable = false;
        gameObject.SetActive(true);
        Invoke("WaitYesButton", 2.5f);
        // The bonus is the square of (level - 100) / 3 using integer division, capped at 100, plus
        // 10, and levels of 100 or below give 10. For example, level 112 gives 4*4 = 16, so 26.
        // Level 130 gives 10*10 = 100, so 110.
        int amount = Hero.s_hero.status.level - 100;
        if (amount > 0) {
            amount = (amount / 3) * (amount / 3);
        }
        if (amount > 100) {
            amount = 100;
        }
        plusPoint = Mathf.Max(0, amount) + 10;
        // The label shows the total carried forward after this reset: the earlier
        // tenseiFuriwakePoint plus the new bonus.
        plusText.text = "初期振分Pt = " + (plusPoint + SavableSingleton<SaveData>.Instance.heroSaveData.tenseiFuriwakePoint);
    }

    public void WaitYesButton() {
        yesButton.interactable = true;
    }

    public void PressYesButton() {
        SavableSingleton<SaveData>.Instance.heroSaveData.tenseiFuriwakePoint += plusPoint;
        SavableSingleton<SaveData>.Instance.heroSaveData.pointList = new int[5];
        SavableSingleton<SaveData>.Instance.heroSaveData.totalExp = 0;
        SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint = 0;
        SavableSingleton<SaveData>.Instance.heroSaveData.tenseiCount++;
        SavableSingleton<SaveData>.Instance.heroSaveData.buki_number = 0;
        SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number = 0;
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.TenseiHero();
        SoundManager.Instance.PlaySE(19);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
    }

    public void OpenSetumei() {
        SoundManager.Instance.PlaySE(0);
        setumeiPanel.SetActive(true);
    }

    public void CloseSetumei() {
        SoundManager.Instance.PlaySE(1);
        setumeiPanel.SetActive(false);
    }

    public void SelfClose() {
        SoundManager.Instance.PlaySE(1);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
    }
}

/*
 * Runs the death screen. Init halves the saved gold and saves at once, and a coroutine reveals the
 * choice buttons four seconds later. Continue spends one red crystal to restore the gold held
 * before death and restart the hero. TranditionHome keeps the halved gold and loads the Home
 * scene. The static isOpenHeroDeathPanel flag tells other panels, such as ShopPanel, that this
 * screen is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HeroDeathPanel : MonoBehaviour
{
    public GameObject buttonParent;
    public Button yesButton;
    public Text haveCrystalText;
    public static bool isOpenHeroDeathPanel;
    const int CONTINUE_AMOUNT = 1;
    public static bool isDeathHome;
    private int nowGold;

    /// <summary>
    /// Checked every frame, so the button state and crystal count follow any change to the red
    /// crystal total while the panel is open.
    /// </summary>
    private void Update() {
        YesButtonCheck();
    }

    public void Init() {
        gameObject.SetActive(true);
        isOpenHeroDeathPanel = true;
        // Keeps the gold held before death so Continue can restore it. The halving uses integer
        // division, so 15 gold becomes 7.
        nowGold = SavableSingleton<SaveData>.Instance.moneyData.gold;
        int amount = SavableSingleton<SaveData>.Instance.moneyData.gold / 2;
        SavableSingleton<SaveData>.Instance.moneyData.gold = amount;
        SavableSingleton<SaveData>.Instance.Save();
        buttonParent.SetActive(false);
        SoundManager.Instance.volume.BGM = 0.3f;
        StartCol();
    }

    private void StartCol() {
        StartCoroutine("ButtonOpenCol");
    }

    IEnumerator ButtonOpenCol() {
        SoundManager.Instance.PlaySE(10);
        yield return new WaitForSeconds(4f);
        buttonParent.SetActive(true);
    }

    IEnumerator WaitClose() {
        yield return new WaitForSeconds(1f);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
        isOpenHeroDeathPanel = false;
    }

    private void YesButtonCheck() {
        if (SavableSingleton<SaveData>.Instance.moneyData.redCrystal < CONTINUE_AMOUNT) {
            yesButton.interactable = false;
        }
        else {
            yesButton.interactable = true;
        }
        haveCrystalText.text = "所持数 x " + SavableSingleton<SaveData>.Instance.moneyData.redCrystal;
    }

    /// <summary>
    /// Loads Home first; WaitClose then waits one second before it hides the panel and clears
    /// isOpenHeroDeathPanel.
    /// </summary>
    public void TranditionHome() {
        isDeathHome = true;
        SoundManager.Instance.PlaySE(0);
        SceneManager.LoadScene("Home");
        SoundManager.Instance.volume.BGM = 1f;
        Header.s_header.SetMoneyText();
        Hero.s_hero.touchPoint.WaitHero();
        StartCoroutine("WaitClose");
    }

    /// <summary>
    /// Restores nowGold, which undoes the halving done in Init, and spends CONTINUE_AMOUNT's worth
    /// of crystal by decrementing once.
    /// </summary>
    public void Continue() {
        yesButton.interactable = false;
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal--;
        SavableSingleton<SaveData>.Instance.moneyData.gold = nowGold;
        SavableSingleton<SaveData>.Instance.Save();
        Header.s_header.SetMoneyText();
        SoundManager.Instance.volume.BGM = 1f;
        Hero.s_hero.SetReStart();
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
        isOpenHeroDeathPanel = false;
    }

    public void OpenKakinPanel() {
        CommonCanvas.s_commonCanvas.OpenShopPanel();
    }
}

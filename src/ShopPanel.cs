/*
 * Opens and closes the shop. On close it calls WaitHero only when HeroDeathPanel is not open,
 * leaving that to the death panel's own close paths.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {
    public void Init() {
        gameObject.SetActive(true);
    }

    public void SelfClose() {
        SoundManager.Instance.PlaySE(1);
        if (HeroDeathPanel.isOpenHeroDeathPanel) {
        }
        else {
            Hero.s_hero.touchPoint.WaitHero();
        }
        gameObject.SetActive(false);
    }
}

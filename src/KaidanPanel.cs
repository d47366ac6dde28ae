/*
 * Lists the maps unlocked by mapRank: it sets up the first mapRank entries through
 * KaidanContent.Init, hides the rest, and sizes the scrolling background to fit. Opening the panel
 * stops hero movement, and both close paths let the hero wait again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class KaidanPanel : MonoBehaviour {
    public Transform contentBG;
    public KaidanContent[] contentList;
    public static int sammoningNumber;

    public void Init() {
        for (int i = 0;i < contentList.Length;i++) {
            if (i < SavableSingleton<SaveData>.Instance.mapRank) {
                contentList[i].Init(i);
            }
            else {
                contentList[i].gameObject.SetActive(false);
            }
        }

        Vector2 sizeDelta = contentBG.GetComponent<RectTransform>().sizeDelta;
        // The background stays 750 tall for up to four maps; above that it is 170 per map plus 20,
        // so six maps give 1040.
        if (SavableSingleton<SaveData>.Instance.mapRank <= 4) {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, 750);
        }
        else {
            contentBG.GetComponent<RectTransform>().sizeDelta 
                = new Vector2(sizeDelta.x, 170 * SavableSingleton<SaveData>.Instance.mapRank + 20);

        }
        gameObject.SetActive(true);
        Hero.s_hero.touchPoint.MoveStopOnly();
    }

    public void SelfClose() {
        SoundManager.Instance.PlaySE(1);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
    }

    public void TranditionClose() {
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
    }
}

/*
 * Shows a review prompt whose buttons appear one second after opening, then either opens the store
 * listing or just closes. Both exits hide the panel and call WaitHero on the hero's touch point.
 */
using UnityEngine;

public class ReviewPanel : MonoBehaviour
{
    public GameObject reviewButton1;
    public GameObject reviewButton2;

    public GameObject closeButton;

    public void Init()
    {
        CommonCanvas.isSomeThingPanelOpen = true;
        this.gameObject.SetActive(true);
        reviewButton1.SetActive(false);
        reviewButton2.SetActive(false);
        closeButton.SetActive(false);

        Invoke("ButtonEnableStart",1.0f);
        // The flag is set and saved as soon as the prompt opens, whether or not the player goes on
        // to review.
        SavableSingleton<SaveData>.Instance.openReviewBoolInt = 1;
        SavableSingleton<SaveData>.Instance.Save();
    }

    void ButtonEnableStart()
    {
        reviewButton1.SetActive(true);
        reviewButton2.SetActive(true);
        closeButton.SetActive(true);
    }

    public void PressReviewButton()
    {
        string url = "https://play.google.com/store/apps/details?id=com.ralbevia.yupara";
        Application.OpenURL(url);

        this.gameObject.SetActive(false);
        
        Hero.s_hero.touchPoint.WaitHero();
    }

    public void PressCloseButton()
    {
        SoundManager.Instance.PlaySE(1);
        this.gameObject.SetActive(false);

        Hero.s_hero.touchPoint.WaitHero();
    }
}

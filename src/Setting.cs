/*
 * Settings panel whose toggles mirror the saved music and sound-effect flags. Start copies any off
 * flag into its toggle, and each toggle change writes 1 or 0 into SaveData and passes it to
 * SoundManager. SelfClose hides the panel and hands control back to the hero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;

public class Setting : MonoBehaviour
{
    public Toggle bgmToggle;
    public Toggle seToggle;
    public Toggle effectToggle;

    void Start()
    {
        if (SavableSingleton<SaveData>.Instance.bgmBoolInt == 0)
        {
            bgmToggle.isOn = false;
        }

        if (SavableSingleton<SaveData>.Instance.seBoolInt == 0)
        {
            seToggle.isOn = false;
        }
    }

    public void Init()
    {
        this.gameObject.SetActive(true);
    }

    public void ChangeBGM()
    {
        if (bgmToggle.isOn)
        {
            SavableSingleton<SaveData>.Instance.bgmBoolInt = 1;
        }
        else
        {
            SavableSingleton<SaveData>.Instance.bgmBoolInt = 0;
        }
        // The flag changes only in memory here; it reaches storage on the next Save, such as the
        // one in CommonCanvas.OnApplicationQuit.
        SoundManager.Instance.SetbgmMute(SavableSingleton<SaveData>.Instance.bgmBoolInt);
    }

    public void ChangeSE()
    {

        if (seToggle.isOn)
        {
            SavableSingleton<SaveData>.Instance.seBoolInt = 1;
        }
        else
        {
            SavableSingleton<SaveData>.Instance.seBoolInt = 0;
        }
        SoundManager.Instance.SetseMute(SavableSingleton<SaveData>.Instance.seBoolInt);
    }

    public void SelfClose()
    {
        SoundManager.Instance.PlaySE(1);
        Hero.s_hero.touchPoint.WaitHero();
        this.gameObject.SetActive(false);
    }
}

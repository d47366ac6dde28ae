/*
 * Builds the hero's status screen from the save and the shared Hero and Soubi singletons. Base
 * stats come from HeroStatus, equipment figures are summed from the current bukiList and bouguList
 * entries, and the totals add the two. FuriwakePanel calls Init back after it changes points.
 * Closing counts toward an interstitial ad, and the share button passes a summary string to
 * CommonCanvas.OpenSns.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusPanel : MonoBehaviour {
    public FuriwakePanel furiwakePanel;
    public SoubiPanel soubiPanel;

    // Exp
    public Text totalExp;
    public Text nextExp;
    public Text levelText;

    // しょっき
    public Text hp_kiso_text;
    public Text atk_kiso_text;
    public Text def_kiso_text;
    public Text sp_kiso_text;
    public Text luck_kiso_text;

    // ソウビ
    public Text hp_soubi_text;
    public Text atk_soubi_text;
    public Text def_soubi_text;
    public Text sp_soubi_text;
    public Text luck_soubi_text;

    // トータル
    public Text hp_total;
    public Text atk_total;
    public Text def_total;
    public Text sp_total;
    public Text luck_total;

    public Image bukiImage;
    public Text bukiName;
    public Text bukiPlusText;
    public Image bukiZokuseiImage;

    public Image bouguImage;
    public Text bouguName;
    public Text bouguPlusText;
    public Image bouguZokuseiImage;

    public Text tenseiCountText;

    /// <summary>
    /// Redraws before activating, so the first visible frame already has current values.
    /// </summary>
    public void Init() {
        StatusInit();
        gameObject.SetActive(true);
    }


    public void StatusInit() {
        HeroStatus status = Hero.s_hero.status;

        totalExp.text = SavableSingleton<SaveData>.Instance.heroSaveData.totalExp + "";
        nextExp.text = Hero.s_hero.nextLevelAmount + "";

        // A count of zero leaves the label empty instead of showing +0.
        if(SavableSingleton<SaveData>.Instance.heroSaveData.tenseiCount != 0) {
            tenseiCountText.text = "+" + SavableSingleton<SaveData>.Instance.heroSaveData.tenseiCount;
        }
        else {
            tenseiCountText.text = string.Empty;
        }

        levelText.text = "Lv." + Hero.s_hero.status.level;

        hp_kiso_text.text = status.kiso_hp + "";
        atk_kiso_text.text = status.kiso_atk + "";
        def_kiso_text.text = status.kiso_def + "";
        sp_kiso_text.text = status.kiso_sp + "";
        luck_kiso_text.text = status.kiso_luck + "";

        // buki_number and bougu_number index bukiList and bouguList directly, so each must be
        // within its list. After TenseiPanel resets both to 0 they select the first entries.
        int buki_number = SavableSingleton<SaveData>.Instance.heroSaveData.buki_number;
        int boguNumber = SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number;
        Debug.Log(buki_number + "と" + boguNumber);
        // Each equipment figure is the bukiList entry plus the bouguList entry. For example, hp
        // values of 12 and 8 show 20, and with a base hp of 100 the total shows 120.
        int hp_soubi = (Soubi.s_soubi.bukiList[buki_number].hp + Soubi.s_soubi.bouguList[boguNumber].hp);
        int atk_soubi = (Soubi.s_soubi.bukiList[buki_number].atk + Soubi.s_soubi.bouguList[boguNumber].atk);
        int def_soubi = (Soubi.s_soubi.bukiList[buki_number].def + Soubi.s_soubi.bouguList[boguNumber].def);
        int sp_soubi = (Soubi.s_soubi.bukiList[buki_number].speed + Soubi.s_soubi.bouguList[boguNumber].speed);
        int luck_soubi = (Soubi.s_soubi.bukiList[buki_number].luck + Soubi.s_soubi.bouguList[boguNumber].luck);

        hp_soubi_text.text = string.Empty + hp_soubi;
        atk_soubi_text.text = string.Empty + atk_soubi;
        def_soubi_text.text = string.Empty + def_soubi;
        sp_soubi_text.text = string.Empty + sp_soubi;
        luck_soubi_text.text = string.Empty + luck_soubi;

        hp_total.text = (status.kiso_hp + hp_soubi) + "";
        atk_total.text = (status.kiso_atk + atk_soubi) + "";
        def_total.text = (status.kiso_def + def_soubi) + "";
        sp_total.text = (status.kiso_sp + sp_soubi) + "";
        luck_total.text = (status.kiso_luck + luck_soubi) + "";

        // Looks up the same two entries again for the sprite, name, plus amount and zokuseiNum,
        // which in turn indexes CommonCanvas.zokuseiImageList.
        SoubiStatus bukiSoubi = Soubi.s_soubi.bukiList[SavableSingleton<SaveData>.Instance.heroSaveData.buki_number];
        SoubiStatus boguSoubi = Soubi.s_soubi.bouguList[SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number];
        bukiImage.sprite = bukiSoubi.soubiImage;
        bukiName.text = bukiSoubi.soubiName;
        // A plusAmount of zero shows nothing rather than +0.
        if (bukiSoubi.plusAmount != 0) {
            bukiPlusText.text = "+" + bukiSoubi.plusAmount;
        }
        else {
            bukiPlusText.text = string.Empty;
        }
        bukiZokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[bukiSoubi.zokuseiNum];

        bouguImage.sprite = boguSoubi.soubiImage;
        bouguName.text = boguSoubi.soubiName;
        if (boguSoubi.plusAmount != 0) {
            bouguPlusText.text = "+" + boguSoubi.plusAmount;
        }
        else {
            bouguPlusText.text = string.Empty;
        }
        bouguZokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[boguSoubi.zokuseiNum];
    }

    public void OpenFuriwakePanel() {
        furiwakePanel.Init();
    }

    public void OpenSoubiPanel(int soubiNum) {
        SoundManager.Instance.PlaySE(0);
        soubiPanel.Init(soubiNum);
    }

    /// <summary>
    /// Increments the saved koukokuAmount before testing it, so starting from 0 the ad shows on the
    /// 9th, 19th, 29th close and so on. Saving afterwards keeps the count across sessions.
    /// </summary>
    public void SelfClose() {
        SavableSingleton<SaveData>.Instance.koukokuAmount++;
        if (SavableSingleton<SaveData>.Instance.koukokuAmount % 10 == 9) {
            FindObjectOfType<AdmobManager>().ShowInter();
        }
        SavableSingleton<SaveData>.Instance.Save();
        SoundManager.Instance.PlaySE(1);
        gameObject.SetActive(false);
        Hero.s_hero.touchPoint.WaitHero();
    }

    /// <summary>
    /// Joins the current level, tenseiCount, a fixed URL and a hashtag with newlines, and hands the
    /// string to CommonCanvas.OpenSns.
    /// </summary>
    public void PressTwieetButton() {
        string id = "https://play.google.com/store/apps/details?id=com.example.app";
        string s = "勇パラRPG　現在レベル" + Hero.s_hero.status.level + "\n転生回数" 
            + SavableSingleton<SaveData>.Instance.heroSaveData.tenseiCount + "\n" + id + "\n \n #勇パラ";

        CommonCanvas.s_commonCanvas.OpenSns(s);
    }
}

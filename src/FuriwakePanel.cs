/*
 * Lets the player spend a pool of unspent points across five stat slots, staging them in
 * nowPointList until they are written to the save. Init loads the pool from
 * heroSaveData.furiwakePoint and zeroes the staged amounts. The plus and minus handlers move one
 * point between the pool and a slot, and PointButtonCheck then works out which buttons can be
 * pressed. Holding a button repeats it through Update, driven by the shared push, isPlus and
 * listNumber fields that the PushDown/PushUp pairs set. PressDecideButton adds the staged amounts
 * to pointList, and PressResetButton returns every saved point to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuriwakePanel : MonoBehaviour {
    public GameObject FuriwakeResetButton;
    public Button decideButton;
    public Text pointAmoutText;

    public Text[] statusTextList;
    public Text[] addStatusTextList;

    public Button[] plusButtonList;
    public Button[] mainasuButtonList;

    /// <summary>
    /// Points still unspent on the panel. PressPlusButton lowers it and PressMainasuButton raises
    /// it, but only PressDecideButton writes it back to furiwakePoint.
    /// </summary>
    int nokoriPoint;

    /// <summary>
    /// Points staged for each of five slots since the last Init. No entry drops below zero, because
    /// a minus press is only enabled or repeated while the entry is positive. The length of five
    /// also bounds the loops in PointButtonCheck and PressDecideButton.
    /// </summary>
    int[] nowPointList = new int[5];

    /// <summary>
    /// Hold-to-repeat state: push is true while a button is held, buttonTimer counts time since the
    /// hold began or since the last repeat, and isNagaoshi turns on once the hold passes 0.6
    /// seconds.
    /// </summary>
    bool isNagaoshi;
    bool push;
    bool isPlus;
    float buttonTimer;
    int listNumber;

    /// <summary>
    /// Update never makes the first press of a hold. After 0.6 seconds isNagaoshi turns on and a
    /// press fires; the timer then resets, so later presses fire each time more than 0.03 seconds
    /// has built up, at most one per frame.
    /// </summary>
    void Update() {
        if (push) {

            buttonTimer += Time.deltaTime;
            if (buttonTimer > 0.6f) {
                isNagaoshi = true;
            }

            if (buttonTimer > 0.03f && isNagaoshi) {
                buttonTimer = 0;
                if (isPlus) {
                    // Repeats stop when the pool is empty or the slot reaches zero, the same
                    // limits PointButtonCheck uses to enable the buttons.
                    if (nokoriPoint > 0) {
                        PressPlusButton(listNumber);
                    }
                }
                else {
                    if (nowPointList[listNumber] > 0) {
                        PressMainasuButton(listNumber);
                    }
                }

            }
        }
    }


    /// <summary>
    /// Starts a held plus press on slot listNum; Update does the repeating.
    /// </summary>
    public void PushDown(int listNum) {
        listNumber = listNum;
        isPlus = true;
        push = true;
    }

    /// <summary>
    /// Ends a hold. Clearing isNagaoshi and the timer makes the next hold wait the full 0.6 seconds
    /// again; PushUpMainasu does the same for minus.
    /// </summary>
    public void PushUp(int listNum) {

        listNumber = listNum;
        isNagaoshi = false;
        push = false;
        buttonTimer = 0;
    }

    public void PushDownMainasu(int listNum) {
        listNumber = listNum;
        isPlus = false;
        push = true;
    }

    public void PushUpMainasu(int listNum) {
        listNumber = listNum;
        isNagaoshi = false;
        push = false;
        buttonTimer = 0;
    }

    /// <summary>
    /// Moves one point from the pool into slot listNum and refreshes both labels. It does no bounds
    /// check itself: it relies on the plus button being disabled when the pool is empty, and on
    /// Update checking nokoriPoint first.
    /// </summary>
    public void PressPlusButton(int listNum) {
        SoundManager.Instance.PlaySE(0);
        nokoriPoint--;
        pointAmoutText.text = nokoriPoint + "";

        nowPointList[listNum]++;
        addStatusTextList[listNum].text = "+" + nowPointList[listNum];

        PointButtonCheck();
    }

    public void PressMainasuButton(int listNum) {
        SoundManager.Instance.PlaySE(0);
        nokoriPoint++;
        pointAmoutText.text = nokoriPoint + "";
        nowPointList[listNum]--;
        // The label keeps its "+" prefix, so a slot with nothing staged shows +0.
        addStatusTextList[listNum].text = "+" + nowPointList[listNum];

        PointButtonCheck();
    }

    /// <summary>
    /// Commits the staged points: the rest of the pool becomes the saved furiwakePoint and each
    /// staged amount is added to pointList. With a pool of 10 and 3 staged in slot 0, the save ends
    /// with furiwakePoint 7 and pointList[0] raised by 3. Hero stats and the HP bar are recomputed
    /// before StatusPanel redraws, and Init then reloads the panel with every staged amount back at
    /// zero.
    /// </summary>
    public void PressDecideButton() {
        SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint = nokoriPoint;
        for (int i = 0; i < nowPointList.Length; i++) {
            SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i] += nowPointList[i];
        }
        Hero.s_hero.status.HeroStatusInit();
        Hero.s_hero.CalcHpBar();
        FindObjectOfType<StatusPanel>().Init();
        SavableSingleton<SaveData>.Instance.Save();

        Init();
    }

    /// <summary>
    /// Costs 5 red crystals and returns every saved point to the pool: the pointList entries are
    /// summed into furiwakePoint and then zeroed. For example, pointList {2,0,5,1,0} with 4 saved
    /// unspent points leaves furiwakePoint at 12. Points that were staged but not decided are
    /// dropped, because Init reloads from the save.
    /// </summary>
    public void PressResetButton() {
        SoundManager.Instance.PlaySE(0);
        SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 5;
        int amount = 0;
        for(int i = 0; i < SavableSingleton<SaveData>.Instance.heroSaveData.pointList.Length;i++) {
            amount += SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i];
            SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i] = 0;
        }
        SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint += amount;
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.status.HeroStatusInit();
        Hero.s_hero.CalcHpBar();
        Header.s_header.SetMoneyText();

        Init();
    }

    public void Init() {
        SoundManager.Instance.PlaySE(0);
        // The reset button only appears above level 20. It is shown but disabled below 5 red
        // crystals, which is the cost PressResetButton takes.
        if(Hero.s_hero.status.level > 20) {
            FuriwakeResetButton.SetActive(true);
            if(SavableSingleton<SaveData>.Instance.moneyData.redCrystal < 5) {
                FuriwakeResetButton.GetComponent<Button>().interactable = false;
            }
            else {
                FuriwakeResetButton.GetComponent<Button>().interactable = true;
            }
        }
        else {
            FuriwakeResetButton.SetActive(false);
        }
        nokoriPoint = SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint;
        pointAmoutText.text = nokoriPoint + "";
        // Uses the same i to index addStatusTextList, pointList and nowPointList, so each needs at
        // least statusTextList.Length entries.
        for(int i = 0; i < statusTextList.Length; i++) {
            statusTextList[i].text = SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i] + "";
            nowPointList[i] = 0;
            addStatusTextList[i].text = "+" + nowPointList[i];
        }

        PointButtonCheck();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Every plus button is enabled only while the pool is positive, and each minus button only
    /// while its slot has staged points. The decide button is enabled only if at least one slot has
    /// staged points.
    /// </summary>
    private void PointButtonCheck() {
        bool write = false;
        for(int i = 0; i < nowPointList.Length;i++) {
            if (nokoriPoint <= 0) {
                plusButtonList[i].interactable = false;
            }
            else {
                plusButtonList[i].interactable = true;
            }

            if (nowPointList[i] > 0) {
                mainasuButtonList[i].interactable = true;
                write = true;
            }
            else {
                mainasuButtonList[i].interactable = false;
            }
       }

        if (write) {
            decideButton.interactable = true;
        }
        else {
            decideButton.interactable = false;
        }
    }

    /// <summary>
    /// Closes without committing: staged points are dropped and StatusPanel is redrawn from the
    /// unchanged save.
    /// </summary>
    public void SelfClose() {
        SoundManager.Instance.PlaySE(1);
        FindObjectOfType<StatusPanel>().Init();
        gameObject.SetActive(false);
    }
}

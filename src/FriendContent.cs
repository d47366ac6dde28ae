/*
 * Drives one row of the companion list. The row shows either a locked placeholder or the
 * companion's portrait, upgrade count, health bar and price, and it handles upgrading and
 * summoning. FriendPanel.Init calls BeforeGetInit or Init for each row, and Init ends with
 * CheckKyokaButton. Upgrade cost is (int)(value + friendStatus.plusAmount / valueRate), checked
 * against the saved blue crystal balance. Rows coordinate through the static
 * FriendPanel.openContntNumber, which holds the summoned row's index or -1, and they pass health
 * back and forth with the single live Friend object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendContent : MonoBehaviour
{
    public GameObject newImage;

    public Image characterImage;

    [HideInInspector]
    public int indexNumber;

    public Text plusAmountText;

    public Text rareText;

    public Button kyokaButton;

    public Text valueText;

    /// <summary>
    /// Divisor in the cost formula, applied as float division. With value 5 and plusAmount 25 the
    /// cost is (int)(5 + 2.5) = 7, so the price rises by one for every ten upgrades.
    /// </summary>
    public float valueRate = 10;

    public GameObject usingBG;

    public GameObject usingText;

    public Transform bar;

    public Text charaNameText;

    public string imageName;

    public int value;

    public FriendStatus friendStatus;

    public Button callButton;

    public GameObject beforeGetPanel;



    /// <summary>
    /// When set, Init draws the portrait rotated and disables summoning. Reset clears it.
    /// </summary>
    [HideInInspector]
    public bool isDeath;

    [HideInInspector]
    public int beforeHp;





    /// <summary>
    /// Locked state: shows the cover panel, hides the new marker and the upgrade button, blocks
    /// summoning and clears the upgrade label.
    /// </summary>
    public void BeforeGetInit()
    {
        beforeGetPanel.SetActive(true);
        newImage.SetActive(false);
        callButton.interactable = false;
        kyokaButton.gameObject.SetActive(false);
        plusAmountText.text = string.Empty;
        // A label of three or more characters gets its Animator enabled, and a shorter one stays
        // static.
        if(rareText.text.Length >= 3)
        {
            rareText.GetComponent<Animator>().enabled = true;
        }
        else
        {
               rareText.GetComponent<Animator>().enabled = false;
        }
        
    }


    

    public void Init(int indexNum)
    {
        beforeGetPanel.SetActive(false);
        kyokaButton.gameObject.SetActive(true);
        callButton.interactable = true;
        indexNumber = indexNum;
        // Disables the button early when crystals fall short. CheckKyokaButton at the end of Init
        // sets the final state either way.
        if((int)(value + friendStatus.plusAmount / valueRate) > SavableSingleton<SaveData>.Instance.moneyData.blueCrystal)
        {
            kyokaButton.interactable = false;
        }
        // firstBoolInt stays 0 until the companion is first summoned, which PressSammonButton
        // saves.
        if(SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].firstBoolInt == 0)
        {
           newImage.SetActive(true);
        }
        else
        {
            newImage.SetActive(false);
        }
        friendStatus.FriendStatusInit(indexNumber);
        valueText.text = "x" + (int)(value + friendStatus.plusAmount / valueRate);
        if(friendStatus.plusAmount == 0)
        {
            plusAmountText.text = string.Empty;
        }
        else
        {
            // Shows the saved upgrade count rather than friendStatus.plusAmount.
            plusAmountText.text = "+" + SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].plusAmount;
        }
        if (rareText.text.Length >= 3)
        {
            rareText.GetComponent<Animator>().enabled = true;
        }
        else
        {
            rareText.GetComponent<Animator>().enabled = false;
        }
        // A nowHp of -1, the value Reset sets, draws a full bar. Otherwise the bar scales by the
        // ratio, so 30 of 120 gives a width of 0.25.
        if (friendStatus.nowHp != -1)
        {
            bar.localScale = new Vector3((float)friendStatus.nowHp / (float)friendStatus.maxHp, 1f, 1f);
        }
        else
        {
            bar.localScale = new Vector3(1f, 1f, 1f);
        }
        

        // An empty name falls back to sprite 000, loaded from the NPC folder under Resources.
        if(imageName == string.Empty)
        {
            imageName = "000";
        }
        characterImage.sprite = Resources.Load<Sprite>("NPC/" + imageName);
        gameObject.SetActive(true);
        // A dead companion shows the in-use background without its label. Otherwise the background
        // marks only the row currently summoned.
        if(isDeath)
        {
            callButton.interactable = false;
            characterImage.transform.localRotation = Quaternion.Euler(0,0,90f);
            usingBG.SetActive(true);
            usingText.SetActive(false);
           
        }
        else if(FriendPanel.openContntNumber == indexNumber)
        {
            usingBG.SetActive(true);
            usingText.SetActive(true);
        }
        else
        {
            usingBG.SetActive(false);
        }
        CheckKyokaButton();



    }


    /// <summary>
    /// Returns the row to a living, summonable state with the full-health marker.
    /// FriendPanel.ResetAllFriend follows this with Init to redraw.
    /// </summary>
    public void Reset()
    {
        
        isDeath = false;
        characterImage.transform.localRotation = Quaternion.Euler(0, 0, 0);
        callButton.interactable = true;
        friendStatus.nowHp = -1;

    }

    /// <summary>
    /// Saves one more upgrade and charges the crystals, then redraws this row. Every row is then
    /// rechecked, because the lower balance can make other upgrades unaffordable.
    /// </summary>
    public void PressKyokaButton()
    {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].plusAmount++;
        SavableSingleton<SaveData>.Instance.moneyData.blueCrystal -= (int)(value + friendStatus.plusAmount / valueRate);
        SavableSingleton<SaveData>.Instance.Save();
        Header.s_header.SetMoneyText();
        Init(indexNumber);
        valueText.text = "x" + (int)(value + friendStatus.plusAmount / valueRate);
        FriendPanel.s_FriendPanel.CheckAllKyokaButton();
    }


    /// <summary>
    /// Unlike BeforeGetInit and Init, this both enables and disables the button, so it is the call
    /// that settles affordability.
    /// </summary>
    public void CheckKyokaButton()
    {
        if ((int)(value + friendStatus.plusAmount / valueRate) > SavableSingleton<SaveData>.Instance.moneyData.blueCrystal)
        {
            kyokaButton.interactable = false;
        }
        else
        {
            kyokaButton.interactable = true;
        }
    }


    /// <summary>
    /// Pressing a different row swaps the live Friend to this companion. Pressing the summoned row
    /// dismisses it.
    /// </summary>
    public void PressSammonButton()
    {
        if(FriendPanel.openContntNumber != indexNumber)
        {
            if (FriendPanel.openContntNumber != -1)
            {
                // Before switching, the outgoing companion's current health is copied from the
                // live Friend back into its own row, so that health carries across swaps.
                CommonCanvas.s_commonCanvas.friendPanel.contentList[FriendPanel.openContntNumber].friendStatus.nowHp = Friend.s_friend.friendStatus.nowHp;
            }
            SoundManager.Instance.PlaySE(16);
            FriendPanel.openContntNumber = indexNumber;
            // The first summon clears the new marker for good by saving firstBoolInt as 1.
            if (SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].firstBoolInt == 0)
            {
                SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].firstBoolInt = 1;
                SavableSingleton<SaveData>.Instance.Save();
            }
            // The panel redraw comes after openContntNumber changes, so this row is drawn as in
            // use.
            CommonCanvas.s_commonCanvas.friendPanel.Init();
            Friend.s_friend.Init(friendStatus, imageName);
        }
        else
        {
            SoundManager.Instance.PlaySE(17);
            Friend.s_friend.gameObject.SetActive(false);
            Friend.s_friend.RemoveHit();
            // Dismissing keeps the health the companion had when it was recalled.
            friendStatus.nowHp = Friend.s_friend.friendStatus.nowHp;
            usingBG.SetActive(false);
            FriendPanel.openContntNumber = -1;
        }



    }
}

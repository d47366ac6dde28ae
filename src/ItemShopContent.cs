/*
 * One shop row. ContentInit shows the item's price and owned count and sets the buy button.
 * PressBuy adds one to the saved count, takes the gold and rechecks every row. It does not save;
 * ItemShopPanel.SelfClose does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopContent : MonoBehaviour
{
    public Image itemImage;
    public Text itemName;
    public Text itemdisc;
    public Text valueText;
    public Text haveAmountText;
    public Button itemBuyButton;

    private ItemScript selfItemScript;
    private int selfIndex;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ContentInit(ItemScript itemScript, int index)
    {
        selfItemScript = itemScript;
        selfIndex = index;
        itemImage.sprite = itemScript.itemStatus.itemImage;
        itemName.text = itemScript.itemStatus.itemName;
        itemdisc.text = itemScript.itemStatus.itemDisc;
        valueText.text = "x" + itemScript.itemStatus.value;
        haveAmountText.text = "所持数 x " + SavableSingleton<SaveData>.Instance.itemSaveDataList[index].haveAmount;
        CheckButton();
    }

    /// <summary>
    /// Disables buying at ten owned or when gold is below the price. It only disables, and buying
    /// only raises the count and lowers gold, so an open shop has no case for re-enabling.
    /// </summary>
    public void CheckButton()
    {
        if (SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount >= 10 ||
             SavableSingleton<SaveData>.Instance.moneyData.gold < selfItemScript.itemStatus.value)
        {
            itemBuyButton.interactable = false;
        }
    }

    public void PressBuy()
    {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount++;
        SavableSingleton<SaveData>.Instance.moneyData.gold -= selfItemScript.itemStatus.value;
        haveAmountText.text = "所持数 x " + SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount;

        // Every row is rechecked, because the lower gold can put other items out of reach.
        foreach(Transform n in CommonCanvas.s_commonCanvas.itemShopPanel.contentBG)
        {
            n.GetComponent<ItemShopContent>().CheckButton();
        }
        Header.s_header.SetMoneyText();

        
    }

}

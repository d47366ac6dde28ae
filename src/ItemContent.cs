/*
 * One row of the inventory. ContentInit binds an item and its index in the saved item list, and
 * PressUse applies the item, spends one and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemContent : MonoBehaviour
{
    public Image itemImage;
    public Text itemName;
    public Text itemdisc;
    public Text itemAmountText;
    public Button itemButton;

    private ItemScript selfItemScript;
    private int selfIndex;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void ContentInit(ItemScript itemScript, int index)
    {
        selfItemScript = itemScript;
        selfIndex = index;
        itemImage.sprite = itemScript.itemStatus.itemImage;
        itemName.text = itemScript.itemStatus.itemName;
        itemdisc.text = itemScript.itemStatus.itemDisc;
        itemAmountText.text = "X " + SavableSingleton<SaveData>.Instance.itemSaveDataList[index].haveAmount;
        
    }


    public void PressUse()
    {
        // The effect runs before the count drops. MoveItem closes this panel here, but Destroy is
        // deferred to the end of the frame, so the steps below still run.
        selfItemScript.UseItem();
        SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount--;
        // At zero the row disables and hides itself. Otherwise the label shows the new count.
        if(SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount <= 0)
        {
            itemButton.interactable = false;
            gameObject.SetActive(false);
            
        }
        else
        {
            itemAmountText.text = "X " + SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount;
        }
            SavableSingleton<SaveData>.Instance.Save();
    }
}

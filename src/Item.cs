/*
 * ItemStatus holds each item's display and shop data. Item publishes the scene's item list
 * statically. On Awake it fills any empty slot in the saved item data, so later code can read
 * haveAmount by list index.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class ItemStatus
{
    public Sprite itemImage;
    public string itemName;
    [Multiline]
    public string itemDisc;
    public int itemNumber;
    public int limitLevel;
    public int rareRate;
    public int value;

}

public class Item : MonoBehaviour
{
    public ItemScript[] itemList;

    public static Item s_item;

    private void Awake()
    {
        s_item = this;
        int loopCount = 0;
        // Assumes itemSaveDataList has at least as many slots as itemList. A null slot is replaced
        // by a fresh ItemSaveData.
        for (int i = 0; i < itemList.Length; i++)
        {
            try
            {
                int haveAmount = SavableSingleton<SaveData>.Instance.itemSaveDataList[i].haveAmount;
            }
            catch (System.NullReferenceException e)
            {
                loopCount++;
                SavableSingleton<SaveData>.Instance.itemSaveDataList[i] = new ItemSaveData();
            }
        }
    }


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

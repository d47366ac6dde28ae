/*
 * Shop window. Init rebuilds a row for each item the hero's level has unlocked and sizes the
 * scroll area. SelfClose hides the window, resumes the hero, destroys the rows and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopPanel : MonoBehaviour
{


    public Transform contentBG;

    public GameObject itemShopContentPrefab;

	// Use this for initialization
	void Start () {
	
	}


    // Update is called once per frame
    void Update()
    {

    }


    public void Init()
    {
        // Old rows are cleared first. Destroy takes effect at the end of the frame, so they still
        // count as children until then.
        foreach(Transform n in contentBG)
        {
            Destroy(n.gameObject);
        }
        int loopCount = 0;
        for (int i = 0; i < Item.s_item.itemList.Length; i++)
        {
            Debug.Log("アイテムの数は" + Item.s_item.itemList.Length);
            // limitLevel is the minimum hero level, so an item with limitLevel 5 appears once the
            // hero reaches level 5.
            if(Item.s_item.itemList[i].itemStatus.limitLevel <= Hero.s_hero.status.level)
            {
                loopCount++;
                GameObject newObj = Instantiate(itemShopContentPrefab);
                newObj.transform.SetParent(contentBG);
                newObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                newObj.transform.localScale = new Vector3(1f, 1f, 1f);
                ItemShopContent itemContent = newObj.GetComponent<ItemShopContent>();
                itemContent.ContentInit(Item.s_item.itemList[i], i);
            }
           
        }
        var panelSize = contentBG.GetComponent<RectTransform>().sizeDelta;
        // Same sizing as the inventory: 750 for up to three rows, otherwise 180 per row plus 20.
        if (loopCount <= 3)
        {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(panelSize.x, 750);
        }
        else
        {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(panelSize.x, 180 * loopCount + 20);
        }
        gameObject.SetActive(true);
    }

    public void SelfClose()
    {
        SoundManager.Instance.PlaySE(1);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
        foreach (Transform n in contentBG)
        {
            Destroy(n.gameObject);
        }
        // Saving here writes the counts and gold changed by PressBuy.
        SavableSingleton<SaveData>.Instance.Save();
    }
}

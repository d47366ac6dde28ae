/*
 * Shows one buyable entry with its gold value and handles the purchase. BuySoubi marks the save
 * slot as owned, deducts value from gold and marks this row as done. It then re-checks every row
 * under the panel's contentBG against the new gold balance, updates the header and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiShopContent : MonoBehaviour {

	public Image soubiImage;
	public Text soubiName;
	public Image zokuseiImage;

	public Text hpText;
	public Text atkText;
	public Text defText;
	public Text spText;
	public Text luckText;
	public Button buyButton;
	public Text valueText;

	private SoubiStatus selfStatus;
	private int listIndex;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetContent(SoubiStatus st,int index)
    {
		selfStatus = st;
		listIndex = index;

		soubiImage.sprite = st.soubiImage;
        soubiName.text = st.soubiName;
		zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[st.zokuseiNum];

		valueText.text = st.value + "";

	    hpText.text = st.hp.ToString();
        atkText.text = st.atk.ToString();
        defText.text = st.def.ToString();
        spText.text = st.speed.ToString();
        luckText.text = st.luck.ToString();

        // Rows the player cannot afford start disabled.
        CheckButton();
        }

	public void BuySoubi()
	{
		SoundManager.Instance.PlaySE(2);

		Debug.Log("装備の購入");

		// Values below 100 index bukiList, and values from 100 to 199 map to bouguList at
		// listIndex minus 100.
		if (listIndex < 100)
		{
			SavableSingleton<SaveData>.Instance.bukiSaveDataList[listIndex].getBoolInt = 1;
			SavableSingleton<SaveData>.Instance.moneyData.gold -= Soubi.s_soubi.bukiList[listIndex].value;

		}
		else if(listIndex >= 100 && listIndex < 200)
		{
			SavableSingleton<SaveData>.Instance.bouguSaveDataList[listIndex - 100].getBoolInt = 1;
			SavableSingleton<SaveData>.Instance.moneyData.gold -= Soubi.s_soubi.bouguList[listIndex - 100].value;
		}

		valueText.text = "済み";
		buyButton.interactable = false;

		foreach (Transform t in CommonCanvas.s_commonCanvas.soubiShopPanel.contentBG)
		{
			t.GetComponent<SoubiShopContent>().CheckButton();
		}

		Header.s_header.SetMoneyText();
		SavableSingleton<SaveData>.Instance.Save();
	}

	public void CheckButton()
	{
		// The row is disabled only when value exceeds gold, so an exactly equal balance can still
		// buy.
		if (selfStatus.value > SavableSingleton<SaveData>.Instance.moneyData.gold)
		{
			buyButton.interactable = false;
		}
	}
}

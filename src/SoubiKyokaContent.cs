/*
 * Shows one owned entry in the Kyoka list with its blueCrystal cost and performs the upgrade.
 * KyokaSoubi raises the saved plusAmount, recomputes the shared SoubiStatus in Soubi and deducts
 * the cost. It then re-checks every row under contentBG2 against the new balance, refreshes this
 * row and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiKyokaContent : MonoBehaviour
{

	public Image soubiImage;
	public Text soubiName;
	public Image zokuseiImage;
	public Text plusAmount;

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
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}


	public void SetContent(SoubiStatus st, int index)
	{
		selfStatus = st;
		listIndex = index;

		soubiImage.sprite = st.soubiImage;
		soubiName.text = st.soubiName;

		zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[st.zokuseiNum];

		valueText.text = st.cost + "";

		Koushin();
	}

	void Koushin()
	{
		if (selfStatus.plusAmount != 0)
		{
			plusAmount.text = "+" + selfStatus.plusAmount;
		}
		else
		{
			plusAmount.text = string.Empty;
		}

		hpText.text = selfStatus.hp.ToString();
		atkText.text = selfStatus.atk.ToString();
		defText.text = selfStatus.def.ToString();
		spText.text = selfStatus.speed.ToString();
		luckText.text = selfStatus.luck.ToString();


		CheckButton();
	}

	public void KyokaSoubi()
	{
		SoundManager.Instance.PlaySE(2);

		Debug.Log("装備の強化");

		// listIndex encodes the table. Values below 100 index bukiList, and values from 100 to 199
		// index bouguList after subtracting 100, so 103 means bouguList[3].
		if (listIndex < 100)
		{
			SavableSingleton<SaveData>.Instance.bukiSaveDataList[listIndex].plusAmount++;
			Soubi.s_soubi.bukiList[listIndex].Init(SavableSingleton<SaveData>.Instance.bukiSaveDataList[listIndex].plusAmount);
			// selfStatus is re-pointed to the entry Init just updated, so Koushin shows the new
			// stats.
			selfStatus = Soubi.s_soubi.bukiList[listIndex];

			SavableSingleton<SaveData>.Instance.moneyData.blueCrystal -= Soubi.s_soubi.bukiList[listIndex].cost;

		}
		else if(listIndex >= 100 && listIndex < 200)
		{
			SavableSingleton<SaveData>.Instance.bouguSaveDataList[listIndex - 100].plusAmount++;
			Soubi.s_soubi.bouguList[listIndex - 100].Init(SavableSingleton<SaveData>.Instance.bouguSaveDataList[listIndex - 100].plusAmount);
			selfStatus = Soubi.s_soubi.bouguList[listIndex - 100];

			SavableSingleton<SaveData>.Instance.moneyData.blueCrystal -= Soubi.s_soubi.bouguList[listIndex - 100].cost;
		}



		foreach (Transform t in CommonCanvas.s_commonCanvas.soubiShopPanel.contentBG2)
		{
			t.GetComponent<SoubiKyokaContent>().CheckButton();
		}

		Koushin();

		Header.s_header.SetMoneyText();
		SavableSingleton<SaveData>.Instance.Save();
	}

	public void CheckButton()
	{
		// Cost is compared with the current balance, so after one upgrade spends crystals, other
		// rows that are now unaffordable get disabled.
		if (selfStatus.cost > SavableSingleton<SaveData>.Instance.moneyData.blueCrystal)
		{
			buyButton.interactable = false;
		}
	}
}

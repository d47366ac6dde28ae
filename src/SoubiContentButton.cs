/*
 * Fills one row of the equipment list with an entry's sprite, name, plus level, zokusei icon and
 * stats. Pressing the row marks it as used and passes the row and its index to SoubiPanel, which
 * resets the row used before.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiContentButton : MonoBehaviour {

	public Image soubiImage;
	public Text soubiName;
	public Text plusAmountText;
	public Image zokuseiImage;


	public Text hpText;
	public Text atkText;
	public Text defText;
	public Text spText;
	public Text luckText;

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
		if (st.plusAmount != 0)
		{
			plusAmountText.text = "+" + st.plusAmount;
		}
		else
		{
			plusAmountText.text = string.Empty;
		}
		zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[st.zokuseiNum];

		hpText.text = st.hp.ToString();
		atkText.text = st.atk.ToString();
		defText.text = st.def.ToString();
		spText.text = st.speed.ToString();
		luckText.text = st.luck.ToString();

		GetComponent<Image>().color = new Color32(155, 155, 155, 255);

		// Rows whose limitLevel is above the hero's level turn black and stop responding, so they
		// cannot be chosen.
		if (st.limitLevel > Hero.s_hero.status.level)
		{
			GetComponent<Button>().interactable = false;
			GetComponent<Image>().color = new Color32(0, 0, 0, 255);
		}
	}

	public void UsingSoubi()
	{
		GetComponent<Image>().color = new Color32(204, 51, 0, 255);
		// The equipped row is made non-interactable, so the current choice cannot be pressed
		// again.
		GetComponent<Button>().interactable = false;
	}
	public void ResetSoubi()
	{
		Debug.Log("装着中でなくす");
		GetComponent<Image>().color = new Color32(155, 155, 155, 255);
		GetComponent<Button>().interactable = true;
	}

	public void PressSelf()
	{
		UsingSoubi();
		FindObjectOfType<SoubiPanel>().PressContentButton(this.gameObject, listIndex);
	}

}

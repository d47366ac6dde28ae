/*
 * Grants red or blue crystals once per save. On first contact with the Hero, the item sets its
 * oneDropItemList slot to 1. Any later Awake finds the non-zero slot and removes the object.
 */
using UnityEngine;

public class OneDropItem : MonoBehaviour
{

	public int oneDropItemNumber;
	public int amount;

	public bool isRed;

	void Awake()
	{
		if (SavableSingleton<SaveData>.Instance.oneDropItemList[oneDropItemNumber] != 0)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Hero")
		{
			SavableSingleton<SaveData>.Instance.oneDropItemList[oneDropItemNumber] = 1;
			SavableSingleton<SaveData>.Instance.Save();

			string[] text = new string[1];
			if (isRed == true)
			{
				SavableSingleton<SaveData>.Instance.moneyData.redCrystal += amount;
				text[0] = "<color=red>赤の秘石</color>を" + amount.ToString() + "個手に入れた。";
			}
			else
			{
				SavableSingleton<SaveData>.Instance.moneyData.blueCrystal += amount;
				text[0] = "<color=blue>ブルーメタル</color>を" + amount.ToString() + "個手に入れた。";
			}

			SavableSingleton<SaveData>.Instance.Save();
			Header.s_header.SetMoneyText();
			CommonCanvas.s_commonCanvas.textBox.GetMessageText(text);




			Destroy(gameObject);
		}
	}

}

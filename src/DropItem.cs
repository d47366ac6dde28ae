/*
 * Pickup that, on touching the Hero, adds amount to either the red or the blue crystal count,
 * saves, refreshes the header money text, shows a one-line message and destroys itself.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {

	public int amount;

	public bool isRed;

	void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Hero")
        {
			string[] arStr = new string[1];
            if (isRed)
            {
                SaveData.Instance.moneyData.redCrystal += amount;
				arStr[0] = "<color=red>赤の秘石</color>を"+ amount +"個手に入れた。";
            }
            else
            {
                SaveData.Instance.moneyData.blueCrystal += amount;
				arStr[0] = "<color=blue>ブルーメタル</color>を"+ amount +"個手に入れた。";
            }
			SaveData.Instance.Save();
            Header.s_header.SetMoneyText();
			CommonCanvas.s_commonCanvas.textBox.GetMessageText(arStr);
			Destroy(gameObject);
        }
	}
}

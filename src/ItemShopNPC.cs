/*
 * On collision with the Hero, opens the rare shop if this object is tagged RareShop, otherwise the
 * item shop.
 */
using UnityEngine;

public class ItemShopNPC : NPC {

	void OnCollisionEnter2D (Collision2D col) {
		if(col.gameObject.tag == "Hero" && tag == "RareShop"){
			CommonCanvas.s_commonCanvas.OpenRareShopPanel();

		}else if(col.gameObject.tag == "Hero" && tag != "RareShop"){
			CommonCanvas.s_commonCanvas.OpenItemShopPanel();
		}
	}

	public override void HitedHero (){
	}
}

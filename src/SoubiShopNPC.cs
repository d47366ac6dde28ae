/*
 * The equipment shop panel opens whenever the Hero collides with this NPC.
 */
using UnityEngine;

public class SoubiShopNPC : NPC
{
	public override void HitedHero()
	{
		
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Hero")
		{
			CommonCanvas.s_commonCanvas.OpenSoubiShopPanel();
		}
	}

}

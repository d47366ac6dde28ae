/*
 * Experience item: plays a sound and grants expAmount experience to the hero.
 */
using UnityEngine;

public class ItemExp : ItemScript
{

    public int expAmount;


    public override void UseItem()
    {
        base.UseItem();
        SoundManager.Instance.PlaySE(4);
        Hero.s_hero.AddHeroExp(expAmount);
    }
}

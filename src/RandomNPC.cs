/*
 * NPC that passes its lines to the text box's ShowRandomText instead of GetText when talked to.
 */
using UnityEngine;

public class RandomNPC : NPC {
    

    public override void HitedHero()
    {
        CommonCanvas.s_commonCanvas.textBox.ShowRandomText(talkList);
	}
}

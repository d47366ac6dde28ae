/*
 * HitedHero shows talkList through the text box's ShowLevelText.
 */
using UnityEngine;

public class LevelNPC : NPC {

	public override void HitedHero (){
		CommonCanvas.s_commonCanvas.textBox.ShowLevelText(talkList);
	}
}

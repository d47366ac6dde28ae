/*
 * Opens the douga panel once koukokuAmount exceeds beforeDougaKoukokuCount by more than 8;
 * otherwise shows talkList.
 */
using UnityEngine;

public class DougaNPC : NPC {
	public override void HitedHero (){
		if(SavableSingleton<SaveData>.Instance.koukokuAmount > SavableSingleton<SaveData>.Instance.beforeDougaKoukokuCount + 8){
			CommonCanvas.s_commonCanvas.dougaPanel.Init();
		}else{
			CommonCanvas.s_commonCanvas.textBox.GetText(talkList);
		}
	}
}

/*
 * Destroys itself once the save marks its friend obtained; otherwise loads sprites named by the
 * friend panel entry and opens the friend text box in HitedHero.
 */
using UnityEngine;

public class FriendNPC : NPC {
	public FriendTextSet friendTextSet;

	void Start (){
		if(SavableSingleton<SaveData>.Instance.friendDataList[friendTextSet.friendNumber].getBoolInt != 0){
			GameObject.Destroy(gameObject);
		}
		this.npcImageName = CommonCanvas.s_commonCanvas.friendPanel.contentList[friendTextSet.friendNumber].imageName;
		this.charaImageList = Resources.LoadAll<Sprite>("NPC/"+ npcImageName);
	}

	public override void HitedHero (){
		CommonCanvas.s_commonCanvas.friendTextBox.Init(friendTextSet,gameObject);
	}
}

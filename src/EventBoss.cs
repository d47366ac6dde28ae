/*
 * Event counterpart of the boss script. The first Hero contact stops the hero and shows the intro
 * lines. When the sibling Enemy's hp reaches zero, it shakes the screen and shows the closing
 * lines. Only if this boss's slot in eventBossCrystalBoolIntList is still 0 does it mark the slot,
 * drop a red crystal and save; eventRank is not changed.
 */
using UnityEngine;

public class EventBoss : MonoBehaviour {

	public int eventBossNumber;

	[Multiline]
	public string[] bossString;

	[Multiline]
	public string[] bossEndString;


    bool isTalked;
    bool isDeathTalked;

    EnemyStatus selfStatus;
    
    void Awake()
    {
        selfStatus = GetComponent<Enemy>().status;
    }

    void Start()
    {
        // bossBool keeps Enemy.Death from scheduling a respawn.
        selfStatus.BossInit();
        // maxHp takes the current hp so the bar is measured from the boss's starting hp.
        GetComponent<Enemy>().maxHp = selfStatus.hp;
    }

    void Update()
    {
        if (selfStatus.hp <= 0 && !isDeathTalked)
        {

            isDeathTalked = true;
            CommonCanvas.ShakeDisplay();
            CommonCanvas.s_commonCanvas.textBox.GetText(bossEndString);
            SoundManager.Instance.PlaySE(9);
            if(SaveData.Instance.eventBossCrystalBoolIntList[eventBossNumber] == 0){
                SaveData.Instance.eventBossCrystalBoolIntList[eventBossNumber] = 1;
                GameObject crystalObj = Instantiate(CommonCanvas.s_commonCanvas.redCrystal);
                crystalObj.transform.position = transform.position;
                SaveData.Instance.Save();
            }
            
        }

    }

    public void BossTalk()
    {

        CommonCanvas.ShakeDisplay();
        Hero.s_hero.touchPoint.MoveStopOnly();

        CommonCanvas.s_commonCanvas.textBox.GetText(bossString);
        SoundManager.Instance.PlaySE(13);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Hero" && !isTalked)
        {
            isTalked = true;
            BossTalk();
        }
    }
}

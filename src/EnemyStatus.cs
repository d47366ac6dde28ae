/*
 * Serializable stat block for an enemy. Init copies a template at normal strength, EventInit
 * scales it by an integer rate, and BossInit marks it as a boss so Enemy.Death does not respawn
 * it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyStatus {
	public int zokuseiNum;
	public int defaultHp = 10;

    [HideInInspector]
	public long hp = 10;
	public int atk = 1;
	public int def;
	public float speed = 1;
	public int luck = 1;
	public int exp = 3;
	public int coin = 3;

	[HideInInspector]
	public bool bossBool;

	public void Init(EnemyStatus getStatus)
    {
		zokuseiNum = getStatus.zokuseiNum;
        defaultHp = getStatus.defaultHp;
		hp = defaultHp;
		atk = getStatus.atk;
		def = getStatus.def;
		speed = getStatus.speed;
		luck = getStatus.luck;
		exp = getStatus.exp;
		coin = getStatus.coin;
		bossBool = false;
	}

	/// <summary>
	/// Example with rate 2: defaultHp 10 becomes (int)(10*2*1.5) = 30 and exp 3 becomes
	/// (int)(3*2*1.3) = 7. Speed is copied unscaled.
	/// </summary>
	public void EventInit(EnemyStatus getStatus,int rate)
    {
		zokuseiNum = getStatus.zokuseiNum;
        defaultHp = (int)(getStatus.defaultHp* rate * 1.5f);
		hp = defaultHp;
		atk = getStatus.atk *  rate;
		def = getStatus.def * rate;
		speed = getStatus.speed;
		luck = getStatus.luck * rate;
        exp = (int)(getStatus.exp * rate * 1.3f);
        coin = getStatus.coin *  rate;
		bossBool = false;
	}


	public void CopyStatus(EnemyStatus originalStatus)
    {
		this.zokuseiNum = originalStatus.zokuseiNum;
	}

	public void BossInit()
    {
		bossBool = true;
	}
}

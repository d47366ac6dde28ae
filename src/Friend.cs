/*
 * FriendStatus holds a companion's stats: FriendStatusInit derives them from base values,
 * per-point rates and the saved plusAmount, and CopyStatus moves them into the live companion.
 * Friend is one persistent companion that stays inactive until Init copies a status in, loads its
 * sprites and places it on the hero. Each physics step it trails the hero or, once beside the hero
 * with an enemy found, closes in and attacks whenever atkWaitTime passes its interval. Enemy hits
 * arrive through DamageCalc, which mirrors HP into the FriendPanel entry at
 * FriendPanel.openContntNumber and hides the companion at zero.
 */
using UnityEngine;

[System.Serializable]
public class FriendStatus{

	[HideInInspector] public int maxHp;
	public int hp;
	public int atk;
	public int def;
	public float speed;
	public int luck;

	[HideInInspector] public int indexNumber;	//CommonCanvas.s_commonCanvas.friendPanel.contentListのインデックス
	[HideInInspector] public int plusAmount;	//種族値上昇量
	public int kiso_hp;
	public int kiso_atk;
	public int kiso_def;
	public int kiso_sp;
	public int kiso_luck;

	public float rate_hp;
	public float rate_atk;
	public float rate_def;
	public float rate_sp;
	public float rate_luck;

	/// <summary>
	/// -1 means never set; CopyStatus then starts the copy at full hp.
	/// </summary>
	[HideInInspector] public int nowHp = -1;

	/// <summary>
	/// Each stat is the base plus the truncated rate times plusAmount: kiso_atk 10, rate 1.5 and
	/// plusAmount 3 give 14.
	/// </summary>
	public void FriendStatusInit(int saveDataNum){
		//フレンドのステータス設定
		indexNumber = saveDataNum;
		plusAmount = SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].plusAmount;
		hp = kiso_hp + (int)(rate_hp * plusAmount);
		atk = kiso_atk + (int)(rate_atk * plusAmount);
		def = kiso_def + (int)(rate_def * plusAmount);
		speed = kiso_sp + (int)(rate_sp * plusAmount);
		luck = kiso_luck + (int)(rate_luck * plusAmount);

		// Speed 10 gives 2 - 1/1.5, about 1.33 s between attacks, and speed 100 about 0.67 s; from
		// about 638 the 0.13 s floor applies.
		float atkInterval = 2.0f - Mathf.Log10(speed) / 1.5f;
		if(atkInterval < 0.13f){
			atkInterval = 0.13f;
		}
		// From here on, speed holds the attack interval in seconds, not the stat.
		speed = atkInterval;
		maxHp = hp;
	}

	public void CopyStatus(FriendStatus originalStatus){
		hp = originalStatus.hp;
		atk = originalStatus.atk;
		def = originalStatus.def;
		speed = originalStatus.speed;
		luck = originalStatus.luck;
		if(originalStatus.nowHp != -1){
			nowHp = originalStatus.nowHp;
		}else{
			nowHp = originalStatus.hp;
		}
		maxHp = hp;
	}
}

public class Friend : MonoBehaviour {
	public static Friend s_friend;

	private Sprite[] charaImageList = new Sprite[12];
	private SpriteRenderer sp;
	private int[] intList = new int[]{1,0,1,2};
	private int spriteNum;
	private int stateNumber;

	public string npcImageName;
	public int defaultStateNumber;

	private bool isNearEnemy;
	private bool isNearHero;
	private GameObject nearObj;
	private float searchTime;

	public Transform hpBar;
	public Transform atkBar;
	public FriendStatus friendStatus;

	private float atkWaitTime;

	void Awake (){
		if (s_friend != null){
			Destroy(this.gameObject);
		}else{
			DontDestroyOnLoad(this.gameObject);
			s_friend = this;
			this.GetComponent<Animator>().speed = 2.5f;
			sp = this.transform.FindChild("NPCImage").GetComponent<SpriteRenderer>();
			// Hidden until Init activates it, so nothing runs before a status has been copied in.
			this.gameObject.SetActive(false);

		}
	}

	// Use this for initialization
	void Start () {
	
	}

	public void Init(FriendStatus origin,string imageName){
		//素体の読み込みとか、フレンドのステータス設定
		npcImageName = imageName;
		if(npcImageName == string.Empty){
			npcImageName = "000";
		}
		charaImageList = Resources.LoadAll<Sprite>("NPC/"   + npcImageName);

		stateNumber = defaultStateNumber;

		this.gameObject.SetActive(true);
		this.transform.position = Hero.s_hero.transform.position;

		//フレンド再会の設定
		friendStatus.CopyStatus(origin);
		CalcHpBar();
	}

	void FixedUpdate (){
		//フレンドの移動
		if(Vector2.Distance(this.transform.position,Hero.s_hero.transform.position) > 5.0f){
			// Beyond 5 units from the hero it drops its target and timer and goes back to
			// following.
			isNearHero = false;
			nearObj = null;
			atkWaitTime = 0.0f;
		}
		if(isNearEnemy && isNearHero && nearObj != null){
			if(Vector2.Distance(this.transform.position,nearObj.transform.position) > 0.8f){
				this.transform.position = Vector2.MoveTowards(this.transform.position,nearObj.transform.position,5.0f * Time.deltaTime);
			}

			//攻撃
			if(!CommonCanvas.isSomeThingPanelOpen){
				// The timer pauses while any CommonCanvas panel is open.
				atkWaitTime += Time.deltaTime;
			}
			if(atkWaitTime > friendStatus.speed){
				atkWaitTime = 0.0f;
				Debug.Log("敵に攻撃");
				AttackCalc(nearObj.GetComponent<Enemy>());
			}
		}else{
			// Lerp covers 1.5 × deltaTime of the gap each step, so the friend slows near the hero;
			// inside 1.3 units it stops and sets isNearHero.
			if(Vector2.Distance(this.transform.position,Hero.s_hero.transform.position) > 1.3f){
				//プレイヤーとフレンドとの距離をとる
				this.transform.position = Vector2.Lerp(this.transform.position,Hero.s_hero.transform.position,1.5f * Time.deltaTime);
			}else{
				atkWaitTime = 0.0f;
				isNearHero = true;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		atkBar.localScale = new Vector3(atkWaitTime / friendStatus.speed,1,1);

		//敵探索
		searchTime += Time.deltaTime;
		// Searches about once a second and only beside the hero; serchTag clears isNearEnemy when
		// nothing is in range.
		if(searchTime >= 1.0f && isNearHero){
			nearObj = serchTag(this.gameObject,"Enemy");
			searchTime = 0;
			if(nearObj != null){
				isNearEnemy = true;
			}
		}

		float angle;

		//向き変更
		//敵が見つかったらそちらに向く
		if(isNearEnemy && isNearHero && nearObj != null){
			angle = GetAim(this.transform.position,nearObj.transform.position);
			if(nearObj.GetComponent<Enemy>().status.hp <= 0){
				isNearEnemy = false;
			}
		}else{
			angle = GetAim(this.transform.position,Hero.s_hero.transform.position);
		}
		//stateNumberで向きを調整
		if (angle < -45.0f && angle > -135.0f){
			// Angle runs counter-clockwise from +x: a target below picks 0, left 3, above 9 and
			// right 6, each the first of the three sprites Changer cycles.
			stateNumber = 0;
		}else if(angle <= -135.0f || angle >= 135.0f){
			stateNumber = 3;
		}else if (angle > 45.0f && angle < 135.0f){
			stateNumber = 9;
		}else if(angle <= 45.0f && angle >= -45.0f){
			stateNumber = 6;
		}
	}

	//こちらの攻撃処理
	public void AttackCalc(Enemy enemy){
		//AtkCalcにより敵に攻撃する
		int dmg = AtkCalc(enemy);
		// AtkCalc gives -1 for an evaded attack, 0 when the formula truncates to nothing, and
		// otherwise the damage.
		if(dmg == 0){
			//防御力>ダメージの場合
			dmg = Mathf.RoundToInt(1.0f * Random.Range(0.7f, 1.3f));
			// Random.Range(0.7, 1.3) always rounds to 1, so this deals exactly 1.
			enemy.status.hp -= dmg;
			EffectCanvas.ShowDamageText(enemy.transform.position,dmg + "");

		}else if(dmg == -1){
			//攻撃側の命中度低い→MISS
			SoundManager.Instance.PlaySE(14);
			EffectCanvas.ShowDamageText(enemy.transform.position,"MISS");
			return ;
		}else{
			//ダメージ表示
			SoundManager.Instance.PlaySE(15);
			if(CriCalc(enemy)){
				// Integer division: damage 20 with a luck lead of 45 becomes 20 × 2.5 = 50, and
				// leads under 30 give 1.5.
				dmg = (int)(dmg * (1.5f + (friendStatus.luck - enemy.status.luck)/30));
				EffectCanvas.ShowCriDamageText(enemy.transform.position,dmg + "");
			}else{
				EffectCanvas.ShowDamageText(enemy.transform.position,dmg + "");
			}
			enemy.status.hp -= dmg;
		}
		CheckDeathEnemy(enemy);
	}

	public bool CheckDeathEnemy(Enemy enemy){
		if(enemy.status.hp <= 0){
			//敵消滅、経験値などを手に入れる処理
			enemy.Death();
			return true;
		}else{
			enemy.DamageEffect();
		}
		return false;
	}


	//敵側のプレイヤー攻撃処理
	public void DamageCalc(Enemy enemy){
		Debug.Log("敵がフレンドに攻撃");
		//攻撃前のランダム回避
		int searchRatio = friendStatus.luck - enemy.status.luck;
		// Evasion happens only when the friend is luckier: the chance is the lead over 300, capped
		// at 270/300, so a lead of 30 gives 10%.
		if(searchRatio > 0){	//幸運度で差が付いている＆防御行動ならば回避判定をしてみる
			int rand = Random.Range (0 , 300);
				searchRatio = Mathf.Min(searchRatio,270);	//最大75%まで 100 - 270/30 + 7 = 75
			if(rand < searchRatio){	//回避する
				EffectCanvas.ShowDamageText(this.transform.position,"MISS");
				return ;
			}
		}

		//ダメージ算出
		float coe = Mathf.Min(enemy.status.atk / ((friendStatus.def + 1.0f) * (friendStatus.def + 1.0f) ),1.0f);//1.0f;	//防御力補正係数算出
		// (30 - 4)/15 is about 1.73 and never below 1, so that hit is about 52 before the ±10%
		// spread.
		float dmg_param = Mathf.Max(1.0f, (enemy.status.atk - friendStatus.def) / 15.0f);			//ダメージ差分補正係数
		int dmg = (int)((enemy.status.atk * coe * dmg_param) * Random.Range(0.9f, 1.1f));		//ダメージ決定

		//クリティカルダメージ倍率
		float critical_rate = Random.Range(0,100);
		// Int Random.Range yields 0 to 99, so rolls of 0, 1 and 2 make a 3% critical chance.
		if(critical_rate > 2.0f){	//通常のダメージ
			friendStatus.nowHp -= dmg;
			EffectCanvas.ShowDamageText(this.transform.position,dmg +"");
		}else{
			dmg = (dmg+1) * 3; //クリティカルダメージ
			friendStatus.nowHp -= dmg;
			EffectCanvas.ShowCriDamageText(this.transform.position,dmg +"");
		}
		if(friendStatus.nowHp <= 0){
			friendStatus.nowHp = 0;
			//再会できない処理
			FriendPanel.s_FriendPanel.contentList[FriendPanel.openContntNumber].friendStatus.nowHp = 0;
			// The panel entry is written first because FriendDeath resets openContntNumber to -1.
			FriendDeath();
			enemy.isHitedFriend = false;
		}else{
			FriendPanel.s_FriendPanel.contentList[FriendPanel.openContntNumber].friendStatus.nowHp = friendStatus.nowHp;
		}
		//ダメージ表示
		DamageEffect();
	}


	//当たりの削除
	public void RemoveHit(){
		if(nearObj != null){
			nearObj.GetComponent<Enemy>().isHitedFriend = false;
		}
		nearObj = null;
		isNearEnemy = false;
		atkWaitTime = 0.0f;
	}

	public void FriendDeath(){
		SoundManager.Instance.PlaySE(17);
		FriendPanel.s_FriendPanel.contentList[FriendPanel.openContntNumber].isDeath = true;
		FriendPanel.openContntNumber = -1;
		this.gameObject.SetActive(false);
		RemoveHit();

	}

	public void DamageEffect(){
		if(!sp.gameObject.GetComponent<iTween>())
			iTween.ColorFrom(sp.gameObject, iTween.Hash("color", new Color(255,0,0),"time", 0.5f,"delay", 0.01f));
		CalcHpBar();
	}

	public void CalcHpBar(){
		if(friendStatus.nowHp <= 0){
			hpBar.localScale = new Vector3(0, 1, 1);
		}else if(friendStatus.nowHp >= friendStatus.maxHp){
			hpBar.localScale = new Vector3(1, 1, 1);
			friendStatus.nowHp = friendStatus.maxHp;
		}else{
			hpBar.localScale = new Vector3((float)friendStatus.nowHp / (float)friendStatus.maxHp, 1, 1);
		}
	}

	public int AtkCalc(Enemy e){
		//攻撃前のランダム回避
		int searchRatio = e.status.luck - friendStatus.luck;
		// Miss chance is the enemy's luck lead in percent against a 0..99 roll.
		if(searchRatio > 0){	//幸運度で差が付いている＆防御行動ならば回避判定をしてみる
			int rand = Random.Range (0 , 100);
			if(rand < searchRatio){	//回避する
				return -1;
			}
		}

		//ダメージ算出
		float coe = Mathf.Min(friendStatus.atk / (e.status.def + 1.0f),1.0f);	//防御力補正係数算出
		float dmg = Mathf.Max(1.0f, (friendStatus.atk - e.status.def) / 18.0f);			//ダメージ差分補正係数
		int damage = (int)((friendStatus.atk * coe * dmg) * Random.Range(0.9f, 1.1f));	//ダメージ決定
		return damage;
	}

	//Heroによるクリティカル計算
	public bool CriCalc(Enemy e){
		int searchRatio = friendStatus.luck - e.status.luck;
		// The chance is 7% plus 1% per full 20 points of luck lead, and only when the lead is
		// positive: a lead of 45 gives 9%.
		int rand = Random.Range (0 , 100);
		//幸運の差 / 20 + 7 > 乱数
		if(searchRatio > 0 && searchRatio / 20 + 7 > rand){
			return true;
		}else{
			return false;
		}
	}

	//指定したタグの中で最も距離が近いものを返す
	GameObject serchTag(GameObject nowObj,string tagName){
		float dist = 0;
		float minDist = 0;
		GameObject minDistObj = null;

		foreach(Enemy enemy in FindObjectsOfType(typeof(Enemy))){
			if(enemy.status.hp > 0){
				dist = Vector2.Distance(enemy.transform.position,nowObj.transform.position);
			}
			if(minDist == 0 || minDist > dist){
				minDist = dist;
				minDistObj = enemy.gameObject;
			}
		}
		if(minDist != 0 && minDist < 4.0f){
			return minDistObj;
		}else{
			isNearEnemy = false;
			return null;
		}
	}

	//角度を取得
	public float GetAim(Vector2 p1,Vector2 p2){
		// dy holds the x difference and dx the y difference, so the result is the standard angle:
		// straight above gives 90, straight left 180.
		float dy = p2.x - p1.x;
		float dx = p2.y - p1.y;
		float rad = Mathf.Atan2(dx,dy);
		return rad * Mathf.Rad2Deg;
	}

	//アニメーション用メソッド
	public void Changer(){
		// With stateNumber 6 the sprites cycle 7, 6, 7, 8, so stateNumber 9 needs 12 sprites.
		sp.sprite = charaImageList[intList[spriteNum] + stateNumber];
		if(spriteNum < 3){
			spriteNum++;
		}else{
			spriteNum = 0;
		}
	}

}

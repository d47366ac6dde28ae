/*
 * HeroStatus rebuilds the hero's stats from five saved allocation points plus the equipped weapon
 * and armor in Soubi.s_soubi, and hands the raw speed to TouchPoint before turning it into an
 * attack interval. Hero is one persistent instance: trigger contacts fill hitEnemyList,
 * FixedUpdate attacks its first entry each time atkWaitTime passes the interval, and enemies
 * strike back through DamageCalc. Level, spare points and the experience bar are derived from the
 * saved totalExp by CalcHeroLevel, and CommonCanvas.isSomeThingPanelOpen pauses the attack timer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class HeroStatus{

	const int BASIC_HP = 100;

	[HideInInspector]public int maxHp;
	public int hp;
	public int atk;
	public int def;
	public float speed;
	public int luck;
	public int nowHp;

	public int level = 1;

	[HideInInspector]public int atkZokuseiNum;
	[HideInInspector]public int defZokuseiNum;

	[HideInInspector]public int kiso_hp;
	[HideInInspector]public int kiso_atk;
	[HideInInspector]public int kiso_def;
	[HideInInspector]public int kiso_sp;
	[HideInInspector]public int kiso_luck;

	public void HeroStatusInit(){
		float hpPoint = SavableSingleton<SaveData>.Instance.heroSaveData.pointList[0];
		// hpPoint 5 gives 100 + 5 × 1.5 × 32 = 340; the other stats grow linearly, with three
		// attack, two defence, one speed and one luck per point.
		kiso_hp = BASIC_HP + (int)(hpPoint * (hpPoint / 10.0f + 1.0f) * 32.0f) ;
		kiso_atk = 3 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[1] * 3;
		kiso_def = 1 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[2] * 2;
		kiso_sp = 1 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[3];
		kiso_luck = 1 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[4];

		int buki_num = SavableSingleton<SaveData>.Instance.heroSaveData.buki_number;
		int bougu_num = SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number;
		// buki_number and bougu_number index Soubi's lists, so both must be valid and
		// Soubi.s_soubi must be set before this runs.
		atkZokuseiNum = Soubi.s_soubi.bukiList[buki_num].zokuseiNum;
		defZokuseiNum = Soubi.s_soubi.bouguList[bougu_num].zokuseiNum;
		hp = kiso_hp + Soubi.s_soubi.bukiList[buki_num].hp + Soubi.s_soubi.bouguList[bougu_num].hp;
		atk = kiso_atk + Soubi.s_soubi.bukiList[buki_num].atk + Soubi.s_soubi.bouguList[bougu_num].atk;
		def = kiso_def + Soubi.s_soubi.bukiList[buki_num].def + Soubi.s_soubi.bouguList[bougu_num].def;

		int sp = kiso_sp + Soubi.s_soubi.bukiList[buki_num].speed + Soubi.s_soubi.bouguList[bougu_num].speed;
		// This needs Hero.s_hero, so it cannot run before Hero.Awake; movement gets the raw speed,
		// and attacks get the interval below.
		Hero.s_hero.touchPoint.MoveSpeedInit(sp);
		
		// Same curve as the friend: sp 10 gives about 1.33 s, with a 0.13 s floor.
		float atkInterval = 2.0f - Mathf.Log10(sp) / 1.5f;
		if(atkInterval < 0.13f){
			atkInterval = 0.13f;
		}
		speed = atkInterval;

		luck = kiso_luck + Soubi.s_soubi.bukiList[buki_num].luck + Soubi.s_soubi.bouguList[bougu_num].luck;
		maxHp = hp;
	}
}

public class Hero : MonoBehaviour {
	private const float EXP_RATE = 1.13f;
	private const float FURI_ZOKUSEI_RATE = 0.8f;
	private const float YURI_ZOKUSEI_RATE = 1.2f;

	public static Hero s_hero;

	public HeroStatus status;
	public Text heroLevelText;
	public Transform heroExpBar;
	public Transform heroHpBar;
	public Text heroHpText;
	public Transform heroAtkBar;

		/// <summary>
		/// Experience needed for the current level alone; nextTotalExp is the cumulative total at
		/// which the next level starts.
		/// </summary>
		long nextExp = 10;
	[HideInInspector] public long nextLevelAmount;
		long nextTotalExp;
	[HideInInspector] public bool isHitedEnemy;
	[HideInInspector] public List<Enemy> hitEnemyList;
	[HideInInspector] public TouchPoint touchPoint;
		float atkWaitTime;
	GameObject childImage;
	Animator imageAnim;

	// ---- Save/Load の動作確認で追加したコード ---- //

	// ゲームをリセットするメソッド
	// （SaveDataが保持しているプレイヤーデータを初期化した上で保存、を呼び出している）
	public void Reset(){
		SavableSingleton<SaveData>.Instance.Reset();
	}

	// ----------------------------------------- //

	void Awake (){
        if (s_hero != null){
            Destroy(this.gameObject);
		} else {
            DontDestroyOnLoad(this.gameObject);
            s_hero = this;
			childImage = this.transform.FindChild("HeroImage").gameObject;
			touchPoint = GetComponent<TouchPoint>();
			imageAnim = childImage.GetComponent<Animator>();
			// TouchPoint is ready before Start, where HeroStatusInit calls MoveSpeedInit on it.
			touchPoint.Init();
			hitEnemyList = new List<Enemy>();
        }
	}

	void Start () {
		// Stats come first, then full HP; CalcHeroLevel must precede CalcExpBar, which reads
		// nextTotalExp and nextExp.
		status.HeroStatusInit();
		status.nowHp = status.maxHp;
		CalcHpBar();
		CalcHeroLevel();
		CalcExpBar();
	}

	void Update (){
		//プレイヤーの攻撃待機中ゲージの表示
		float scale = Mathf.Min(atkWaitTime / status.speed,1.0f);
		heroAtkBar.localScale = new Vector3(scale,1,1);
	}

	// ゲーム開始後 0.02(s) ごとに呼び出されるメソッド
	void FixedUpdate (){
		if(isHitedEnemy){
			if(!CommonCanvas.isSomeThingPanelOpen && hitEnemyList.Count != 0){
				atkWaitTime += Time.deltaTime;
			}
			if(atkWaitTime > status.speed && hitEnemyList.Count != 0){
				atkWaitTime = 0;
				// Targets the oldest contact; a dead one is dropped and the timer restarts for the
				// next.
				if(hitEnemyList[0].status.hp > 0){
					imageAnim.SetTrigger("Hit");
					AttackCalc(hitEnemyList[0]);
				}else{
					hitEnemyList.RemoveAt(0);
					AtkStop();
				}
			}else if(hitEnemyList.Count == 0){
				isHitedEnemy = false;
				atkWaitTime = 0;
			}
		}else{
			atkWaitTime = 0;
		}
	}

	//重複して当たった場合でも、攻撃停止できるように
	public void SetNoneEnemy(){
		hitEnemyList.Clear();
		isHitedEnemy = false;
	}

	//HPをMAXにする回復メソッド
	// ---- Save/Load の動作確認で修正したコード ---- //
	public void HeelMax(){
		status.nowHp = status.maxHp;
		CalcHpBar();
	}
	public void Heel(int amount){
		status.nowHp += amount;
		CalcHpBar();
	}
	// ----------------------------------------- //

	//気を付けるのは、statusのステータスはコピーであって、公式の実態ではないこと
	//このクラスからプレイヤーステータスを直接変更したとしても、無意味である！
	//ダメージ計算式 = 攻撃力 * 攻撃力 / [ 攻撃力 , 攻撃力 + 防御 ] * { ダメージ差分 / 15  } * { 1.0(最低保証) , 攻撃力(最高保証) / 防御力 }
	//long型でないと、途中の割り算で小数が切り落とされて記録される。ミス＝乱数ではだめ。
	public long AtkCalc(Enemy e){
		//攻撃前のランダム回避
		int searchRatio = e.status.luck - status.luck;
		if(searchRatio > 0){	//幸運度で差が付いている＆防御行動ならば回避判定をしてみる
			int rand = Random.Range (0 , 100);
			if(rand < searchRatio){	//回避する
				return -1;
			}
		}

		//ダメージ算出
		float coe = Mathf.Min(status.atk / (e.status.def + 1.0f),1.0f);	//防御力補正係数算出
		float dmg = Mathf.Max(1.0f, (status.atk - e.status.def) / 18.0f);			//ダメージ差分補正係数
		long damage = (int)((status.atk * coe * dmg) * Random.Range(0.9f, 1.1f));	//ダメージ決定
		return damage;
	}

	public float ZokuseiAtkCalc(int atkZokusei,int defZokusei ){
		float rate = 1.0f;
		// If either side is 0 the rate is 1.0; otherwise 1 vs 3, 2 vs 1 and 3 vs 2 give 1.2, the
		// reverse pairs give 0.8, and equal or other values give 1.0.
		if(atkZokusei == 0 || defZokusei == 0){		//無属性だった場合は変化なし
		}else if(atkZokusei == 1){	//火属性の場合
			if(defZokusei == 2){	//水だった場合
				rate = FURI_ZOKUSEI_RATE;
			}else if(defZokusei == 3){	//樹だった場合
				rate = YURI_ZOKUSEI_RATE;
			}
		}else if(atkZokusei == 2){	//水属性の場合
			if(defZokusei == 1){	//火だった場合
				rate = YURI_ZOKUSEI_RATE;
			}else if(defZokusei == 3){	// 樹だった場合
				rate = FURI_ZOKUSEI_RATE;
			}
		}else if(atkZokusei == 3){	//樹属性の場合
			if(defZokusei == 1){	//火だった場合
				rate = FURI_ZOKUSEI_RATE;
			}else if(defZokusei == 2){	//水だった場合
				rate = YURI_ZOKUSEI_RATE;
			}
		}
		return rate;
	}

	public bool CriCalc(Enemy e){
		int searchRatio = status.luck - e.status.luck;
		int rand = Random.Range (0 , 100);
		//幸運の差 / 20 + 7 > 乱数
		if(searchRatio > 0 && searchRatio / 20 + 7 > rand){
			return true;
		}else{
			return false;
		}
	}

	public bool CheckDeathEnemy(Enemy enemy){
		if(enemy.status.hp <= 0){
			//敵消滅、経験値などを手に入れる処理
			hitEnemyList.Remove(enemy);
			enemy.Death();
			AtkStop();
			return true;
		}else{
			enemy.DamageEffect();
		}
		return false;
	}
	public void AttackCalc(Enemy enemy){
		//AtkCalcにより敵に攻撃する
		long dmg = AtkCalc(enemy);
		if(dmg == 0){
			//防御力>ダメージの場合
			dmg = Mathf.RoundToInt(1.0f * Random.Range(0.7f, 1.3f));
			// Random.Range(0.7, 1.3) always rounds to 1, so a zero result still deals 1.
			enemy.status.hp -= dmg;
			EffectCanvas.ShowDamageText(enemy.transform.position,dmg + "");
			
		}else if(dmg == -1){
			//攻撃側の命中度低い→MISS
			SoundManager.Instance.PlaySE(14);
			EffectCanvas.ShowDamageText(enemy.transform.position,"MISS");
			return ;
		}else{
			//ダメージ表示
			SoundManager.Instance.PlaySE(5);
			// The element factor applies before the critical: 100 with attacker 1 against defender
			// 3 becomes 120, and a critical with a luck lead of 30 makes it 300.
			dmg = (int)(dmg * ZokuseiAtkCalc(status.atkZokuseiNum,enemy.status.zokuseiNum));
			if(CriCalc(enemy)){
				dmg = (int)(dmg * (1.5f + (status.luck - enemy.status.luck)/30));
				EffectCanvas.ShowCriDamageText(enemy.transform.position,dmg + "");
			}else{
				EffectCanvas.ShowDamageText(enemy.transform.position,dmg + "");
			}
			enemy.status.hp -= dmg;
		}
		CheckDeathEnemy(enemy);
	}



	//敵側のプレイヤー攻撃処理
		//ダメージ算出
		//ダメージ増減
		//HP減算
		//ゲームオーバー処理
	public void DamageCalc(Enemy enemy){
		//攻撃前のランダム回避
		int searchRatio = status.luck - enemy.status.luck;
		if(searchRatio > 0){	//幸運度で差が付いている＆防御行動ならば回避判定をしてみる
			int rand = Random.Range (0 , 300);
				searchRatio = Mathf.Min(searchRatio,270);	//最大75%まで 100 - 270/30 + 7 = 75
			if(rand < searchRatio){	//回避する
				EffectCanvas.ShowDamageText(this.transform.position,"MISS");
				return ;
			}
		}

		//ダメージ算出
		float coe = Mathf.Min(enemy.status.atk / ((status.def + 1.0f) * (status.def + 1.0f)),1.0f);	//防御力補正係数算出
		float dmg_param = Mathf.Max(1.0f, (enemy.status.atk - status.def) / 15.0f);			//ダメージ差分補正係数
		int dmg = (int)((enemy.status.atk * coe * dmg_param) * Random.Range(0.9f, 1.1f));		//ダメージ決定

		// Here the enemy's element attacks the armor's element, so the same table can raise or
		// lower incoming damage.
		dmg = (int)(dmg * ZokuseiAtkCalc(enemy.status.zokuseiNum,status.defZokuseiNum));
		//クリティカルダメージ倍率
		float critical_rate = Random.Range(0,100);
		// Int Random.Range gives 0 to 99, so 3% of hits are critical at (dmg + 1) × 3.
		if(critical_rate > 2.0f){	//通常のダメージ
			status.nowHp -= dmg;
			EffectCanvas.ShowDamageText(this.transform.position,dmg +"");
		}else{
			dmg = (dmg+1) * 3; //クリティカルダメージ
			status.nowHp -= dmg;
			EffectCanvas.ShowCriDamageText(this.transform.position,dmg +"");
		}
		if(status.nowHp <= 0){
			status.nowHp = 0;
			// On death, contacts are cleared and the panel flag is set, which also pauses the
			// friend's attack timer.
			SetNoneEnemy();
			CommonCanvas.s_commonCanvas.heroDeathPanel.Init();
			CommonCanvas.isSomeThingPanelOpen = true;
		}
		//ダメージ表示
		DamageEffect();
	}

	/// <summary>
	/// Undoes the death state: refreshes the money text, stops movement, heals fully and restarts
	/// the timers by clearing the panel flag.
	/// </summary>
	public void SetReStart(){
		Header.s_header.SetMoneyText();
		s_hero.touchPoint.MoveStop();
		HeelMax();
		CommonCanvas.isSomeThingPanelOpen = false;
	}

	public void DamageEffect(){
		if(!childImage.GetComponent<iTween>())
			iTween.ColorFrom(childImage, iTween.Hash("color", new Color(255,0,0),"time", 0.5f,"delay", 0.01f));
		CalcHpBar();
	}

	// 転生するメソッド
	public void TenseiHero(){
		//初期化その2(経験値とレベルの処理)
		nextTotalExp = 0;
		// Level tracking restarts from 10 at level 1; CalcHeroLevel then climbs again from the
		// saved totalExp.
		nextExp = 10; //次に到達する経験値
		status.level = 1;
		
		//初期化その3(ステータス計算)
		status.HeroStatusInit();

		//HP初期化
		status.nowHp = status.maxHp;
		CalcHpBar();
		
		CalcHeroLevel();
		CalcExpBar();
	}

	// プレイヤーのレベルを算出するメソッド
	public void CalcHeroLevel(){
		long exp = SavableSingleton<SaveData>.Instance.heroSaveData.totalExp;	// 経験値を SaveData から取得
		// 0 means uninitialised, so the first threshold is nextExp.
		if(nextTotalExp == 0){
			nextTotalExp = nextExp;
		}
		// Climbs from the current level: totalExp 25 passes 10 (level 2, next 11, total 21) and
		// then 21 (level 3, next 12, total 33), and stops with 8 to go.
		while(exp >= nextTotalExp){
			status.level++;
			nextExp = (int)(nextExp * EXP_RATE);
			nextTotalExp += nextExp;
		}

		int amount = 0;
		for(int i = 0;i < SavableSingleton<SaveData>.Instance.heroSaveData.pointList.Length;i++){
			amount += SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i];
		}
		// Three points per level above 1, minus those already spent, plus kakinFuriwakePoint and
		// tenseiFuriwakePoint: level 3 with 4 spent and no extras leaves 2.
		SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint
			= status.level * 3 - 3 - amount
			  + SavableSingleton<SaveData>.Instance.heroSaveData.kakinFuriwakePoint
			  + SavableSingleton<SaveData>.Instance.heroSaveData.tenseiFuriwakePoint;
		nextLevelAmount = nextTotalExp - exp;

	}


	// プレイヤーの経験値を増やすメソッド
	// ---- Save/Load の動作確認で修正したコード ---- //
	public void AddHeroExp(int addExp){
		SavableSingleton<SaveData>.Instance.heroSaveData.totalExp += addExp;
		// Level-up effects run only when the new total crosses nextTotalExp: a full heal, a sound
		// and the effect placed on the hero.
		if (SavableSingleton<SaveData>.Instance.heroSaveData.totalExp >= nextTotalExp){
			SoundManager.Instance.PlaySE(4);
			HeelMax();
			EffectCanvas.s_effectCanvas.levelUpEffect.transform.position = transform.position;
			EffectCanvas.s_effectCanvas.levelUpEffect.SetActive(true);
			CalcHeroLevel();
			CalcExpBar();	// 経験値バーを表示するメソッドを呼び出している（ここ以下の2行）
		}else{
			CalcExpBar();
		}
	}
	public void AddMoney(int addAmount){
		//所持金の加算
		SavableSingleton<SaveData>.Instance.moneyData.gold += addAmount * 100; //小計（円）
		SavableSingleton<SaveData>.Instance.moneyData.redCrystal += addAmount; //小計（クリスタル）
		SavableSingleton<SaveData>.Instance.Save();	// データの保存
	}
	public void AddItem(int num){
		SavableSingleton<SaveData>.Instance.itemSaveDataList[num].haveAmount++;
		SavableSingleton<SaveData>.Instance.Save();	// データの保存
	}
	// ----------------------------------------- //

	public void CalcExpBar(){
		heroLevelText.text = "Lv." + status.level;
		// Fraction of the current level done: totalExp 25 with nextTotalExp 33 and nextExp 12
		// gives 1 - 8/12, about 0.33.
		heroExpBar.localScale = new Vector3((1.0f - (float)(nextTotalExp - SavableSingleton<SaveData>.Instance.heroSaveData.totalExp)/(float)nextExp), 1, 1);
	}

	public void CalcHpBar(){
		if(status.nowHp <= 0){
			heroHpBar.localScale = new Vector3(0, 1, 1);
			heroHpText.text = "0" + "/" + status.maxHp;
		}else if(status.nowHp >= status.maxHp){
			heroHpBar.localScale = new Vector3(1, 1, 1);
			heroHpText.text = status.maxHp + "/" + status.maxHp;
			status.nowHp = status.maxHp;
		}else{
			heroHpBar.localScale = new Vector3((float)status.nowHp / (float)status.maxHp, 1, 1);
			heroHpText.text = status.nowHp + "/" + status.maxHp;
		}
	}
/// <summary> 
/// 当たり判定 
/// BoxColliderに触れているものすべて 
/// </summary> 
	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Enemy"){
			isHitedEnemy = true;
			// Touching an enemy halts movement and appends it, so the oldest contact is attacked
			// first.
			touchPoint.MoveStopOnly();
			hitEnemyList.Add(col.gameObject.GetComponent<Enemy>());
		}
	} 
	void OnTriggerExit2D(Collider2D col){
		if(col.tag == "Enemy"){

			//敵から離れた場合、当たりリストから敵を消す
			hitEnemyList.Remove(col.gameObject.GetComponent<Enemy>());
			// AtkStop resets the timer and ends the fight only once no contact is left.
			AtkStop();
		}
	}

	//攻撃、ダメージを受けるエフェクトの強制終了
	public void AtkStop(){
		if(hitEnemyList.Count == 0){
			isHitedEnemy = false;
		}
		atkWaitTime = 0;
	}
}

/*
 * Runs a field enemy's life cycle. While hp is positive, Update fills an attack timer when the
 * Hero, or failing that the Friend, is within atkDistance, and hits that target each time the
 * timer passes status.speed. Death hands out drops, exp and gold and hides the enemy. Unless the
 * enemy is fixed or a boss, it then schedules ReCreate, which rolls a new type from GameMaster's
 * lists, copies its stats and sprite, and respawns near the start point. A negative reCreateTime
 * marks a fixed enemy, which keeps its own stats through KoteiInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {
	
    /// <summary>
    /// Compared with Random.Range(0, 100), so the values 0 to 4 pick the rare enemy: five outcomes
    /// in a hundred.
    /// </summary>
    protected static int RARE_ENMEY_RATE = 5; //5%

	public EnemyStatus status;

	public Transform hpBar;

    Transform atkBar;

	public SpriteRenderer zokuseiImage;

    public float addCreateRandomPosX;
    public float addCreateRandomPosY;

    /// <summary>
    /// Base respawn delay in seconds; Death multiplies it by a random 1 to 1.5. A negative value
    /// turns respawning off and makes Start use KoteiInit.
    /// </summary>
    public float reCreateTime = 5f;

	public bool isStrongEnemyBool;

    [HideInInspector]
    public bool isHitedHero;
	
    [HideInInspector]
    public long maxHp;

    public int dropNum;

    /// <summary>
    /// Compared in Death with a value from Random.Range(0f, 100f), so it is a percentage: 0.1 means
    /// a 0.1% drop chance.
    /// </summary>
    public float dropRate = 0.1f;

    [HideInInspector]
    public float atkDistance = 2f;
    

    public GameObject childImage;
    protected GameObject childBar;
    protected GameObject childAtkBar;

    float atkWaitTime;

    protected Vector3 defaultPos;

    Animator anim;
    /// <summary>
    /// Stat multiplier read from GameMaster.eventStrongRate in Awake, or 1 when none is found;
    /// EventEnemy passes it to EventInit.
    /// </summary>
    protected int nowRate;

    [HideInInspector]
    public bool isHitedFriend;

    /// <summary>
    /// Reads status.zokuseiNum for the element icon, so status must already be filled. It copies
    /// the respawn and drop settings from the template; passing this leaves them unchanged.
    /// </summary>
    public void OtherStatusInit(Enemy getEnemy)
    {
        zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[status.zokuseiNum];
        reCreateTime = getEnemy.reCreateTime;
        dropNum = getEnemy.dropNum;
        dropRate = getEnemy.dropRate;
    }

    void Awake()
    {
        // Starting maxHp from the serialized hp; Start, through KoteiInit or ReCreate, overwrites
        // it.
        maxHp = status.hp;

        childImage = transform.FindChild("EnemyImage").gameObject;
        childBar = transform.FindChild("HpBarBG").gameObject;
        childAtkBar = transform.FindChild("AtkBarBG").gameObject;
        atkBar = transform.FindChild("AtkBarBG/AtkBar");
        anim = GetComponent<Animator>();
        anim.enabled = false;

        try
        {
            // With no GameMaster in the scene, FindObjectOfType returns null and reading its field
            // throws; the catch turns that into a rate of 1.
            nowRate = FindObjectOfType<GameMaster>().eventStrongRate;
        }
        catch(System.NullReferenceException)
        {
            nowRate = 1;
        }
    }
    
	void Start()
    {
        defaultPos = transform.position;
        // Turns the Animator on after a random 0.1 to 1 second delay, so enemies spawned together
        // start animating at different times.
        StartCoroutine("SetAnimStart");
        if (reCreateTime < 0)
        {
            OtherStatusInit(this);
            KoteiInit();
        }
        else
        {
			ReCreate();
		}
	}

    IEnumerator SetAnimStart()
    {
        float t = Random.Range(0.1f, 1f);
        yield return new WaitForSeconds(t);
        anim.enabled = true;
    }

    void Update()
    {
		if (status.hp > 0)
        {
			// The Hero has priority: the Friend is attacked only when the Hero is out of range.
			float distanceToHero = Vector2.Distance(transform.position, Hero.s_hero.transform.position);
			float distanceToFriend = Vector2.Distance(transform.position, Friend.s_friend.transform.position);

			if(distanceToHero < atkDistance)
            {
				// The timer pauses while any panel is open, but the bar is still redrawn.
				if(!CommonCanvas.isSomeThingPanelOpen){
					atkWaitTime += Time.deltaTime;
				}
				// Example: with speed 1.5 the attack fires once the accumulated time exceeds 1.5
				// seconds and the timer restarts at 0. The bar scale is the fraction of that wait.
				if(atkWaitTime > status.speed)
                {
					atkWaitTime = 0;
					Hero.s_hero.DamageCalc(this);
					
				}
				atkBar.localScale = new Vector3(atkWaitTime / status.speed, 1, 1);
			}
			else if(distanceToHero >= atkDistance && distanceToFriend < atkDistance)
            {
				if(!CommonCanvas.isSomeThingPanelOpen){
					atkWaitTime += Time.deltaTime;
				}
				if(atkWaitTime > status.speed)
                {
					atkWaitTime = 0;
					Friend.s_friend.DamageCalc(this);

				}
				atkBar.localScale = new Vector3(atkWaitTime / status.speed, 1, 1);
			}

		}
	}

	/// <summary>
	/// These flags are set on entry and cleared on exit; EnemyHani also sets isHitedHero from a
	/// child trigger.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Hero")
        {
            isHitedHero = true;
        }
        else if (col.tag == "Friend")
        {
            isHitedFriend = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Hero")
        {
            isHitedHero = false;
            // Leaving the Hero also removes this enemy from the Hero's hitEnemyList.
            Hero.s_hero.hitEnemyList.Remove(this);
        }
        else if (col.tag == "Friend")
        {
            isHitedFriend = false;
        }
    }

    public virtual void Death()
    {
		// When the roll is below dropRate, the blue metal prefab at index dropNum is spawned. An
		// index past the end of the list is caught and nothing drops.
		float randomRate = Random.Range(0f, 100f);
		if(randomRate < dropRate){
			try{
				GameObject dropObj = Instantiate(CommonCanvas.s_commonCanvas.blueMetalList[dropNum]);
				dropObj.transform.position = transform.position;
			}catch(System.IndexOutOfRangeException){
			}
		}

        Hero.s_hero.AddHeroExp(status.exp);
        SaveData.Instance.moneyData.gold += status.coin;
        // Gold is capped at 999,999,999 after the coin reward is added.
        SaveData.Instance.moneyData.gold = System.Math.Min(SaveData.Instance.moneyData.gold, 999999999);
        Header.s_header.SetMoneyText();
        CalcHpBar();
        EffectCanvas.s_effectCanvas.hitEffect.transform.position = transform.position;
        EffectCanvas.s_effectCanvas.hitEffect.SetActive(true);
        // Turning off the collider and clearing both contact flags stops further triggers while
        // the enemy is hidden.
        GetComponent<Collider2D>().enabled = false;
        isHitedHero = false;
        isHitedFriend = false;
        childBar.SetActive(false);
        childAtkBar.SetActive(false);
        childImage.SetActive(false);

        atkWaitTime = 0;

        // Fixed enemies (negative reCreateTime) and bosses stay dead. Others respawn after
        // reCreateTime times a random 1 to 1.5; for example, 5 s gives 5 to 7.5 s.
        if (reCreateTime >=0 && !status.bossBool)
        {
            Invoke("ReCreate", reCreateTime * Random.Range(1f,1.5f));
        }
    }

    /// <summary>
    /// Revives the enemy with its own stats: hp goes back to defaultHp, attack range becomes 4, and
    /// the bars and image are shown again.
    /// </summary>
    public void KoteiInit()
    {
        atkDistance = 4f;
        status.hp = status.defaultHp;
        maxHp = status.hp;
        CalcHpBar();
        GetComponent<Collider2D>().enabled = true;
        childBar.SetActive(true);
        childAtkBar.SetActive(true);
        childImage.SetActive(true);
    }

    public virtual void ReCreate()
    {
		
		
        // The type roll: 0 to 4 picks the rare enemy. Otherwise a strong enemy uses list 2 when it
        // is not empty, and every other case uses list 1.
        int randomRate = Random.Range(0, 100);
		status = new EnemyStatus();
		Enemy getEnemy;
		if(randomRate < RARE_ENMEY_RATE){
			getEnemy = GameMaster.s_rareEnemy.GetComponent<Enemy>();
		}
		else if(isStrongEnemyBool && GameMaster.s_randamEnemyList2.Length != 0){
			int index = Random.Range(0, GameMaster.s_randamEnemyList2.Length);
			getEnemy = GameMaster.s_randamEnemyList2[index].GetComponent<Enemy>();
		}
		else{
			int index = Random.Range(0, GameMaster.s_randamEnemyList1.Length);
			getEnemy = GameMaster.s_randamEnemyList1[index].GetComponent<Enemy>();
		}
        // Only the sprite comes from the template's image; the stats come from status.Init.
        childImage.GetComponent<SpriteRenderer>().sprite = getEnemy.childImage.GetComponent<SpriteRenderer>().sprite;

        status.Init(getEnemy.status);
       
        // maxHp is set before CalcHpBar so the new bar starts full.
        maxHp = status.defaultHp;
        OtherStatusInit(getEnemy);
        CalcHpBar();
        GetComponent<Collider2D>().enabled = true;
        childBar.SetActive(true);
        childAtkBar.SetActive(true);
        childImage.SetActive(true);
        // Respawns at the position saved in Start, offset randomly by up to addCreateRandomPosX
        // and addCreateRandomPosY either way.
        transform.position = new Vector3(defaultPos.x + Random.Range(-addCreateRandomPosX, addCreateRandomPosX), defaultPos.y + Random.Range(-addCreateRandomPosY, addCreateRandomPosY), defaultPos.z);
        EffectCanvas.ShowEnemyCreate(transform.position);
    }

    public void DamageEffect()
    { 
        // The red flash starts only when no iTween is already running on the image, so rapid hits
        // do not stack tweens.
        if (childImage.GetComponent<iTween>() == false)
        {
            iTween.ColorFrom(childImage, iTween.Hash(
                "color",
                new Color(255, 0, 0),
                "time",
                0.5f,
                "delay",
                0.01f));
        }
		CalcHpBar();
    }
    
    /// <summary>
    /// Scales the bar to hp over maxHp, clamped to 0 and 1; for example, 25 of 100 hp gives 0.25.
    /// </summary>
    public void CalcHpBar()
    {
        if (status.hp <= 0)
        {
			hpBar.localScale = new Vector3(0, 1, 1);
        }else if (status.hp >= maxHp)
        {
            hpBar.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            hpBar.localScale = new Vector3(((float)status.hp / (float)maxHp), 1, 1);
        }
    }

}

/*
 * Drives a magic attack gated by a cooldown. PressMagicButton arms or disarms targeting, Update
 * counts the cooldown down on the button text, and Update calls Ray while targeting is armed. A
 * click that raycasts onto an enemy clears both flags, resets the timer and starts MagicAttack,
 * which deals several randomised hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagicRay : MonoBehaviour
{
	const float MAGICLIMIT = 100f;
	public LayerMask mask;
	[HideInInspector]
	public bool isRayReady;
	[HideInInspector]
	public bool isPressingButton;

	public GameObject magicButtonObject;
	public Text magicText;
	public GameObject magicButtonEffect;
	public Image buttonImage;
	public GameObject magicObject;

	float timer;

	private Enemy hitEnemy;

	void Awake()
	{
		
	}

	void Update()
	{
		// Both isRayReady and timer start at their defaults, so the first frame makes the magic
		// ready. After a cast, the text shows whole seconds counting down from 100.
		if (isRayReady == false)
		{
			timer -= Time.deltaTime;
			magicText.text = (int)timer + "";

			if (timer <= 0f)
			{
				timer = 0f;
				isRayReady = true;
				magicText.text = "MAGIC";
				buttonImage.color = new Color32(255, 255, 255, 255);
			}
		}

		if (isPressingButton)
		{
			Ray();  
		}
    }

	void Ray()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		if (Input.GetMouseButtonDown(0))
		{

			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 120f, mask);

			if (hit)
			{
				try
				{
					hitEnemy = hit.collider.gameObject.GetComponent<Enemy>();

				}
				catch (System.NullReferenceException)
				{
					return;
				}

				isRayReady = false;
				isPressingButton = false;
				magicButtonEffect.SetActive(false);

				StartCoroutine("MagicAttack");
				SoundManager.Instance.PlaySE(8);

				Header.s_header.SetHeaderEnable(true);

				magicObject.transform.position = hitEnemy.transform.position;
				magicObject.transform.localScale = new Vector3(1f, 1f, 1f);
				magicObject.SetActive(true);

				timer = MAGICLIMIT;
				magicText.text = (int)timer + "";
				buttonImage.color = new Color32(155, 155, 155, 255);
				Hero.s_hero.touchPoint.WaitHero();
                
			}
			else
			{
			}
		}
	}

	IEnumerator MagicAttack()
	{
		//魔神英雄伝のマジックパワー移動アニメの時間
		yield return new WaitForSeconds(0.4f);

		CommonCanvas.ShakeDisplay();

		long damage = Hero.s_hero.AtkCalc(hitEnemy);
		// Integer division by 15 happens before the luck factor: base 300 with luck 10 gives
		// (300/15)*(10/5+1)+10 = 20*3+10 = 70.
		damage = (int)((damage / 15) * ((Hero.s_hero.status.luck / 5f) + 1)) + 10;

		int kaisuu = 4;
		//攻撃回数増え
		float speed = Hero.s_hero.status.speed;
		// Each roll at or above speed adds a hit. A speed above 2 stops at the first roll, giving
		// 4 hits, and at most 24 hits are possible.
		for (int i = 0; i < 20; i++)
		{
			float rand = Random.Range(0f, 2f);
			if (speed > rand)
			{
				break;
			}
			kaisuu++;
		}




		for (int i = 0; i < kaisuu; i++)
		{


			long nowDamage = damage;
			if (damage <= 0)
			{
				nowDamage = Mathf.RoundToInt(1 * Random.Range(0.7f, 1.3f));
			}

			Vector3 enemyPos = hitEnemy.transform.position;
			Vector3 efeVec = new Vector3(enemyPos.x + Random.Range(-1f, 1f),
										 enemyPos.y + Random.Range(-0.1f, 0.1f),
										 enemyPos.z);

			if (Hero.s_hero.CriCalc(hitEnemy))
			{
				float luck = (Hero.s_hero.status.luck / 30) + 1;
				nowDamage = (int)(nowDamage * Random.Range(luck, luck + 1f));

				EffectCanvas.ShowCriDamageText(efeVec, nowDamage + "");
			}

			else
			{
				nowDamage = (int)(nowDamage * Random.Range(0.9f, 1.1f));

				EffectCanvas.ShowDamageText(efeVec, nowDamage + "");
			}

			hitEnemy.status.hp -= nowDamage;


			SoundManager.Instance.PlaySE(5);

			// The hit sequence stops once the enemy is reported dead, so no later damage text or
			// sound follows.
			if (Hero.s_hero.CheckDeathEnemy(hitEnemy) == true)
			{
				break;
			}

			yield return new WaitForSeconds(0.12f);
		}

    }

	/// <summary>
	/// Nothing happens during the cooldown. A second press while armed cancels targeting and
	/// restores the header and hero.
	/// </summary>
	public void PressMagicButton()
	{
		if (isRayReady == true)
		{
			if (isPressingButton)
			{
				magicButtonEffect.SetActive(false);
				isPressingButton = false;
				Hero.s_hero.touchPoint.WaitHero();

				SoundManager.Instance.PlaySE(1);
				Header.s_header.SetHeaderEnable(true);
			}
			else
			{
				magicButtonEffect.SetActive(true);
				isPressingButton = true;
				CommonCanvas.isSomeThingPanelOpen = true;

				SoundManager.Instance.PlaySE(7);
				Header.s_header.SetHeaderEnable(false);
			}
		}

		
	}

}

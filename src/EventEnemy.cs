/*
 * Enemy variant for event maps. Its respawn picks a type the same way as Enemy.ReCreate, but
 * builds the stats through EventInit, scaled by nowRate.
 */
using UnityEngine;

public class EventEnemy : Enemy
{
    public override void ReCreate()
    {

        int randomRate = Random.Range(0, 100);
		status = new EnemyStatus();
		Enemy getEnemy;

        if (randomRate < RARE_ENMEY_RATE)
        {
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

		childImage.GetComponent<SpriteRenderer>().sprite = getEnemy.childImage.GetComponent<SpriteRenderer>().sprite;
        // Even with nowRate 1, hp is still 1.5 times and exp 1.3 times the template's (truncated),
        // because EventInit applies those factors on top of the rate; for example, 10 hp becomes
        // 15.
        status.EventInit(getEnemy.status, nowRate);
        maxHp = status.defaultHp;
        OtherStatusInit(getEnemy);

        CalcHpBar();

        GetComponent<Collider2D>().enabled = true;
        childBar.SetActive(true);
        childAtkBar.SetActive(true);
        childImage.SetActive(true);
        transform.position = new Vector3(defaultPos.x + Random.Range(-addCreateRandomPosX, addCreateRandomPosX), defaultPos.y + Random.Range(-addCreateRandomPosY, addCreateRandomPosY), defaultPos.z);
        EffectCanvas.ShowEnemyCreate(transform.position);
    }
}

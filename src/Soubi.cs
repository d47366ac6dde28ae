/*
 * Holds the bukiList and bouguList tables and derives each entry's current stats from its saved
 * plusAmount. Awake publishes the instance as s_soubi and runs Init on every entry from the
 * matching save slot. It creates missing slots on the way and saves once if any were created.
 */
using UnityEngine;

[System.Serializable]
public class SoubiStatus
{
	public Sprite soubiImage;
	public string soubiName;
	public int limitLevel;

	[HideInInspector]
	public int plusAmount;
	public int value;

	public int cost;
	public int zokuseiNum;

	//アイテムデフォルトステ
	public int defaultHp;
	public int defaultAtk;
	public int defaultDef;
	public int defaultSpeed;
	public int defaultLuck;

	//加算済みステ
	[HideInInspector]
	public int hp;
	[HideInInspector]
	public int atk;
	[HideInInspector]
	public int def;
	[HideInInspector]
	public int speed;
	[HideInInspector]
	public int luck;

	/// <summary>
	/// Each stat gains a tenth of its default per plusAmount, truncated: default atk 25 at
	/// plusAmount 3 gives 25 + 75/10 = 32.
	/// </summary>
	public void Init(int amount)
	{
		plusAmount = amount;
		hp = defaultHp + ((defaultHp * amount) / 10);
		atk = defaultAtk + ((defaultAtk * amount) / 10);
		def = defaultDef + ((defaultDef * amount) / 10);
		speed = defaultSpeed + ((defaultSpeed * amount) / 10);
		luck = defaultLuck + ((defaultLuck * amount) / 10);
	}
}



public class Soubi : MonoBehaviour {

	public static Soubi s_soubi;

	public SoubiStatus[] bukiList;
	public SoubiStatus[] bouguList;

	void Awake()
	{
		s_soubi = this;


		int respawnAmount = 0;
		//データがあるか
		for (int i = 0; i < bukiList.Length; i++)
		{
			try
			{

				bukiList[i].Init(SavableSingleton<SaveData>.Instance.bukiSaveDataList[i].plusAmount);
			}
			catch (System.NullReferenceException)
			{
				// A null save slot throws in the try above. It is replaced with a fresh slot at
				// plusAmount 0, and slot 0 is marked as owned when it is created here.
				SavableSingleton<SaveData>.Instance.bukiSaveDataList[i] = new SoubiSaveData();
				bukiList[i].Init(0);
				if (i == 0)
				{
					SavableSingleton<SaveData>.Instance.bukiSaveDataList[i].getBoolInt = 1;
				}
				respawnAmount++;
			}
		}

		for (int i = 0; i < bouguList.Length; i++)
		{
			try
			{
				bouguList[i].Init(SavableSingleton<SaveData>.Instance.bouguSaveDataList[i].plusAmount);
			}
			catch (System.NullReferenceException)
			{
				SavableSingleton<SaveData>.Instance.bouguSaveDataList[i] = new SoubiSaveData();
				bouguList[i].Init(0);
				if (i == 0)
				{
					SavableSingleton<SaveData>.Instance.bouguSaveDataList[i].getBoolInt = 1;
				}
				respawnAmount++;
			}
		}

		if (respawnAmount > 0)
		{
			Debug.Log("データがなかったのでセーブ");
			SavableSingleton<SaveData>.Instance.Save();
		}

	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Builds the equipment selection list for bukiList when soubiNum is 0, or bouguList otherwise,
 * with one SoubiContentButton row per owned entry. It records the chosen index in heroSaveData.
 * beforeSoubi tracks the row shown as equipped so that a new choice can reset it. Closing destroys
 * the rows and recomputes the hero's status and HP bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiPanel : MonoBehaviour
{

	public GameObject soubiContentButtonPrefab;
	public Transform contentBG;
	public Text title;

	[HideInInspector]
	public int soubiContentNum;

	private GameObject beforeSoubi;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}


	public void Init(int soubiNum)
	{
		soubiContentNum = soubiNum;

		SoubiStatus[] list;
		SoubiSaveData[] saveData;
		int soubiUsingNumber = -1;

		if (soubiNum == 0)
		{
			list = Soubi.s_soubi.bukiList;
			saveData = SavableSingleton<SaveData>.Instance.bukiSaveDataList;
			soubiUsingNumber = SavableSingleton<SaveData>.Instance.heroSaveData.buki_number;
			title.text = "武器";
		}
		else
		{
			list = Soubi.s_soubi.bouguList;
			saveData = SavableSingleton<SaveData>.Instance.bouguSaveDataList;
			soubiUsingNumber = SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number;
			title.text = "防具";
		}
		int respawnAmount = 0;
		for (int i = 0; i < list.Length; i++)
		{
			// Only entries with getBoolInt 1 get a row. The row keeps the list index i, so the
			// saved number matches the Soubi table even when earlier entries are skipped.
			if (saveData[i].getBoolInt == 1)
			{
				respawnAmount++;

				GameObject g = Instantiate(soubiContentButtonPrefab);
				g.transform.SetParent(contentBG);
				g.transform.localPosition = new Vector3(0f, 0f, 0f);
				g.transform.localScale = new Vector3(1f, 1f, 1f);

				SoubiContentButton script = g.GetComponent<SoubiContentButton>();
				script.SetContent(list[i], i);

				if (soubiUsingNumber == i)
				{
					beforeSoubi = g;
					script.UsingSoubi();
				}

			}

		}

		Vector2 vec = contentBG.GetComponent<RectTransform>().sizeDelta;

		// Up to three rows keep a fixed height of 750. Otherwise the height is 220 per row plus
		// 20, so five rows give 1120.
		if (respawnAmount <= 3)
		{
			contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(vec.x, 750f);
		}
		else
		{
			contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(vec.x, (200 + 20) * respawnAmount + 20);
		}

		gameObject.SetActive(true);
	}

	public void PressContentButton(GameObject before, int index)
	{
		SoundManager.Instance.PlaySE(3);
		// beforeSoubi is set by Init only when the saved number matches an owned row.
		beforeSoubi.GetComponent<SoubiContentButton>().ResetSoubi();
		if (soubiContentNum == 0)
		{
			SavableSingleton<SaveData>.Instance.heroSaveData.buki_number = index;
		}
		else
		{
			SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number = index;
		}
		beforeSoubi = before;

		SavableSingleton<SaveData>.Instance.Save();
	}
	public void SelfClose()
	{
		SoundManager.Instance.PlaySE(1);

		foreach (Transform t in contentBG)
		{
			Destroy(t.gameObject);
		}

		Hero.s_hero.status.HeroStatusInit();
		Hero.s_hero.CalcHpBar();

		FindObjectOfType<StatusPanel>().Init();

		gameObject.SetActive(false);
	}
}

/*
 * Runs the equipment shop as two tabs on one panel. PressBuyButton lists unowned entries whose
 * limitLevel the hero has reached under contentBG, and PressKyokaButton lists owned entries under
 * contentBG2. Each tab shows its own list, hides the other and rebuilds its rows from Soubi and
 * the save data. Rows get bukiList indexes as they are and bouguList indexes plus 100, which the
 * row scripts decode. Init always opens on the buy tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiShopPanel : MonoBehaviour
{

	public Text titleText;

	public Button[] panelMainButtonList;

	public GameObject parentObject;
	public Transform contentBG;
	public Transform contentBG2;
	public GameObject soubiShopContentPrefab;
	public GameObject soubiKyokaContentPrefab;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void PressBuyButton()
	{
		contentBG.parent.gameObject.SetActive(true);
        contentBG2.parent.gameObject.SetActive(false);

        // The tab just opened has its button disabled and the other tab's button enabled.
        panelMainButtonList[0].interactable = false;
        panelMainButtonList[1].interactable = true;

        // Old rows are removed before rebuilding. Destroy takes effect at the end of the frame, so
        // those rows still sit under contentBG during the loops below, but they are not counted.
        foreach (Transform t in contentBG)
        {
            Destroy(t.gameObject);
        }


        int respawnAmount = 0;
        for (int i = 0; i < Soubi.s_soubi.bukiList.Length; i++)
        {
            // An entry is offered only if getBoolInt is 0 and the hero's level is at least its
            // limitLevel.
            if (SavableSingleton<SaveData>.Instance.bukiSaveDataList[i].getBoolInt == 0 && Soubi.s_soubi.bukiList[i].limitLevel <= Hero.s_hero.status.level)
            {
                respawnAmount++;

                GameObject g = Instantiate(soubiShopContentPrefab);
                g.transform.SetParent(contentBG);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
                g.transform.localScale = new Vector3(1f, 1f, 1f);

                SoubiShopContent script = g.GetComponent<SoubiShopContent>();
                script.SetContent(Soubi.s_soubi.bukiList[i], i);


            }

        }

        for (int i = 0; i < Soubi.s_soubi.bouguList.Length; i++)
        {
            if (SavableSingleton<SaveData>.Instance.bouguSaveDataList[i].getBoolInt == 0 && Soubi.s_soubi.bouguList[i].limitLevel <= Hero.s_hero.status.level)
            {
                respawnAmount++;

                GameObject g = Instantiate(soubiShopContentPrefab);
                g.transform.SetParent(contentBG);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
                g.transform.localScale = new Vector3(1f, 1f, 1f);

                SoubiShopContent script = g.GetComponent<SoubiShopContent>();
                // bouguList rows get i + 100 so SoubiShopContent can tell them from bukiList rows,
                // so index 2 becomes 102.
                script.SetContent(Soubi.s_soubi.bouguList[i], i + 100);

            }

        }


        Vector2 vec = contentBG.GetComponent<RectTransform>().sizeDelta;
        // Up to two rows keep a fixed height of 750. Otherwise each row takes 260 plus a margin of
        // 20, so four rows give 1060.
        if (respawnAmount <= 2)
        {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(vec.x, 750f);
        }
        else
        {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(vec.x, 260 * respawnAmount + 20);
        }
    }

	public void PressKyokaButton()
	{
        contentBG.parent.gameObject.SetActive(false);
        contentBG2.parent.gameObject.SetActive(true);

        panelMainButtonList[0].interactable = true;
        panelMainButtonList[1].interactable = false;

        foreach (Transform t in contentBG2)
        {
            Destroy(t.gameObject);
        }

        int respawnAmount = 0;
        // Both loops start at 1, so entry 0 of each table is never offered for Kyoka.
        for (int i = 1; i < Soubi.s_soubi.bukiList.Length; i++)
        {
            if (SavableSingleton<SaveData>.Instance.bukiSaveDataList[i].getBoolInt == 1)
            {
                respawnAmount++;

                GameObject g = Instantiate(soubiKyokaContentPrefab);
                g.transform.SetParent(contentBG2);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
                g.transform.localScale = new Vector3(1f, 1f, 1f);

                SoubiKyokaContent script = g.GetComponent<SoubiKyokaContent>();
                script.SetContent(Soubi.s_soubi.bukiList[i], i);
            }

        }

        for (int i = 1; i < Soubi.s_soubi.bouguList.Length; i++)
        {
            if (SavableSingleton<SaveData>.Instance.bouguSaveDataList[i].getBoolInt == 1)
            {
                respawnAmount++;

                GameObject g = Instantiate(soubiKyokaContentPrefab);
                g.transform.SetParent(contentBG2);
                g.transform.localPosition = new Vector3(0f, 0f, 0f);
                g.transform.localScale = new Vector3(1f, 1f, 1f);

                SoubiKyokaContent script = g.GetComponent<SoubiKyokaContent>();
                script.SetContent(Soubi.s_soubi.bouguList[i], i + 100);

            }

        }

        Vector2 vec = contentBG2.GetComponent<RectTransform>().sizeDelta;
        if (respawnAmount <= 2)
        {
            contentBG2.GetComponent<RectTransform>().sizeDelta = new Vector2(vec.x, 750f);
        }
        else
        {
            contentBG2.GetComponent<RectTransform>().sizeDelta = new Vector2(vec.x, 260 * respawnAmount + 20);
        }
    }

	public void Init()
	{
        gameObject.SetActive(true);
        PressBuyButton();
    }

	public void SelfClose()
	{
		SoundManager.Instance.PlaySE(1);
		// The hero returns to its waiting state when the shop closes.
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}

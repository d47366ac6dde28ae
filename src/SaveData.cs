/*
 * Keeps one in-memory save object per type. It is loaded lazily from PlayerPrefs as JSON under the
 * type's full name, and Save writes it back whole. SaveData holds all persistent progress: ranks,
 * map, money, hero stats, item, equipment and companion slots, sound flags, and ad and review
 * counters. Changes made through Instance stay in memory until some caller runs Save. Reset
 * deletes the stored entry and drops the instance, so the next access starts from the field
 * defaults.
 */
using System;
using UnityEngine;

public abstract class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
    private static T instance;

    protected SavableSingleton()
    {
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // These are registered on every first access, including after Reset. They make
                // LitJson write float as double and decimal as string, read them back, and read
                // ints into long fields such as totalExp.
                LitJson.JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
                LitJson.JsonMapper.RegisterExporter<decimal>((obj, writer) => writer.Write(Convert.ToString(obj)));
                LitJson.JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
                LitJson.JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
                LitJson.JsonMapper.RegisterImporter<string, decimal>(input => Convert.ToDecimal(input));
                string savedJson = PlayerPrefs.GetString(GetSaveKey());
                // An empty string means no save exists yet, so a fresh object with its field
                // defaults is built instead.
                if(savedJson.Length > 0)
                {
                    instance = LitJson.JsonMapper.ToObject<T>(savedJson);
                }
                else
                { 
                    instance = new T();
                }
            }
            return instance;
        }
    }
    
    public void Save()
    {
        PlayerPrefs.SetString(GetSaveKey(), LitJson.JsonMapper.ToJson(this));
        PlayerPrefs.Save();
    }
    
    public void Reset()
    {
        PlayerPrefs.DeleteKey(GetSaveKey());
        instance = null;
    }

    static string GetSaveKey()
    {
        return typeof(T).FullName;
    }
}

public class SaveData : SavableSingleton<SaveData>
{
   public int eventRank;
   public int mapRank;
   //イベントマップのランクチェンジボタンを押した時にmapRankを変更するとイベントキャラが判明してしまう。
   public int pressMapRank;
   public int nowMap;
   public MoneyData moneyData = new MoneyData();
   public HeroSaveData heroSaveData = new HeroSaveData();
   /// <summary>
   /// On a fresh object these class-typed arrays hold 30 null slots; CommonCanvas.Awake fills
   /// friendDataList when its first slot is null.
   /// </summary>
   public ItemSaveData[] itemSaveDataList = new ItemSaveData[30];
   public SoubiSaveData[] bukiSaveDataList = new SoubiSaveData[30];
   public SoubiSaveData[] bouguSaveDataList = new SoubiSaveData[30];
   public FriendData[] friendDataList = new FriendData[30];

   public int bgmBoolInt = 1;
   public int seBoolInt = 1;

   public int[] bossCrystalBoolIntList = new int[100];
   public int[] eventBossCrystalBoolIntList = new int[50];

   public int[] oneDropItemList = new int[100];

   //-4は申請後に今まで収集した分のリワードを出す設定でそれ以降は-1
   public int beforeDougaKoukokuCount = -4;


   public int koukokuAmount;
   public int openReviewBoolInt;
   public int firstGame;
}

public class HeroSaveData
{
   public long totalExp;
   public int furiwakePoint;
   public int kakinFuriwakePoint;
   public int tenseiFuriwakePoint;
   public int[] pointList = new int[5];

   public int tenseiCount;
   public int buki_number;
   public int bougu_number;
}

public class ItemSaveData
{
   public int haveAmount;
}

public class SoubiSaveData
{
   public int getBoolInt;
   public int plusAmount;
}

public class MoneyData
{
   public int blueCrystal;
   public int gold = 100;
   public int redCrystal = 5;
}

public class FriendData
{
   public int getBoolInt;
   public int plusAmount;

   public int firstBoolInt;
}

using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveComesBackAfterRestart()
    {
        Play.New();
        SaveData.Instance.heroSaveData.totalExp = 12345678901L;
        SaveData.Instance.heroSaveData.pointList[3] = 4;
        SaveData.Instance.itemSaveDataList[2] = new ItemSaveData { haveAmount = 7 };
        SaveData.Instance.bukiSaveDataList[1] = new SoubiSaveData { getBoolInt = 1, plusAmount = 3 };
        SaveData.Instance.friendDataList[0] = new FriendData { getBoolInt = 1, plusAmount = 2 };
        SaveData.Instance.Save();

        Play.Restart();

        SaveData save = SaveData.Instance;
        Assert.Equal(12345678901L, save.heroSaveData.totalExp);
        Assert.Equal(4, save.heroSaveData.pointList[3]);
        Assert.Equal(7, save.itemSaveDataList[2].haveAmount);
        Assert.Null(save.itemSaveDataList[0]);
        Assert.Equal(3, save.bukiSaveDataList[1].plusAmount);
        Assert.Equal(2, save.friendDataList[0].plusAmount);
        Assert.Equal(30, save.bouguSaveDataList.Length);
    }
}

using UnityEngine;
using Xunit;

public class GamePlayTests : Game
{
    [Fact]
    public void TimerCountsDownAndFailsTheLevelOnceAtZero()
    {
        GameConstants.currentMode = 0;
        PlayerPrefs.SetInt("Total_XP", 500);
        Load("_GamePlay");
        Wait(1);
        Assert.Equal("88", TextOf("Canvas/Timer/TimeText"));
        Find("GamePlay").GetComponent<TimerScript>().timeVal = 0.5f;
        Wait(5);
        Assert.True(Find("Canvas/FailScreen").activeSelf);
        Assert.Equal(300, PlayerPrefs.GetInt("Total_XP"));
    }
}

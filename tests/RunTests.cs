using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void PlayStartsARunWhereThePlayerFallsSectionsSpawnAndScoreGrows()
    {
        Wait(0.1f);
        ThePlayer.transform.position = new Vector3(0f, -40f);
        Do("send LevelSelection play", "open InGame");
        Assert.Equal(0f, ThePlayer.transform.position.y);
        Wait(2f);
        int score = int.Parse(TextOf("Score"));
        Assert.InRange(ThePlayer.transform.position.y, -6.1f, -5.9f);
        Assert.True(score >= 60);
        Assert.Contains(Spawner.spawnPool.GetComponentsInChildren<Section>(), s => s.transform.position.y < ThePlayer.transform.position.y - 4f);
        Wait(1f);
        Assert.True(int.Parse(TextOf("Score")) > score);
    }
}

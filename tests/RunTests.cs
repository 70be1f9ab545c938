/*
 * Checks a whole run started from the menu, and that objects pooled by one run come back ready for
 * the next.
 */
using System.Collections.Generic;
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
        // Play puts the player back to y = 0 from -40. Two seconds later it is near -6, about 3
        // units a second, and the score is already at least 60.
        Assert.Equal(0f, ThePlayer.transform.position.y);
        Wait(2f);
        int score = int.Parse(TextOf("Score"));
        Assert.InRange(ThePlayer.transform.position.y, -6.1f, -5.9f);
        Assert.True(score >= 60);
        Assert.Contains(Spawner.spawnPool.GetComponentsInChildren<Section>(), s => s.transform.position.y < ThePlayer.transform.position.y - 4f);
        Wait(1f);
        Assert.True(int.Parse(TextOf("Score")) > score);

        // A second run meets again the enemies and bullets that the first run left behind.
        ThePlayer.fallingSpeed = 30f;
        Wait(12f);
        Do("send LevelSelection play");
        List<(bool enemy, bool ready)> ahead = new List<(bool, bool)>();
        // Sixty samples, one every 0.1 s, list each enemy and bullet in sections below the player.
        // Every one must be active, with bullets also back at local (0.5, 0), and at least one of
        // each kind must be seen.
        for (int i = 0; i < 60; i++, Wait(0.1f))
            foreach (Section s in Spawner.spawnPool.GetComponentsInChildren<Section>().Where(s => s.transform.position.y < ThePlayer.transform.position.y))
            {
                ahead.AddRange(s.GetComponentsInChildren<Enemy>(true).Select(e => (true, e.gameObject.activeSelf)));
                ahead.AddRange(s.GetComponentsInChildren<EnemyBullet>(true).Select(b => (false, b.gameObject.activeInHierarchy && b.transform.localPosition == new Vector3(0.5f, 0f))));
            }
        Assert.Contains(ahead, a => a.enemy);
        Assert.Contains(ahead, a => !a.enemy);
        Assert.All(ahead, a => Assert.True(a.ready));
    }
}

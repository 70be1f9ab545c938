/*
 * Plays short stretches of the falling game and checks spawning, enemies, bullets, doors, pause
 * and time scaling. Sections sit 4 units apart from y = 1.6 downward. SectionAt finds one by its y
 * within 0.01 and fails unless exactly one is there, and Spawn places a chosen section id through
 * the pool. Raising the falling speed to 30 reaches deep sections within a few simulated seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    private static Section SectionAt(float y) =>
        Spawner.spawnPool.GetComponentsInChildren<Section>().Single(s => Mathf.Abs(s.transform.position.y - y) < 0.01f);

    private static Section Spawn(int id, float y) => Spawner.spawnPool.spawnSpecificGo(id, new Vector2(0f, y), 0f);

    [Fact]
    public void FirstPlayRunsTheTutorialAndAStoryPartSpawnsAfter17Sections()
    {
        Wait(0.1f);
        ThePlayer.fallingSpeed = 30f;
        Do("send LevelSelection play");
        Wait(3f);
        // Sections are 4 apart from 1.6, so -18.4 is index 5 and -66.4 is index 17; the next one,
        // at -70.4, is mirrored in x, and -74.4 holds id 2.
        Assert.Equal(1, SectionAt(-18.4f).id);
        Assert.Equal(1, SectionAt(-66.4f).id);
        Assert.Equal(-1f, SectionAt(-70.4f).transform.localScale.x);
        Assert.Equal(2, SectionAt(-74.4f).id);
    }

    [Fact]
    public void ALevelPlayedBeforeStartsWithNineIdleSections()
    {
        Wait(0.1f);
        ThePlayer.fallingSpeed = 30f;
        Do("send LevelSelection play");
        Wait(1.5f);
        Restart();
        Wait(0.1f);
        ThePlayer.fallingSpeed = 30f;
        Do("send LevelSelection play");
        Wait(1.5f);
        // Nine sections of id 0 run from y = 1.6 down to 1.6 - 32 = -30.4.
        Assert.All(Enumerable.Range(0, 9), i => Assert.Equal(0, SectionAt(1.6f - 4 * i).id));
    }

    [Fact]
    public void LightningKillsEnemyThrowsNoteScoresComboAndLeavesBruteAtHalf()
    {
        Wait(0.1f);
        Spawner.loadLevel(0, Get<OverworldSectionLevel>("Section2"));
        Wait(10f);
        Enemy[] enemies = Spawner.spawnPool.GetComponentsInChildren<Enemy>(true);
        Assert.Equal(2, enemies.Count(e => e.name == "Enemy" && !e.gameObject.activeSelf));
        Enemy brute = enemies.Single(e => e.name == "Brute");
        Assert.True(brute.gameObject.activeSelf);
        Assert.Equal(0.5f, brute.hpBar.transform.localScale.x, 3);
        // Each killed enemy throws one note, falling at exactly -20.
        Assert.Equal(2, EngineHost.objects.Count(o => o.name == "Note" && o.activeInHierarchy && o.GetComponent<Rigidbody2D>().velocity.y == -20f));
        Assert.Equal(2, ThePlayer.kills);
        Assert.Equal(2, ThePlayer.bestCombo);
        // Adding 10 times the negative height makes the check independent of depth. The sum is 120
        // here and 100 in the next test with the same two kills, so the combo of 2 is worth 20.
        Assert.InRange(Spawner.score + 10f * ThePlayer.transform.position.y, 119.5f, 120.5f);
    }

    [Fact]
    public void KillsFurtherApartThanTheComboTimeMakeNoCombo()
    {
        Wait(0.1f);
        // With a combo time of 1 s the two kills are too far apart for a combo, so bestCombo stays
        // 0.
        ThePlayer.comboTime = 1f;
        Spawner.loadLevel(0, Get<OverworldSectionLevel>("Section2"));
        Wait(9f);
        Assert.Equal(2, ThePlayer.kills);
        Assert.Equal(0, ThePlayer.bestCombo);
        Assert.InRange(Spawner.score + 10f * ThePlayer.transform.position.y, 99.5f, 100.5f);
    }

    [Fact]
    public void EnemyFarBelowThePlayerIsDisabled()
    {
        Wait(0.1f);
        Section s = Spawn(1, -20f);
        Wait(0.05f);
        Assert.False(s.GetComponentsInChildren<Enemy>(true)[0].gameObject.activeSelf);
    }

    [Fact]
    public void BulletHomesArmsAfterAWhileHitsAndIsPutAway()
    {
        Wait(0.1f);
        ThePlayer.transform.position = Vector3.zero;
        EnemyBullet bullet = Spawn(6, -1f).GetComponentsInChildren<EnemyBullet>()[0];
        // After 1.5 s the bullet is below -3.1 but its trigger is still off; by 2.1 s the trigger
        // is on, so it can hit.
        Wait(1.5f);
        Assert.True(bullet.transform.position.y < -3.1f);
        Assert.False(bullet.trigger.enabled);
        Wait(0.6f);
        Assert.True(bullet.trigger.enabled);
        Do("send EnemyBullet OnTriggerEnter2D Player");
        Assert.True(bullet.hitEffects.gameObject.activeSelf);
        Assert.False(bullet.sprite.enabled);
        Wait(0.35f);
        Assert.False(bullet.spawnParent.gameObject.activeSelf);
    }

    [Fact]
    public void BulletGivesUpOncePlayerIsTwoBelow()
    {
        Wait(0.1f);
        EnemyBullet bullet = Spawn(6, -1f).GetComponentsInChildren<EnemyBullet>()[0];
        // The player at -6 is more than two units below the bullet, whose y reads exactly -3, so
        // its section is put away within 0.05 s.
        ThePlayer.transform.position = new Vector3(0f, -6f);
        Wait(0.05f);
        Assert.False(bullet.spawnParent.gameObject.activeSelf);
        Assert.Equal(-3f, bullet.transform.position.y);
    }

    [Fact]
    public void DoorsOpenFullyStepByStepOrSlideAndResetWhenReenabled()
    {
        Wait(0.1f);
        Door door = Spawn(3, -10f).GetComponentsInChildren<Door>()[0];
        Do("send DoorTrigger OnTriggerEnter2D Player");
        Wait(0.5f);
        Assert.Equal(90f, door.door.localEulerAngles.z, 2);
        Assert.Equal(10, door.particles.emitted);
        Assert.False(door.col.enabled);

        Section leverSection = Spawn(4, -14f);
        Door lever = leverSection.GetComponentsInChildren<Door>()[0];
        // Each lever pull adds 30 degrees. Particles total 3, 6 and then 16, so the last step,
        // which reaches 90, emits 10.
        foreach ((float angle, int emitted) in new[] { (30f, 3), (60f, 6), (90f, 16) })
        {
            Do("send LeverDoor ToggleWithLever");
            Wait(0.5f);
            Assert.Equal(angle, lever.door.localEulerAngles.z, 2);
            Assert.Equal(emitted, lever.particles.emitted);
        }
        // Disabling and enabling the lever door puts its angle back to 0.
        Do("close LeverDoor", "open LeverDoor");
        Assert.Equal(0f, lever.door.localEulerAngles.z, 2);

        Door sliding = Spawn(5, -18f).GetComponentsInChildren<Door>()[0];
        Do("send SlidingDoor ToggleWithLever");
        Wait(0.5f);
        Assert.Equal(0.4f, sliding.door.localPosition.x, 3);
    }

    [Fact]
    public void PauseHoldsPlayerAndEnemiesShowsValuesAndResumeLetsThemGo()
    {
        Save.addCurrencyAsReward(120);
        Wait(0.1f);
        Do("send LevelSelection play");
        Wait(6f);
        Enemy enemy = Host.Find("Enemy").GetComponent<Enemy>();
        Do("send Managers Pause");
        // Height is read after Pause; a second later it is unchanged, and the enemy's animator and
        // first particle system are held too.
        float y = ThePlayer.transform.position.y;
        Wait(1f);
        Assert.Equal(y, ThePlayer.transform.position.y);
        Assert.False(enemy.animator.enabled);
        Assert.True(enemy.particles[0].isPaused);
        Do("open Pause", "send Managers updatePauseWithValues");
        Wait(3f);
        Assert.Equal(((int)Spawner.score).ToString(), TextOf("PauseScore"));
        Assert.Equal("120", TextOf("PauseCoins"));
        // Reopening without updatePauseWithValues shows 0 coins. Only that update fills in the 120
        // coins.
        Do("close Pause", "open Pause");
        Assert.Equal("0", TextOf("PauseCoins"));
        Do("send Managers Resume");
        Wait(0.5f);
        Assert.True(ThePlayer.transform.position.y < y);
        Assert.True(enemy.animator.enabled);
    }

    [Fact]
    public void TimeScaleEasesDownAndTheTimedFormEasesBack()
    {
        Wait(0.1f);
        // The two-argument form eases toward 0.5: part of the way after 0.1 s, and exactly 0.5
        // within about 2 s.
        Do("send Managers setTimeScale 0.5 1");
        Wait(0.1f);
        Assert.InRange(Time.timeScale, 0.6f, 0.99f);
        Wait(2f);
        Assert.Equal(0.5f, Time.timeScale);
        Do("send Managers setTimeScale 0.2 1 1 1");
        Wait(0.3f);
        Assert.InRange(Time.timeScale, 0.2f, 0.49f);
        Wait(3f);
        Assert.Equal(1f, Time.timeScale);
        // Zero is no goal, so time can always be eased back; the instant form sets the physics step too.
        Do("send Managers setTimeScale 0");
        Wait(4f);
        Do("send Managers setTimeScale 1");
        Wait(1f);
        Assert.Equal(1f, Time.timeScale);
        Do("send Managers setTimeScale 0.5 true 1 1");
        Assert.Equal(0.01f, Time.fixedDeltaTime, 4);
    }
}

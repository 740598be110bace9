/*
 * xUnit tests that play the scene Game builds and check the day and night cycle, the nights-left
 * display, spawning, the pit, the energy blast, the fire button, and the death, victory and
 * restart screens. xUnit makes a new instance for each test, so the constructor resets
 * Time.timeScale and rebuilds the scene through Game.Start, which also resets Game's static
 * fields. Times given to Game.Play are in seconds, played as 0.1-second frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of shared/JOBS.md, played in the example's scene: static, so all in this one class.
public class GameTests
{
    public GameTests()
    {
        Time.timeScale = 1f;
        Game.Start();
    }

    /// <summary>
    /// Takes the first component of type T in Engine.objects, inactive objects included, and throws
    /// if there is none.
    /// </summary>
    private static T Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    private static GameObject Enemy(float x, float z)
    {
        // The stub's copy of the prefab is active, tagged Enemy, on layer 8, and has a Collider
        // and a Rigidbody.
        return Object.Instantiate(Find<SpawnArea>().prefabToSpawn, new Vector3(x, 0f, z), Quaternion.identity);
    }

    private static void PlayerIntoThePit()
    {
        // Moves the player to the pit's centre, (15, 0, 0), so the trigger overlap is seen in the
        // next frame. The 0.5 s plays 5 frames.
        GameObject.FindGameObjectsWithTag("Player")[0].transform.position = Find<DestroyOnContact>().transform.position;
        Game.Play(0.5f);
    }

    [Fact]
    public void DayTurnsToNightAndBack()
    {
        Game.Play(12f);
        Assert.True(Game.cycle.IsNight);
        Assert.Equal(1, Game.cycle.cycleCount);
        Assert.True(RenderSettings.skybox.GetFloat("_Exposure") < Game.cycle.dayExposure);
        Assert.Equal(0f, Game.cycle.dayLight.intensity);
        Assert.Equal(1f, Game.cycle.nightLight.intensity);
        Game.Play(5f);
        Assert.True(Game.cycle.IsDay);
    }

    [Fact]
    public void NightsLeftShowAgainWhenTheCountChangesThenFade()
    {
        Game.Play(0.5f);
        Assert.Equal("5", Game.nightsLeft.text);
        Game.Play(1f);
        Assert.False(Game.nightsLeft.gameObject.activeSelf);
        Game.Play(9f);
        Assert.True(Game.nightsLeft.gameObject.activeSelf);
        Assert.Equal("4", Game.nightsLeft.text);
        Assert.Equal(1f, Game.nightsLeft.color.a);
        Game.Play(3.1f);
        Assert.InRange(Game.nightsLeft.color.a, 0.1f, 0.9f);
        Game.Play(1.4f);
        Assert.False(Game.nightsLeft.gameObject.activeSelf);
    }

    [Fact]
    public void SpawnerRunsByDayOnly()
    {
        SpawnArea spawner = Find<SpawnArea>();
        Game.Play(10.5f);
        Assert.False(spawner.enabled);
        Game.Play(5f);
        Assert.True(spawner.enabled);
    }

    [Fact]
    public void EnemiesAppearInsideTheSpawnArea()
    {
        Game.Play(3.5f);
        Bounds area = Find<SpawnArea>().spawnAreaCollider.bounds;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(3, enemies.Length);
        foreach (GameObject enemy in enemies)
        {
            Vector3 position = enemy.transform.position;
            Assert.InRange(position.x, area.min.x, area.max.x);
            Assert.InRange(position.y, area.min.y, area.max.y);
            Assert.InRange(position.z, area.min.z, area.max.z);
        }
    }

    [Fact]
    public void PitDestroysWhatFliesIntoIt()
    {
        GameObject enemy = Enemy(8f, 0f);
        // With mass 1, the impulse gives a velocity of 10 along x. After two frames the enemy's
        // centre is at 10 and its box, x 9.5 to 10.5, meets the pit's x 10 to 20.
        enemy.GetComponent<Rigidbody>().AddForce(new Vector3(10f, 0f, 0f), ForceMode.Impulse);
        Game.Play(0.5f);
        Assert.DoesNotContain(enemy, GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void BlastPushesOnlyNearBodiesOnTheAffectedLayers()
    {
        GameObject near = Enemy(0f, 3f), far = Enemy(0f, -8f), other = Enemy(-3f, 0f);
        // Layer 0 is not in the affectedLayers mask of 256 that Game.Build sets, so this enemy
        // must not move, though it is as close as the near one.
        other.layer = 0;
        Input.Press(KeyCode.Space);
        Game.Play(Game.Step);
        Assert.True(Find<EnergyBlastController>().energyBlastImage.enabled);
        Assert.Equal(10f, near.GetComponent<Rigidbody>().velocity.z, 3);
        // A click blasts again without playing a frame, and the test expects another 10 on the
        // near enemy's z velocity.
        Game.energy.onClick.Invoke();
        Assert.Equal(20f, near.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(0f, far.GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Equal(0f, other.GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void FireStopsLoopingAfterItsTimeAndIgnoresPressesWhileActive()
    {
        Game.fire.onClick.Invoke();
        Assert.True(Game.flames.isPlaying && Game.flames.emission.enabled && Game.flames.main.loop);
        // This press comes while the fire is still active and is expected to change nothing.
        Game.Play(3f);
        Game.fire.onClick.Invoke();
        Game.Play(2.5f);
        Assert.False(Game.flames.main.loop);
    }

    [Fact]
    public void DeathPanelShowsOnlyOnceThePlayerIsGone()
    {
        Game.Play(1f);
        Assert.False(Game.deathPanel.activeSelf);
        PlayerIntoThePit();
        Assert.True(Game.deathPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void VictoryOnlyOnceTheCycleIsDoneAndTheEnemiesAreGone()
    {
        // 86 s is 860 frames. Enemies copied by day are still present, so there is no victory yet.
        Game.Play(86f);
        Assert.Equal(5, Game.cycle.cycleCount);
        Assert.False(Game.cycle.enabled);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.False(Game.victoryPanel.activeSelf);
        // The victory panel is expected only after a blast press and 4 s more, once the enemies
        // are gone.
        Input.Press(KeyCode.Space);
        Game.Play(4f);
        Assert.True(Game.victoryPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RestartRunsTimeAgainInAFreshScene()
    {
        PlayerIntoThePit();
        DayNightCycle old = Game.cycle;
        // Restart follows a death, when Time.timeScale is 0, so the click must restore it and
        // build a new scene with a single player.
        Game.restart.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.NotSame(old, Game.cycle);
        Assert.False(Game.deathPanel.activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
    }
}

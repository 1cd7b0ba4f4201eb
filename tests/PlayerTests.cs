using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    static Vector2 Speed => Field<Vector2>(Doge, "_currentSpeed");

    static string[] Sounds(string name) => Get<AudioSource>(name).Played.Select(c => c.name).ToArray();

    [Fact]
    public void Walk()
    {
        Do("hold D", "run 20");
        Assert.Equal(0.1f, Speed.x, 4);
        Do("hold A", "run 20");
        Assert.Equal(-1, Doge.transform.localScale.x);
        Do("hold", "run 10");
        Assert.Equal(0, Speed.magnitude);
    }

    [Fact]
    public void WeakStomachQuartersTopSpeed()
    {
        Doge._stomach = 2;
        Do("hold D", "run 20");
        Assert.Equal(0.025f, Speed.x, 4);
    }

    [Fact]
    public void Dash()
    {
        Do("press Space", "run 12");
        Assert.Equal(4.4f, Doge.transform.position.x, 3);
        Assert.False(Field<bool>(Doge, "_dashing"));
        Do("press Space", "run 1");
        Assert.False(Field<bool>(Doge, "_dashing"));
    }

    [Fact]
    public void CollisionEndsDash()
    {
        Find("Tree").transform.position = new Vector3(2, 0);
        Do("press Space", "run 11");
        Assert.False(Field<bool>(Doge, "_dashing"));
        Assert.InRange(Doge.transform.position.x, 1, 1.5f);
    }

    [Fact]
    public void Aim()
    {
        Do("mouse 1500 900", "run 1");
        Assert.InRange(Find("Head").transform.rotation.eulerAngles.z, 33, 34);
    }

    [Fact]
    public void HeadClampedToItsAngles()
    {
        Do("mouse 960 1080", "run 1");
        Assert.Equal(45f, Find("Head").transform.rotation.eulerAngles.z, 3);
        Do("mouse 960 0", "run 1");
        Assert.Equal(315f, Find("Head").transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void Bite()
    {
        Find("Slime").transform.position = new Vector3(1.8f, 0);
        Do("click 0", "run 1");
        Assert.True(Find("Bite").activeSelf);
        Assert.True(Get<Animator>("Head2").GetBool("Bite"));
        Assert.Contains(Sounds("Head2").Single(), new[] { "Bite1", "Bite2" });
        Do("send Bite ActivateHitbox", "run 1", "send Bite Die");
        Assert.Equal(2, Get<EnemyHP>("Slime")._enemyHP);
        Assert.True(Get<BasePathFind>("Slime")._knockback.x > 0);
        Assert.False(Find("Bite").activeSelf);
    }

    [Fact]
    public void BiteWaitsForItsTimeAndCooldown()
    {
        Do("click 0", "run 1", "send Bite Die", "click 0", "run 1");
        Assert.False(Find("Bite").activeSelf);
        Do("run 20", "click 0", "run 1");
        Assert.False(Find("Bite").activeSelf);
        Do("run 20", "click 0", "run 1");
        Assert.True(Find("Bite").activeSelf);
        Do("send Bite Die", "play Head2 Bite", "run 50", "click 0", "run 1");
        Assert.False(Find("Bite").activeSelf);
    }

    [Fact]
    public void Bark()
    {
        Find("Slime").transform.position = new Vector3(2, 0);
        Do("run 1", "click 1", "run 1");
        Assert.Equal(9, Doge._stomach);
        Assert.True(Get<BasePathFind>("Slime")._knockedBack);
        Assert.Equal(3, Get<EnemyHP>("Slime")._enemyHP);
        Assert.Equal("Bark", Sounds("Head2").Single());
    }

    [Fact]
    public void BarkRefusedWhenWeakEmptyOrCoolingDown()
    {
        Doge._stomach = 2;
        Do("click 1", "run 1");
        Assert.Equal(2, Doge._stomach);
        Doge._maxStomach = 4;
        Doge._stomach = 0.9f;
        Do("click 1", "run 1");
        Assert.Equal(0.9f, Doge._stomach);
        Doge._stomach = 4;
        Do("click 1", "run 1", "click 1", "run 1");
        Assert.Equal(3, Doge._stomach);
    }

    [Fact]
    public void BarkUpgradeDamages()
    {
        GameManager._instance._upgrades.Add(GameManager._instance._allUpgrades[1]);
        GameManager._instance.CheckUpgrades();
        Find("Slime").transform.position = new Vector3(2, 0);
        Do("run 1", "click 1", "run 1");
        Assert.Equal(2, Get<EnemyHP>("Slime")._enemyHP);
    }

    [Fact]
    public void EnemyDeathDropsFoodAndGivesExp()
    {
        EnemyHP slime = Get<EnemyHP>("Slime");
        slime._enemyHP = 0;
        slime.CheckDeath();
        Assert.Equal(3, GameManager._instance._exp);
        Do("run 1");
        Assert.Equal(2, Engine.Objects().Count(o => o.name == "Food"));
        Assert.DoesNotContain(Engine.Objects(), o => o.name == "Slime");
    }

    [Fact]
    public void DropPercentageAndDropsUpgrade()
    {
        EnemyHP roller = Get<EnemyHP>("Roller");
        Scenes.Set(roller, "_dropPercentage", 0f);
        GameManager._instance._addEnemyDrops = 2;
        roller._enemyHP = 0;
        roller.CheckDeath();
        Do("run 1");
        Assert.Equal(3, Engine.Objects().Count(o => o.name == "Food"));
    }

    [Fact]
    public void Footsteps()
    {
        Do("send Body DecreaseHunger", "send Body SeppFather");
        Assert.Equal(9.9f, Doge._stomach, 4);
        Assert.Equal("Step", Sounds("Body").Single());
    }

    [Fact]
    public void Hud()
    {
        Do("run 1");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("DogeHealth").Length);
        Doge._stomach = 5;
        Doge._hp = 2;
        Do("run 1");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("DogeHealth").Length);
        Assert.Equal(1, Find("HungerBar").transform.localScale.x, 4);
        Assert.Equal(4 / 3f, Find("HealthBar").transform.localScale.x, 4);
        Assert.False(Find("Orange").activeSelf);
        Assert.False(Find("LowHealth").activeSelf);
        Engine.LoadScene(1);
        Assert.False(UI_Manager._instance._ui.activeSelf);
    }

    [Fact]
    public void HudOverlaysAtTheirThresholds()
    {
        Doge._stomach = 2;
        Doge._hp = 1;
        Do("run 1");
        Assert.True(Find("Orange").activeSelf);
        Assert.True(Find("LowHealth").activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("DogeHealth"));
    }
}

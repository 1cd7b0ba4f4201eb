using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Game
{
    static Transform Slime => Find("Slime").transform;

    static Animator Roller => Get<Animator>("Roller");

    static void Touch(string enemy) => Find(enemy).transform.position = Doge.transform.position + new Vector3(0.8f, 0);

    [Fact]
    public void Chase()
    {
        Doge.transform.position = new Vector3(3, 0);
        Do("run 10");
        Assert.Equal(5.64f, Slime.position.x, 3);
        Assert.True(Get<Animator>("Slime").GetBool("moving"));
    }

    [Fact]
    public void EnemyOutOfRangeOrBehindWallStays()
    {
        Do("run 10");
        Assert.Equal(6, Slime.position.x);
        Doge.transform.position = new Vector3(3, 0);
        Find("Tree").transform.position = new Vector3(4.5f, 0);
        Do("run 10");
        Assert.Equal(6, Slime.position.x);
    }

    [Fact]
    public void KnockbackSlowsToAStop()
    {
        BasePathFind slime = Get<BasePathFind>("Slime");
        Do("run 1");
        slime._knockedBack = true;
        slime._knockback = new Vector2(0.3f, 0);
        slime._decelleration = 0.05f;
        Do("run 10");
        Assert.False(slime._knockedBack);
        Assert.Equal(7.05f, Slime.position.x, 1);
    }

    [Fact]
    public void HiddenEnemySeesDoge()
    {
        Doge.transform.position = new Vector3(-4, 4);
        Do("run 1");
        Assert.True(Roller.GetBool("See"));
    }

    [Fact]
    public void RollerRollsToDogeAndOvershoots()
    {
        Transform roller = Find("Roller").transform;
        Doge.transform.position = new Vector3(-5, 6);
        Do("play Roller JumpOutAndRollUp", "run 1");
        Assert.True(Get<Enemy2MovementScript>("Roller")._targeted);
        Doge.transform.position = new Vector3(10, -10);
        Do("play Roller Roll", "run 14");
        Assert.False(Roller.GetBool("stopMoving"));
        Do("run 2");
        Assert.True(Roller.GetBool("stopMoving"));
        Do("play Roller Stop Roll", "run 1");
        Assert.False(Roller.GetBool("unroll"));
        Do("run 2");
        Assert.True(Roller.GetBool("unroll"));
        Assert.InRange(roller.position.x, -4.5f, -4f);
    }

    [Fact]
    public void RollerStopsOnHittingSomething()
    {
        Doge.transform.position = new Vector3(-4, 6);
        Do("play Roller JumpOutAndRollUp", "run 1", "play Roller Roll", "run 1");
        Find("Tree").transform.position = new Vector3(-6.8f, 6);
        Do("run 2");
        Assert.True(Roller.GetBool("stopMoving"));
        Assert.True(Roller.GetBool("unroll"));
    }

    [Fact]
    public void ContactDamage()
    {
        Touch("Slime");
        Do("run 2");
        Assert.Equal(2, Doge._hp);
        Assert.True(Doge._knockedBack);
        Assert.Equal(1, Doge._iFrames, 1);
    }

    [Fact]
    public void IFramesBlockASecondHit()
    {
        Doge._iFrames = 1;
        Touch("Slime");
        Do("run 2");
        Assert.Equal(3, Doge._hp);
    }

    [Fact]
    public void DeathWithoutUpgradesRespawnsAtTheCheckpoint()
    {
        GameManager._checkPointPos = new Vector2(-3, -3);
        GameManager._instance._exp = 2;
        Doge._hp = 1;
        Doge._stomach = 4;
        Touch("Slime");
        Do("run 3");
        Assert.Equal(0, Engine.Scene);
        Assert.Equal(new Vector3(-3, -3).ToString(), Doge.transform.position.ToString());
        Assert.Equal(3, Doge._hp);
        Assert.Equal(10, Doge._stomach);
        Assert.Equal(0, GameManager._instance._exp);
    }

    static UpgradeKeep Die(params int[] upgrades)
    {
        foreach (int i in upgrades)
            GameManager._instance._upgrades.Add(GameManager._instance._allUpgrades[i]);
        Doge._hp = 1;
        Touch("Slime");
        Do("run 3");
        return Get<UpgradeKeep>("UpgradeKeep");
    }

    [Fact]
    public void KeepUpgrades()
    {
        UpgradeKeep keep = Die(0, 2, 4);
        Assert.True(keep.gameObject.activeSelf);
        Assert.Equal(24, Engine.Objects().Count(o => o.name == "UpgradeSlot"));
        Assert.Equal(3, Engine.Objects().Count(o => o.name == "KeepSlot"));
        Do("send UpgradeSlot#2 SetText 0", "click 0", "run 1");
        Assert.Equal("Thick Fur", keep.keep.Single()._name);
        Assert.Equal("Thick Fur\nOne more heart.", UI_Manager._instance._radioText.text);
        Do("send UpgradeKeep Finish", "run 1");
        Assert.Equal("Thick Fur", GameManager._instance._upgrades.Single()._name);
        Assert.False(keep.gameObject.activeSelf);
        Assert.False(UI_Manager._instance._menuOpen);
        Assert.Equal(4, Doge._maxHp);
    }

    [Fact]
    public void NoMoreThanThreeKeptAndAKeptOneGivenBack()
    {
        UpgradeKeep keep = Die(0, 1, 2, 3);
        for (int i = 1; i <= 4; i++)
            Do($"send UpgradeSlot#{i} SetText 0", "click 0", "run 1", $"send UpgradeSlot#{i} SetText -1");
        Assert.Equal(new[] { "Sharp Teeth", "Loud Bark", "Thick Fur" }, keep.keep.Select(u => u._name));
        Do("send KeepSlot#1 SetText 0", "click 0", "run 1", "click 0", "run 1", "send KeepSlot#1 SetText -1");
        Assert.Equal(new[] { "Loud Bark", "Thick Fur" }, keep.keep.Select(u => u._name));
        Assert.False(Get<UpgradeSlot>("UpgradeSlot")._chosen);
    }

    [Fact]
    public void Collar()
    {
        Touch("Slime");
        Do("run 10");
        Assert.False(Find("Collar").activeSelf);
        Assert.Contains(Engine.Objects(), o => o.name == "DroppedCollar");
        Assert.True(Find("CollarCutscene").activeSelf);
        Assert.True(UI_Manager._instance._menuOpen);
        Do("run 100");
        Assert.False(Find("CollarCutscene").activeSelf);
        Do("run 30");
        Assert.False(UI_Manager._instance._menuOpen);
    }

    [Fact]
    public void CollarDroppedAfterAMenuOpenAtStartCloses()
    {
        UI_Manager._instance._menuOpen = true;
        Do("run 1");
        UI_Manager._instance._menuOpen = false;
        Touch("Slime");
        Do("run 10");
        Assert.True(Find("CollarCutscene").activeSelf);
    }

    [Fact]
    public void CollarDroppedOnceOnly()
    {
        GameManager._instance._collarDone = true;
        Touch("Slime");
        Do("run 10");
        Assert.False(Find("CollarCutscene").activeSelf);
        Assert.False(UI_Manager._instance._menuOpen);
    }
}

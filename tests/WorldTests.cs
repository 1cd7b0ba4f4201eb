using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Game
{
    static GameManager Manager => GameManager._instance;

    static UI_Manager Ui => UI_Manager._instance;

    /// <summary>
    /// Indices are positions in _allUpgrades. CheckUpgrades is what applies the list to Doge and
    /// GameManager, so it runs after every add.
    /// </summary>
    static void Upgrades(params int[] indices)
    {
        foreach (int i in indices)
            Manager._upgrades.Add(Manager._allUpgrades[i]);
        Manager.CheckUpgrades();
    }

    static void Place(float x, float y) => Doge.transform.position = new Vector3(x, y);

    [Fact]
    public void LevelUp()
    {
        Manager._exp = 6;
        Do("run 1");
        Assert.True(Find("LevelUpNotification").activeSelf);
        Assert.True(Ui._menuOpen);
        UpgradeBase[] offered = Manager._upgradeSelection.Select(u => u.GetComponent<UpgradeBase>()).ToArray();
        Assert.Equal(new[] { UpgradeCategory.ATTACK, UpgradeCategory.DEFENSE, UpgradeCategory.UTILITY }, offered.Select(u => u._category));
        Do("click 0", "run 1");
        Assert.False(Find("LevelUpMenu").activeSelf);
        // A click right after the notification appears leaves the menu shut. After 25 more steps,
        // the same click opens it.
        Do("run 25", "click 0", "run 1");
        Assert.True(Find("LevelUpMenu").activeSelf);
        Do("send UI_Manager Desc 1", "run 1");
        Assert.Equal(offered[1]._name + "\n" + offered[1]._description, Ui._radioText.text);
        Assert.True(Ui._speechBubble.activeSelf);
        Do("send UI_Manager HideDesc", "send UI_Manager CloseLevelUpMenu 1", "run 1");
        Assert.Equal(offered[1]._name, Manager._upgrades.Single()._name);
        Assert.False(Find("LevelUpMenu").activeSelf);
        Assert.False(Ui._menuOpen);
        Assert.Null(Find("Button1").GetComponentInChildren<UpgradeBase>());
        // Levelling up used part of the 6 exp, leaving 3.
        Assert.Equal(3, Manager._exp);
        // The offered set varies, so the expected change depends on which upgrade sat in slot 1.
        Assert.Equal(offered[1]._name == "Big Belly" ? 15 : 4, offered[1]._name == "Big Belly" ? Doge._stomach : Doge._hp);
    }

    [Fact]
    public void EachUpgradeApplies()
    {
        Upgrades(0, 1, 2, 3, 4, 5);
        Assert.Equal(new[] { 2f, 1, 4, 15, 1, 1 }, new[] { Doge._attackPower, Doge._barkDamage, Doge._maxHp, Doge._maxStomach, Manager._expToNextLevelReduction, Manager._addEnemyDrops });
    }

    [Fact]
    public void DecimalDataReadTheSameInAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as the decimal separator, so "0.5" only reads as one half if parsing
        // ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Manager._allUpgrades[0]._data[0] = "0.5";
            Upgrades(0);
            Assert.Equal(1.5f, Doge._attackPower);
        }
        finally
        {
            // Restored in finally so a failed assert can't leave later tests running under de-DE.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ExpPlusShrinksTheExpNeeded()
    {
        Upgrades(0, 2);
        Do("run 1");
        Assert.Equal(7, Manager._expToNextLevel);
        // Slot 1 held upgrade 2. Swapping in upgrade 4 and calling CheckUpgrades again must bring
        // the requirement from 7 down to 5.
        Manager._upgrades[1] = Manager._allUpgrades[4];
        Manager.CheckUpgrades();
        Do("run 1");
        Assert.Equal(5, Manager._expToNextLevel);
    }

    [Fact]
    public void Eat()
    {
        Place(0, -3.5f);
        Do("run 2");
        Assert.NotNull(Get<BaseItem>("Food")._activeInteract);
        Doge._maxStomach = 30;
        Doge._stomach = 5;
        Doge._hp = 1;
        Do("press E", "run 2");
        // 5 + 10 = 15 stays under the raised maximum of 30, so no cap applies here.
        Assert.Equal(15, Doge._stomach);
        Assert.Equal(2, Doge._hp);
        Assert.DoesNotContain(Engine.Objects(), o => o.name == "Food");
    }

    [Fact]
    public void KeyPressedAfterLeavingAPropIsNotKept()
    {
        // E is pressed only after walking away from the radio and before reaching the food. The
        // food surviving shows that press was not held over.
        Place(-4.5f, 0);
        Do("run 2");
        Place(0, 0);
        Do("run 2", "press E", "run 2");
        Place(0, -3.5f);
        Do("run 2");
        Assert.Contains(Engine.Objects(), o => o.name == "Food");
    }

    [Fact]
    public void FoodHealingCappedAtTheMaxima()
    {
        Place(0, -3.5f);
        Doge._stomach = 9;
        Do("run 2", "press E", "run 2");
        // 9 + 10 would be 19, so 10 means the stomach was capped.
        Assert.Equal(10, Doge._stomach);
        Assert.Equal(3, Doge._hp);
    }

    [Fact]
    public void IndicatorShownAgainAfterComingBack()
    {
        Place(0, -3.5f);
        Do("run 2");
        Place(0, 0);
        Do("run 2");
        // Unity's overloaded == treats a destroyed object as null, while Assert.Null checks the
        // reference only.
        Assert.True(Get<BaseItem>("Food")._activeInteract == null);
        Place(0, -3.5f);
        Do("run 2");
        Assert.NotNull(Get<BaseItem>("Food")._activeInteract);
    }

    [Fact]
    public void RadioDialogueAndItsEnd()
    {
        Place(-4.5f, 0);
        Do("run 2", "press E", "run 2");
        Assert.True(Ui._menuOpen);
        Assert.Equal("Hello, Doge. Can you hear me?", Ui._radioText.text);
        Assert.True(Ui._speechBubble.activeSelf);
        Assert.True(Get<Animator>("Radio").GetBool("talking"));
        Do("press Space", "run 2");
        Assert.Equal("The car to the south takes you home.", Ui._radioText.text);
        Assert.Equal(new[] { "Voice1", "Voice2" }, Get<AudioSource>("Radio").Played.Select(c => c.name));
        Do("click 0", "run 2");
        Assert.False(Ui._dialogue);
        Assert.False(Ui._menuOpen);
        Assert.False(Ui._speechBubble.activeSelf);
        Assert.False(Get<Animator>("Radio").GetBool("talking"));
    }

    [Fact]
    public void CarRide()
    {
        Place(-10.5f, -5);
        Do("run 2", "press E", "run 2");
        Assert.Equal(1, Engine.Scene);
        Assert.False(Ui._ui.activeSelf);
        // The ride outlasts 149 steps and ends within 2 more.
        Do("run 149");
        Assert.Equal(1, Engine.Scene);
        Do("run 2");
        Assert.Equal(0, Engine.Scene);
        Assert.True(Ui._ui.activeSelf);
        // ToString rounds the components, so tiny float drift does not fail the comparison.
        Assert.Equal(new Vector2(-10, -8).ToString(), GameManager._checkPointPos.ToString());
        Doge._hp = 1;
        // A slime 0.8 to the right kills Doge at 1 hp. Doge should then reappear at the checkpoint
        // set by the ride.
        Find("Slime").transform.position = Doge.transform.position + new Vector3(0.8f, 0);
        Do("run 3");
        Assert.Equal(new Vector3(-10, -8).ToString(), Doge.transform.position.ToString());
    }

    [Fact]
    public void CarRideEndsOnAKey()
    {
        Engine.LoadScene(1);
        Do("run 2", "press Space", "run 1");
        Assert.Equal(0, Engine.Scene);
    }

    [Fact]
    public void Container()
    {
        Place(8.5f, -6);
        // The bite's animation event is sent by hand, since no animation plays the frame that
        // would trigger it.
        Do("click 0", "run 1", "send Bite ActivateHitbox", "run 1");
        Assert.True(Get<Animator>("Door").GetBool("open"));
        Assert.False(Find("DoorHitbox").activeSelf);
        Place(12, -6);
        Do("run 2");
        Assert.False(Find("Outside").activeSelf);
        Assert.False(Find("Light").activeSelf);
        Assert.Equal(4, Get<CameraMovement>("Main Camera")._targetZoom);
        Place(8, -6);
        Do("run 2");
        Assert.True(Find("Outside").activeSelf);
        Assert.True(Find("Light").activeSelf);
        Assert.Equal(7, Get<CameraMovement>("Main Camera")._targetZoom);
    }

    [Fact]
    public void FirstContainerWaitsUntilDogeIsRightOfIt()
    {
        // The field is set through Scenes.Set rather than assigned directly.
        Scenes.Set(Get<Container>("Container"), "_isFirstContainer", true);
        Place(12, -6);
        Do("run 2");
        Assert.Equal(7, Get<CameraMovement>("Main Camera")._targetZoom);
        Place(8, -6);
        Do("run 2");
        Assert.False(Find("Outside").activeSelf);
        Place(16, -6);
        Do("run 2");
        Assert.True(Find("Outside").activeSelf);
    }

    [Fact]
    public void Camera()
    {
        Transform camera = Find("Main Camera").transform;
        Place(20, 0);
        Do("run 1");
        Assert.Equal(15, camera.position.x, 3);
        Place(100, 50);
        Do("run 200");
        // Doge is at (100, 50), but the camera stops at (64, 36).
        Assert.Equal(new Vector3(64, 36, -10).ToString(), camera.position.ToString());
        Get<CameraMovement>("Main Camera")._targetZoom = 4;
        Do("run 10");
        // The zoom eases from 7 toward 4 and reaches only 6.7 after 10 steps.
        Assert.Equal(6.7f, Get<UnityEngine.Camera>("Main Camera").orthographicSize, 3);
    }

    [Fact]
    public void PauseMenu()
    {
        Do("press Escape", "run 1");
        Assert.True(Find("PauseMenu").activeSelf);
        Assert.True(Ui._menuOpen);
        Do("send UI_Manager OpenMenu 0", "press Escape", "run 1");
        Assert.True(Get<Animator>("SubMenu0").GetBool("out"));
        Assert.False(Get<Animator>("PauseMenu").GetBool("out"));
        Do("send SubMenu0 SlidOut", "send PauseMenu Continue");
        Assert.False(Find("SubMenu0").activeSelf);
        Assert.True(Get<Animator>("PauseMenu").GetBool("out"));
        Do("send PauseMenu Deactivate", "run 1");
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.False(Ui._menuOpen);
        Do("send PauseMenu QuitGame");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SubMenuRefusedWhileAnotherSlidesIn()
    {
        // OpenMenu 0 is ignored while SubMenu1 plays SlideIn. Once SubMenu1 is Idle, the same call
        // opens SubMenu0 and sends SubMenu1 out.
        Do("press Escape", "run 1", "send UI_Manager OpenMenu 1", "play SubMenu1 SlideIn", "send UI_Manager OpenMenu 0");
        Assert.False(Find("SubMenu0").activeSelf);
        Do("play SubMenu1 Idle", "send UI_Manager OpenMenu 0");
        Assert.True(Find("SubMenu0").activeSelf);
        Assert.True(Get<Animator>("SubMenu1").GetBool("out"));
    }

    [Fact]
    public void Volume()
    {
        Do("send VolumeSlider SetVolume 0.5");
        Scenes.Mixer.GetFloat("Music", out float half);
        // 20 * log10(0.5) ≈ -6.02 dB. log10(0) is minus infinity, so zero maps to the -80 floor.
        Assert.Equal(-6.02f, half, 2);
        Do("send VolumeSlider SetVolume 0");
        Scenes.Mixer.GetFloat("Music", out float off);
        Assert.Equal(-80, off);
    }

    [Fact]
    public void AreaChange()
    {
        Upgrades(0, 2);
        Doge._hp = 2;
        Doge._stomach = 7;
        Place(0, 11.5f);
        Do("run 2");
        Assert.Equal(new Vector3(20, 5).ToString(), Doge.transform.position.ToString());
        Assert.Equal(20, Find("Main Camera").transform.position.x, 1);
        // Health, stomach and upgrade effects must survive the area change unchanged.
        Assert.Equal(new[] { 2f, 7, 4, 2 }, new[] { Doge._hp, Doge._stomach, Doge._maxHp, Doge._attackPower });
        Assert.Equal(2, Manager._upgrades.Count);
    }

    [Fact]
    public void DepthSorting()
    {
        Place(4, 5);
        Do("run 1");
        Assert.Equal(0, Get<SpriteRenderer>("Tree").sortingOrder);
        Place(4, 6.6f);
        Do("run 1");
        Assert.Equal(4, Get<SpriteRenderer>("Tree").sortingOrder);
    }
}

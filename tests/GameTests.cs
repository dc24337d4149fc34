using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene, loaded afresh, through the game's own classes.</summary>
public class GameTests
{
    Level level;

    /// <summary>
    /// LoadScene(0) destroys every object and coroutine a previous test left behind. Button 1 is
    /// let go because Input keeps it held across tests, and the blocking test ends with it held.
    /// LoadedScene starts each test at 0, which later asserts rely on.
    /// </summary>
    public GameTests()
    {
        SceneManager.LoadScene(0);
        level = new Level();
        Host.Hold(1, false);
    }

    static void Run(float seconds)
    {
        // Each second is 60 frames, so Run(0.5f) steps 30 frames and Run(0.25f) steps 15.
        for (int i = 0; i < seconds * 60; i++) Host.Step();
    }

    float NextDamage()
    {
        float before = level.Health.currentHealth;
        // The loop is capped at 600 frames, 10 seconds, so a hit that never lands returns 0
        // instead of hanging.
        for (int i = 0; i < 600 && level.Health.currentHealth == before; i++) Host.Step();
        return before - level.Health.currentHealth;
    }

    [Fact]
    public void AHitEnemyTurnsAggroWithItsFriendClosesInAndLandsItsDamageOnceOrLessWhileBlocked()
    {
        // Components are only awoken and started on their first Step, so this runs Awake and Start
        // before the hit.
        Host.Step();
        level.First.OnHit(10);
        Assert.True(level.First.isAggro && level.Second.isAggro);
        Assert.Equal(15, NextDamage());
        Assert.True(Vector3.Distance(level.First.transform.position, level.Player.transform.position) <= 1.4f);
        Host.Hold(1, true);
        // The same attack with button 1 held lands 7.5, which is 15 times PlayerMovement's default
        // BlockDamageMultiplier of 0.5. PlayerMovement reads the button in Update, so the hold
        // takes effect on the next frame.
        Assert.Equal(7.5f, NextDamage());
    }

    [Fact]
    public void ASwingLandsNothingWhenTheEnemyIsHitOrThePlayerLeavesDuringTheWindUp()
    {
        Host.Step();
        level.First.OnHit(10);
        Run(1f);
        level.First.OnHit(10);
        Run(1.05f);
        // Moving the player to (0, 0, -5) puts them out of reach partway through the swing. Health
        // still at 100 afterwards shows that neither swing landed.
        level.Player.transform.position = new Vector3(0, 0, -5);
        Run(0.5f);
        Assert.Equal(100, level.Health.currentHealth);
    }

    [Fact]
    public void AnEnemyKilledByHeadHitsCountsAKillHealsThePlayerAndGoesAfterDestroyDelay()
    {
        Host.Step();
        level.First.OnHit(30, level.Head);
        level.First.OnHit(30, level.Head);
        Assert.Equal(1, level.Manager.Killed);
        Assert.Equal(115, level.Health.currentHealth);
        Assert.False(level.First.transform.GetComponent<NavMeshAgent>().enabled);
        Run(2.9f);
        Assert.True(level.First);
        Run(0.2f);
        Assert.False(level.First);
    }

    [Theory]
    [InlineData(9)]
    [InlineData(10)]
    public void DeathTurnsControlsOffThenLoadsSceneTwoOrAtTenKillsLeavesTheDemon(int kills)
    {
        Host.Step();
        level.Manager.Killed = kills;
        var position = new Vector3(4, 0, -2);
        level.Player.transform.position = position;
        level.Health.TakeDamage(100);
        Assert.False(level.Player.transform.GetComponent<PlayerMovement>().enabled);
        Assert.False(level.Player.transform.GetComponent<CharacterController>().enabled);
        Run(1.3f);
        if (kills < 10)
        {
            Assert.Equal(2, Host.LoadedScene);
            return;
        }
        // At ten kills no scene is loaded during the run, so LoadedScene still holds the 0 set by
        // the constructor.
        Assert.Equal(0, Host.LoadedScene);
        Assert.False(level.Player);
        Assert.Equal(position, GameObject.FindWithTag("Demon").transform.position);
    }

    [Fact]
    public void DamageShowsInTheHealthTextHealStaysWithinMaxAndReviveRestoresControls()
    {
        Host.Step();
        level.Health.TakeDamage(30);
        Host.Step();
        Assert.Equal("70 / 100", level.HealthText.text);
        level.Health.Heal(50);
        Assert.Equal(100, level.Health.currentHealth);

        // Once health is at 0, Heal leaves it there. Only SetHealthToMax brings the player back
        // and turns the controls on again.
        level.Health.TakeDamage(100);
        level.Health.Heal(50);
        Assert.Equal(0, level.Health.currentHealth);
        level.Health.SetHealthToMax();
        Assert.Equal(100, level.Health.currentHealth);
        Assert.True(level.Player.transform.GetComponent<PlayerMovement>().enabled);
        Assert.True(level.Player.transform.GetComponent<CharacterController>().enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void KillCountIsShownAndTheDoorOpensAt36()
    {
        // Setting the count before the first Step shows it is read on a frame. 35 leaves the door
        // shut and 36 opens it.
        level.Manager.Killed = 35;
        Host.Step();
        Assert.Equal("Убитых людей : 35", level.KillsText.text);
        Assert.False(level.Door.activeSelf);
        level.Manager.Killed = 36;
        Host.Step();
        Assert.True(level.Door.activeSelf);
    }

    [Fact]
    public void MenuShowsTheCursorLoadsScenesAndQuits()
    {
        var menu = new GameObject("Menu").AddComponent<LittleMenu>();
        Host.Set(menu, "IsMenu", true);
        Cursor.visible = false;
        Host.Step();
        Assert.True(Cursor.visible);
        // Loading scene 3 clears the menu object too, but ExitGame is still called on the held
        // reference.
        menu.NextCutScene(3);
        Assert.Equal(3, Host.LoadedScene);
        menu.ExitGame();
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void CutsceneEventsTurnTheCameraOnAndLoadScenes()
    {
        Host.Step();
        level.Cutscene.SendMessage("AfterMenu");
        Assert.True(level.CameraW.activeSelf);
        Assert.False(level.Cutscene.activeSelf);
        level.Cutscene.SendMessage("AfterFirstScene");
        Assert.Equal(1, Host.LoadedScene);
        level.Cutscene.SendMessage("AfterLastScene");
        Assert.Equal(0, Host.LoadedScene);
    }

    [Fact]
    public void MouseLookTurnsBySensitivityWithinLimitsAndFreezesTheBody()
    {
        var body = level.Player.AddComponent<Rigidbody>();
        var mouseLook = level.Player.transform.GetComponent<MouseLook>();
        mouseLook.axes = MouseLook.RotationAxes.MouseX;
        // Sensitivity comes from the "Sentivi" key: a Mouse X of 5 at sensitivity 2 turns the yaw
        // by 10 degrees.
        PlayerPrefs.SetInt("Sentivi", 2);
        Host.Axis("Mouse X", 5);
        Host.Step();
        Assert.True(body.freezeRotation);
        Assert.Equal(10, level.Player.transform.localEulerAngles.y, 3);

        mouseLook.axes = MouseLook.RotationAxes.MouseXAndY;
        Host.Axis("Mouse X", 10);
        Host.Axis("Mouse Y", 100);
        Host.Step();
        var look = level.Player.transform.localEulerAngles;
        // A pitch of 300 is -60 read in the 0..360 range eulerAngles gives. A Mouse Y of 100 at
        // sensitivity 2 is therefore held at a limit.
        Assert.Equal(300, look.x, 3);
        Assert.Equal(20, look.y, 3);
    }

    [Fact]
    public void PrayingArmMovesOutAndBackOneMoveAtATimeAndCyclesItsClips()
    {
        Host.Step();
        var start = level.Arm.transform.localPosition;
        Host.Press(KeyCode.D);
        Run(0.2f);
        Assert.Equal(start.x + 0.2f, level.Arm.transform.localPosition.x, 3);
        Host.Press(KeyCode.W);
        Run(0.3f);
        Assert.Equal(start, level.Arm.transform.localPosition);
        Assert.Equal("prayer 1", Host.Played[^1].name);

        foreach (var key in new[] { KeyCode.A, KeyCode.S, KeyCode.W })
        {
            Host.Press(key);
            Run(0.5f);
        }
        // The last two clips are prayer 3 and then prayer 1, so the clip index wraps back to the
        // first after the third.
        Assert.Equal("prayer 1", Host.Played[^1].name);
        Assert.Equal("prayer 3", Host.Played[^2].name);
    }

    [Fact]
    public void FootstepsPlayAtMostOncePerCooldown()
    {
        // The quarter second first gets Awake and Start done and lets any earlier step cooldown
        // run out.
        Run(0.25f);
        int played = Host.Played.Count;
        level.Player.SendMessage("GO");
        level.Player.SendMessage("GO");
        // Two GO messages in the same frame play only one step.
        Assert.Equal(played + 1, Host.Played.Count);
        Assert.StartsWith("step", Host.Played[^1].name);
        Run(0.25f);
        // After another quarter second the cooldown has passed, so a step plays again.
        level.Player.SendMessage("GO");
        Assert.Equal(played + 2, Host.Played.Count);
    }

    [Fact]
    public void AnimationEventPlaysTheClipItIsGiven()
    {
        Host.Step();
        var clip = new AudioClip("cutscene music");
        level.Cutscene.SendMessage("PlaySoundMethod", clip);
        Assert.Same(clip, Host.Played[^1]);
    }
}

// The engine's part for one run: builds the fight scene from the game's own classes, sets their
// inspector values as the scene file would, then plays it at 60 frames a second with scripted
// input until the player's death leads on to the next scene.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

var level = new Level();
for (int frame = 1; Host.LoadedScene == null && frame <= 60 * 60; frame++)
{
    float time = frame / 60f;
    if (time <= 1) Host.Axis("Mouse X", 0.2f);
    if (frame == 50) Host.Press(KeyCode.D);
    if (frame == 40) level.Player.SendMessage("GO");
    if (frame == 45) level.Cutscene.SendMessage("PlaySoundMethod", new AudioClip("cutscene music"));
    if (frame == 50) level.Cutscene.SendMessage("AfterMenu");
    // The player's weapon: a head hit on the first enemy every half second until it dies.
    if (frame >= 60 && frame % 30 == 0 && level.First) level.First.OnHit(20, level.Head);
    Host.Hold(1, time >= 4 && time < 7);
    Host.Step();
    if (frame % 60 == 0)
        Console.WriteLine($"{time:F0}s | Health {level.HealthText.text} | {level.KillsText.text} | " +
            $"look {level.Player.transform.localEulerAngles} | arm {level.Arm.transform.localPosition} | " +
            $"camera on {level.CameraW.activeSelf} | Enemy2 at {level.Second.transform.position}" +
            (Input.GetMouseButton(1) ? " | blocking" : ""));
}

// The scene the death led to is a menu: its exit button quits.
var menu = new GameObject("Menu").AddComponent<LittleMenu>();
Host.Set(menu, "IsMenu", true);
Host.Step();
Console.WriteLine($"Menu: cursor {Cursor.lockState}, visible {Cursor.visible}");
menu.ExitGame();

/// <summary>
/// The fight scene: the player, two enemies that are friends, the kill counter with its door, the
/// praying arm and a cutscene object. Clips are blank named placeholders.
/// </summary>
public class Level
{
    public readonly GameObject Player, Door, Arm, Cutscene, CameraW;
    public readonly Text HealthText, KillsText;
    public readonly PlayerHealth Health;
    public readonly GameManager Manager;
    public readonly AIEnemy First, Second;
    public readonly Transform Head;

    public Level()
    {
        HealthText = new GameObject("Health").AddComponent<Text>();
        KillsText = new GameObject("Kills").AddComponent<Text>();

        Player = new GameObject("Player") { tag = "Player" };
        Health = Player.AddComponent<PlayerHealth>();
        Host.Set(Health, "Health", HealthText);
        var demon = Host.Prefab("Demon");
        demon.tag = "Demon";
        Host.Set(Health, "Demon", demon);
        Player.AddComponent<PlayerMovement>();
        Player.AddComponent<MouseLook>();
        Player.AddComponent<CharacterController>();
        Player.AddComponent<Animator>();
        Player.AddComponent<AudioSource>();
        Player.AddComponent<footsteps>().impact = Clips("step", 3);

        First = Enemy("Enemy1", new Vector3(-1, 0, 3));
        Second = Enemy("Enemy2", new Vector3(2, 0, 8));
        Host.Set(First, "HisFriends", new[] { Second });
        Host.Set(Second, "HisFriends", new[] { First });
        Head = new GameObject("Enemy1 head") { tag = "Head" }.transform;

        Manager = new GameObject("GameManager").AddComponent<GameManager>();
        Door = new GameObject("Door");
        Door.SetActive(false);
        Host.Set(Manager, "KilledP", KillsText);
        Host.Set(Manager, "DoorTrigger", Door);

        Arm = new GameObject("Arm");
        var pray = new GameObject("Prayer").AddComponent<PrayPlayer>();
        pray.Arm = Arm;
        Host.Set(pray, "AS", pray.gameObject.AddComponent<AudioSource>());
        Host.Set(pray, "praySound", Clips("prayer", 3));

        Cutscene = new GameObject("Cutscene");
        CameraW = new GameObject("CameraW");
        CameraW.SetActive(false);
        Host.Set(Cutscene.AddComponent<AfterAnim>(), "cameraW", CameraW);
        Cutscene.AddComponent<AudioSource>();
        Cutscene.AddComponent<PlaySound>();
    }

    static AIEnemy Enemy(string name, Vector3 position)
    {
        var body = new GameObject(name);
        body.transform.position = position;
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<Animator>();
        body.AddComponent<Collider>();
        var enemy = body.AddComponent<AIEnemy>();
        Host.Set(enemy, "ass", body.AddComponent<AudioSource>());
        Host.Set(enemy, "punchSounds", Clips(name + " punch", 2));
        return enemy;
    }

    static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip($"{name} {i + 1}");
        return clips;
    }
}

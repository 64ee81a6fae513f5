// Plays Unity's part: builds the scene, raises the game's events, steps frames and prints what each script shows.
using Core.Messaging;
using Pawn.Visualization;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.VFX;
using static Pawn.Stats.ResourceName;

var scene = new Scene();
var player = scene.player;
Frames(1);
Console.WriteLine($"2. health number at Start: {scene.healthNumber.text}");
Console.WriteLine("3. the player takes 30 damage, the debug log shows:");
player.ChangeResourceValue(Health, -30);
Player("1, 2. after 30 damage");
player.ChangeResourceValue(Health, 0.5f);
Player("2. healed 0.5, rounded up");
player.ChangeResourceValue(Health, 29.5f);
Player("1. healed to full");
player.ChangeResourceValue(Health, -130);
Player("1. below zero");

Boss("4. before the boss arrives");
BossMessageBus.BossArrival?.Invoke(scene.boss);
for (var frame = 0; frame < 5; frame++)
{
    Boss("4. charging");
    Frames(1);
}
scene.boss.ChangeResourceValue(Health, -125);
Boss("4. the boss took 125 damage");
Player("3. no log line above, the player's visualizers as they were");
UnityEngine.Object.Destroy(scene.bossHealthBar);
BossMessageBus.BossArrival?.Invoke(scene.boss);
Boss("4. destroyed, then the boss arrives again");

FloatingText number = null;
Number("5. critical hit of 123", () => MessageBus.OnDamage?.Invoke(Vector3.zero, 123, true, false));
Number("5. player hit for 45", () => MessageBus.OnDamage?.Invoke(Vector3.zero, 45, false, true));
Number("5. hit of 7", () => MessageBus.OnDamage?.Invoke(Vector3.zero, 7, false, false));
Number("5. heal of 20", () => MessageBus.OnHeal?.Invoke(Vector3.zero, 20));

Text("6. evade", MessageBus.OnEvade);
Text("6. block", MessageBus.OnBlock);
Text("6. tenacious", MessageBus.OnTenacious);

Console.WriteLine($"7. experience bar at Awake: fill {scene.experienceBar.fillAmount}");
GameplayMessageBus.OnPlayerHasGottenExperience?.Invoke(30, 120);
Console.WriteLine($"7. 30 of 120: fill {scene.experienceBar.fillAmount}, animation {scene.experienceAnimation.isPlaying}");
GameplayMessageBus.OnPlayerHasGottenExperience?.Invoke(50, 0);
Console.WriteLine($"7. 50 of 0 to reach: fill {scene.experienceBar.fillAmount}");

Console.WriteLine($"8. protection bar: shown {scene.protectionBar.enabled}");
MessageBus.OnProtectionValueChange?.Invoke(0.4f);
Console.WriteLine($"8. protection 0.4: shown {scene.protectionBar.enabled}, fill {scene.protectionBar.fillAmount}");

player.StatContainer.SetStatValue(Pawn.Stats.StatName.MaxHealth, 0);
player.ChangeResourceValue(Health, -10);
Player("harmless: MaxHealth 0, then 10 damage");

void Frames(int count)
{
    for (var frame = 0; frame < count; frame++)
    {
        Engine.Frame(0.25f);
    }
}

void Player(string what) => Console.WriteLine($"{what}: bar fill {scene.playerBar.fillAmount}, shown {scene.playerBar.gameObject.activeSelf}; number {scene.healthNumber.text}");

void Boss(string what) => Console.WriteLine($"{what}: boss bar shown {scene.bossHealthBar.activeSelf}, fill {scene.bossBar.fillAmount}, text {scene.bossText.text}, animation {scene.bossAnimation.isPlaying}");

void Number(string what, Action raise)
{
    raise();
    var next = scene.damageNumbers.GetComponentInChildren<FloatingText>();
    var vfx = next.GetComponent<VisualEffect>();
    Console.WriteLine($"{what}: digits {vfx.GetInt("Number1")} {vfx.GetInt("Number2")} {vfx.GetInt("Number3")}, XOffset {vfx.GetFloat("XOffset")}, Lifetime {vfx.GetFloat("Lifetime")}, colour {vfx.GetVector4("Color")}, event {vfx.lastEvent}, at {next.transform.position}, the pool's last instance {next == number}");
    Frames(2);
    Console.WriteLine($"5. after numberDuration: shown {next.gameObject.activeSelf}");
    number = next;
}

void Text(string what, Action<Vector3> raise)
{
    raise?.Invoke(Vector3.zero);
    var text = scene.combatText.GetComponentInChildren<TMP_Text>();
    Console.WriteLine($"{what}: text {text.text}, colour {text.color}");
    for (var frame = 0; frame < 4; frame++)
    {
        Frames(1);
        Console.WriteLine($"6. alpha {text.color.a}, scale {text.transform.localScale.x}, y {text.transform.position.y}, shown {text.gameObject.activeSelf}");
    }
}

// Plays Unity's part: builds the scene, raises events, steps frames and prints what each script shows.
using Core.Messaging;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.VFX;
using static Core.Messaging.MessageBus;
using static Pawn.Stats.ResourceName;

var scene = new Scene();
var bar = scene.playerBar;
var boss = scene.bossBar;
// The first frame sends Start to every active component, so the health number is read only after
// its scripts have started.
Scene.Frames(1);
Console.WriteLine($"2. at Start: {scene.healthNumber.text}");
// Health begins at MaxHealth 100 and nothing clamps it. The amounts give 70, then 70.5, then 100,
// then -30.
foreach (var amount in new[] { -30, 0.5f, 29.5f, -130 })
{
    scene.player.ChangeResourceValue(Health, amount);
    Console.WriteLine($"1, 2. player changed by {amount}: bar fill {bar.fillAmount}, shown {bar.gameObject.activeSelf}, number {scene.healthNumber.text}");
}
Console.WriteLine($"4. before the boss arrives: shown {boss.gameObject.activeSelf}");
// Invoking the field directly needs a subscribed handler, because calling a null delegate throws.
BossMessageBus.BossArrival(scene.boss);
// Six frames of 0.25 s span 1.5 s, which is longer than the boss bar's healthBarFillTime of 1.
for (var frame = 0; frame < 6; frame++)
{
    Console.WriteLine($"4. frame {frame}: shown {boss.gameObject.activeSelf}, fill {boss.fillAmount}, text {scene.bossText.text}, animation {scene.bossAnimation.isPlaying}");
    Scene.Frames(1);
}
// 500 minus 125 leaves the boss at 375.
scene.boss.ChangeResourceValue(Health, -125);
Console.WriteLine($"3, 4. boss took 125, no log line: fill {boss.fillAmount}, text {scene.bossText.text}, animation {scene.bossAnimation.isPlaying}");
// The stub deactivates the object, sends OnDestroy to its awoken components and drops it from the
// scene, all at once.
UnityEngine.Object.Destroy(boss.gameObject);
// The ?. keeps this call from throwing if no handler remains.
BossMessageBus.BossArrival?.Invoke(scene.boss);
Console.WriteLine($"4. destroyed, the boss arrives again: shown {boss.gameObject.activeSelf}");

// This holds the first pooled instance, so each line shows whether the pool reused it.
VisualEffect first = null;
foreach (var raise in new Action[] { () => OnDamage(Vector3.zero, 123, true, false), () => OnDamage(Vector3.zero, 45, false, true), () => OnDamage(Vector3.zero, 7, false, false), () => OnHeal(Vector3.zero, 20) })
{
    raise();
    var vfx = scene.damageNumbers.GetComponentInChildren<VisualEffect>();
    first ??= vfx;
    Console.WriteLine($"5. digits, XOffset, colour {Scene.Digits(vfx)}, Lifetime {vfx.GetFloat("Lifetime")}, {vfx.lastEvent} at {vfx.transform.position}, first instance {vfx == first}");
    Scene.Frames(2);
    Console.WriteLine($"5. after numberDuration: shown {vfx.gameObject.activeSelf}");
}

// The array copies the delegates as they are now, so a handler added later would not be in it.
foreach (var raise in new[] { OnEvade, OnBlock, OnTenacious })
{
    raise(Vector3.zero);
    var text = scene.combatText.GetComponentInChildren<TMP_Text>();
    for (var frame = 0; frame < 5; frame++)
    {
        Console.WriteLine($"6. frame {frame}: {text.text}, colour {text.color}, scale {text.transform.localScale.x}, y {text.transform.position.y}, shown {text.gameObject.activeSelf}");
        Scene.Frames(1);
    }
}

Console.WriteLine($"7, 8. at Awake: experience fill {scene.experienceBar.fillAmount}, protection shown {scene.protectionBar.enabled}");
GameplayMessageBus.OnPlayerHasGottenExperience(30, 120);
// The value is saved because the next call rewrites the same bar.
var fill = scene.experienceBar.fillAmount;
GameplayMessageBus.OnPlayerHasGottenExperience(50, 0);
Console.WriteLine($"7. 30 of 120: fill {fill}, animation {scene.experienceAnimation.isPlaying}; 50 of 0: fill {scene.experienceBar.fillAmount}");
OnProtectionValueChange(0.4f);
Console.WriteLine($"8. 0.4: shown {scene.protectionBar.enabled}, fill {scene.protectionBar.fillAmount}");

scene.player.StatContainer.SetStatValue(Pawn.Stats.StatName.MaxHealth, 0);
scene.player.ChangeResourceValue(Health, -10);
Console.WriteLine($"MaxHealth 0, then 10 damage: bar fill {bar.fillAmount}, number {scene.healthNumber.text}");

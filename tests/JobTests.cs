using Core.Messaging;
using Pawn.Visualization;
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;
using static Pawn.Stats.ResourceName;

public class JobTests : IDisposable
{
    private readonly Scene scene = new();

    public void Dispose() => Engine.Clear();

    [Fact]
    public void PlayerBarShowsDamageAndHidesWhenFull()
    {
        scene.player.ChangeResourceValue(Health, -30);
        Assert.Equal((0.7f, true), (scene.playerBar.fillAmount, scene.playerBar.gameObject.activeSelf));
        scene.player.ChangeResourceValue(Health, 30);
        Assert.False(scene.playerBar.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerBarHidesBelowZeroAndWhenFullOnlyInValueModeWithTurnOffWhenFull()
    {
        var visualizer = scene.playerBar.GetComponent<ImageFillResourceVisualizer>();
        foreach (var (mode, turnOffWhenFull) in new[] { (1, true), (0, false) })
        {
            Engine.Set(visualizer, "mode", mode);
            Engine.Set(visualizer, "turnOffWhenFull", turnOffWhenFull);
            scene.player.ChangeResourceValue(Health, -130);
            Assert.False(scene.playerBar.gameObject.activeSelf);
            scene.player.ChangeResourceValue(Health, 130);
            Assert.True(scene.playerBar.gameObject.activeSelf);
        }
    }

    [Fact]
    public void HealthNumberShowsRoundedUpValue()
    {
        Engine.Frame(0.25f);
        Assert.Equal("100 / 100", scene.healthNumber.text);
        scene.player.ChangeResourceValue(Health, -30.5f);
        Assert.Equal("70 / 100", scene.healthNumber.text);
    }

    [Fact]
    public void DebugLogShowsPlayerChangeAndNoOtherPawnReachesThePlayersVisualizers()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        Engine.Frame(0.25f);
        scene.boss.ChangeResourceValue(Health, -30);
        Assert.Equal(("", 1f, "100 / 100"), (log.ToString(), scene.playerBar.fillAmount, scene.healthNumber.text));
        scene.player.ChangeResourceValue(Health, -30);
        Assert.Equal("Player took -30 damage.", log.ToString().Trim());
    }

    [Fact]
    public void BossBarShowsOnArrivalChargesAndShowsDamage()
    {
        Assert.False(scene.bossHealthBar.activeSelf);
        BossMessageBus.BossArrival(scene.boss);
        Assert.Equal((true, "500", 0f), (scene.bossHealthBar.activeSelf, scene.bossText.text, scene.bossBar.fillAmount));
        Frames(5);
        Assert.Equal(1f, scene.bossBar.fillAmount);
        scene.boss.ChangeResourceValue(Health, -125);
        Assert.Equal((0.75f, "375", true), (scene.bossBar.fillAmount, scene.bossText.text, scene.bossAnimation.isPlaying));
    }

    [Fact]
    public void BossBarPlaysNoAnimationWhileChargingAndStopsListeningOnceDestroyed()
    {
        BossMessageBus.BossArrival(scene.boss);
        scene.boss.ChangeResourceValue(Health, -125);
        Assert.False(scene.bossAnimation.isPlaying);
        UnityEngine.Object.Destroy(scene.bossHealthBar);
        BossMessageBus.BossArrival?.Invoke(scene.boss);
        Assert.False(scene.bossHealthBar.activeSelf);
    }

    [Fact]
    public void DamageNumberShowsDigitsDisablesItselfAndComesBackFromThePool()
    {
        MessageBus.OnDamage(Vector3.zero, 123, true, false);
        var number = scene.damageNumbers.GetComponentInChildren<FloatingText>();
        var vfx = number.GetComponent<VisualEffect>();
        Assert.Equal((3, 2, 1, 1f, 0.5f, "SpawnDigit"), (vfx.GetInt("Number1"), vfx.GetInt("Number2"), vfx.GetInt("Number3"), vfx.GetFloat("XOffset"), vfx.GetFloat("Lifetime"), vfx.lastEvent));
        var moved = number.transform.position - new Vector3(0, 1, 0);
        Assert.Equal(25, moved.x * moved.x + moved.y * moved.y + moved.z * moved.z, 3);
        Frames(2);
        Assert.False(number.gameObject.activeSelf);
        MessageBus.OnDamage(Vector3.zero, 123, true, false);
        Assert.Same(number, scene.damageNumbers.GetComponentInChildren<FloatingText>());
    }

    [Fact]
    public void DamageColourIsPlayerBeforeCriticalBeforePlainAndHealIsGreen()
    {
        foreach (var (isPlayer, isCritical, color) in new[] { (true, true, Color.red), (false, true, Color.yellow), (false, false, Color.white) })
        {
            MessageBus.OnDamage(Vector3.zero, 1, isCritical, isPlayer);
            Assert.Equal(color, NumberEffect().GetVector4("Color"));
        }
        MessageBus.OnHeal(Vector3.zero, 1);
        Assert.Equal(Color.green, NumberEffect().GetVector4("Color"));
    }

    [Fact]
    public void DigitSplitLeavesUnusedDigitsAndCutsPastThree()
    {
        MessageBus.OnDamage(Vector3.zero, 7, false, false);
        var vfx = NumberEffect();
        Assert.Equal((7, -1, 0f), (vfx.GetInt("Number1"), vfx.GetInt("Number2"), vfx.GetFloat("XOffset")));
        MessageBus.OnDamage(Vector3.zero, 12345, false, false);
        Assert.Equal((5, 4, 3, 2f), (vfx.GetInt("Number1"), vfx.GetInt("Number2"), vfx.GetInt("Number3"), vfx.GetFloat("XOffset")));
    }

    [Fact]
    public void CombatTextShowsLocalizedTextFadesShrinksAndDisablesItself()
    {
        foreach (var (raise, word, color) in new[] { (MessageBus.OnEvade, "Miss", Color.cyan), (MessageBus.OnBlock, "Block", Color.gray), (MessageBus.OnTenacious, "Tenacious", Color.green) })
        {
            raise(Vector3.zero);
            var text = scene.combatText.GetComponentInChildren<TMP_Text>();
            Assert.Equal((word, color), (text.text, text.color));
            Frames(3);
            Assert.Equal((0.5f, 0.25f, 1.75f), (text.color.a, text.transform.localScale.x, text.transform.position.y));
            Frames(1);
            Assert.False(text.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ExperienceBarFillsAndPlaysAndIsFullWithNothingToReach()
    {
        Assert.Equal(0, scene.experienceBar.fillAmount);
        scene.experienceAnimation.Stop();
        GameplayMessageBus.OnPlayerHasGottenExperience(30, 120);
        Assert.Equal((0.25f, true), (scene.experienceBar.fillAmount, scene.experienceAnimation.isPlaying));
        GameplayMessageBus.OnPlayerHasGottenExperience(30, 0);
        Assert.Equal(1, scene.experienceBar.fillAmount);
    }

    [Fact]
    public void ProtectionBarShowsOnlyOnceAValueComes()
    {
        Assert.False(scene.protectionBar.enabled);
        MessageBus.OnProtectionValueChange(0.4f);
        Assert.Equal((true, 0.4f), (scene.protectionBar.enabled, scene.protectionBar.fillAmount));
    }

    [Fact]
    public void MaxHealthOfZeroLeavesFillAndNumberAsTheyWere()
    {
        scene.player.ChangeResourceValue(Health, -30);
        scene.player.StatContainer.SetStatValue(Pawn.Stats.StatName.MaxHealth, 0);
        scene.player.ChangeResourceValue(Health, -10);
        Assert.Equal((0.7f, "70 / 100"), (scene.playerBar.fillAmount, scene.healthNumber.text));
    }

    private VisualEffect NumberEffect()
    {
        var effect = scene.damageNumbers.GetComponentInChildren<VisualEffect>();
        Frames(2);
        return effect;
    }

    private static void Frames(int count)
    {
        for (var frame = 0; frame < count; frame++)
        {
            Engine.Frame(0.25f);
        }
    }
}

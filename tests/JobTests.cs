/*
 * Runs xUnit tests against a fresh Scene for each test, since xUnit constructs the class per test
 * and the constructor is Scene's. Dispose calls Engine.Clear, which destroys every object and
 * drops pending sequences. Each test changes pawn resources or raises message-bus events, steps
 * 0.25 s frames and asserts on what the bars, texts and VFX show.
 */
using Core.Messaging;
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;
using static Core.Messaging.MessageBus;
using static Pawn.Stats.ResourceName;

public class JobTests : Scene, IDisposable
{
    private bool BarShown => playerBar.gameObject.activeSelf;

    public void Dispose() => Engine.Clear();

    [Fact]
    public void PlayerBarFillsAndHidesWhenFullOrBelowZero()
    {
        // 100 - 30 leaves 70, so the fill should be 70 / 100 = 0.7.
        Hit(-30);
        Assert.Equal((0.7f, true), (playerBar.fillAmount, BarShown));
        Hit(30);
        Assert.False(BarShown);
        var visualizer = playerBar.GetComponent<Pawn.Visualization.ImageFillResourceVisualizer>();
        // Each pass takes health from 100 to -30 and back to 100. Engine.Set turns the int mode
        // into the field's enum.
        foreach (var (mode, turnOffWhenFull) in new[] { (1, true), (0, false) })
        {
            Engine.Set(visualizer, "mode", mode);
            Engine.Set(visualizer, "turnOffWhenFull", turnOffWhenFull);
            Hit(-130);
            Assert.False(BarShown);
            Hit(130);
            Assert.True(BarShown);
        }
    }

    [Fact]
    public void HealthNumberIsRoundedUpAndStaysWithMaxHealthZero()
    {
        Frames(1);
        Assert.Equal("100 / 100", healthNumber.text);
        // 100 - 30.5 leaves 69.5, and the expected "70" is that value rounded up.
        Hit(-30.5f);
        Assert.Equal("70 / 100", healthNumber.text);
        player.StatContainer.SetStatValue(Pawn.Stats.StatName.MaxHealth, 0);
        Hit(-10);
        // Health is now 59.5 against MaxHealth 0. The test expects the text and the fill of 69.5 /
        // 100 = 0.695 to be left as they were.
        Assert.Equal(("70 / 100", 0.695f), (healthNumber.text, playerBar.fillAmount));
    }

    [Fact]
    public void DebugLogShowsOnlyThePlayersChange()
    {
        var log = new StringWriter();
        // The stub's Debug.Log writes through Console, so the log lands in this writer.
        Console.SetOut(log);
        boss.ChangeResourceValue(Health, -30);
        Assert.Equal("", log.ToString());
        Hit(-30);
        Assert.Equal("Player took -30 damage.", log.ToString().Trim());
    }

    [Fact]
    public void BossBarChargesQuietlyThenShowsDamageUntilDestroyed()
    {
        var bar = bossBar.gameObject;
        Assert.False(bar.activeSelf);
        BossMessageBus.BossArrival(boss);
        boss.ChangeResourceValue(Health, -1);
        Assert.Equal((true, "499", false), (bar.activeSelf, bossText.text, bossAnimation.isPlaying));
        // Five frames are 1.25 s, past the one-second healthBarFillTime.
        Frames(5);
        Assert.Equal(1f, bossBar.fillAmount);
        boss.ChangeResourceValue(Health, -124);
        // 500 - 1 - 124 leaves 375, and 375 / 500 is 0.75.
        Assert.Equal((0.75f, "375", true), (bossBar.fillAmount, bossText.text, bossAnimation.isPlaying));
        UnityEngine.Object.Destroy(bar);
        BossMessageBus.BossArrival?.Invoke(boss);
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void DamageNumberShowsDigitsAndColourAndReturnsToThePool()
    {
        var vfx = Number(123, true, false);
        // For 123 the digits are expected lowest first, as 3, 2, 1.
        Assert.Equal((3, 2, 1, 1f, Color.yellow), Digits(vfx));
        Assert.Equal((0.5f, "SpawnDigit", -4.975f), (vfx.GetFloat("Lifetime"), vfx.lastEvent, MathF.Round(vfx.transform.position.z, 3)));
        Frames(2);
        Assert.False(vfx.gameObject.activeSelf);
        // The earlier instance is inactive after 0.5 s, so the pool's Next hands the same one
        // back.
        Assert.Same(vfx, Number(7, true, true));
        Assert.Equal((7, -1, -1, 0f, Color.red), Digits(vfx));
        Frames(2);
        // For 12345 the expected digits are only 5, 4, 3.
        Number(12345, false, false);
        Assert.Equal((5, 4, 3, 2f, Color.white), Digits(vfx));
        Frames(2);
        OnHeal(Vector3.zero, 1);
        Assert.Equal(Color.green, vfx.GetVector4("Color"));
    }

    [Fact]
    public void CombatTextShowsFadesAndDisables()
    {
        foreach (var (raise, word, color) in new[] { (OnEvade, "Miss", Color.cyan), (OnBlock, "Block", Color.gray), (OnTenacious, "Tenacious", Color.green) })
        {
            raise(Vector3.zero);
            var text = combatText.GetComponentInChildren<TMP_Text>();
            Assert.Equal((word, color with { a = 0 }), (text.text, text.color));
            Frames(3);
            // These values are expected after three frames, which is 0.75 s.
            Assert.Equal((0.5f, 0.25f, 1.75f), (text.color.a, text.transform.localScale.x, text.transform.position.y));
            Frames(1);
            Assert.False(text.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ExperienceBarFills()
    {
        Assert.Equal(0, experienceBar.fillAmount);
        // Stopping first means the next assertion shows the experience call started the animation.
        experienceAnimation.Stop();
        GameplayMessageBus.OnPlayerHasGottenExperience(30, 120);
        Assert.Equal((0.25f, true), (experienceBar.fillAmount, experienceAnimation.isPlaying));
        // A maximum of 0 is expected to give a full bar.
        GameplayMessageBus.OnPlayerHasGottenExperience(30, 0);
        Assert.Equal(1, experienceBar.fillAmount);
    }

    [Fact]
    public void ProtectionBarShowsOnceAValueComes()
    {
        Assert.False(protectionBar.enabled);
        OnProtectionValueChange(0.4f);
        Assert.Equal((true, 0.4f), (protectionBar.enabled, protectionBar.fillAmount));
    }

    private void Hit(float amount) => player.ChangeResourceValue(Health, amount);

    /// <summary>
    /// The pool's instance is found as the first active VisualEffect under the spawner.
    /// </summary>
    private VisualEffect Number(int value, bool isCritical, bool isPlayer)
    {
        OnDamage(Vector3.zero, value, isCritical, isPlayer);
        return damageNumbers.GetComponentInChildren<VisualEffect>();
    }
}

/*
 * Builds the objects that the program and the tests drive: a camera, a player pawn and a boss
 * pawn, the health, boss, experience and protection bars, and one inactive floating-text prefab
 * shared by two spawners. Every script component goes through Add, which sets its fields by
 * reflection while its object is switched off, so Awake and OnEnable already see the configured
 * values. Frames advances the stub engine in fixed steps of 0.25 s. Digits reads back the
 * properties a damage VFX was given.
 */
using Pawn.Stats;
using Pawn.Visualization;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.VFX;

// What a Unity scene and its prefabs would hold.
public class Scene
{
    public readonly Pawn.Pawn player, boss;
    public readonly Image playerBar, bossBar, experienceBar, protectionBar;
    public readonly Animation bossAnimation, experienceAnimation;
    public readonly TMP_Text healthNumber, bossText;
    public readonly DamageNumberSpawner damageNumbers;
    public readonly CombatTextSpawner combatText;

    public Scene()
    {
        // Each entry maps to itself, so the stub's GetLocalizedString returns the key with its
        // {name} placeholders filled. For example, "{cur} / {max}" with cur 70 and max 100 reads
        // "70 / 100".
        foreach (var entry in new[] { "Miss", "Block", "Tenacious", "{hp}", "{cur} / {max}" })
        {
            LocalizedString.Table[entry] = entry;
        }
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        player = new GameObject("Player") { tag = "Player" }.AddComponent<Pawn.Pawn>();
        // A pawn with no stored health reads this maximum, so the player starts at 100 and the
        // boss at 500.
        player.StatContainer.SetStatValue(StatName.MaxHealth, 100);
        boss = new GameObject("Boss").AddComponent<Pawn.Pawn>();
        boss.StatContainer.SetStatValue(StatName.MaxHealth, 500);

        playerBar = new GameObject("PlayerHealthBar").AddComponent<Image>();
        Add<ImageFillResourceVisualizer>(playerBar, "isPlayer", true, "anim", Add<Animation>(playerBar), "turnOffWhenFull", true);
        healthNumber = new GameObject("HealthNumber").AddComponent<TMP_Text>();
        Add<HealthNumberVisualizer>(healthNumber, "isPlayer", true, "isStartingEnabled", true, "text", Add<LocalizeStringEvent>(healthNumber, "StringReference", Entry("{cur} / {max}")));
        Add<DebugResourceVisualizer>(new GameObject("DebugLog").transform, "isPlayer", true, "mode", 1);

        bossText = new GameObject("BossHealthBar").AddComponent<TMP_Text>();
        bossBar = Add<Image>(bossText);
        bossAnimation = Add<Animation>(bossText);
        Add<BossHealthBar>(bossText, "healthBarText", Add<LocalizeStringEvent>(bossText, "StringReference", Entry("{hp}")), "healthBarFillImage", bossBar, "valueChangedAnimation", bossAnimation, "healthBarFillTime", 1f);

        var prefab = new GameObject("FloatingText").AddComponent<TMP_Text>();
        // The prefab stays inactive, so its components are not awoken and never get Start; clones
        // copy that state until the pool switches them on.
        prefab.gameObject.SetActive(false);
        // The textMesh, textEvent and numberVfx values are components on the prefab itself, so
        // Instantiate points each clone at its own copies.
        var floatingText = Add<FloatingText>(prefab, "textMesh", prefab, "textEvent", Add<LocalizeStringEvent>(prefab), "numberVfx", Add<VisualEffect>(prefab), "startHeight", 1f, "offsetHeight", 1f);
        damageNumbers = Add<DamageNumberSpawner>(new GameObject("DamageNumbers").transform, "particlePrefab", floatingText);
        combatText = Add<CombatTextSpawner>(new GameObject("CombatText").transform, "particlePrefab", floatingText, "miss", Text(Color.cyan, "Miss"), "block", Text(Color.gray, "Block"), "tenacious", Text(Color.green, "Tenacious"));

        experienceBar = new GameObject("ExperienceBar").AddComponent<Image>();
        experienceAnimation = Add<Animation>(experienceBar);
        Add<ExperienceVisualizer>(experienceBar, "anim", experienceAnimation);
        protectionBar = new GameObject("ProtectionBar").AddComponent<Image>();
        Add<ProtectionAugVisualizer>(protectionBar);
    }

    public static void Frames(int count)
    {
        for (var frame = 0; frame < count; frame++)
        {
            Engine.Frame(0.25f);
        }
    }

    /// <summary>
    /// Each property must already be set on vfx, because the stub's getters read a dictionary and
    /// throw on a missing name.
    /// </summary>
    public static (int, int, int, float, Vector4) Digits(VisualEffect vfx) => (vfx.GetInt("Number1"), vfx.GetInt("Number2"), vfx.GetInt("Number3"), vfx.GetFloat("XOffset"), vfx.GetVector4("Color"));

    /// <summary>
    /// The object is off while the component is added and filled, so Awake and OnEnable run only
    /// when the earlier state is restored. An object that was already inactive stays off and wakes
    /// later. Switching off also sends OnDisable and OnEnable to the other components and drops the
    /// object's coroutines.
    /// </summary>
    private static T Add<T>(Component beside, params object[] fields) where T : Component, new()
    {
        var gameObject = beside.gameObject;
        var active = gameObject.activeSelf;
        gameObject.SetActive(false);
        var component = gameObject.AddComponent<T>();
        // Fields arrive as name/value pairs, such as "mode", 1, where Engine.Set turns the int
        // into the field's enum type.
        for (var i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(component, (string)fields[i], fields[i + 1]);
        }
        gameObject.SetActive(active);
        return component;
    }

    private static LocalizedString Entry(string entry) => new() { TableEntryReference = entry };

    private static CombatTextValues Text(Color color, string entry) => new() { color = color, stringReference = Entry(entry) };
}

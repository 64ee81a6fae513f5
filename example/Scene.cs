using Pawn.Stats;
using Pawn.Visualization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.VFX;

// What a Unity scene and its prefabs would hold: each component's fields are set before its GameObject is
// activated, as the scene's deserialization does before Awake.
public class Scene
{
    public readonly Pawn.Pawn player, boss;
    public readonly Image playerBar, bossBar, experienceBar, protectionBar;
    public readonly Animation bossAnimation, experienceAnimation;
    public readonly TMP_Text healthNumber, bossText;
    public readonly GameObject bossHealthBar;
    public readonly DamageNumberSpawner damageNumbers;
    public readonly CombatTextSpawner combatText;
    private readonly List<GameObject> created = new();

    public Scene()
    {
        LocalizedString.Table["HealthNumber"] = "{cur} / {max}";
        LocalizedString.Table["BossHealth"] = "{hp}";
        foreach (var word in new[] { "Miss", "Block", "Tenacious" })
        {
            LocalizedString.Table[word] = word;
        }

        var camera = Create("Main Camera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        player = CreatePawn("Player", "Player", 100);
        boss = CreatePawn("Boss", "Untagged", 500);

        var bar = Create("PlayerHealthBar");
        playerBar = bar.AddComponent<Image>();
        Add<ImageFillResourceVisualizer>(bar, "isPlayer", true, "image", playerBar, "anim", bar.AddComponent<Animation>(), "turnOffWhenFull", true);
        var number = Create("HealthNumber");
        healthNumber = number.AddComponent<TMP_Text>();
        Add<HealthNumberVisualizer>(number, "isPlayer", true, "isStartingEnabled", true, "text", Localized(number, "HealthNumber"));
        Add<DebugResourceVisualizer>(Create("DebugLog"), "isPlayer", true, "mode", 1);

        bossHealthBar = Create("BossHealthBar");
        bossText = bossHealthBar.AddComponent<TMP_Text>();
        bossBar = bossHealthBar.AddComponent<Image>();
        bossAnimation = bossHealthBar.AddComponent<Animation>();
        Add<BossHealthBar>(bossHealthBar, "healthBarText", Localized(bossHealthBar, "BossHealth"), "healthBarFillImage", bossBar, "valueChangedAnimation", bossAnimation, "healthBarFillTime", 1f);

        var prefab = Create("FloatingText");
        created.Remove(prefab);
        var floatingText = Add<FloatingText>(prefab, "textMesh", prefab.AddComponent<TMP_Text>(), "textEvent", prefab.AddComponent<LocalizeStringEvent>(), "numberVfx", prefab.AddComponent<VisualEffect>(), "startHeight", 1f, "offsetHeight", 1f);
        damageNumbers = Add<DamageNumberSpawner>(Create("DamageNumbers"), "particlePrefab", floatingText);
        combatText = Add<CombatTextSpawner>(Create("CombatText"), "particlePrefab", floatingText, "miss", Text(Color.cyan, "Miss"), "block", Text(Color.gray, "Block"), "tenacious", Text(Color.green, "Tenacious"));

        var experience = Create("ExperienceBar");
        experienceBar = experience.AddComponent<Image>();
        experienceAnimation = experience.AddComponent<Animation>();
        Add<ExperienceVisualizer>(experience, "image", experienceBar, "anim", experienceAnimation);
        var protection = Create("ProtectionBar");
        protectionBar = protection.AddComponent<Image>();
        Add<ProtectionAugVisualizer>(protection, "fillImage", protectionBar);

        created.ForEach(g => g.SetActive(true));
    }

    private GameObject Create(string name, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.SetActive(false);
        created.Add(gameObject);
        return gameObject;
    }

    private Pawn.Pawn CreatePawn(string name, string tag, float maxHealth)
    {
        var pawn = Create(name, tag).AddComponent<Pawn.Pawn>();
        pawn.StatContainer.SetStatValue(StatName.MaxHealth, maxHealth);
        return pawn;
    }

    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        var component = gameObject.AddComponent<T>();
        for (var i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    private static LocalizeStringEvent Localized(GameObject gameObject, string entry)
    {
        var localizeStringEvent = gameObject.AddComponent<LocalizeStringEvent>();
        localizeStringEvent.StringReference = new LocalizedString() { TableEntryReference = entry };
        return localizeStringEvent;
    }

    private static CombatTextValues Text(Color color, string entry) => new() { color = color, stringReference = new LocalizedString() { TableEntryReference = entry } };
}

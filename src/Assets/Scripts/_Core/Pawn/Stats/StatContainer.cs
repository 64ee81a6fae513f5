/*
 * Stores stats by name, with unset ones reading 0, and maps each resource to its capping stat,
 * where only Health is mapped and any other resource throws KeyNotFoundException.
 */
using System.Collections.Generic;

namespace Pawn.Stats;

public enum ResourceName
{
    Health
}

public enum StatName
{
    MaxHealth
}

public class StatContainer
{
    private readonly Dictionary<StatName, float> stats = new();

    public float GetStatValue(StatName statName) => stats.GetValueOrDefault(statName);

    public void SetStatValue(StatName statName, float value) => stats[statName] = value;
}

public static class EnumHelper
{
    private static readonly Dictionary<ResourceName, StatName> maxStats = new() { [ResourceName.Health] = StatName.MaxHealth };

    public static StatName GetStatNameFromResourceName(ResourceName resourceName) => maxStats[resourceName];
}

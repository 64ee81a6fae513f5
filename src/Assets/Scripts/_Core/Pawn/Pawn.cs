/*
 * Holds a pawn's current resources and announces every change to them. A resource that has never
 * changed reads as its maximum stat, so Health with MaxHealth 100 reads 100. ChangeResourceValue
 * stores the unclamped sum, so 100 - 130 stores -30. It then raises the new value first and the
 * raw amount second.
 */
using Pawn.Stats;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Pawn.Stats.EnumHelper;

namespace Pawn;

public class Pawn : MonoBehaviour
{
    private readonly Dictionary<ResourceName, float> resources = new();

    public event Action<ResourceName, float> OnResourceValueChanged, OnResourceValueChangedByAmount;

    public StatContainer StatContainer { get; } = new();

    public float GetResourceValue(ResourceName resourceName) => resources.TryGetValue(resourceName, out var value) ? value : StatContainer.GetStatValue(GetStatNameFromResourceName(resourceName));

    public void ChangeResourceValue(ResourceName resourceName, float amount)
    {
        var value = GetResourceValue(resourceName) + amount;
        resources[resourceName] = value;
        OnResourceValueChanged?.Invoke(resourceName, value);
        OnResourceValueChangedByAmount?.Invoke(resourceName, amount);
    }
}

/*
 * Static delegate fields serve as global events that publishers invoke and listeners combine
 * handlers onto, and each stays null until a handler is added.
 */
using System;
using UnityEngine;

namespace Core.Messaging;

public static class MessageBus
{
    public static Action<Vector3> OnEvade, OnBlock, OnTenacious;
    public static Action<Vector3, float, bool, bool> OnDamage;
    public static Action<Vector3, float> OnHeal;
    public static Action<float> OnProtectionValueChange;
}

public static class GameplayMessageBus
{
    public static Action<float, float> OnPlayerHasGottenExperience;
}

public static class BossMessageBus
{
    public static Action<Pawn.Pawn> BossArrival;
}

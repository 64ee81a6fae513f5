/*
 * Shows pooled floating labels for evade, block and tenacious messages from the bus. Each handler
 * takes the next FloatingText from a pool parented to this object and hands it the location plus
 * that event's inspector-set color and localized string. Subscriptions follow the enabled state,
 * so a disabled spawner shows nothing.
 */
using System;
using TeppichsTools.Creation.Pools;
using UnityEngine;
using UnityEngine.Localization;

namespace Pawn.Visualization
{
    public class CombatTextSpawner : MonoBehaviour
    {
        [SerializeField]
        private FloatingText particlePrefab;
        private PrefabObjectPool<FloatingText> particles;
        [SerializeField]
        private CombatTextValues miss = new() { color = Color.cyan };
        [SerializeField]
        private CombatTextValues block = new() { color = Color.gray };
        [SerializeField]
        private CombatTextValues tenacious = new() { color = Color.green };

        private void Awake()
        {
            // Built in Awake, which runs before OnEnable subscribes, so the handlers always have a
            // pool to draw from.
            particles = new(particlePrefab, transform);
        }

        private void OnEnable()
        {
            Core.Messaging.MessageBus.OnEvade += ShowEvadeText;
            Core.Messaging.MessageBus.OnBlock += ShowBlockText;
            Core.Messaging.MessageBus.OnTenacious += ShowTenaciousText;
        }

        private void OnDisable()
        {
            Core.Messaging.MessageBus.OnEvade -= ShowEvadeText;
            Core.Messaging.MessageBus.OnBlock -= ShowBlockText;
            Core.Messaging.MessageBus.OnTenacious -= ShowTenaciousText;
        }

        private void ShowEvadeText(Vector3 location)
        {
            // InitializeText positions, colors and tweens the label, then deactivates it when its
            // sequence ends.
            var floatingText = particles.Next();
            floatingText.InitializeText(location, miss);
        }

        private void ShowBlockText(Vector3 location)
        {
            var floatingText = particles.Next();
            floatingText.InitializeText(location, block);
        }

        private void ShowTenaciousText(Vector3 location)
        {
            var floatingText = particles.Next();
            floatingText.InitializeText(location, tenacious);
        }
    }

    /// <summary>
    /// Serializable so each event's color and string can be set in the inspector; the field
    /// defaults set only the color.
    /// </summary>
    [Serializable]
    public class CombatTextValues
    {
        public Color color;
        public LocalizedString stringReference;
    }
}

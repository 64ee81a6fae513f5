/*
 * Turns damage and heal messages into floating numbers. Each event pulls a FloatingText from a
 * pool under this object and passes the location, the value cut to an int, and a color. Heals use
 * healColor; damage to the player uses playerColor, other critical hits use criticalColor, and
 * everything else uses the plain color.
 */
using Core.Messaging;
using TeppichsTools.Creation.Pools;
using TeppichsTools.Logging;
using UnityEngine;
using UnityEngine.Localization;

namespace Pawn.Visualization
{
    public class DamageNumberSpawner : MonoBehaviour
    {
        [SerializeField]
        private FloatingText particlePrefab;
        private PrefabObjectPool<FloatingText> particles;

        [SerializeField]
        private Color color = Color.white;
        [SerializeField]
        private Color criticalColor = Color.yellow;
        [SerializeField]
        private Color playerColor = Color.red;
        [SerializeField]
        private Color healColor = Color.green;

        private void Awake()
        {
            particles = new PrefabObjectPool<FloatingText>(particlePrefab, transform);
        }

        private void OnEnable()
        {
            MessageBus.OnDamage += ShowDamageNumber;
            MessageBus.OnHeal += ShowHealNumber;
        }

        private void OnDisable()
        {
            MessageBus.OnDamage -= ShowDamageNumber;
            MessageBus.OnHeal -= ShowHealNumber;
        }

        private void ShowDamageNumber(Vector3 location, float value, bool isCritical, bool isPlayer)
        {
            var floatingText = particles.Next();
            // The cast truncates toward zero, so 12.9 shows as 12, and anything below 1 becomes 0,
            // which gives the number no digits to show.
            floatingText.InitializeNumeric(location, (int)value, GetColorForCriticalDamage(isPlayer, isCritical));
        }

        private void ShowHealNumber(Vector3 location, float value)
        {
            var floatingText = particles.Next();
            floatingText.InitializeNumeric(location, (int)value, healColor);
        }

        private Color GetColorForCriticalDamage(bool isPlayer, bool isCritical)
        {
            // The player check comes first, so a critical hit on the player still gets
            // playerColor.
            if (isPlayer)
            {
                return playerColor;
            }
            else if(isCritical)
            {
                return criticalColor;
            }
            return color;
        }
    }
}

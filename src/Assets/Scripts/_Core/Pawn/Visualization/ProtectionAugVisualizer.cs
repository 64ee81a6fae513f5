/*
 * Shows a protection value as an image fill that is hidden until the first protection-change
 * message arrives. It subscribes in Awake and unsubscribes in OnDestroy, so it keeps listening
 * while the object is inactive.
 */
using Core.Messaging;
using UnityEngine;
using UnityEngine.UI;

namespace Pawn.Visualization
{
    public class ProtectionAugVisualizer : MonoBehaviour
    {
        [SerializeField]
        private Image fillImage;

        private void OnValidate()
        {
            fillImage = GetComponent<Image>();
        }

        private void Awake()
        {
            fillImage.enabled = false;
            MessageBus.OnProtectionValueChange += Visualize;
        }

        private void OnDestroy()
        {
            MessageBus.OnProtectionValueChange -= Visualize;
        }

        private void Visualize(float value)
        {
            fillImage.enabled = true;
            // The value goes straight into fillAmount, which Unity clamps to 0..1, so the message
            // must carry a fraction.
            fillImage.fillAmount = value;
        }
    }
}

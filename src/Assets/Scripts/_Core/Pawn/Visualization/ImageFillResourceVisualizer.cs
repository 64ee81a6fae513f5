/*
 * Shows a resource as an image fill of value over its max stat and replays an animation on each
 * update. It hides itself when the value is negative, or, in Value mode with turnOffWhenFull set,
 * when the value equals the max.
 */
using Pawn.Stats;
using Pawn.Visualization.Primitives;
using UnityEngine;
using UnityEngine.UI;

namespace Pawn.Visualization
{
    public class ImageFillResourceVisualizer : ResourceVisualizer
    {
        [SerializeField]
        private Image image;
        [SerializeField]
        private Animation anim;
        [SerializeField]
        private bool turnOffWhenFull;

        protected void OnValidate()
        {
            var ownImage = GetComponent<Image>();
            // Prefers an Image on this object and falls back to the first one in its children,
            // each time the inspector validates.
            image = ownImage != null ? ownImage : GetComponentInChildren<Image>();
        }

        protected override void Visualize(ResourceName resName, float value)
        {
            var maxValue = GetMaxValue();

            // Only Value mode compares against the max, since in Amount mode the value comes from
            // the by-amount event.
            var isOff = mode == Mode.Value && value == maxValue && turnOffWhenFull;
            // A value of exactly 0 stays visible.
            gameObject.SetActive(0f <= value && !isOff);

            if (maxValue != 0)
            {
                image.fillAmount = value / maxValue;
                anim.Stop();
                anim.Play();
            }
        }
    }
}

/*
 * Fills an image with the player's experience progress whenever the gameplay bus reports
 * experience, and replays an animation on each update. It subscribes in OnEnable and unsubscribes
 * in OnDisable, so it ignores experience while disabled.
 */
using Core.Messaging;
using UnityEngine;
using UnityEngine.UI;

namespace Pawn.Visualization
{
    public class ExperienceVisualizer : MonoBehaviour
    {
        [SerializeField]
        private Image image;
        [SerializeField]
        private Animation anim;

        private void Awake()
        {
            // Starts empty: 0 over 1 gives a fill of 0.
            Visualize(0, 1);
        }

        private void OnEnable()
        {
            GameplayMessageBus.OnPlayerHasGottenExperience += Visualize;
        }

        private void OnDisable()
        {
            GameplayMessageBus.OnPlayerHasGottenExperience -= Visualize;
        }

        private void OnValidate()
        {
            image = GetComponent<Image>();
        }

        private void Visualize(float value, float valueToReach)
        {
            // Guards against dividing by a zero target; using value instead gives a full bar for
            // any nonzero value.
            if (valueToReach == 0)
            {
                valueToReach = value;
            }
            image.fillAmount = value / valueToReach;
            anim.Stop();
            anim.Play();
        }
    }
}

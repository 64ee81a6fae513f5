/*
 * Shows a boss's health as a fill image and a localized number, and stays hidden until a
 * boss-arrival message supplies the pawn. On arrival it binds to that pawn through the base
 * class's Awake, writes the current health once, then animates the fill from empty to full over
 * healthBarFillTime. While that charge runs, the value-changed animation is held back; later
 * health changes set the fill to current over max health and play it.
 */
using Core.Messaging;
using Localization;
using Pawn.Stats;
using Pawn.Visualization.Primitives;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Pawn.Visualization
{
    public class BossHealthBar : ResourceVisualizer
    {
        [SerializeField]
        private LocalizeStringEvent healthBarText;
        [SerializeField]
        private Image healthBarFillImage;
        [SerializeField]
        private Animation valueChangedAnimation;
        [SerializeField, Range(0f, 10f)]
        private float healthBarFillTime;
        private bool chargingHealthBar = false;

        protected override void Awake()
        {
            // Hidden from the start, and overriding Awake skips the base subscription, because no
            // pawn is known until a boss arrives.
            gameObject.SetActive(false);
            BossMessageBus.BossArrival += ShowWhenReady;
        }

        protected override void OnDestroy()
        {
            // The base unsubscribes from the pawn's events, which needs a pawn, so that step is
            // skipped if no boss ever arrived.
            if (pawn != null)
            {
                base.OnDestroy();
            }
            BossMessageBus.BossArrival -= ShowWhenReady;
        }

        private void ShowWhenReady(Pawn pawn)
        {
            this.pawn = pawn;
            // The pawn must be assigned before this call, because base.Awake subscribes to it;
            // SetActive(true) below then shows the bar whatever isStartingEnabled says.
            base.Awake();
            Visualize(ResourceName.Health, pawn.GetResourceValue(ResourceName.Health));
            chargingHealthBar = true;
            gameObject.SetActive(true);
            StartCoroutine(ChargeHealthBarOverTime());
        }

        protected override void Visualize(ResourceName resName, float currentValue)
        {
            var maxValue = GetMaxValue();
            if (maxValue != 0)
            {
                healthBarFillImage.fillAmount = currentValue / maxValue;
                var roundedValue = Mathf.CeilToInt(currentValue);
                healthBarText.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariable(healthBarText.StringReference, "hp", roundedValue);

                // Skipped during the charge so the hit animation does not play over the initial
                // fill.
                if (!chargingHealthBar)
                {
                    valueChangedAnimation.Stop();
                    valueChangedAnimation.Play();
                }
            }
        }

        private IEnumerator ChargeHealthBarOverTime()
        {
            var timer = 0f;
            // With healthBarFillTime 2, the fill is about 0.5 after one second; with 0 the loop
            // never runs and the fill jumps straight to 1.
            while (timer < healthBarFillTime)
            {
                timer += Time.deltaTime;
                healthBarFillImage.fillAmount = timer / healthBarFillTime;
                yield return null;
            }
            // Snaps to full whatever fraction the last frame reached, then lets later changes
            // animate.
            healthBarFillImage.fillAmount = 1f;
            chargingHealthBar = false;
        }
    }
}

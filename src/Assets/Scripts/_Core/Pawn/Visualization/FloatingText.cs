/*
 * A pooled floating label that shows either localized combat text or a damage number drawn by a
 * visual effect. Both paths first place it above the hit point along the camera's up axis. Text
 * then plays a DOTween sequence that fades, shrinks and rises before deactivating. Numbers are
 * split into digits, fed to the VFX graph, and deactivated after numberDuration. Deactivation ends
 * each use.
 */
using DG.Tweening;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Serialization;
using UnityEngine.VFX;

namespace Pawn.Visualization
{
    public class FloatingText : MonoBehaviour
    {
        [SerializeField, Range(0, 6)]
        private float startHeight;
        [SerializeField, Range(0, 6)]
        private float offsetHeight;

        [Header("Combat Text")]
        [SerializeField, Range(0.1f, 2)]
        private float textDuration = 1f;
        [SerializeField]
        private LocalizeStringEvent textEvent;
        [SerializeField]
        private TMP_Text textMesh;

        [Header("Damage Numbers")]
        [SerializeField]
        [FormerlySerializedAs("vfx")]
        private VisualEffect numberVfx;
        [SerializeField, Range(0.1f, 2)]
        private float numberDuration = 0.5f;
        private const int MAX_DAMAGE_DIGITS = 3;

        private Transform CameraTransform => Camera.main.transform;

        public void InitializeText(Vector3 location, CombatTextValues combatTextValues)
        {
            SetStartPosition(location);
            
            textEvent.StringReference = combatTextValues.stringReference;
            textMesh.color = combatTextValues.color;

            // Timeline: fade in over 0.1 s, scale from 1 to 0 and rise by offsetHeight over
            // textDuration, and fade out from 0.5 s until textDuration. With the default 1 s, the
            // fade-out lasts 0.5 s, and the disabling callback runs after everything.
            DOTween.Sequence()
                .Append(textMesh.DOFade(1, 0.1f).SetEase(Ease.InOutSine).From(0))
                .Join(transform.DOScale(Vector3.zero, textDuration).SetEase(Ease.InBack).From(Vector3.one))
                .Join(transform.DOLocalMoveY(location.y + startHeight + offsetHeight, textDuration).SetEase(Ease.InSine).From(location.y + startHeight))
                .Insert(0.5f, textMesh.DOFade(0, textDuration - 0.5f).SetEase(Ease.InCubic))
                .AppendCallback(() => gameObject.SetActive(false));
        }

        public void InitializeNumeric(Vector3 location, int value, Color color)
        {
            SetStartPosition(location);
            // Moves the number 5 units along the line toward the camera.
            transform.position += (CameraTransform.position - transform.position).normalized * 5;

            var divisor = 1;
            var numbers = new List<int>();
            // Peels off decimal digits, least significant first: 472 gives divisor 10, rest 2,
            // then divisor 100, rest 70 → 7, then divisor 1000, rest 400 → 4, so numbers is [2, 7,
            // 4]. A value of 0 or below yields no digits.
            for (var i = 0; value >= divisor; i++)
            {
                divisor *= 10;
                var rest = value % divisor;
                value -= rest;
                numbers.Add(rest / (divisor / 10));
            }

            numberVfx.SetVector4("Color", color);
            numberVfx.SetFloat("Lifetime", numberDuration);
            // Centers by digit count: three digits give 1.0, one digit gives 0.
            numberVfx.SetFloat("XOffset", 0.5f * (numbers.Count - 1));
            // Clears every slot to -1 first so digits left from this pooled object's previous use
            // don't show.
            for (var i = 0; i < MAX_DAMAGE_DIGITS; i++)
            {
                numberVfx.SetInt($"Number{i + 1}", -1);
            }
            // Only the lowest MAX_DAMAGE_DIGITS digits are sent, so 1234 passes 4, 3 and 2.
            for (var i = 0; i < numbers.Count && i < MAX_DAMAGE_DIGITS; i++)
            {
                numberVfx.SetInt("Number" + (i + 1), numbers[i]);
            }
            numberVfx.SendEvent("SpawnDigit");
            StartCoroutine(DelayDisable(numberDuration));
        }

        private void SetStartPosition(Vector3 location)
        {
            // Uses offsetHeight along the camera's up vector, so the offset follows camera tilt.
            transform.position = location + offsetHeight * CameraTransform.up;
        }

        private IEnumerator DelayDisable(float delay)
        {
            yield return new WaitForSeconds(delay);
            gameObject.SetActive(false);
        }
    }
}

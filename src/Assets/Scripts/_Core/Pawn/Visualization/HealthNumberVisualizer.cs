/*
 * Writes the watched resource into localized text through its cur and max variables, rounding both
 * up to whole numbers. Start shows the full value once before any change arrives.
 */
using Localization;
using Pawn.Stats;
using Pawn.Visualization.Primitives;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace Pawn.Visualization
{
    public class HealthNumberVisualizer : ResourceVisualizer
    {
        [SerializeField]
        private LocalizeStringEvent text;

        private void Start()
        {
            // Shows current equal to max until the first change event.
            Visualize(resourceName, GetMaxValue());
        }

        protected override void Visualize(ResourceName resName, float currentValue)
        {
            // Rounding up means a pawn at 0.2 health shows 1 rather than 0.
            var currentValueRounded = Mathf.CeilToInt(currentValue);
            var maxValueRounded = Mathf.CeilToInt(GetMaxValue());
            // The text is left unchanged while the rounded max is 0.
            if (maxValueRounded != 0)
            {
                text.StringReference = LocalizationHelper.GetLocalizedStringWithSetVariables(text.StringReference, new LocalizationVariableKeyValuePair<float>() { key = "cur", value = currentValueRounded }, new LocalizationVariableKeyValuePair<float>() { key = "max", value = maxValueRounded });
            }
        }
    }
}

/*
 * Base for components that display one resource of one pawn. Awake sets the starting active state,
 * falls back to the Player-tagged pawn if needed, and subscribes to either the pawn's value event
 * or its by-amount event, depending on mode. Incoming changes are filtered to resourceName and
 * passed to the subclass's Visualize. OnDestroy removes the subscription chosen by the same mode
 * test, and the max comes from the stat mapped to the resource.
 */
using Pawn.Stats;
using UnityEngine;

namespace Pawn.Visualization.Primitives
{
    using static EnumHelper;
    public abstract class ResourceVisualizer : MonoBehaviour
    {
        [SerializeField]
        protected ResourceName resourceName;
        [SerializeField]
        protected Pawn pawn;
        [SerializeField]
        protected Mode mode;
        [SerializeField]
        private bool isStartingEnabled;
        [SerializeField]
        private bool isPlayer;

        protected enum Mode
        {
            Value,
            Amount
        }

        protected abstract void Visualize(ResourceName resName, float amount);

        protected virtual void Awake()
        {
            // Deactivating does not stop the subscription below, so hidden visualizers still
            // receive changes and can switch themselves back on.
            gameObject.SetActive(isStartingEnabled);
            // A pawn assigned in the inspector takes precedence over the tag lookup.
            if (isPlayer && pawn == null)
            {
                pawn = GameObject.FindGameObjectWithTag("Player").GetComponent<Pawn>();
            }
            if (mode == Mode.Value)
            {
                pawn.OnResourceValueChanged += CheckToVisualize;
            }
            else
            {
                pawn.OnResourceValueChangedByAmount += CheckToVisualize;
            }
        }

        protected virtual void OnDestroy()
        {
            if (mode == Mode.Value)
            {
                pawn.OnResourceValueChanged -= CheckToVisualize;
            }
            else
            {
                pawn.OnResourceValueChangedByAmount -= CheckToVisualize;
            }
        }

        /// <summary>
        /// The max is read from the pawn's stat container on every call, not cached.
        /// </summary>
        protected float GetMaxValue() => pawn.StatContainer.GetStatValue(GetStatNameFromResourceName(resourceName));

        /// <summary>
        /// Events for other resources of the same pawn are ignored.
        /// </summary>
        private void CheckToVisualize(ResourceName resName, float amount)
        {
            if (resName == resourceName)
            {
                Visualize(resourceName, amount);
            }
        }
    }
}

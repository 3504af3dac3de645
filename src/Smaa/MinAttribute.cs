using System;
using UnityEngine;

namespace Smaa {
    /// <summary>
    /// Attribute used to make a float or int variable in a script be restricted
    /// to a specific minimum value when shown on Unity's inspector.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute {
        /// <summary>
        /// The min value.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// Attribute used to make a float or int variable in a script be restricted
        /// to a specific minimum value when shown on Unity's inspector.
        /// </summary>
        public MinAttribute(float min) {
            this.min = min;
        }
    }

    /// <summary>
    /// The PredicationPreset storage.
    /// </summary>
    [Serializable]
    public class PredicationPreset {

        /// <summary>
        /// The threshold.
        /// </summary>
        [Min(0.0001f)]
        public float Threshold = 0.01f;

        /// <summary>
        /// The scale.
        /// </summary>
        [Range(1.0F, 5.0F)]
        public float Scale = 2.0f;

        /// <summary>
        /// The strength.
        /// </summary>
        [Range(0.0F, 1.0F)]
        public float Strength = 0.4f;
    }
}

using UnityEngine;

namespace JalriTec {
    /// <summary>
    /// IK to line: eg. IK to ledge
    /// IK to plane: eg. IK to car panel
    /// </summary>
    public enum IKMode {
        /// <summary>
        /// None means no hand reach is applied.
        /// </summary>
        None,
        ToLine,
        ToPlane
    }
}

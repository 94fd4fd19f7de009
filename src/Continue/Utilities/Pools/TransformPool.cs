using UnityEngine;

namespace Continue.Utilities.Pools {
    /// <summary>
    /// An `instance pool` that consists of Transform GameObjects.
    /// </summary>
    [AddComponentMenu("Object Pools/Transform Pool")]
    // ReSharper disable once InconsistentNaming
    public sealed class TransformPool : Pool<Transform> { }
}

using UnityEngine;

namespace Continue.Utilities
{
    /// <summary>
    /// A component dedicated to changing the framerate of Unity at runtime.
    /// </summary>
    public class SetTargetFrameRate : MonoBehaviour
    {
        [Tooltip("The target frame rate.")]
        [SerializeField]
        private int targetFrameRate = 60;

        private void Start()
        {
            // This is a global setting. If several of these components exist, the last one to run
            // Start wins.
            Application.targetFrameRate = targetFrameRate;
        }
    }
}

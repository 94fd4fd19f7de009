using UnityEngine;

namespace Continue.Utilities
{
	/// <summary>
	/// A component that rotates the GameObject this component is attached to.
	/// </summary>
	public class Rotate : MonoBehaviour
	{
		[Tooltip("The degrees per second for each axis that the object should rotate by.")]
		public Vector3 degreesPerSecond;

		[Tooltip("Whether or not to use unscaled time.")]
		public bool useUnscaledTime;

		private void Update()
		{
			// Unscaled time keeps the spin going while Time.timeScale is 0. The rotation is
			// applied in local space.
			transform.Rotate(degreesPerSecond * (!useUnscaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
		}
	}
}

using System.Collections;
using UnityEngine;

namespace Continue.Utilities
{
	/// <summary>
	/// Provides a set of useful extensions when working with MonoBehaviours.
	/// </summary>
	public static class MonoBehaviourExtensions
	{
		/// <summary>
		/// A delegate function that is called after a time delay.
		/// </summary>
		public delegate void DoAfterDelayHandler();

		/// <summary>
		/// Calls a handler after a specific delay.
		/// </summary>
		/// <param name="monoBehaviour">The MonoBehavour to wait for delay.</param>
		/// <param name="delay">The amount of time to delay.</param>
		/// <param name="handler">The delegate function to call after the delay has completed.</param>
		public static void DoAfterDelay(this MonoBehaviour monoBehaviour, float delay, DoAfterDelayHandler handler)
		{
			// The coroutine runs on the given MonoBehaviour, so destroying it or deactivating its
			// GameObject stops the wait, and the handler never runs.
			monoBehaviour.StartCoroutine(_DoAfterDelay(delay, handler));
		}

		private static IEnumerator _DoAfterDelay(float delay, DoAfterDelayHandler handler)
		{
			// WaitForSeconds uses scaled time, so a time scale of 0 holds the call back.
			yield return new WaitForSeconds(delay);
			handler();
		}
	}
}

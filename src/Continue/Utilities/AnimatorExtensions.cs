using System.Collections;
using UnityEngine;

namespace Continue.Utilities
{
	/// <summary>
	/// Provides a set of useful extension methods when working with the Animator class.
	/// </summary>
	public static class AnimatorExtensions
	{
		/// <summary>
		/// This delegate function is called when an animation has completed playing.
		/// </summary>
		public delegate void AnimationCompletionHandler();

		/// <summary>
		/// A coroutine function that waits for the current Animator to play a specific Animation before finishing.
		/// </summary>
		/// <param name="animator">The Animator to wait on.</param>
		/// <param name="layerIndex">The current index of the Animator's layer to check.</param>
		/// <param name="animationStateHash">The Animation's state hash to check for.</param>
		/// <param name="completionHandler">A function delegate to call when the animation state has been reached.</param>
		public static IEnumerator WaitForAnimationState(this Animator animator, int layerIndex, int animationStateHash, AnimationCompletionHandler completionHandler)
		{
			// Polls once per frame and calls the handler at most once, on the first frame the
			// layer's current state hash matches. If that state is never reached, the coroutine
			// never ends.
			while (true)
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(layerIndex);
				if (stateInfo.nameHash == animationStateHash)
				{
					if (completionHandler != null)
						completionHandler();
					break;
				}

				yield return 0;
			}
		}

        /// <summary>
		/// A coroutine function that waits for the current Animator to play a specific Animation before finishing.
		/// </summary>
		/// <param name="animator">The Animator to wait on.</param>
		/// <param name="layerIndex">The current index of the Animator's layer to check.</param>
		/// <param name="animationStateHash">The Animation's state hash to check for.</param>
		public static IEnumerator WaitForAnimationState(this Animator animator, int layerIndex, int animationStateHash)
		{
			// Yielding the inner enumerator makes this coroutine wait until it finishes. Passing
			// null means no handler is called.
			yield return animator.WaitForAnimationState(layerIndex, animationStateHash, null);
		}
	}
}

/*
 * Plays view controller show and hide animations through an Animator. A trigger parameter starts
 * each animation, and a coroutine waits until layer 0 reaches the named finished state.
 * TransitionBetweenControllers plays the source out and then the destination in, one after the
 * other inside a single coroutine, before calling the completion handler. For a
 * NavigationController, the visible child's transition is run before this component's own animator
 * is awaited, so the animations nest.
 */
using UnityEngine;

using System.Collections;

using Continue.UI;
using Continue.Utilities;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(ViewController))]
public class TransitionController : MonoBehaviour
{
	[SerializeField]
	private string transitionInTriggerParameter = "TransitionIn";
	
	[SerializeField]
	private string transitionOutTriggerParameter = "TransitionOut";
	
	[SerializeField]
	private string transitionInFinishedState = "Base Layer.Enabled";
	
	[SerializeField]
	private string transitionOutFinishedState = "Base Layer.Disabled";

	private Animator animator;
	private ViewController viewController;
	
	/// <summary>
	/// Computed from the serialized names in OnEnable, so a name changed at runtime takes effect
	/// only after the component is re-enabled.
	/// </summary>
	private int transitionInTriggerParameterHash;
	private int transitionOutTriggerParameterHash;
	private int transitionInFinishedStateHash;
	private int transitionOutFinishedStateHash;
	
	public void TransitionToViewController(ViewController viewController, TransitionCompletionHandler completionHandler)
	{
		TransitionBetweenControllers(this.viewController, viewController, completionHandler);
	}
	
	public void TransitionFromViewController(ViewController viewController, TransitionCompletionHandler completionHandler)
	{
		TransitionBetweenControllers(viewController, this.viewController, completionHandler);
	}
	
	public static void TransitionBetweenControllers(ViewController source, ViewController destination, TransitionCompletionHandler completionHandler)
	{
		// The coroutine runs on the source's component when there is one, and otherwise on the
		// destination's. If both are null, nothing happens and the completion handler is never
		// called.
		if(source != null)
			source.TransitionController.StartCoroutine(source.TransitionController.HandleTransitionBetweenControllers(source, destination, completionHandler));
		else if(destination != null)
			destination.TransitionController.StartCoroutine(destination.TransitionController.HandleTransitionBetweenControllers(source, destination, completionHandler));
	}

	void OnEnable()
	{
		animator = GetComponent<Animator>();

		viewController = GetComponent<ViewController>();

		transitionInTriggerParameterHash = Animator.StringToHash(transitionInTriggerParameter);
		transitionOutTriggerParameterHash = Animator.StringToHash(transitionOutTriggerParameter);
		transitionInFinishedStateHash = Animator.StringToHash(transitionInFinishedState);
		transitionOutFinishedStateHash = Animator.StringToHash(transitionOutFinishedState);
	}
	private IEnumerator HandleTransitionBetweenControllers(ViewController source, ViewController destination, TransitionCompletionHandler completionHandler)
	{
		if(source != null && source.TransitionController != null)
			yield return StartCoroutine(source.TransitionController.PerformTransition(false));

		if(destination != null && destination.TransitionController != null)
			yield return StartCoroutine(destination.TransitionController.PerformTransition(true));

		if(completionHandler != null)
			completionHandler();
	}

	private IEnumerator PerformTransition(bool transitionIn)
	{
		// The trigger is set before recursing into the child, so this animator and the child's run
		// at the same time. This animator is awaited only after the child finishes.
		animator.SetTrigger(transitionIn ? transitionInTriggerParameterHash : transitionOutTriggerParameterHash);

		NavigationController navigationController = viewController as NavigationController;

		if(navigationController != null && navigationController.VisibleViewController != null && navigationController.VisibleViewController.TransitionController != null)
		{
			yield return StartCoroutine(navigationController.VisibleViewController.TransitionController.PerformTransition(transitionIn));
			
			yield return StartCoroutine(animator.WaitForAnimationState(0, transitionIn ? transitionInFinishedStateHash : transitionOutFinishedStateHash));
		}
		else
		{
			yield return StartCoroutine(animator.WaitForAnimationState(0, transitionIn ? transitionInFinishedStateHash : transitionOutFinishedStateHash));
		}
	}
	
	public delegate void TransitionCompletionHandler();
}

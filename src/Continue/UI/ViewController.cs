/*
 * Base class for UI screens. It provides overridable lifecycle hooks that containers call, modal
 * presentation linked through PresentingViewController and PresentedViewController, and lookups of
 * the enclosing canvas, navigation container and transition animator. Presenting parents the new
 * controller under the canvas and activates it, then finishes the appear and disappear callbacks
 * either at once or after its TransitionController animates it in. Dismissing runs the reverse and
 * clears both links.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Continue.UI
{
	/// <summary>
	/// Similar to a UIViewController in UIKit from iOS
	/// </summary>
	public class ViewController : MonoBehaviour
	{
		private bool userInteractionEnabled;
		
		protected internal virtual void ViewAddedToCanvas() {}
		protected internal virtual void ViewRemovedFromCanvas() {}
		
		protected internal virtual void ViewWillAppear(bool animated) {}
		protected internal virtual void ViewDidAppear(bool animated) {}
		
		protected internal virtual void ViewWillDisappear(bool animated) {}
		protected internal virtual void ViewDidDisappear(bool animated) {}
		
		public bool UserInteractionEnabled
		{
			get { return userInteractionEnabled; }
			set
			{
				userInteractionEnabled = value;

				// Only the active Selectables found at this moment are changed; ones added or
				// activated later keep their own setting.
				Selectable[] subviews = GetComponentsInChildren<Selectable>();
				
				foreach(Selectable selectable in subviews)
					selectable.interactable = userInteractionEnabled;
			}
		}
		
		public ViewController PresentingViewController { get; private set; }
		public ViewController PresentedViewController { get; private set; }
		public ViewController ParentViewController { get; private set; }
		
		/// <summary>
		/// These lookups search the hierarchy on every access; nothing is cached.
		/// </summary>
		public NavigationController NavigationController { get { return GetComponentInParent<NavigationController>(); } }
		
		public CanvasController CanvasController { get { return GetComponentInParent<CanvasController>(); } }

		public TransitionController TransitionController { get { return GetComponent<TransitionController>(); } }

		public bool IsBeingPresented { get; private set; }
		public bool IsBeingDismissed { get; private set; }
		
		public void PresentViewController(ViewController viewController, bool animated, TransitionController.TransitionCompletionHandler completionHandler = null)
		{
			PresentedViewController = viewController;
			viewController.PresentingViewController = this;
			
			viewController.IsBeingPresented = true;
			
			// The presenter gets the disappear callbacks but is never deactivated, so it stays in
			// the hierarchy beneath the presented controller.
			ViewWillDisappear(false);
			viewController.ViewWillAppear(animated);

			viewController.transform.SetParent(CanvasController.transform);
			viewController.ViewAddedToCanvas();
			viewController.gameObject.SetActive(true);

			TransitionController.TransitionCompletionHandler transitionComplete = delegate()
			{
				ViewDidDisappear(false);
				viewController.ViewDidAppear(animated);
				
				viewController.IsBeingPresented = false;
				
				if(completionHandler != null)
					completionHandler();
			};

			if(animated)
				TransitionController.TransitionBetweenControllers(null, viewController, transitionComplete);
			else
				transitionComplete();
		}

		public void DismissViewController(bool animated, TransitionController.TransitionCompletionHandler completionHandler)
		{
			// When called on the presented controller itself, this hands the work to its
			// presenter, which performs the dismissal.
			if(PresentingViewController != null && PresentedViewController == null)
			{
				PresentingViewController.DismissViewController(animated, completionHandler);

				return;
			}
				
			PresentedViewController.IsBeingDismissed = true;
			
			ViewWillAppear(false);
			PresentedViewController.ViewWillDisappear(animated);

			TransitionController.TransitionCompletionHandler transitionComplete = delegate()
			{
				PresentedViewController.gameObject.SetActive(false);
				
				// Local copy (anti-RTFM) ;-)
				ViewController dismissedViewController = PresentedViewController;
				
				PresentedViewController.PresentingViewController = null;
				PresentedViewController = null;
				
				ViewDidAppear(false);
				dismissedViewController.ViewDidDisappear(animated);
				
				dismissedViewController.IsBeingDismissed = false;
				dismissedViewController.ViewRemovedFromCanvas();
				
				if(completionHandler != null)
					completionHandler();
			};

			// Here the dismissed controller is the source, so its TransitionController plays the
			// out animation.
			if(animated)
				TransitionController.TransitionBetweenControllers(PresentedViewController, null, transitionComplete);
			else
				transitionComplete();
		}
	}
}

/*
 * Keeps a stack of view controllers whose top is the child on show, and routes every push, pop or
 * replacement through SwitchToViewController. That method fires the will-callbacks and
 * WillShowViewController, then activates the destination. At once, or after the
 * TransitionController animation, it deactivates the source and fires the did-callbacks and
 * DidShowViewController. The stack is created in ViewAddedToCanvas, so that call must come before
 * any push. OnEnable pushes the serialized root if it is not on the stack, and otherwise replays
 * the appear callbacks on the visible controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;

using Continue.Utilities;

namespace Continue.UI
{
	/// <summary>
	/// An container that is similar in function to an UINavigationController in UIKit from iOS
	/// </summary>
	public class NavigationController : ViewController
	{
		public UnityEvent<NavigationController, ViewController, bool> WillShowViewController;
		public UnityEvent<NavigationController, ViewController, bool> DidShowViewController;
		
		[SerializeField]
		private ViewController rootViewController;

		private Stack<ViewController> viewControllers;
		
		public ViewController TopViewController
		{
			// Returns null rather than throwing when the stack does not exist yet or is empty.
			get { return viewControllers != null && viewControllers.Count > 0 ? viewControllers.Peek() : null; }
		}
		
		public ViewController VisibleViewController
		{
			get
			{
				ViewController visibleViewController = TopViewController;
				
				// Follows the chain of modally presented controllers up from the top, so a
				// controller presented over the top one counts as visible.
				while(visibleViewController != null && visibleViewController.PresentedViewController != null)
					visibleViewController = visibleViewController.PresentedViewController;
				
				return visibleViewController;
			}
		}
		
		public ViewController[] ViewControllers
		{
			// Stack enumerates top first, so reversing gives bottom-to-top order with the root at
			// index 0. For example, pushing A and then B yields [A, B].
			get { return viewControllers.Reverse().ToArray(); }
			set { SetViewControllers(value, false); }
		}

		public void SetViewControllers(ViewController[] viewControllers, bool animated)
		{
			ViewController oldTopViewController = TopViewController;
            // The Stack constructor pushes the array in order, so the last element becomes the
            // top, which matches the getter's order. A transition runs only if the top actually
            // changed.
            this.viewControllers = new Stack<ViewController>(viewControllers);

			if(oldTopViewController != TopViewController)
				SwitchToViewController(oldTopViewController, TopViewController, animated);
		}
		
		public void PushViewController(ViewController viewController, bool animated)
		{
			ViewController oldTopViewController = TopViewController;

            viewControllers.Push(viewController);
			SwitchToViewController(oldTopViewController, TopViewController, animated);			
		}
		
		public ViewController PopViewController(bool animated)
		{
			// The last remaining controller is never popped; in that case the method returns null.
			if(viewControllers.Count <= 1)
				return null;

			ViewController poppedViewController = viewControllers.Pop();
			SwitchToViewController(poppedViewController, TopViewController, animated, false);

			return poppedViewController;
		}

		public ViewController[] PopToRootViewController(bool animated)
		{
			return PopToViewController(rootViewController, animated);
		}

        public ViewController[] PopToViewController(ViewController viewController, bool animated)
        {
            // Returns null when the target is not on the stack or is already on top, so the loop
            // below pops at least once and stops at the target.
            if(!viewControllers.Contains(viewController))
                return null;

            if(TopViewController == viewController)
                return null;

            Queue<ViewController> topViewControllers = new Queue<ViewController>();

            while(TopViewController != viewController)
            {
                topViewControllers.Enqueue(viewControllers.Pop());
            }

			// The queue keeps pop order, so index 0 is the former top and the rest lie beneath it.
			// For example, popping to B on stack A,B,C,D returns [D, C].
			ViewController[] poppedViewControllers = topViewControllers.ToArray();

			// Only the old top is visible; the ones beneath it leave the canvas without a transition.
			for(int i = 1; i < poppedViewControllers.Length; i++)
			{
				poppedViewControllers[i].transform.SetParent(CanvasController.transform);
				poppedViewControllers[i].ViewRemovedFromCanvas();
			}

			// Passing false makes the completion call ViewRemovedFromCanvas on the old top, and
			// skips ViewAddedToCanvas for the revealed controller, which was already added when it
			// was pushed.
			SwitchToViewController(poppedViewControllers[0], TopViewController, animated, false);

			return poppedViewControllers;
        }

		protected internal override void ViewAddedToCanvas()
		{
			viewControllers = new Stack<ViewController>();
		}
		
		protected internal override void ViewRemovedFromCanvas()
		{
			// A modally presented controller is parented under the canvas rather than on this
			// stack, so it is told about removal separately.
			if(VisibleViewController != TopViewController)
				VisibleViewController.ViewRemovedFromCanvas();

			foreach(ViewController viewController in viewControllers)
				viewController.ViewRemovedFromCanvas();
		}
		
		void OnEnable()
		{
			if(!viewControllers.Contains(rootViewController))
			{
				PushViewController(rootViewController, true);
			}
			else if(VisibleViewController != null)
			{
				VisibleViewController.ViewWillAppear(false);
				VisibleViewController.ViewDidAppear(false);
			}
		}
		
		void OnDisable()
		{
			if(VisibleViewController != null)
			{
				VisibleViewController.ViewWillDisappear(false);
				VisibleViewController.ViewDidDisappear(false);
			}
		}
		
		private void SwitchToViewController(ViewController source, ViewController destination, bool animated, bool isPushTransition = true)
		{
			if(source != null)
				source.ViewWillDisappear(animated);
			
			destination.ViewWillAppear(animated);
			
			if(WillShowViewController != null)
				WillShowViewController.Invoke(this, destination, isPushTransition);			
			
			destination.transform.SetParent(transform, false);
			
			if(isPushTransition)
				destination.ViewAddedToCanvas();
			
			destination.gameObject.SetActive(true);
			
			TransitionCompletionHandler completionHandler = delegate()
			{
				if(source != null)
				{
					source.gameObject.SetActive(false);

					// Only a source that is no longer on the stack (a popped one) is moved to the
					// canvas. A source that was pushed over stays parented here and is just
					// deactivated.
					if(!viewControllers.Contains(source))
						source.transform.SetParent(CanvasController.transform);

					source.ViewDidDisappear(animated);
					
					if(!isPushTransition)
						source.ViewRemovedFromCanvas();
				}
				
				destination.ViewDidAppear(animated);

				if(DidShowViewController != null)
					DidShowViewController.Invoke(this, destination, isPushTransition);
			};
			
			if(animated)
				PerformTransition(source, destination, isPushTransition, completionHandler);
			else
				completionHandler();
		}
		
		private void PerformTransition(ViewController source, ViewController destination, bool isPushTransition, TransitionCompletionHandler completionHandler)
		{
			// Input is blocked on the whole canvas while the animation runs. It is turned back on
			// before the completion handler runs.
			CanvasController.UserInteractionEnabled = false;
			
			TransitionController.TransitionBetweenControllers(source, destination, delegate()
				{
					CanvasController.UserInteractionEnabled = true;
					
					if(completionHandler != null)
						completionHandler();
				});
		}
		
		private delegate void TransitionCompletionHandler();
	}
}

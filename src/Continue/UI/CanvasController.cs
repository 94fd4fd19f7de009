/*
 * Hosts one root view controller under a Unity Canvas and drives its lifecycle callbacks.
 * Replacing the root runs the old one through disappear and removal, then parents, adds and shows
 * the new one. Start does the first attach, and OnEnable/OnDisable show or hide the root as the
 * canvas is toggled. UserInteractionEnabled switches the scene's current EventSystem, which
 * NavigationController turns off during animated transitions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Continue.Utilities;

namespace Continue.UI
{
	/// <summary>
	/// Wrapper around `Canvas` used to expose convenient methods for presenting an navigating between `ViewControllers`.
	/// </summary>
	[RequireComponent(typeof(Canvas))]
	public class CanvasController : MonoBehaviour
	{
		[SerializeField]
		private ViewController rootViewController;

		private EventSystem eventSystem;
		/// <summary>
		/// Set only at the end of Start, so an OnEnable that runs before the first Start does not
		/// show a root that has not yet been parented or told it was added.
		/// </summary>
		private bool initialized = false;
		
		public ViewController RootViewController
		{
			get { return rootViewController; }
			set
			{
				if(rootViewController != null)
				{
					rootViewController.ViewWillDisappear(false);
					rootViewController.gameObject.SetActive(false);
					rootViewController.ViewDidDisappear(false);
					
					rootViewController.ViewRemovedFromCanvas();
				}
					
				rootViewController = value;

				if(rootViewController != null)
				{
					rootViewController.transform.SetParent(transform, false);
					rootViewController.ViewAddedToCanvas();

					rootViewController.ViewWillAppear(false);
					rootViewController.gameObject.SetActive(true);
					rootViewController.ViewDidAppear(false);					
				}
			}
		}
		
		public bool UserInteractionEnabled
		{
			// eventSystem is only captured in Start, so this property is usable only after Start
			// has run.
			get { return eventSystem.enabled; }
			set { eventSystem.enabled = value; }
		}

		void Start()
		{
			eventSystem = EventSystem.current;
			
			if(rootViewController != null)
			{
				rootViewController.transform.SetParent(transform, false);
				rootViewController.ViewAddedToCanvas();

				rootViewController.ViewWillAppear(false);
				rootViewController.gameObject.SetActive(true);
				rootViewController.ViewDidAppear(false);
			}
			
			initialized = true;
		}
		
		void OnEnable()
		{
			if(initialized && rootViewController != null)
			{
				rootViewController.ViewWillAppear(false);
				rootViewController.gameObject.SetActive(true);
				rootViewController.ViewDidAppear(false);
			}
		}
		
		void OnDisable()
		{
			if(rootViewController != null)
			{
				rootViewController.ViewWillDisappear(false);
				rootViewController.gameObject.SetActive(false);
				rootViewController.ViewDidDisappear(false);
			}
		}
	}
}

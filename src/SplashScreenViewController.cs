/*
 * Splash screen that moves on to the main menu. On desktop it first waits splashTime seconds (1 by
 * default), and on other devices it pushes the menu straight away.
 */
using System.Collections;
using Continue.UI;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreenViewController : ViewController
{
	[SerializeField] private Image splashImage;
	[SerializeField] private ViewController mainMenuViewController;

	[SerializeField] private float splashTime = 1;

	protected internal override void ViewWillAppear(bool animated)
	{

	}

	protected internal override void ViewDidAppear(bool animated)
	{
		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.Desktop)
			StartCoroutine(ShowMainMenuAfterDelay());
		else
			NavigationController.PushViewController(mainMenuViewController, true);
	}

	private IEnumerator ShowMainMenuAfterDelay()
	{
		// WaitForSeconds counts scaled time, so if timeScale were 0 the splash would never
		// advance.
		yield return new WaitForSeconds(splashTime);
		NavigationController.PushViewController(mainMenuViewController, true);
	}
}

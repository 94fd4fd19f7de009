/*
 * Info screen that shows the app version and offers buttons to open the support page or the
 * more-games page in the browser, each after a click sound, or to go back. On TV the OK button
 * receives focus as the view appears, and releasing Cancel behaves the same as pressing OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreInfoViewController : Continue.UI.ViewController
{
	[SerializeField] private Text versionLabel;
	[SerializeField] private GameObject activeWebLinks;
	[SerializeField] private GameObject textWebLink;
	[SerializeField] private Button okButton;

	[SerializeField] private string supportUrl = "http://www.gamemaker.example/support/?appId=0";
	[SerializeField] private string versionNumber = "2.0";
	[SerializeField] private string moreGamesUrl = "http://www.gamemaker.example/games";

	[SerializeField] private AudioClip alertAudioClip;
	[SerializeField] private AudioClip buttonClickAudioClip;

	protected internal override void ViewWillAppear(bool animated)
	{
		// Using the default versionNumber "2.0", the label reads "v2.0".
		versionLabel.text = "v" + versionNumber;
		// Each time the view appears the active link group is hidden and the plain text link is
		// shown, so only one of the two is ever visible.
		activeWebLinks.SetActive(false);
		textWebLink.SetActive(true);
	}

	protected internal override void ViewDidAppear(bool animated)
	{
		// A TV remote moves between controls by focus, so OK is selected to give it a starting
		// point.
		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
			okButton.Select();
	}

	public void OnPressedSupport()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		// Version, device model and OS are joined with "&", so supportUrl must already carry a
		// query string. Model and OS names hold spaces and slashes, so they are escaped.
		Application.OpenURL(supportUrl + "&appVersion=" + versionNumber +
		                    "&deviceModel=" + System.Uri.EscapeDataString(SystemInfo.deviceModel) +
		                    "&operatingSystem=" + System.Uri.EscapeDataString(SystemInfo.operatingSystem));
	}

	public void OnPressedMoreGames()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		Application.OpenURL(moreGamesUrl);
	}

	public void OnPressedOK()
	{
		// The view is popped before the sound plays, so the click is still heard while the screen
		// changes.
		NavigationController.PopViewController(true);
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
	}

	public void OnMenuAlertSound()
	{
		SoundManager.SharedInstance.PlayAudioClip(alertAudioClip);
	}

	private void Update()
	{
		// Cancel is ignored while CanvasController has user interaction turned off, so it only
		// acts when a button press would too.
		if (CanvasController.UserInteractionEnabled && Input.GetButtonUp("Cancel"))
			OnPressedOK();
	}
}

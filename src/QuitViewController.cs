/*
 * Quit confirmation prompt. It plays an alert sound as it appears and focuses Keep Playing on TV.
 * Its buttons either quit the application or dismiss the prompt, each with a click sound.
 */
using Continue.UI;
using UnityEngine;
using UnityEngine.UI;

public class QuitViewController : ViewController
{
	[SerializeField] private Button keepPlayingButton;
	[SerializeField] private Button quitButton;
	[SerializeField] private AudioClip alertMessageSound;

	[SerializeField] private AudioClip buttonClickAudioClip;

	protected internal override void ViewWillAppear(bool animated)
	{
		SoundManager.SharedInstance.PlayAudioClip(alertMessageSound);
	}

	protected internal override void ViewDidAppear(bool animated)
	{
		// On TV the default focus goes to the choice that does not quit.
		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
			keepPlayingButton.Select();
	}

	public void OnPressedQuit()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		Application.Quit();
	}

	public void OnPressedKeepPlaying()
	{
		// The prompt is dismissed before the click plays, so the sound carries over into the view
		// underneath.
		DismissViewController(true, null);
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
	}
}

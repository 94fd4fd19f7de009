/*
 * Pause menu. While it is on the canvas, game time is frozen and the music is ducked, and both are
 * restored when it is removed. Its buttons resume play, show leaderboards or achievements (asking
 * the player to sign in first if needed), open the more-info screen, or present the quit prompt.
 * Which buttons are visible depends on the social platform and the device type. On TV and console
 * the view is inset from its parent's edges so it stays clear of overscan.
 */
using Continue.UI;
using Continue.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class PauseViewController : ViewController
{
	[SerializeField] private Button playButton;
	[SerializeField] private Button quitButton;
	[SerializeField] private Button secondMoreInfoButton;
	[SerializeField] private RectTransform socialPanel;

	[SerializeField] private ViewController moreInfoViewController;
	[SerializeField] private AlertViewController alertViewController;
	[SerializeField] private QuitViewController quitViewController;

	[SerializeField] private AudioClip buttonClickAudioClip;

	[SerializeField] private RectInset tvOverscanInset;

	protected internal override void ViewAddedToCanvas()
	{
		base.ViewAddedToCanvas();
		// A timeScale of 0 halts scaled time and physics. ViewRemovedFromCanvas sets it back to 1,
		// and if these two calls get out of step the game stays frozen.
		Time.timeScale = 0;
		MusicManager.SharedInstance.DuckMusicClipVolume(true);

		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV ||
			ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.Console)
		{
			var rectTrans = GetComponent<RectTransform>();
			RectTransform parentRectTransform = rectTrans.parent.GetComponent<RectTransform>();

			// The height is the parent height minus the top and bottom insets. For example, a
			// parent 1080 tall with insets of 40 at top and bottom gives a height of 1000, placed
			// 40 from the top. The width on the next line is worked out the same way from the left
			// and right insets.
			rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, tvOverscanInset.top, parentRectTransform.rect.height - (tvOverscanInset.top + tvOverscanInset.bottom));
			rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, tvOverscanInset.left, parentRectTransform.rect.width - (tvOverscanInset.left + tvOverscanInset.right));
		}
	}

	protected internal override void ViewRemovedFromCanvas()
	{
		Time.timeScale = 1;
		MusicManager.SharedInstance.DuckMusicClipVolume(false);
	}

	protected internal override void ViewWillAppear(bool animated)
	{
		// When there is no platform, or only the built-in Local one, the social panel is hidden.
		// Otherwise the second more-info button is hidden, so exactly one of the two is shown.
		if (Social.Active == null || Social.Active is Local)
			socialPanel.gameObject.SetActive(false);
		else
			secondMoreInfoButton.gameObject.SetActive(false);

		// Quitting is offered only on desktop.
		if (ExtendedSystemInfo.SystemDeviceType != ExtendedSystemInfo.ExtendedDeviceType.Desktop)
			quitButton.gameObject.SetActive(false);
	}

	protected internal override void ViewDidAppear(bool animated)
	{
		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
			playButton.Select();

		// The banner is shown once the pause view is visible. OnPressedPlay hides it again before
		// the view is dismissed.
		AdManager.SharedInstance.ShowBannerAd();
	}

	public void OnPressedPlay()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		AdManager.SharedInstance.HideBannerAd();
		// Dismissing the view causes it to be removed, which runs ViewRemovedFromCanvas and so
		// restores time and music.
		PresentingViewController.DismissViewController(true, null);
	}

	public void OnPressedSettings()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
	}

	public void OnPressedLeaderboards()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		// A signed-in user goes straight to the high-score board. Otherwise an authentication
		// request runs, and when it finishes it either opens the board or shows an alert naming
		// the service.
		if (Social.Active != null && Social.Active.localUser != null && Social.Active.localUser.authenticated)
			LeaderboardManager.SharedInstance.ShowLeaderboardUI(LeaderboardManager.Leaderboard.HighScores);
		else
		{
			Social.Active.localUser.Authenticate((authenticated) =>
			                                     {
				if (authenticated)
					LeaderboardManager.SharedInstance.ShowLeaderboardUI(LeaderboardManager.Leaderboard.HighScores);
				else
				{
					alertViewController.AlertMessage = "To view leaderboards, please log into " + LeaderboardManager.SharedInstance.ServiceName + ".";
					PresentViewController(alertViewController, true, null);
				}
			});
		}
	}

	public void OnPressedAchievements()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		// This follows the same sign-in flow as the leaderboards button, but opens the
		// achievements UI instead.
		if (Social.Active != null && Social.Active.localUser != null && Social.Active.localUser.authenticated)
			AchievementManager.SharedInstance.ShowAchievementsUI();
		else
		{
			Social.Active.localUser.Authenticate((authenticated) =>
			{
				if (authenticated)
					AchievementManager.SharedInstance.ShowAchievementsUI();
				else
				{
					alertViewController.AlertMessage = "To view achievements, please log into " + AchievementManager.SharedInstance.ServiceName + ".";
					PresentViewController(alertViewController, true, null);
				}
			});
		}
	}

	public void OnPressedMoreGames()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		// The more-info screen is pushed onto the presenting controller's navigation stack, not
		// onto this view's own stack.
		PresentingViewController.NavigationController.PushViewController(moreInfoViewController, true);
	}

	public void OnPressedClose()
	{
		SoundManager.SharedInstance.PlayAudioClip(buttonClickAudioClip);
		PresentViewController(quitViewController, true, null);
	}

	private void Update()
	{
		// Releasing Cancel resumes play, but only while the canvas accepts user interaction.
		if (CanvasController.UserInteractionEnabled && Input.GetButtonUp("Cancel"))
			OnPressedPlay();
	}
}

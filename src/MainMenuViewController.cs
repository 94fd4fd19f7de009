using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Continue.UI;
using Continue.Utilities;

/// <summary>
/// The view controller that represents the main menu for the game.
/// </summary>
public class MainMenuViewController : ViewController
{
	/// <summary>
	/// View Controller to go over for the Play button
	/// </summary>
	[SerializeField]
	private ViewController playViewController;

	/// <summary>
	/// The More Info view controller.
	/// </summary>
	[SerializeField]
	private ViewController moreInfoViewController;

	/// <summary>
	/// The alert view controller.
	/// </summary>
	[SerializeField]
	private AlertViewController alertViewController;

	/// <summary>
	/// The quit view controller.
	/// </summary>
	[SerializeField]
	private QuitViewController quitViewController;

	/// <summary>
	/// The score panel.
	/// </summary>
	[SerializeField]
	private RectTransform scorePanel;

	/// <summary>
	/// The social panel.
	/// </summary>
	[SerializeField]
	private RectTransform socialPanel;

	/// <summary>
	/// The best score text.
	/// </summary>
	[SerializeField]
	private Text bestScoreText;

	/// <summary>
	/// The play button.
	/// </summary>
	[SerializeField]
	private Button playButton;

	/// <summary>
	/// The quit button.
	/// </summary>
	[SerializeField]
	private Button quitButton;

	/// <summary>
	/// The second more info button.
	/// </summary>
	[SerializeField]
	private Button secondMoreInfoButton;

	/// <summary>
	/// The audio clip to play when a button is clicked.
	/// </summary>
	[SerializeField]
	private AudioClip buttonClickAudioClip;

	/// <summary>
	/// The audio clip to play when the logo bounces into the screen.
	/// </summary>
	[SerializeField]
	private AudioClip logoBounceAudioClip;

	/// <summary>
	/// The TV Overscan Inset (if it is determined that the device is a TV).
	/// </summary>
	[SerializeField]
	private RectInset tvOverscanInset;

	/// <summary>
	/// Called when the play button is pressed.
	/// </summary>
	public void OnPressedPlay ()
	{
		SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);

		IRestartable playViewControllerRestartable = playViewController.GetComponent (typeof(IRestartable)) as IRestartable;
		playViewControllerRestartable.Restart ();

		NavigationController.PushViewController (playViewController, true);

		MusicManager.SharedInstance.StopMusicClip (true);
	}

	/// <summary>
	/// Called when the settings button is pressed.
	/// </summary>
	public void OnPressedSettings ()
	{
		SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);
	}

	/// <summary>
	/// Called when the leaderboards button is pressed.
	/// </summary>
	public void OnPressedLeaderboards ()
	{
		SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);
		if (Social.Active == null || Social.Active.localUser == null || !Social.Active.localUser.authenticated) {
			Social.Active.localUser.Authenticate ((bool authenticated) => {
				if (authenticated) {
					LeaderboardManager.SharedInstance.ShowLeaderboardUI (LeaderboardManager.Leaderboard.HighScores);
				} else {
					alertViewController.AlertMessage = "To view leaderboards, please log into " + LeaderboardManager.SharedInstance.ServiceName + ".";
					PresentViewController (alertViewController, true);
				}
				
			});
		} else {
			LeaderboardManager.SharedInstance.ShowLeaderboardUI (LeaderboardManager.Leaderboard.HighScores);
		}
	}

	/// <summary>
	/// Called when the achievements button is pressed.
	/// </summary>
	public void OnPressedAchievements ()
	{
		SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);
		if (Social.Active == null || Social.Active.localUser == null || !Social.Active.localUser.authenticated) {
			Social.Active.localUser.Authenticate ((bool authenticated) => {
				if (authenticated) {
					AchievementManager.SharedInstance.ShowAchievementsUI ();
				} else {
					alertViewController.AlertMessage = "To view achievements, please log into " + AchievementManager.SharedInstance.ServiceName + ".";
					PresentViewController (alertViewController, true);
				}
				
			});
		} else {
			AchievementManager.SharedInstance.ShowAchievementsUI ();
		}
	}

	/// <summary>
	/// Called when the more games button is pressed.
	/// </summary>
	public void OnPressedMoreGames ()
	{
		SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);
		NavigationController.PushViewController (moreInfoViewController, true);
	}

	/// <summary>
	/// Called when the close button is pressed.
	/// </summary>
	public void OnPressedClose ()
	{
		SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);
		PresentViewController (quitViewController, true);
	}

	/// <summary>
	/// Notifies the view controller that its view was added to a view hierarchy.
	/// </summary>
	protected internal override void ViewAddedToCanvas()
	{
		base.ViewAddedToCanvas ();

		// Set the appropriate overscan insets if we are on a console or desktop.
		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV ||
			ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.Console)
		{
			RectTransform rectTransform = GetComponent<RectTransform>();
			RectTransform parentRectTransform = rectTransform.parent.GetComponent<RectTransform>();
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, tvOverscanInset.top,
				parentRectTransform.rect.height - (tvOverscanInset.top + tvOverscanInset.bottom));
			rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, tvOverscanInset.left,
				parentRectTransform.rect.width - (tvOverscanInset.left + tvOverscanInset.right));
		}
	}

	/// <summary>
	/// Notifies the view controller that its view is about to be come visible.
	/// </summary>
	/// <param name="animated">If set to <c>true</c> this happens with an animation.</param>
	protected internal override void ViewWillAppear (bool animated)
	{
		base.ViewWillAppear (animated);

		scorePanel.gameObject.SetActive (LeaderboardManager.SharedInstance.HasLatestScore (LeaderboardManager.Leaderboard.HighScores));

		// Only show/hide items on mobile, as desktop and console do not support social or quit.
		if (Social.Active == null || Social.Active is UnityEngine.SocialPlatforms.Local) {
			socialPanel.gameObject.SetActive (false);
		} else {
			secondMoreInfoButton.gameObject.SetActive (false);
		}

		bestScoreText.text = string.Format ("{0}", LeaderboardManager.SharedInstance.GetBestScore (LeaderboardManager.Leaderboard.HighScores));

		if (ExtendedSystemInfo.SystemDeviceType != ExtendedSystemInfo.ExtendedDeviceType.Desktop) {
			quitButton.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Notifies the view controller that its view has appeared.
	/// </summary>
	/// <param name="animated">If set to <c>true</c> animated.</param>
	protected internal override void ViewDidAppear (bool animated)
	{
		base.ViewDidAppear (animated);

		// Select the play button for game console navigation.
		#if (UNITY_WEBGL || UNITY_WEBPLAYER || UNITY_STANDALONE_WIN || UNITY_STANDALONE_OSX || UNITY_IPHONE || UNITY_ANDROID || UNITY_WP8 || UNITY_WINRT)
		if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV) {
			playButton.Select ();
		}
		#endif
		
		MusicManager.SharedInstance.PlayMusicClip (MusicManager.MusicClip.TitleMusic);

		AdManager.SharedInstance.ShowBannerAd ();
	}

	/// <summary>
	/// Notifies the view controller that its view is about to be dismissed, covered, or otherwise hidden from view.
	/// </summary>
	/// <param name="animated">If set to <c>true</c> this happens with an animation.</param>
	protected internal override void ViewWillDisappear (bool animated)
	{
		base.ViewWillDisappear (animated);
		AdManager.SharedInstance.HideBannerAd ();
	}

	/// <summary>
	/// Called when the logo has bounced.
	/// </summary>
	public void OnLogoBounce ()
	{
		SoundManager.SharedInstance.PlayAudioClip (logoBounceAudioClip, 0.7f);
	}

	/// <summary>
	/// Called once per frame, used to check for Android back button presses.
	/// </summary>
	private void Update ()
	{
		if (CanvasController.UserInteractionEnabled && Input.GetButtonUp ("Cancel")) {
			PresentViewController (quitViewController, true);
		}
	}
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using Continue.UI;
using Continue.Utilities;

/// <summary>
/// The view controller that represents the Game Over interface in Classic game type.
/// </summary>
public class ClassicGameTypeGameOverViewController : ViewController
{
    /// <summary>
    /// The text label that shows the sheep count.
    /// </summary>
    [SerializeField]
    private Text sheepCountLabel;
    
    /// <summary>
    /// The text label that shows the star count.
    /// </summary>
    [SerializeField]
    private Text starCountLabel;
    
    /// <summary>
    /// The text label that shows the total score.
    /// </summary>
    [SerializeField]
    private Text totalScoreLabel;
    
    /// <summary>
    /// The text label that shows the high score.
    /// </summary>
    [SerializeField]
    private Text highScoreLabel;

    /// <summary>
    /// The button that allows the player to play the game again.
    /// </summary>
    [SerializeField]
    private Button playButton;

    /// <summary>
    /// The button that allows the player to close the game.
    /// </summary>
    [SerializeField]
    private Button quitButton;

    /// <summary>
    /// The second more info button.
    /// </summary>
    [SerializeField]
    private Button secondMoreInfoButton;

    /// <summary>
    /// The social panel.
    /// </summary>
    [SerializeField]
    private RectTransform socialPanel;

    /// <summary>
    /// The audio clip to play when a button is clicked.
    /// </summary>
    [SerializeField]
    private AudioClip buttonClickAudioClip;

    /// <summary>
    /// The audio clip to play when the game enters the game over sequence.
    /// </summary>
    [SerializeField]
    private AudioClip gameOverAudioClip;

    /// <summary>
    /// The audio clip to play when a score is revealed.
    /// </summary>
    [SerializeField]
    private AudioClip scoreRevealAudioClip;

    /// <summary>
    /// The audio clip to play when the score is being tallied, i.e. a drumroll.
    /// </summary>
    [SerializeField]
    private AudioClip drumRollAudioClip;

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
    /// The TV Overscan Inset (if it is determined that the device is a TV).
    /// </summary>
    [SerializeField]
    private RectInset tvOverscanInset;

    /// <summary>
    /// The animator hash for the animator's New High Score parameter.
    /// </summary>
    private static int animatorNewHighScore = Animator.StringToHash ("NewHighScore");

    /// <summary>
    /// The animator hash for the animator's Played Long Animation parameter.
    /// </summary>
    private static int animatorPlayedLongAnim = Animator.StringToHash ("PlayedLongAnim");

    /// <summary>
    /// The animator.
    /// </summary>
    private Animator animator;

    /// <summary>
    /// The audio source.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// Whether or not we played the long animation.
    /// </summary>
    private bool playedLongAnim;

    /// <summary>
    /// Gets or sets the number of sheep stacked.
    /// </summary>
    /// <value>The sheep stacked.</value>
    public int SheepStacked { get; set; }

    /// <summary>
    /// Gets or sets the stars earned.
    /// </summary>
    /// <value>The stars earned.</value>
    public int StarsEarned { get; set; }

    /// <summary>
    /// Gets or sets the high score.
    /// </summary>
    /// <value>The high score.</value>
    public int PreviousHighScore { get; set; }

    /// <summary>
    /// Gets the total score.
    /// </summary>
    /// <value>The total score.</value>
    public int TotalScore
    {
        get
        {
            return SheepStacked + StarsEarned;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is new high score.
    /// </summary>
    /// <value><c>true</c> if this instance is new high score; otherwise, <c>false</c>.</value>
    public bool IsNewHighScore
    {
        get
        {
            return TotalScore > PreviousHighScore;
        }
    }

    /// <summary>
    /// Gets a value indicating whether we should show the long animation.
    /// If true, this will also set the <see cref="playedLongAnim"/> to false.
    /// </summary>
    /// <value><c>true</c> if [show long anim]; otherwise, <c>false</c>.</value>
    public bool ShowLongAnim
    {
        get
        {
            return !playedLongAnim;
        }
        set
        {
            playedLongAnim = !value;
        }
    }

    /// <summary>
    /// Notifies the view controller that its view was added to a view hierarchy.
    /// </summary>
    protected internal override void ViewAddedToCanvas ()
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
    /// Notifies the view controller that its view was removed from a view hierarchy.
    /// </summary>
    protected internal override void ViewRemovedFromCanvas ()
    {
        playedLongAnim = false;
    }

    /// <summary>
    /// Notifies the view controller that its view is about to be come visible.
    /// </summary>
    /// <param name="animated">If set to <c>true</c> this happens with an animation.</param>
    protected internal override void ViewWillAppear (bool animated)
    {
        base.ViewWillAppear (animated);

        sheepCountLabel.text = string.Format ("{0}", SheepStacked);
        starCountLabel.text = string.Format ("{0}", StarsEarned);
        totalScoreLabel.text = string.Format ("{0}", TotalScore);
        highScoreLabel.text = string.Format ("{0}", PreviousHighScore);

        if (animator != null && playedLongAnim)
        {
            gameObject.SetActive (true);
            animator.SetBool (animatorPlayedLongAnim, true);
            animator.SetBool (animatorNewHighScore, IsNewHighScore);

            if (IsNewHighScore)
            {
                highScoreLabel.text = string.Format ("{0}", TotalScore);
            }
        }

        // Only show/hide items on mobile, as desktop and console do not support social or quit.
        #if (UNITY_IPHONE || UNITY_ANDROID || UNITY_WP8 || UNITY_WINRT)
        if (Social.Active == null || Social.Active is UnityEngine.SocialPlatforms.Local)
        {
            socialPanel.gameObject.SetActive (false);
        }
        else
        {
            secondMoreInfoButton.gameObject.SetActive (false);
        }
        #endif

        if (ExtendedSystemInfo.SystemDeviceType != ExtendedSystemInfo.ExtendedDeviceType.Desktop)
        {
            quitButton.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Notifies the view controller that its view has appeared.
    /// </summary>
    /// <param name="animated">If set to <c>true</c> animated.</param>
    protected internal override void ViewDidAppear (bool animated)
    {
        playedLongAnim = true;

        // Select the play button for game console navigation.
        #if (UNITY_WEBGL || UNITY_WEBPLAYER || UNITY_STANDALONE_WIN || UNITY_STANDALONE_OSX || UNITY_IPHONE || UNITY_ANDROID || UNITY_WP8 || UNITY_WINRT)
        if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
        {
            playButton.Select ();
        }
        #endif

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
    /// Called when the play button is pressed.
    /// </summary>
    public void OnPressedPlay ()
    {
        SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);

        IRestartable playViewControllerRestartable = playViewController.GetComponent (typeof(IRestartable)) as IRestartable;
        playViewControllerRestartable.Restart ();

        NavigationController.PopViewController (true);
    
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
        if (Social.Active == null || Social.Active.localUser == null ||!Social.Active.localUser.authenticated)
        {
            Social.Active.localUser.Authenticate ((bool authenticated) =>
                                                  {
                if (authenticated)
                {
                    LeaderboardManager.SharedInstance.ShowLeaderboardUI (LeaderboardManager.Leaderboard.HighScores);
                }
                else
                {
                    alertViewController.AlertMessage = "To view leaderboards, please log into " + LeaderboardManager.SharedInstance.ServiceName + ".";
                    PresentViewController (alertViewController, true);
                }
                
            });
        }
        else
        {
            LeaderboardManager.SharedInstance.ShowLeaderboardUI (LeaderboardManager.Leaderboard.HighScores);
        }
    }

    /// <summary>
    /// Called when the achievements button is pressed.
    /// </summary>
    public void OnPressedAchievements ()
    {
        SoundManager.SharedInstance.PlayAudioClip (buttonClickAudioClip);
        if (Social.Active == null || Social.Active.localUser == null ||!Social.Active.localUser.authenticated)
        {
            Social.Active.localUser.Authenticate ((bool authenticated) =>
                                                  {
                if (authenticated)
                {
                    AchievementManager.SharedInstance.ShowAchievementsUI ();
                }
                else
                {
                    alertViewController.AlertMessage = "To view achievements, please log into " + AchievementManager.SharedInstance.ServiceName + ".";
                    PresentViewController (alertViewController, true);
                }
                
            });
        }
        else
        {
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
    /// Called when the Game Over sound needs to be played.
    /// </summary>
    public void OnPlayGameOverSound ()
    {
        SoundManager.SharedInstance.PlayAudioClip (gameOverAudioClip);
    }

    /// <summary>
    /// Called when one of the scores is revealed, to play the score reveal sound.
    /// </summary>
    public void OnPlayScoreRevealSound (int soundIndex)
    {
        audioSource.pitch = 0.8f + (soundIndex * 0.11f);
        audioSource.Play ();
    }

    /// <summary>
    /// Called when the drum roll should be played.
    /// </summary>
    public void OnPlayDrumRoll ()
    {
        SoundManager.SharedInstance.PlayAudioClip (drumRollAudioClip);
    }

    /// <summary>
    /// Called when the high score and total score have been revealed.
    /// </summary>
    public void OnRevealTotalScore ()
    {
        if (IsNewHighScore)
        {
            highScoreLabel.text = string.Format ("{0}", TotalScore);
            MusicManager.SharedInstance.PlayMusicClip (MusicManager.MusicClip.NewHighScoreMusic);
            animator.SetBool (animatorNewHighScore, true);
        }
        else
        {
            MusicManager.SharedInstance.PlayMusicClip (MusicManager.MusicClip.TryAgainMusic);
        }
        
        MusicManager.SharedInstance.QueueMusicClip (MusicManager.MusicClip.TitleMusic);
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake ()
    {
        animator = GetComponent<Animator> ();
        audioSource = GetComponent<AudioSource> ();
    }

    /// <summary>
    /// Called once per frame, used to check for Android back button presses.
    /// </summary>
    private void Update ()
    {
        if (CanvasController.UserInteractionEnabled && Input.GetButtonUp ("Cancel"))
        {
            PresentViewController (quitViewController, true);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using Continue.Utilities.Pools;
using Continue.UI;
using Continue.Utilities;
using System.Collections;

/// <summary>
/// A view controller for Classic game types.
/// </summary>
public class ClassicGameTypeViewController : ViewController, IGameTypeController, IRestartable
{
    /// <summary>
    /// The name of the sheep pool.
    /// </summary>
    [SerializeField]
    private string poolName = "Droppables";

    /// <summary>
    /// The prefab for sheep.
    /// </summary>
    [SerializeField]
    private Transform sheepPrefab;

    /// <summary>
    /// The player controller.
    /// </summary>
    [SerializeField]
    private PlayerController playerController;

    /// <summary>
    /// The heart game objects representing player chances.
    /// </summary>
    [SerializeField]
    private RectTransform heartContainerPrefab;

    /// <summary>
    /// The heart parent game object.
    /// </summary>
    [SerializeField]
    private RectTransform heartParentTransform;

    /// <summary>
    /// The maximum number of player chances.
    /// </summary>
    [SerializeField]
    private int maximumChances = 3;

    /// <summary>
    /// The maximum stack size.
    /// </summary>
    [SerializeField]
    private int maximumStackSize = 500;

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
    /// The pause button.
    /// </summary>
    [SerializeField]
    private Button pauseButton;

    /// <summary>
    /// The number of stars needed to earn an extra chance.
    /// </summary>
    [SerializeField]
    private int starsNeededForExtraChance = 25;

    /// <summary>
    /// The audio clip to play when the game enters the play sequence.
    /// </summary>
    [SerializeField]
    private AudioClip goAudioClip;

    /// <summary>
    /// The audio clip to play when the user earns an extra chance.
    /// </summary>
    [SerializeField]
    private AudioClip extraChanceAudioClip;

    /// <summary>
    /// The pause view controller.
    /// </summary>
    [SerializeField]
    private ViewController pauseViewController;

    /// <summary>
    /// The win alert view controller.
    /// </summary>
    [SerializeField]
    private AlertViewController winAlertViewController;

    /// <summary>
    /// The Game Over view controller.
    /// </summary>
    [SerializeField]
    private ClassicGameTypeGameOverViewController gameOverViewController;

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
    /// The animator hash for the animator's visible parameter.
    /// </summary>
    private static int heartAnimatorVisible = Animator.StringToHash ("Visible");

    /// <summary>
    /// The animator hash for the animator's go parameter.
    /// </summary>
    private static int viewControllerAnimatorGo = Animator.StringToHash ("Go");

    /// <summary>
    /// The game's animator controller.
    /// </summary>
    private Animator animator;

    /// <summary>
    /// The heart containers.
    /// </summary>
    private RectTransform[] heartContainers;

    /// <summary>
    /// The index of the current heart.
    /// </summary>
    private int currentHeartIndex;

    /// <summary>
    /// The current stars needed for extra chance.
    /// </summary>
    private int currentStarsNeededForExtraChance;
    
    /// <summary>
    /// Whether or not the game is game over.
    /// </summary>
    private bool isGameOver;

    /// <summary>
    /// The number of achievements unlocked.
    /// </summary>
    private int unlockedAchievements;

    /// <summary>
    /// The stack times for achievements.
    /// </summary>
    private float[] lastStackTimes;

    /// <summary>
    /// The index for the last stack time.
    /// </summary>
    private int lastStackTimeIndex;

    /// <summary>
    /// Handle when the menu key is pressed (indictes the game should be paused).
    /// </summary>
    public void OnPressedPaused ()
    {
        if (PlayerController.enabled)
        {
            PlayerController.enabled = false;
            PresentViewController (pauseViewController, true);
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
    /// Notifies the view controller that its view is about to be come visible.
    /// </summary>
    /// <param name="animated">If set to <c>true</c> this happens with an animation.</param>
    protected internal override void ViewWillAppear (bool animated)
    {
        UpdateSheepCountLabel (PlayerController);

        // Remove the pause button on game consoles.
        if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV ||
            ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.Console)
        {
            pauseButton.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Notifies the view controller that its view has appeared.
    /// </summary>
    /// <param name="animated">If set to <c>true</c> animated.</param>
    protected internal override void ViewDidAppear (bool animated)
    {
        if (!HasStartedGame)
        {
            HasStartedGame = true;

            StartCoroutine (ShowStartupSequence ());
        }
        else
        {
            PlayerController.enabled = true;
        }
    }

    #region IGameTypeController

    /// <summary>
    /// Gets the player controllers.
    /// </summary>
    /// <value>The player controllers.</value>
    public PlayerController[] PlayerControllers
    {
        get
        {
            return new PlayerController[1] { playerController };
        }
    }

    /// <summary>
    /// Gets the player controller.
    /// </summary>
    /// <value>The player controller.</value>
    public PlayerController PlayerController
    {
        get
        {
            return playerController;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has started game.
    /// </summary>
    /// <value><c>true</c> if this instance has started game; otherwise, <c>false</c>.</value>
    public bool HasStartedGame { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is game over.
    /// </summary>
    /// <value><c>true</c> if this instance is game over; otherwise, <c>false</c>.</value>
    public bool IsGameOver
    {
        get
        {
            return isGameOver;
        }
        set
        {
            isGameOver = value;
        }
    }

    /// <summary>
    /// Gets the height of the highest stack.
    /// </summary>
    /// <value>The height of the highest stack.</value>
    public float HighestStackHeight
    {
        get
        {
            if (playerController.StackController.TopObject == null)
            {
                return 0f;
            }
            else
            {
                return playerController.StackController.TopObject.transform.localPosition.y;
            }
        }
    }

    /// <summary>
    /// Gets a new object to spawn.
    /// </summary>
    /// <returns>The new object.</returns>
    public GameObject GetNewObject ()
    {
        return PoolManager.Pools[poolName].Spawn ().gameObject;
    }

    /// <summary>
    /// Returns the object to pool when it is no longer needed.
    /// </summary>
    /// <param name="objectToReturn">Object to return.</param>
    public void ReturnObject (GameObject objectToReturn)
    {
        PoolManager.Pools[poolName].Despawn (objectToReturn.transform);
    }

    #endregion

    #region IRestartable

    /// <summary>
    /// Restarts the object.
    /// </summary>
    public void Restart ()
    {
        PlayerController.Restart ();

        PoolManager.Pools[poolName].DespawnAll ();

        EmbellishmentManager.SharedInstance.Restart ();

        GameTypeController.CurrentController = this;

        PlayerController.MaximumChances = maximumChances;
        PlayerController.ChancesRemaining = maximumChances;
        PlayerController.MaximumStackSize = maximumStackSize;

        HasStartedGame = false;
        IsGameOver = false;
        unlockedAchievements = 0;
        lastStackTimes = new float[10];
        lastStackTimeIndex = 0;
        currentStarsNeededForExtraChance = starsNeededForExtraChance;
    }

    #endregion

    #region StackController Delegate

    /// <summary>
    /// Called when a sheep is successfully stacked on the stack.
    /// </summary>
    /// <param name="playerController">The player controller.</param>
    public void OnPlayerStacked (PlayerController playerController)
    {
        UpdateSheepCountLabel (playerController);

        if (playerController.StarsEarned >= currentStarsNeededForExtraChance)
        {
            playerController.ChancesRemaining++;
            UpdateHeartContainers (playerController);
            SoundManager.SharedInstance.PlayAudioClip (extraChanceAudioClip);

            currentStarsNeededForExtraChance += starsNeededForExtraChance;
        }

        AchievementManager.Achievement stackedAchievement = AchievementManager.Achievement.None;
        switch (playerController.StackController.CurrentStackSize)
        {
            case 10:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack10;
                    break;
                }
            case 25:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack25;
                    break;
                }
            case 50:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack50;
                    break;
                }
            case 75:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack75;
                    break;
                }
            case 100:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack100;
                    break;
                }
            case 150:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack150;
                    break;
                }
            case 250:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack250;
                    break;
                }
            case 500:
                {
                    stackedAchievement = AchievementManager.Achievement.Stack500;
                    break;
                }
        }

        if ((stackedAchievement != AchievementManager.Achievement.None) && 
            ((unlockedAchievements & (1 << (int)stackedAchievement)) != (1 << (int)stackedAchievement)))
        {
            AchievementManager.SharedInstance.ReportProgress (100f, stackedAchievement);
            unlockedAchievements |= 1 << ((int)stackedAchievement);
        }

        AchievementManager.Achievement starsEarnedAchievement = AchievementManager.Achievement.None;
        if (playerController.StarsEarned >= 200)
        {
            starsEarnedAchievement = AchievementManager.Achievement.Star200;
        }
        else if (playerController.StarsEarned >= 100)
        {
            starsEarnedAchievement = AchievementManager.Achievement.Star100;
        }
        else if (playerController.StarsEarned >= 50)
        {
            starsEarnedAchievement = AchievementManager.Achievement.Star50;
        }

        if ((starsEarnedAchievement != AchievementManager.Achievement.None) && 
            ((unlockedAchievements & (1 << (int)starsEarnedAchievement)) != (1 << (int)starsEarnedAchievement)))
        {
            AchievementManager.SharedInstance.ReportProgress (100f, starsEarnedAchievement);
            unlockedAchievements |= 1 << ((int)starsEarnedAchievement);
        }

        if ((playerController.ComboLevel == 5) && ((unlockedAchievements & (1 << (int)AchievementManager.Achievement.StarCombo5)) != (1 << (int)AchievementManager.Achievement.StarCombo5)))
        {
            AchievementManager.SharedInstance.ReportProgress (100f, AchievementManager.Achievement.StarCombo5);
            unlockedAchievements |= 1 << ((int)AchievementManager.Achievement.StarCombo5);
        }
        else if ((playerController.ComboLevel == 10) && ((unlockedAchievements & (1 << (int)AchievementManager.Achievement.StarComboMax)) != (1 << (int)AchievementManager.Achievement.StarComboMax)))
        {
            AchievementManager.SharedInstance.ReportProgress (100f, AchievementManager.Achievement.StarComboMax);
            unlockedAchievements |= 1 << ((int)AchievementManager.Achievement.StarComboMax);
        }

        if ((GameTypeController.CurrentController.HighestStackHeight > 375f) && ((unlockedAchievements & (1 << (int)AchievementManager.Achievement.Spaaaaace)) != (1 << (int)AchievementManager.Achievement.Spaaaaace)))
        {
            AchievementManager.SharedInstance.ReportProgress (100f, AchievementManager.Achievement.Spaaaaace);
            unlockedAchievements |= 1 << ((int)AchievementManager.Achievement.Spaaaaace);
        }

        // Update the stack time arrays.
        lastStackTimes[lastStackTimeIndex] = Time.time;
        lastStackTimeIndex++;
        if (lastStackTimeIndex >= 10)
        {
            lastStackTimeIndex = 0;
        }

        if ((lastStackTimes[lastStackTimeIndex] > 0f) &&
            ((unlockedAchievements & (1 << (int)AchievementManager.Achievement.Stack10in10)) !=
            (1 << (int)AchievementManager.Achievement.Stack10in10)))
        {
            float totalTime = Time.time - lastStackTimes[lastStackTimeIndex];
            if (totalTime <= 20f)
            {
                AchievementManager.SharedInstance.ReportProgress (100f,
                    AchievementManager.Achievement.Stack10in10);
                unlockedAchievements |= 1 << ((int)AchievementManager.Achievement.Stack10in10);
            }
        }

        // See if we have won the game, as player is out of stacking chances.
        if (playerController.StackController.CurrentStackSize == maximumStackSize)
        {
            OnPlayerOutOfChances (playerController);
        }
    }

    /// <summary>
    /// Called when the player misses a sheep.
    /// </summary>
    /// <param name="playerController">The player controller.</param>
    public void OnPlayerMissed (PlayerController playerController)
    {
        UpdateSheepCountLabel (playerController);
        UpdateHeartContainers (playerController);
    }

    /// <summary>
    /// Called when a sheep passes outside the stage, meaning the user has lost the game.
    /// </summary>
    /// <param name="playerController">The player controller.</param>
    public void OnPlayerOutOfChances (PlayerController playerController)
    {
        StartCoroutine (ShowGameOverSequence (playerController));
    }

    #endregion

    #region Animations

    /// <summary>
    /// Called when the start sequence has started.
    /// </summary>
    public void OnPlayGoSound ()
    {
        SoundManager.SharedInstance.PlayAudioClip (goAudioClip);
    }

    #endregion

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake ()
    {
        animator = GetComponent<Animator> ();

        // Set up score UI.
        sheepCountLabel.text = "0";
        starCountLabel.text = "0";

        heartContainers = new RectTransform[maximumChances];
        for (int i = 0; i < maximumChances; i++)
        {
            heartContainers[i] = Instantiate (heartContainerPrefab) as RectTransform;
            heartContainers[i].anchoredPosition = new Vector2 (i * heartContainers[i].rect.width, 0f);
            heartContainers[i].SetParent (heartParentTransform, false);
            currentHeartIndex++;
        }
    }

    /// <summary>
    /// Called once per frame, used to check for Menu key/Android back button presses.
    /// </summary>
    private void Update ()
    {
        if (HasStartedGame && PresentedViewController == null && CanvasController.UserInteractionEnabled)
        {
            if (Input.GetKeyUp (KeyCode.Menu))
            {
                OnPressedPaused ();
            }
            else if (Input.GetButtonUp ("Cancel"))
            {
                OnPressedPaused ();
            }
        }
    }

    /// <summary>
    /// Called when the application gets or loses focus.
    /// </summary>
    /// <param name="pause">Whether or not the application is paused.</param>
    private void OnApplicationPause (bool pause)
    {
        if (HasStartedGame && PresentedViewController == null && CanvasController.UserInteractionEnabled &&
            pause && !isGameOver)
        {
            PlayerController.enabled = false;
            PresentViewController (pauseViewController, false);
        }
    }

    /// <summary>
    /// Shows the startup sequence coroutine.
    /// </summary>
    /// <returns>The startup sequence coroutine.</returns>
    private IEnumerator ShowStartupSequence ()
    {
        animator.SetTrigger (viewControllerAnimatorGo);

        // Wait for the animation delay.
        yield return new WaitForSeconds (1.5f);

        PlayerController.enabled = true;

        // Play in game music and noises.
        MusicManager.SharedInstance.PlayMusicClip (MusicManager.MusicClip.InGameMusic);
        SoundManager.SharedInstance.StartRandomSheepSounds ();
    }

    /// <summary>
    /// Shows the game over sequence coroutine.
    /// </summary>
    /// <returns>The game over sequence coroutine.</returns>
    /// <param name="playerController">Player controller.</param>
    private IEnumerator ShowGameOverSequence (PlayerController playerController)
    {
        IsGameOver = true;

        // Make sure we disable the player controller.
        playerController.enabled = false;

        int previousHighScore = LeaderboardManager.SharedInstance.GetBestScore (LeaderboardManager.Leaderboard.HighScores);
        LeaderboardManager.SharedInstance.ReportScore (playerController.StackController.CurrentStackSize +
            playerController.StarsEarned, LeaderboardManager.Leaderboard.HighScores);
        LeaderboardManager.SharedInstance.ReportScore (playerController.StackController.CurrentStackSize,
            LeaderboardManager.Leaderboard.BestStacks);
        LeaderboardManager.SharedInstance.ReportScore (playerController.StarsEarned,
            LeaderboardManager.Leaderboard.StarsEarned);

        // Report progress on playing 500 games.
        int numberOfGamesPlayed = PlayerPrefs.GetInt ("numberGamesPlayed") + 1;
        AchievementManager.SharedInstance.ReportProgress (Mathf.Min (numberOfGamesPlayed, 500) / 500f * 100f, AchievementManager.Achievement.Play500);
        PlayerPrefs.SetInt ("numberGamesPlayed", numberOfGamesPlayed);
        PlayerPrefs.Save ();

        // If user has won the game, give them an alert informing them of such.
        if (playerController.StackController.CurrentStackSize == maximumStackSize)
        {
            yield return new WaitForSeconds (0.4f);
            winAlertViewController.AlertMessage = "Congratulations!\nYou've stacked your sheep to the moon! Thank you for playing!";
            PresentViewController (winAlertViewController, true);
        }

        yield return new WaitForSeconds (0.5f);

        // Stop the game music/sounds.
        MusicManager.SharedInstance.StopMusicClip (true);
        SoundManager.SharedInstance.StopRandomSheepSounds ();

        gameOverViewController.SheepStacked = playerController.StackController.CurrentStackSize;
        gameOverViewController.StarsEarned = playerController.StarsEarned;
        gameOverViewController.PreviousHighScore = previousHighScore;

        // Try and show an interstitial ad.
        yield return AdManager.SharedInstance.StartCoroutine (AdManager.SharedInstance.ShowInterstitialAdAndWait (1f, false));

        NavigationController.PushViewController (gameOverViewController, true);
    }

    /// <summary>
    /// Updates the sheep count label.
    /// </summary>
    /// <param name="playerController">The player controller.</param>
    private void UpdateSheepCountLabel (PlayerController playerController)
    {
        sheepCountLabel.text = string.Format ("{0}", playerController.StackController.CurrentStackSize);
        starCountLabel.text = string.Format ("{0}", playerController.StarsEarned);
    }

    /// <summary>
    /// Updates the heart containers.
    /// </summary>
    /// <param name="playerController">The player controller.</param>
    private void UpdateHeartContainers (PlayerController playerController)
    {
        for (int i = 0; i < playerController.MaximumChances; i++)
        {
            Animator heartAnimator = heartContainers[i].GetComponent<Animator> ();
            heartAnimator.SetBool (heartAnimatorVisible, (i < playerController.ChancesRemaining));
        }
    }
}

/*
 * Configures the app at launch by device type: screen rotation, TV resolution, and whether the
 * standalone input module runs on mobile devices. It then sets GameCircle as the social platform
 * and starts sign-in. It also writes the greatTasteKey preference once, choosing the value by
 * whether the HighScores best-score key that LeaderboardManager writes already exists. Start
 * adjusts the active terrain on TV devices.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class StartupManager : MonoBehaviour {
	
	[SerializeField]
	private StandaloneInputModule standaloneInputModule;

	private void Awake()
	{
		ExtendedSystemInfo.ExtendedDeviceType deviceType = ExtendedSystemInfo.SystemDeviceType;

        // Skipped once the key exists, so the value chosen on first launch is kept.
        if (!PlayerPrefs.HasKey("greatTasteKey"))
        {
            if (PlayerPrefs.HasKey("bestScore0"))
            {
                PlayerPrefs.SetInt("greatTasteKey", 27);
            }
            else
            {
                PlayerPrefs.SetInt("greatTasteKey", 0);
            }
        }

		switch (deviceType)
		{
			case ExtendedSystemInfo.ExtendedDeviceType.Phone:
				Screen.orientation = ScreenOrientation.AutoRotation;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				// Phones rotate only between the two portrait orientations, while tablets also
				// allow both landscape ones.
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				break;

			case ExtendedSystemInfo.ExtendedDeviceType.Tablet:
				Screen.orientation = ScreenOrientation.AutoRotation;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				break;
		}

        if (deviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
        {
            Screen.SetResolution(1280, 720, true);
        }

		switch (deviceType)
		{
			case ExtendedSystemInfo.ExtendedDeviceType.Phone:
			case ExtendedSystemInfo.ExtendedDeviceType.Tablet:
                standaloneInputModule.allowActivationOnMobileDevice = false;
				break;

			default:
                standaloneInputModule.allowActivationOnMobileDevice = true;
				break;
		}

        Social.Active = GameCircleSocial.Instance;

        if (Social.Active != null)
        {
            // No callback is passed, so the result of sign-in is not handled here.
            Social.Active.localUser.Authenticate(null);
        }
    }

    private void Start()
    {
        if (ExtendedSystemInfo.SystemDeviceType == ExtendedSystemInfo.ExtendedDeviceType.TV)
        {
            Terrain.activeTerrain.basemapDistance = 400f;
        }
    }


}

using UnityEngine;

/// <summary>
/// Provides additional information beyond what is offered by Unity's native <see cref="SystemInfo"/> class.
/// </summary>
public static class ExtendedSystemInfo
{
	/// <summary>
	/// Caches the result. Unknown, the default value, means the Android query has not run yet.
	/// </summary>
	private static ExtendedDeviceType systemDeviceType;

	/// <summary>
	/// The orientation of a device from Android.
	/// </summary>
	/// <remarks>
	/// 	<para>According to Google's <see href="https://developer.android.com/reference/android/content/res/Configuration.html#ORIENTATION_LANDSCAPE">documentation</see>, the default orientation as it relates to the natural orientation of a device... </para>
	/// 	<para><blockquote>One of Configuration.ORIENTATION_LANDSCAPE, Configuration.ORIENTATION_PORTRAIT, or Configuration.ORIENTATION_SQUARE.</blockquote></para>
	/// </remarks>
	public enum AndroidOrientation
	{
		/// <summary>
		/// The orientation is not known.
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// The device's natural orientation is portrait.
		/// </summary>
		Portrait = 1,

		/// <summary>
		/// The device's natural orientation is landscape.
		/// </summary>
		Landscape = 2
	}

	/// <summary>
	/// The rotation of a device from Android.
	/// </summary>
	public enum AndroidRotation
	{
		/// <summary>
		/// The device's current rotation is Portrait.
		/// </summary>
		Degrees0 = 0,

		/// <summary>
		/// The device's current rotation is rotated 90° to the left from Degrees0. If the natural orientation is portrait then, in landscape mode, the device's stereo speaker is directed towards the user.
		/// </summary>
		Degrees90 = 1,

		/// <summary>
		/// The device current rotation is rotated 180° from Degrees0. This is an upside-down portrait orientation.
		/// </summary>
		Degrees180 = 2,

		/// <summary>
		/// The device's current rotation is rotated 90° to the right from Degrees0. If the natural orientation is portrait then, in landscape mode, the device's microphone is directed towards the user.
		/// </summary>
		Degrees270 = 3
	}
	
	/// <summary>
	/// The kinds of devices that can be told apart on the Android OS platform.
	/// </summary>
	public enum ExtendedDeviceType
	{
		/// <summary>
		/// The device type has not been determined yet.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// A device with phone-size dimensions.
		/// </summary>
		Phone = 1,

		/// <summary>
		/// A device with tablet-size dimensions.
		/// </summary>
		Tablet = 2,

		/// <summary>
		/// A device that does not support touchscreen input.
		/// </summary>
		TV = 3,

		/// <summary>
		/// A console device.
		/// </summary>
		Console = 4,

		/// <summary>
		/// A desktop computer or laptop.
		/// </summary>
		Desktop = 5
	}

	/// <summary>
	/// Returns the <see cref="ExtendedDeviceType"/> of this device as according to the Android OS platform.
	/// </summary>
	public static ExtendedDeviceType SystemDeviceType
	{
		get
		{
			// Every branch below assigns TV, Tablet or Phone, so the Android query runs only once.
			// Console and Desktop are never produced here.
			if (systemDeviceType == ExtendedDeviceType.Unknown)
			{
				// Get and initialize Android services.
				AndroidJavaObject androidPackageManager;
				AndroidJavaObject androidConfiguration;
				// The package manager and configuration objects are used after this block ends, and
				// are disposed once queried.
				using (var androidPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using (var androidContext = androidPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				using (var androidResources = androidContext.Call<AndroidJavaObject>("getResources"))
				{
					androidPackageManager = androidContext.Call<AndroidJavaObject>("getPackageManager");
					androidConfiguration = androidResources.Call<AndroidJavaObject>("getConfiguration");
				}
				
				// Query for the current system device type.
				var hasTouchScreen = androidPackageManager.Call<bool>("hasSystemFeature", "android.hardware.touchscreen");
				var currentTouchScreenType = androidConfiguration.Get<int>("touchscreen");
				androidPackageManager.Dispose();
				androidConfiguration.Dispose();
				// A touchscreen value of 0 also falls under this check, so a missing feature,
				// value 0 and value 1 all give TV.
				if (!hasTouchScreen || currentTouchScreenType <= 1) // 1 == TOUCHSCREEN_NOTOUCH
				{
					systemDeviceType = ExtendedDeviceType.TV;
				}
				else
				{
					// Calculate the diagonal screen size of this device in inches.
					float screenWidthSquared = Screen.width * Screen.width;
					float screenHeightSquared = Screen.height * Screen.height;
					float screenDiagonalInPixels = Mathf.Sqrt(screenWidthSquared + screenHeightSquared);
					// Pixels divided by dots per inch gives inches. For example, 1080x1920 at 420
					// dpi gives about 2203 px, which is about 5.2 in, so the device counts as a
					// Phone.
					float screenDiagonal = screenDiagonalInPixels / Screen.dpi;
					// Output whether the system is a Phone or Tablet.
					systemDeviceType = screenDiagonal >= 6? ExtendedDeviceType.Tablet : ExtendedDeviceType.Phone;
				}
			}
					
			return systemDeviceType;
		}
	}
}

/*
 * Tests small helpers from Continue.Utilities on a fresh engine world: spline position and index
 * wrapping, rect insets, Size2D value semantics, device-type detection, game-time delays,
 * animation-state waits, Rotate, SetTargetFrameRate and the singleton lookup. Host is an empty
 * MonoBehaviour that serves as a coroutine host and as a singleton type.
 */
using System;
using Continue.Utilities;
using UnityEngine;
using Xunit;
using static BaseSpline.SplineWrapMode;
using DeviceType = ExtendedSystemInfo.ExtendedDeviceType;

public class UtilityTests : EngineTest
{
    private sealed class Host : MonoBehaviour { }

    private static Host NewHost() => new GameObject("Host").AddComponent<Host>();

    /// <summary>
    /// Worked cases: Loop of length 1 maps -2.5 to 0.5. PingPong maps 1.5 to 0.5 and -1.25 to 0.75.
    /// Repeat of length 2 maps -0.5 to 1.5 and 5 to 1. Once clamps to the range 0 to length.
    /// </summary>
    [Theory]
    [InlineData(Loop, -2.5f, 1f, 0.5f)]
    [InlineData(Loop, 2.25f, 1f, 0.25f)]
    [InlineData(Loop, 0.5f, 1f, 0.5f)]
    [InlineData(PingPong, -0.25f, 1f, 0.25f)]
    [InlineData(PingPong, -1.25f, 1f, 0.75f)]
    [InlineData(PingPong, 1.5f, 1f, 0.5f)]
    [InlineData(PingPong, 2.5f, 1f, 0.5f)]
    [InlineData(Repeat, -0.5f, 2f, 1.5f)]
    [InlineData(Repeat, 5f, 2f, 1f)]
    [InlineData(Once, -1f, 2f, 0f)]
    [InlineData(Once, 3f, 2f, 2f)]
    public void SplinePositionsWrapByMode(BaseSpline.SplineWrapMode mode, float position, float length, float expected)
    {
        Assert.Equal(expected, SplineUtil.WrapPosition(mode, position, length), 4);
    }

    [Theory]
    [InlineData(-1, 0, 4)]
    [InlineData(7, 4, 2)]
    [InlineData(2, 2, 2)]
    [InlineData(-6, 0, 4)]
    [InlineData(5, 4, 0)]
    public void SplineIndicesClampAndWrap(int index, int clamped, int wrapped)
    {
        // With 5 points, clamping keeps indices in 0 to 4, while wrapping maps -1 and -6 to 4, 7
        // to 2 and 5 to 0.
        Assert.Equal(clamped, SplineUtil.ClampIndex(index, 5));
        Assert.Equal(wrapped, SplineUtil.WrapIndex(index, 5));
    }

    [Fact]
    public void ARectInsetMovesEachEdgeInward()
    {
        var inset = new RectInset(4, 10, 20, 6).InsetRect(new Rect(0, 0, 100, 50));
        // On a 100 by 50 rect, x moves by 10 and y by 4, the width loses 10 + 20 = 30 and the
        // height loses 4 + 6 = 10. So the arguments are top, left, right, bottom.
        Assert.Equal((10f, 4f, 70f, 40f), (inset.x, inset.y, inset.width, inset.height));
    }

    [Fact]
    public void SizesCompareByValueIndexWidthAndHeightAndConvert()
    {
        // Converts implicitly from Vector2.
        Size2D size = new Vector2(3, 4);
        Assert.True(size == new Size2D(3, 4));
        Assert.True(size != new Size2D(4, 3));
        Assert.False(size == null);
        // The == operator handles null on either side without throwing.
        Assert.True((Size2D)null == null);
        Assert.False(size.Equals("3x4"));
        Assert.Equal(new Size2D(3, 4).GetHashCode(), size.GetHashCode());
        // Index 0 is the width and index 1 the height; any other index throws, on both get and
        // set.
        size[1] = 5;
        Assert.Equal(new Vector2(3, 5), (Vector2)size);
        Assert.Equal(3, size[0]);
        Assert.Throws<IndexOutOfRangeException>(() => size[2]);
        Assert.Throws<IndexOutOfRangeException>(() => size[-1] = 1);
    }

    [Theory]
    [InlineData("phone", DeviceType.Phone)]
    [InlineData("tablet", DeviceType.Tablet)]
    [InlineData("tv", DeviceType.TV)]
    [InlineData("touch feature without a finger touchscreen", DeviceType.TV)]
    public void TheDeviceTypeIsToldFromTheScreenAndTouch(string device, DeviceType expected)
    {
        // The Device scope selects the simulated Android device until the end of the method.
        using var _ = new Device(device switch
        {
            "phone" => AndroidDevice.Phone,
            "tablet" => AndroidDevice.Tablet,
            "tv" => AndroidDevice.TV,
            _ => new AndroidDevice { width = 1600, height = 2560, dpi = 320, hasTouchScreen = true, touchscreen = 1 },
        });
        Assert.Equal(expected, ExtendedSystemInfo.SystemDeviceType);
        AndroidDevice.Current = AndroidDevice.TV;
        // Switching to TV after the first read changes nothing, so the type is fixed when first
        // read.
        Assert.Equal(expected, ExtendedSystemInfo.SystemDeviceType);
    }

    [Fact]
    public void DoAfterDelayWaitsInGameTime()
    {
        int calls = 0;
        NewHost().DoAfterDelay(1f, () => calls++);
        Engine.Run(0.5f);
        Time.timeScale = 0;
        Engine.Run(1f);
        Assert.Equal(0, calls);
        Time.timeScale = 1;
        // Game time reaches 0.5 s, gains nothing while the time scale is 0, then reaches 1.1 s,
        // which is past the 1 s delay, so the call runs once.
        Engine.Run(0.6f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void WaitingForAnAnimationStateEndsWhenTheAnimatorEntersIt()
    {
        var go = new GameObject("Animated");
        go.SetActive(false);
        var host = go.AddComponent<Host>();
        var animator = go.AddComponent<Animator>();
        // The controller starts in Idle, and the Go trigger moves it to Done.
        animator.runtimeAnimatorController = new RuntimeAnimatorController { defaultState = "Base Layer.Idle" }
            .AddTransition("Base Layer.Done", "Go");
        go.SetActive(true);
        int calls = 0;
        // The state is matched on layer 0 by the hash of its full path.
        host.StartCoroutine(animator.WaitForAnimationState(0, Animator.StringToHash("Base Layer.Done"), () => calls++));
        Engine.Run(0.5f);
        Assert.Equal(0, calls);
        animator.SetTrigger("Go");
        Engine.Run(0.5f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void RotateTurnsInScaledOrUnscaledTime()
    {
        var scaled = new GameObject("Scaled").AddComponent<Rotate>();
        var unscaled = new GameObject("Unscaled").AddComponent<Rotate>();
        scaled.degreesPerSecond = unscaled.degreesPerSecond = new Vector3(0, 0, 30);
        unscaled.useUnscaledTime = true;
        Engine.Run(1f);
        Time.timeScale = 0;
        Engine.Run(1f);
        Assert.Equal(30f, scaled.transform.eulerAngles.z, 1);
        // At 30 degrees per second, scaled time gives 30 degrees from the first second only, while
        // unscaled time gives 60 over both.
        Assert.Equal(60f, unscaled.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void SetTargetFrameRateAppliesItsRateOnStart()
    {
        int before = Application.targetFrameRate;
        var go = new GameObject("Frame Rate");
        go.SetActive(false);
        // The field is set by reflection while the object is inactive, so the value is in place
        // before Start runs.
        SetField(go.AddComponent<SetTargetFrameRate>(), "targetFrameRate", 24);
        go.SetActive(true);
        Engine.Step();
        int applied = Application.targetFrameRate;
        // The global rate is restored before asserting, so a failure does not leave it changed for
        // later tests.
        Application.targetFrameRate = before;
        Assert.Equal(24, applied);
    }

    [Fact]
    public void ASingletonIsFoundAgainAfterItsObjectIsGone()
    {
        Assert.Null(SingletonMonoBehaviour<Host>.Instance);
        // With no Host in the world, the lookup returns null and prints an error.
        Assert.Contains("Error: Could not find a singleton of type UtilityTests+Host.", Printed);
        var first = NewHost();
        Assert.Same(first, SingletonMonoBehaviour<Host>.Instance);
        Engine.Reset();
        var second = NewHost();
        // After Engine.Reset, the lookup finds the new Host, not the one that is gone.
        Assert.Same(second, SingletonMonoBehaviour<Host>.Instance);
    }
}

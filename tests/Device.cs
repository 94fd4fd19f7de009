using System;
using UnityEngine;

/// <summary>Makes the stand-in device another kind until disposed; ExtendedSystemInfo asks it again.</summary>
public sealed class Device : IDisposable
{
    public Device(AndroidDevice device)
    {
        ForgetDeviceType();
        AndroidDevice.Current = device;
    }

    public void Dispose()
    {
        Screen.SetResolution(0, 0, false);
        AndroidDevice.Current = AndroidDevice.Phone;
        ForgetDeviceType();
    }

    /// <summary>
    /// If the field is renamed, GetField returns null and this throws a NullReferenceException.
    /// </summary>
    private static void ForgetDeviceType() =>
        typeof(ExtendedSystemInfo).GetField("systemDeviceType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, ExtendedSystemInfo.ExtendedDeviceType.Unknown);
}

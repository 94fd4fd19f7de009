using System;
using UnityEngine.SocialPlatforms;

/// <summary>A social platform of no known service whose player refuses to sign in.</summary>
public sealed class RefusingPlatform : ISocialPlatform, ILocalUser
{
    public ILocalUser localUser => this;
    public bool authenticated => false;
    public string userName => "";
    public void Authenticate(Action<bool> callback) => callback(false);
    public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
    public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
    public void ShowAchievementsUI() { }
    public void ShowLeaderboardUI() { }
}

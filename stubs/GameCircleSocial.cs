// Stand-in for the Game Circle sign-in service's social platform: a singleton on which sign-in
// succeeds as a local player; it keeps and prints what it is sent (see StandInPlatform).
using UnityEngine.SocialPlatforms;

public class GameCircleSocial : StandInPlatform
{
    private static GameCircleSocial instance;

    public static GameCircleSocial Instance => instance ??= new GameCircleSocial();

    protected override string PlatformName => "Game Circle";
}

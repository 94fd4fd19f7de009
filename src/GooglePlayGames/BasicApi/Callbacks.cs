/*
 * Callback type for a received multiplayer invitation, with a flag for automatic acceptance.
 */
#pragma warning disable 1591



namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}

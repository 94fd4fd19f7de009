/*
 * Internal contract for loading a numbered slot's state and updating it with byte data, with both
 * calls reporting back through an OnStateLoadedListener.
 */
#pragma warning disable 1591


namespace GooglePlayGames.Native
{
    internal interface AppStateClient
    {
        void LoadState(int slot, GooglePlayGames.BasicApi.OnStateLoadedListener listener);
        
        void UpdateState(int slot, byte[] data, GooglePlayGames.BasicApi.OnStateLoadedListener listener);
    }
}

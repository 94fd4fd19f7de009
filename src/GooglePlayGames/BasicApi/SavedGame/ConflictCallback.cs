/*
 * Callback for a save conflict that receives both versions' metadata and data, along with a
 * resolver used to pick one.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original,
                                byte[] originalData, ISavedGameMetadata unmerged,
                                byte[] unmergedData);
}

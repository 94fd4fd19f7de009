/*
 * Read-only metadata for a saved game: whether it is open, its file name, description, cover image
 * URL, total time played, and last-modified time.
 */
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        string CoverImageURL { get; }

        TimeSpan TotalTimePlayed { get; }

        DateTime LastModifiedTimestamp { get; }
    }
}

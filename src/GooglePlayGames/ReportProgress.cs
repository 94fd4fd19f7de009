/*
 * Callback type that reports progress for an id and answers with a success flag.
 */
#pragma warning disable 1591

using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}

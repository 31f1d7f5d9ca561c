/*
 * Platform hooks for the Play Games client: platform configuration, per-player token clients, and
 * player stats delivered through a status callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }
}

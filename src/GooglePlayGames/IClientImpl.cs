/*
 * Declares platform hooks that fetch player stats through a native client pointer with a status
 * callback, and create token clients and platform configuration.
 */
using GooglePlayGames.Native.PInvoke;
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
    internal interface IClientImpl {

	void GetPlayerStats(IntPtr apiClientPtr,Action<CommonStatusCodes,
		GooglePlayGames.BasicApi.PlayerStats> callback);

 	TokenClient CreateTokenClient(string playerId, bool reset);

	PlatformConfiguration CreatePlatformConfiguration();
    }
}

/*
 * Access to the account's email, access token and ID token, synchronously or through callbacks,
 * plus a rationale text.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    interface TokenClient
    {

        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}

/*
 * Declares an account token source with email lookups, one returning directly and one through a
 * status callback, plus access and id tokens and a rationale setter.
 */
using System;

namespace GooglePlayGames{

    internal interface TokenClient {

    string GetEmail();

    void GetEmail(Action<GooglePlayGames.BasicApi.CommonStatusCodes,
            string> callback);
    
    string GetAccessToken();
    
    void GetIdToken(string serverClientId, Action<string> idTokenCallback);
    
    void SetRationale(string rationale);    

  }


}

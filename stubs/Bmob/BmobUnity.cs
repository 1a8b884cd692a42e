// Plain stand-in of the Bmob Unity SDK component (backend-as-a-service). The game only fetches it
// with GetComponent; this stand-in answers the server time from the local clock.
using System;

namespace cn.bmob.api
{
    public class BmobUnity : UnityEngine.MonoBehaviour
    {
        /// <summary>"Server" time in Unix seconds: this machine's clock (UTC), no network call.</summary>
        public int GetServerTimestamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}

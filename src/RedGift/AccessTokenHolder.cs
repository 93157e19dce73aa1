/*
 * Process-wide access token store, set at sign-in and checked before requests.
 */
using UnityEngine;

namespace RedGift
{
    public class AccessTokenHolder
    {
        public static string accessToken { get; set; }
    }
}

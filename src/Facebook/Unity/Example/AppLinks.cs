/*
 * Draws a debug menu with a button to request the app link; on mobile only, a second button
 * fetches deferred app link data. Both results go to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }
            if (Constants.IsMobile)
            {
                if (this.Button("Fetch Deferred App Link"))
                {
                    FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
                }
            }
        }
    }
}

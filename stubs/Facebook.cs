// Stand-in for the Facebook SDK for Unity (Facebook.Unity and its example MenuBase), a sign-in and social
// service that cannot be had here. With no Facebook app, an app link answers as for an app that no link opened.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    class AppLinkResult : IAppLinkResult
    {
        public string Url => "";
        public string RawResult => "{\"url\":\"" + Url + "\"}";
    }

    public static class Constants
    {
        public static bool IsMobile => false;
    }

    public static class FB
    {
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) => callback(new AppLinkResult());

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) => callback(new AppLinkResult());
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>
    /// A menu that draws its buttons each frame; Button is true on the frame the host presses that label.
    /// </summary>
    public abstract class MenuBase : MonoBehaviour
    {
        static string pressed;

        public string LastResponse { get; private set; }

        /// <summary>
        /// The host's call: the label pressed in the coming frame.
        /// </summary>
        public static void Press(string label)
        {
            pressed = label;
        }

        protected abstract void GetGui();

        protected bool Button(string label) => label == pressed;

        protected void HandleResult(IResult result)
        {
            LastResponse = result.RawResult;
            Debug.Log(LastResponse);
        }

        void Update()
        {
            GetGui();
            pressed = null;
        }
    }
}

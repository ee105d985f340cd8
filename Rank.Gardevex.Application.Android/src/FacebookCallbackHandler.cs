/*
 * Receives Facebook SDK callbacks for session status changes, graph-user requests and share
 * dialogs, and uses the owning activity to show an alert when an action is cancelled or
 * authorization is refused. It derives from Java.Lang.Object so Java code can call it through
 * these interfaces. The dialog completion and error callbacks do nothing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using Xamarin.Facebook;
using Xamarin.Facebook.Model;
using Xamarin.Facebook.Widget;
using Xamarin.Forms.Platform.Android;
using Object = Java.Lang.Object;

namespace Rank.Gardevex.Application.Android
{
    public class FacebookCallbackHandler : Object, Session.IStatusCallback, Xamarin.Facebook.Request.IGraphUserCallback, FacebookDialog.ICallback
    {
        private readonly FormsApplicationActivity _owner;
            
        public FacebookCallbackHandler(FormsApplicationActivity owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Set by OnCompleted; it stays null until a graph-user request finishes.
        /// </summary>
        public IGraphUser User { get; private set; }

        public void Call(Session session, SessionState state, Java.Lang.Exception exception)
        {
            OnSessionStateChange(session, state, exception);
        }

        public void OnCompleted(IGraphUser user, Response response)
        {
            User = user;
        }

        private void OnSessionStateChange(Session session, SessionState state, System.Exception exception)
        {
            // A null exception or any other exception type shows nothing.
            if (exception is FacebookOperationCanceledException ||
                exception is FacebookAuthorizationException)
            {
                new AlertDialog.Builder(_owner)
                    .SetTitle("Cancelled")
                    .SetMessage("Unable to perform selected action because permissions were not granted.")
                    .SetPositiveButton("Ok", (sender, e) => { })
                    .Show();
            }
        }
        
        public void OnComplete(FacebookDialog.PendingCall p0, Bundle p1)
        {

        }

        public void OnError(FacebookDialog.PendingCall p0, Java.Lang.Exception p1, Bundle p2)
        {

        }
    }
}

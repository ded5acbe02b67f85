/*
 * Defines TDLib result handlers and the event-argument types they raise.
 * AuthorizationRequestHandler ignores every result except an Error or an AuthorizationState. It
 * stores each state, signals GotResult and raises OnAuthorizationStateChange on a thread-pool
 * thread. DefaultHandler passes every result, unfiltered, to OnDefaultResult on the calling
 * thread. After sending a request, a caller can block on an AuthorizationRequestHandler's
 * GotResult until a state arrives.
 */
#region Using Directives

using System;
using System.Threading;
using Telegram.Td;
using Telegram.Td.Api;

#endregion

namespace Calbevan.Telegram.Core
{
    #region EventArgTLAuthorizationState

    public class EventArgTLAuthorizationState : EventArgs
    {
        #region AuthorizationState

        public AuthorizationState AuthorizationState { get; set; }

        #endregion

        #region AuthorizationStatus

        public enTelegramAuthStatus AuthorizationStatus { get; set; }

        #endregion
    }

    #endregion

    #region EventArgTLConnectionState

    public class EventArgTLConnectionState : EventArgs
    {
        #region ConnectionState
        
        public ConnectionState ConnectionState { get; set; }

        #endregion

        #region Status
        
        public enTelegramStatus Status { get; set; }

        #endregion
    }

    #endregion

    #region AuthorizationRequestHandler

    public class AuthorizationRequestHandler : ClientResultHandler
    {
        #region OnAuthorizationStateChange

        public event EventHandler<EventArgTLAuthorizationState> OnAuthorizationStateChange;

        #endregion

        #region AuthorizationResult

        public UpdateAuthorizationState AuthorizationResult { get; private set; }

        #endregion

        #region GotResult

        public volatile AutoResetEvent GotResult;

        #endregion

        #region OnResult

        void ClientResultHandler.OnResult(BaseObject @object)
        {
            if (@object is Error)
            {
                // The event is copied to a local before the null check, so a subscriber detaching
                // between check and invoke cannot cause a null call. Errors arrive with null args,
                // so subscribers must null-check. GotResult is not set here, so a waiting thread
                // stays blocked on an error.
                var ErrorHandler = OnAuthorizationStateChange;
                if (ErrorHandler != null)
                    ThreadPool.QueueUserWorkItem(delegate(object aState) { ErrorHandler(this, null); });
                return;
            }

            // Other result types are dropped without signalling or raising anything.
            if (!(@object is AuthorizationState))
            {
                return;
            }

            AuthorizationResult = new UpdateAuthorizationState(@object as AuthorizationState);
            // Signalling before the event is queued lets a thread blocked on GotResult read
            // AuthorizationResult as soon as it wakes. AutoResetEvent releases one waiter and then
            // resets.
            GotResult.Set();

            if (OnAuthorizationStateChange != null)
            {
                // AuthorizationStatus is never assigned here, so subscribers see its default
                // value.
                var AuthState = new EventArgTLAuthorizationState();
                AuthState.AuthorizationState = AuthorizationResult != null ? AuthorizationResult.AuthorizationState : @object as AuthorizationState;
                var Handler = OnAuthorizationStateChange;
                if (Handler != null)
                    ThreadPool.QueueUserWorkItem(delegate(object aState) { Handler(this, AuthState); });
            }
        }

        #endregion

        #region AuthorizationRequestHandler

        public AuthorizationRequestHandler()
        {
            AuthorizationResult = null;
            // The event starts unsignalled, so a wait blocks until the first authorization state
            // or a timeout.
            GotResult = new AutoResetEvent(false);
        }

        #endregion
    }

    #endregion

    #region EventArgTLUpdateBaseObject

    public class EventArgTLUpdateBaseObject : EventArgs
    {
        #region ResultObject

        public BaseObject ResultObject { get; set; }

        #endregion
    }

    #endregion

    #region DefaultHandler

    public class DefaultHandler : ClientResultHandler
    {
        #region OnDefaultResult

        public event EventHandler<EventArgTLUpdateBaseObject> OnDefaultResult;

        #endregion

        #region BaseResult

        public BaseObject BaseResult { get; private set; }

        #endregion

        #region GotResult

        public volatile AutoResetEvent GotResult;

        #endregion

        #region OnResult

        void ClientResultHandler.OnResult(BaseObject @object)
        {
            // With no subscriber attached, the result is discarded.
            if (OnDefaultResult == null)
                return;

            var Param = new EventArgTLUpdateBaseObject();
            Param.ResultObject = @object;
            // In TDLib's order, on its thread: handled on pool threads, a later state could be handled before an earlier one.
            OnDefaultResult(this, Param);
        }

        #endregion

        #region DefaultHandler

        public DefaultHandler()
        {
            BaseResult = null;
            // Starts unsignalled; OnResult here does not set it.
            GotResult = new AutoResetEvent(false);
        }

        #endregion
    }

    #endregion

    #region EventArgTLUpdateChat

    public class EventArgTLUpdateChat : EventArgs
    {
        #region Chat

        public Chat Chat { get; set; }

        #endregion

        #region IsAdded
        
        /// <summary>
        /// A public field rather than a property, unlike the other members.
        /// </summary>
        public bool IsAdded;

        #endregion
    }

    #endregion
}

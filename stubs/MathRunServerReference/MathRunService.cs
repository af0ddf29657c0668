// Stand-in for the game server's client, written from MathRunServer: MathRunService, which hands
// every request to the in-memory server (MathRunServiceHost) instead of a machine, and its event
// args. The Async forms answer at once, raising their Completed event with the same answer and the
// caller's user state. A call a test names in TestFailing throws, as with no network.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;

namespace MathRunServerReference
{
    // The Completed event args of the calls: the answer and the caller's user state.
    public class CompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        private T _result;

        /// <summary>
        /// Error is always null and Cancelled always false here, whereas a generated client's args
        /// carry a failed call's exception in Error.
        /// </summary>
        public CompletedEventArgs(T result, object userState)
            : base(null, false, userState)
        {
            _result = result;
        }

        public T Result { get { return _result; } }
    }

    public class authenticateUserCompletedEventArgs : CompletedEventArgs<ResponseStatus>
    {
        public authenticateUserCompletedEventArgs(ResponseStatus result, object userState) : base(result, userState) { }
    }

    public class processTOPCompletedEventArgs : CompletedEventArgs<TOPResponse>
    {
        public processTOPCompletedEventArgs(TOPResponse result, object userState) : base(result, userState) { }
    }

    public class processItemCompletedEventArgs : CompletedEventArgs<ResponseStatus>
    {
        public processItemCompletedEventArgs(ResponseStatus result, object userState) : base(result, userState) { }
    }

    public class processAchievementCompletedEventArgs : CompletedEventArgs<ResponseStatus>
    {
        public processAchievementCompletedEventArgs(ResponseStatus result, object userState) : base(result, userState) { }
    }

    public class MathRunService
    {
        public event EventHandler<authenticateUserCompletedEventArgs> authenticateUserCompleted = delegate { };
        public event EventHandler<processTOPCompletedEventArgs> processTOPCompleted = delegate { };
        public event EventHandler<processItemCompletedEventArgs> processItemCompleted = delegate { };
        public event EventHandler<processAchievementCompletedEventArgs> processAchievementCompleted = delegate { };

        // For tests only: the plain calls named here (and their Async forms) throw.
        public static List<string> TestFailing = new List<string>();

        private static void Reach(string call)
        {
            if (TestFailing.Contains(call))
                throw new WebException("Unable to connect to the remote server");
        }

        public ResponseStatus registerNewUser(NewUserInfo info)
        {
            Reach("registerNewUser");
            return MathRunServiceHost.Register(info);
        }

        public ResponseStatus authenticateUser(AuthenticationInfo info)
        {
            Reach("authenticateUser");
            return MathRunServiceHost.Authenticate(info);
        }

        /// <summary>
        /// A failure from Reach throws out of this call and raises no Completed event, whereas a
        /// generated client would report it in the event's Error.
        /// </summary>
        public void authenticateUserAsync(AuthenticationInfo info)
        {
            authenticateUserCompleted(this, new authenticateUserCompletedEventArgs(authenticateUser(info), null));
        }

        public TOPResponse processTOP(TOPRequest request)
        {
            Reach("processTOP");
            return MathRunServiceHost.ProcessTOP(request);
        }

        /// <summary>
        /// No overload here takes user state, unlike a generated client's, so UserState in the
        /// event is always null.
        /// </summary>
        public void processTOPAsync(TOPRequest request)
        {
            processTOPCompleted(this, new processTOPCompletedEventArgs(processTOP(request), null));
        }

        public ResponseStatus processItem(ItemRequest request)
        {
            Reach("processItem");
            return MathRunServiceHost.ProcessItem(request);
        }

        public void processItemAsync(ItemRequest request)
        {
            processItemAsync(request, null);
        }

        public void processItemAsync(ItemRequest request, object userState)
        {
            processItemCompleted(this, new processItemCompletedEventArgs(processItem(request), userState));
        }

        public ResponseStatus processAchievement(AchievementRequest request)
        {
            Reach("processAchievement");
            return MathRunServiceHost.ProcessAchievement(request);
        }

        public void processAchievementAsync(AchievementRequest request)
        {
            processAchievementAsync(request, null);
        }

        public void processAchievementAsync(AchievementRequest request, object userState)
        {
            processAchievementCompleted(this, new processAchievementCompletedEventArgs(processAchievement(request), userState));
        }

        public NewsItem[] getNews(NewsRequest request)
        {
            Reach("getNews");
            return MathRunServiceHost.GetNews(request);
        }
    }
}

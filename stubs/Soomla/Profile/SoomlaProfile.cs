// Stand-in for the social sign-in and sharing package, written from MathRunServer, ShareButton and
// MathrunAchivmentsAsset. No social network is reached: sign-in refuses unless a test has handed
// it a profile through SoomlaProfile.TestProfile.
using System;
using System.Collections.Generic;

namespace Soomla.Profile
{
    public class Provider
    {
        public static Provider FACEBOOK = new Provider("facebook");
        public static Provider TWITTER = new Provider("twitter");
        public static Provider GOOGLE = new Provider("google");

        private string _name;

        private Provider(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public enum SocialActionType
    {
        UPDATE_STORY
    }

    public class UserProfile
    {
        public Provider Provider;
        public string ProfileId;
        public string FirstName;
        public string LastName;
    }

    public static class ProfileEvents
    {
        // Provider, auto login, payload.
        public static Action<Provider, bool, string> OnLoginStarted = delegate { };
        public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
        public static Action<Provider, bool, string> OnLoginCancelled = delegate { };
        // Provider, error message, auto login, payload.
        public static Action<Provider, string, bool, string> OnLoginFailed = delegate { };

        // Provider, action, payload.
        public static Action<Provider, SocialActionType, string> OnSocialActionStarted = delegate { };
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished = delegate { };
        public static Action<Provider, SocialActionType, string> OnSocialActionCancelled = delegate { };
        // Provider, action, error message, payload.
        public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed = delegate { };
    }

    public static class SoomlaProfile
    {
        // For tests only: the profile a Login with its provider signs in with. The game never sets
        // it; unset, every Login fails.
        public static UserProfile TestProfile = null;

        private static List<Provider> _loggedIn = new List<Provider>();

        public static void Initialize()
        {
        }

        public static void Login(Provider provider, string payload, object extra = null)
        {
            ProfileEvents.OnLoginStarted(provider, false, payload);
            if (TestProfile == null || TestProfile.Provider != provider)
            {
                ProfileEvents.OnLoginFailed(provider, "Sign-in is not available", false, payload);
                return;
            }
            if (!_loggedIn.Contains(provider))
                _loggedIn.Add(provider);
            ProfileEvents.OnLoginFinished(TestProfile, false, payload);
        }

        public static void Logout(Provider provider)
        {
            _loggedIn.Remove(provider);
        }

        public static bool IsLoggedIn(Provider provider)
        {
            return _loggedIn.Contains(provider);
        }

        public static void UpdateStory(Provider provider, string message, string name, string caption, string description,
            string link, string pictureUrl, string payload, object extra)
        {
            ProfileEvents.OnSocialActionStarted(provider, SocialActionType.UPDATE_STORY, payload);
            if (!IsLoggedIn(provider))
            {
                ProfileEvents.OnSocialActionFailed(provider, SocialActionType.UPDATE_STORY, "Not signed in", payload);
                return;
            }
            ProfileEvents.OnSocialActionFinished(provider, SocialActionType.UPDATE_STORY, payload);
        }
    }
}

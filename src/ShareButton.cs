/*
 * Shares a fixed story to the social network chosen in the inspector when the button is clicked,
 * following progress through the Soomla profile events. It first requires an internet connection.
 * It then attaches one handler per profile event and shows a loading screen. If the player is
 * logged into that network, it posts either the logged-in or the anonymous text, depending on the
 * game server's login. Otherwise it starts a login, and a successful login calls ShareStory again.
 * Each handler detaches itself when it runs, while the rest stay attached until the next share or
 * OnDisable, which also hides the loading screen.
 */
using UnityEngine;
using MultyLanguages;
using Soomla.Profile;


public class ShareButton : MonoBehaviour
{
    private UnityEngine.UI.Button m_button;

    [SerializeField]
    private MathRunServer.SocialNetworks   network;
    
    /// <summary>
    /// Posted when the game server reports the player as logged in.
    /// </summary>
    [TextArea]
    public string loggedInShareText;

    /// <summary>
    /// Posted when the player is logged into the network but not into the game server.
    /// </summary>
    [TextArea]
    public string anonymShareText;

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // The window system may already be gone during teardown, so the loading screen is hidden
        // only when it exists.
        if (UIWindowsSystem.uiWindowsSystem != null)
        {
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingScreen").Popdown();
        }

        // Detaches everything ShareStory attached, including handlers whose events never fired.
        ProfileEvents.OnSocialActionCancelled -= onSocialActionCancelled;
        ProfileEvents.OnSocialActionFailed    -= onSocialActionFailed;
        ProfileEvents.OnSocialActionFinished  -= onSocialActionFinished;
        ProfileEvents.OnSocialActionStarted   -= onSocialActionStarted;
        
        ProfileEvents.OnLoginFinished          -= onLoggedIn;
        ProfileEvents.OnLoginCancelled         -= onLoginCancelled;
        ProfileEvents.OnLoginFailed            -= onLoginFailed;
    }

    void Start()
	{
		m_button = GetComponent<UnityEngine.UI.Button>();
		m_button.onClick.AddListener(ShareStory);
	}


    public void ShareStory()
    {
        // First chech internet connection not to get banned for anything

      if (!World.IsInternetAvialable()) 
      {
        UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                    MultyLanguageSystem.GetLanguageItem("no_internet").text, 
                                                    Vector2.zero, true, 3f);
        return;
      }

      // A copy left from an earlier call is removed first, so each handler is attached once and
      // a share reports once.
      ProfileEvents.OnSocialActionCancelled -= onSocialActionCancelled;
      ProfileEvents.OnSocialActionFailed    -= onSocialActionFailed;
      ProfileEvents.OnSocialActionFinished  -= onSocialActionFinished;
      ProfileEvents.OnSocialActionStarted   -= onSocialActionStarted;
      ProfileEvents.OnLoginFinished          -= onLoggedIn;
      ProfileEvents.OnLoginCancelled         -= onLoginCancelled;
      ProfileEvents.OnLoginFailed            -= onLoginFailed;
      ProfileEvents.OnSocialActionCancelled += onSocialActionCancelled;
      ProfileEvents.OnSocialActionFailed    += onSocialActionFailed;
      ProfileEvents.OnSocialActionFinished  += onSocialActionFinished;
      ProfileEvents.OnSocialActionStarted   += onSocialActionStarted;
      
      ProfileEvents.OnLoginFinished          += onLoggedIn;
      ProfileEvents.OnLoginCancelled         += onLoginCancelled;
      ProfileEvents.OnLoginFailed            += onLoginFailed;

        // Provider is a class, so null here marks a network value with no case below.
        Provider currentProvider = null;
        switch (network)
        {
            case MathRunServer.SocialNetworks.facebook : currentProvider = Provider.FACEBOOK; break;
            case MathRunServer.SocialNetworks.twitter : currentProvider = Provider.TWITTER; break;
            case MathRunServer.SocialNetworks.googlePlus : currentProvider = Provider.GOOGLE; break;
        }
        // Returning here skips the loading screen, but the handlers attached above stay attached.
        if (currentProvider == null) return;

        UIWindowsSystem.uiWindowsSystem.PopupBanner("LoadingScreen", 
                                                            string.Empty, -1f);

        
        // The network login decides between posting and logging in, while the game server login
        // only picks which text is posted.
        if (SoomlaProfile.IsLoggedIn(currentProvider))
        {
            if (MathRunServer.server.IsLoggedIn())
            {
                SoomlaProfile.UpdateStory(currentProvider, 
          loggedInShareText, "IQ Portal", "IQ Portal - fresh mobile game", "My stats in IQ Portal", "https://play.google.com/store/apps/details?id=com.MathRun", string.Empty, string.Empty, null);
            }
            else {
                SoomlaProfile.UpdateStory(currentProvider, 
          anonymShareText, "IQ Portal", "IQ Portal - fresh mobile game", "My stats in IQ Portal", "https://play.google.com/store/apps/details?id=com.MathRun", string.Empty, string.Empty, null);
            }
        }
        else
        {
          // On success onLoggedIn calls ShareStory again, which now finds the provider logged in
          // and posts. A failure or cancel hides the loading screen and reports it.
          SoomlaProfile.Login(currentProvider, string.Empty, null);
        }

    }


    private void onSocialActionCancelled(Provider provider, SocialActionType type, string payload)
      {
            ProfileEvents.OnSocialActionCancelled -= onSocialActionCancelled;
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingScreen").Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                        MultyLanguageSystem.GetLanguageItem("soc_shareCanceled").text, 
                                                        UnityEngine.Vector2.zero, true, 3f);
      }

      private void onSocialActionFailed(Provider provider, SocialActionType type, string message, string payload)
      {
            ProfileEvents.OnSocialActionFailed -= onSocialActionFailed;
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingScreen").Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                        MultyLanguageSystem.GetLanguageItem("soc_shareFailed").text, 
                                                        UnityEngine.Vector2.zero, true, 3f);
      }

      private void onSocialActionFinished(Provider provider, SocialActionType type, string payload)
      {
            ProfileEvents.OnSocialActionFinished -= onSocialActionFinished;
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingScreen").Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                        MultyLanguageSystem.GetLanguageItem("soc_shareSuccess").text, 
                                                        UnityEngine.Vector2.zero, true, 3f);
      }

      private void onSocialActionStarted(Provider provider, SocialActionType type, string payload)
      {
            // Only detaches; the loading screen stays up until a finish, fail or cancel event.
            ProfileEvents.OnSocialActionStarted -= onSocialActionStarted;
      }


  private void onLoggedIn(UserProfile profile, bool auto, string payload)
  {
    ProfileEvents.OnLoginFinished -= onLoggedIn;

            // Re-entry checks the connection again, reattaches the handlers and shows the loading
            // screen again before posting.
            ShareStory();

  }

  private void onLoginFailed(Provider provider, string message, bool auto, string payload)
  {
    ProfileEvents.OnLoginFailed -= onLoginFailed;

            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingScreen").Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                        MultyLanguageSystem.GetLanguageItem("soc_shareFailed").text, 
                                                        UnityEngine.Vector2.zero, true, 3f);
  }


  private void onLoginCancelled(Provider provider, bool auto, string payload)
  {
    ProfileEvents.OnLoginCancelled -= onLoginCancelled;

            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingScreen").Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                        MultyLanguageSystem.GetLanguageItem("soc_shareCanceled").text, 
                                                        UnityEngine.Vector2.zero, true, 3f);
  }



}

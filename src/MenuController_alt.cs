/*
 * Drives the menu Animator from button calls, server login and register results, the escape key
 * and GamePlayDirector game events. OnEnable publishes the instance in menuController and
 * subscribes to server and input events, and OnDisable undoes both. Start fetches the Animator and
 * subscribes to game start and game over, so it needs GamePlayDirector.gamePlayDirector to be set
 * already. Between those two events the class also listens for new equations and right answers,
 * and eases the animator's skills float up or down.
 */
using UnityEngine;
using System.Collections;

public class MenuController_alt : MonoBehaviour
{
  public static MenuController_alt menuController;
  
  #region PUBLIC VARIABLES
  
  /// <summary>
  /// Starts as an empty delegate so ToMenu can invoke it without a null check.
  /// </summary>
  public static UAction onToMenu = () => { };
  public static UAction OnQuit = () => { };
  
  #endregion
  
  #region ANIMATION VARIABLES
  /// <summary>
  /// Fetched in Start; the methods and callbacks below set its parameters and triggers, so they
  /// rely on Start having run.
  /// </summary>
  private Animator _animator;
  #endregion
  #region DELEGATES
  public UnityEngine.Events.UnityEvent OnGameStart;
  public UnityEngine.Events.UnityEvent OnGameOver;
  #endregion
  
  #region MONO METHODS
  /// <summary>
  /// Login and register share one success handler and one failure handler; OnDisable removes the
  /// same handlers, so re-enabling does not add them twice.
  /// </summary>
  void OnEnable()
  {
    menuController = this;

    ServerEvents.OnLoginSuccess += onLoginOrRegisterSuccess;
    ServerEvents.OnRegisterSuccess += onLoginOrRegisterSuccess;
    ServerEvents.OnLoginFailed += onLoginOrRegisterFailed;
    ServerEvents.OnRegisterFailed += onLoginOrRegisterFailed;

    InputController.onEscapePressed += OnEscapeButtonPressed;
  }
  
  void OnDisable()
  {
    menuController = null;

    ServerEvents.OnLoginSuccess -= onLoginOrRegisterSuccess;
    ServerEvents.OnRegisterSuccess -= onLoginOrRegisterSuccess;
    ServerEvents.OnLoginFailed -= onLoginOrRegisterFailed;
    ServerEvents.OnRegisterFailed -= onLoginOrRegisterFailed;

    InputController.onEscapePressed -= OnEscapeButtonPressed;
  }
  
  void Start()
  {
    _animator = GetComponent<Animator>();
    
    // isLoggedIn is set before the ToMainMenu trigger, so the animator already holds the login
    // state when it handles that trigger.
    _animator.SetBool("isLoggedIn", MathRunServer.server.IsLoggedIn());
    _animator.SetTrigger("ToMainMenu");
    
    GamePlayDirector.gamePlayDirector.onGameStart += onGameStart;
    GamePlayDirector.gamePlayDirector.onGameOver += onGameOver;
  }
  #endregion
  
  #region PUBLIC METHODS
  /// <summary>
  /// Energy gate: when Amount is above 0 it triggers ToGame, runs the tutorial, a new game or a
  /// restart, then spends a point; when Amount is 0 no game starts and a banner shows the recharge
  /// time.
  /// </summary>
  public void PlayGame()
  {
    _animator.SetBool("isGameContinues",false);

    EnergyPointsManager.energyManager.CheckEnergyTimer();

    if(EnergyPointsManager.energyManager.Amount > 0)
    {
      _animator.SetTrigger("ToGame");

      //CHECK TUTORIAL
      if (GamePlayDirector.gamePlayDirector.PlayedGamesTotal == 0)
      {
        // The tutorial can only start on the first game ever (PlayedGamesTotal 0), and only if a
        // Tutorial exists, ShowTutorial is set and World.isFirstStart holds; otherwise the first
        // game is a plain StartNewGame, and every later game goes through Restart.
        if (Tutorial.tutorial != null && Tutorial.tutorial.ShowTutorial && World.isFirstStart)     
          Tutorial.tutorial.StartTutorial();
        else
          GamePlayDirector.gamePlayDirector.StartNewGame();
          
      }
      else
       GamePlayDirector.gamePlayDirector.Restart();

      // The point is taken after the game has started; any nonzero balance of the unlimited-energy
      // item makes play free.
      if (Soomla.Store.StoreInfo.GetItemByItemId(Soomla.Store.MathRunStoreAsset.UNLIMITED_ENERGY.ItemId).GetBalance() == 0)
        EnergyPointsManager.energyManager.TakePoint();
    }

    else
    {

      UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", 
                                                  string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem("waitCharge").text,
                                                                          EnergyPointsManager.energyManager.EnergyUpdateTimeLeft),
                                                                             2);
    }
  }

  /// <summary>
  /// Starts the tutorial without PlayGame's energy check or cost. It jumps the animator into
  /// StartGame at normalized time 0.1 and forces ShowTutorial. On the first game it starts the
  /// tutorial at once; after earlier games it calls SetSpeed(-2f, 2f, true) and delays
  /// StartTutorial with a 2-unit Timer.
  /// </summary>
  public void ForcePlayTutorial()
  {
    _animator.SetBool("isGameContinues",false);
    _animator.Play("StartGame",0,0.1f);

    Tutorial.tutorial.ShowTutorial = true;
    
    if (GamePlayDirector.gamePlayDirector.PlayedGamesTotal == 0)
          Tutorial.tutorial.StartTutorial();
        else
        {
          GamePlayDirector.gamePlayDirector.SetSpeed(-2f,2f,true);
          World.timers.Add(new Timer(2, Tutorial.tutorial.StartTutorial, false));
        }
  }
  
  public void Continue()
  {
    _animator.SetBool("isGameContinues", true);
    
    GamePlayDirector.gamePlayDirector.ContinueFromCrash();
  }
  
  /// <summary>
  /// Goes through PlayGame, so a restart costs energy and is refused at 0 energy just like a new
  /// game.
  /// </summary>
  public void Restart()
  {
    PlayGame();
  }
  
  public void Logout()
  {
    
    // When logged in but offline, the user must confirm, and logout happens only through the
    // window's callback. When logged in and online, logout happens at once. When not logged in,
    // only a banner is shown.
    if (MathRunServer.server.IsLoggedIn() && !World.IsInternetAvialable())
    {
      UIWindowsSystem.uiWindowsSystem.ShowMessageWindow("CenterMessageWindow",MultyLanguages.MultyLanguageSystem.GetLanguageItem("logout_no_internet"),null,_logOut);
    }
    else  if (MathRunServer.server.IsLoggedIn())
        _logOut();
     else
          UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", MultyLanguages.MultyLanguageSystem.GetLanguageItem("m_notloggedin").text, 1);
  }

  private void _logOut()
  {
     // The farewell text reads user.name before LogOut runs; the store is then reset to its
     // defaults.
     UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem("goodBye").text + " {0}!", MathRunServer.server.user.name), 1);
            MathRunServer.server.LogOut();
            StoreController.storeController.SetDefaults();
  }
  
  public void Login()
  {
    if (MathRunServer.server.IsLoggedIn())
      UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", string.Join   (" ", MathRunServer.server.user.name, MultyLanguages.MultyLanguageSystem.GetLanguageItem("alreadyLoggedIn").text), 2);
    else
      _animator.SetTrigger("LoginRegister");
  }
  #endregion
  
  #region CALLBACKS
  private void onLoginOrRegisterSuccess()
  {
     UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner",string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem("hello").text, MathRunServer.server.user.name), new Vector2(300, 120), 1);  
    _animator.SetBool("isLoggedIn", true);
  }

  private void onLoginOrRegisterFailed(string message)
  {
     UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", message, 2);
  }
  
  private void OnEscapeButtonPressed()
  {
    // Escape is ignored while any UI window has focus.
    if (UIWindowsSystem.isWinowInFocus)
      return;
    
    // In MainMenu or RegisterLoginMenu with no tutorial showing, escape offers the exit window
    // wired to WatchAdAndQuit. If a tutorial is showing in those states, this branch and the next
    // are skipped, and the final branch fires Back.
    if ((_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("MainMenu") || _animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("RegisterLoginMenu"))
        && (Tutorial.tutorial == null || !Tutorial.tutorial.showingTutorial))
    {
        UIWindowsSystem.uiWindowsSystem.ShowMessageWindow
        (
        "ExitWindow",
        MultyLanguages.MultyLanguageSystem.GetLanguageItem("OnGameQuit").text,
        null
        ); 
        ((UIMessageWindow)UIWindowsSystem.uiWindowsSystem.GetWindow("ExitWindow")).BindActions(
        null,
        AdvertismentManager.manager.WatchAdAndQuit);
    }
    else if (_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("StartGame") || _animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("GamePlay") || _animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("GameTurnScreen"))
    {
      if (Tutorial.tutorial == null || !Tutorial.tutorial.showingTutorial)
      {
        // Declared before it is assigned, so the lambda can refer to itself and unsubscribe.
        UAction action = null;

        action = () =>
        {
          ((UIMessageWindow)UIWindowsSystem.uiWindowsSystem.GetWindow("ExitWindow")).Close();
          GamePlayDirector.gamePlayDirector.onGameOver -= action;
        };

        // If the game ends while the exit window is open, this handler closes the window and
        // removes itself; the first action bound to the window removes it as well.
        GamePlayDirector.gamePlayDirector.onGameOver += action;

        UIWindowsSystem.uiWindowsSystem.ShowMessageWindow
        (
        "ExitWindow",
       MultyLanguages.MultyLanguageSystem.GetLanguageItem("OnGameQuit").text,
        null
        );
          ((UIMessageWindow)UIWindowsSystem.uiWindowsSystem.GetWindow("ExitWindow")).BindActions(
        () => { GamePlayDirector.gamePlayDirector.onGameOver -= action; },
        AdvertismentManager.manager.WatchAdAndQuit);
      }
    }
    else if (_animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("GamePlay"))
      _animator.SetTrigger("Back");
  }
  
  /// <summary>
  /// Adds the per-game equation handlers that onGameOver removes, then raises OnGameStart if it is
  /// set.
  /// </summary>
  private void onGameStart()
  {
    GamePlayDirector.gamePlayDirector.onRightAnswer += onRightAnswer;
    GamePlayDirector.gamePlayDirector.onNewEquation += onNewEuqation;
    
    if (OnGameStart != null)
      OnGameStart.Invoke();
  }
  
  private void onGameOver()
  {
    GamePlayDirector.gamePlayDirector.onRightAnswer -= onRightAnswer;
    GamePlayDirector.gamePlayDirector.onNewEquation -= onNewEuqation;
    
    OnGameOver.Invoke();
    _animator.SetTrigger("Die");
  }
  
  private void onNewEuqation()
  {
    // A new equation eases skills to 1 over one second; a right answer eases it back to 0.
    StartCoroutine(_setAnimatorFloatSmoothly("skills", 1, 1));
  }
  
  private void onRightAnswer()
  {
     StartCoroutine(_setAnimatorFloatSmoothly("skills", 0f, 1));
  }
  
  /// <summary>
  /// Counts t down from time in scaled seconds and blends from the float's starting value toward
  /// value. For example, with time 1 and 0.25 s elapsed, t is 0.75 and the fraction is 0.25, so
  /// going from 0 to 1 gives 0.25. The final SetFloat lands exactly on value, and a time of 0 or
  /// less skips the loop.
  /// </summary>
  private IEnumerator _setAnimatorFloatSmoothly(string name, float value, float time)
  {
    float startValue = _animator.GetFloat(name);
    float t = time;
    while (t > 0)
    {
      t -= Time.deltaTime;
      var f = Mathf.Lerp(startValue, value, Mathf.InverseLerp(time, 0f, t));
      _animator.SetFloat(name, f);
      yield return new WaitForEndOfFrame();
    }
    _animator.SetFloat(name, value);
    yield break;
  }

  
#endregion
    #region EVENT METHODS
  public void ToMenu()
  {
      onToMenu.Invoke();

    // From the fifth played game on (a total above 4), the rate banner pops up only if it is a
    // UIRateBanner whose CanPopup returns true.
    if (GamePlayDirector.gamePlayDirector.PlayedGamesTotal > 4)
    {
      if (UIWindowsSystem.uiWindowsSystem.GetBanner("RateUsBanner") is UIRateBanner && ((UIRateBanner)UIWindowsSystem.uiWindowsSystem.GetBanner("RateUsBanner")).CanPopup())
        UIWindowsSystem.uiWindowsSystem.PopupBanner("RateUsBanner", MultyLanguages.MultyLanguageSystem.GetLanguageItem("rateUs").text);
    }
  }
  #endregion
}

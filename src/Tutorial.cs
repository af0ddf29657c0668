/*
 * Runs a scripted tutorial on top of the normal game loop by hooking GamePlayDirector's
 * new-equation, right-answer and wrong-answer events. StartTutorial subscribes the handlers and
 * turns off random blocks and skills. Each new equation then reaches OverrideEquation, which uses
 * tutorialStep and the input mode to swap in a chosen equation and start that step's lesson, while
 * OnRightAnswer advances the step. Lessons are chains of banners, delayed Timer callbacks kept in
 * the timers list and ticked by Update, and coroutines that pulse input circles. Finish is reached
 * after the last step or through the escape skip prompt; it unsubscribes the handlers and starts a
 * regular game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Math.Equations;
using System;
using MultyLanguages;
using Random = UnityEngine.Random;


public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null while no Tutorial is enabled;
    /// SetShowTutorial and the skip action reach the instance through it.
    /// </summary>
    public static Tutorial tutorial;
    /// <summary>
    /// Starts as an empty delegate so OnRightAnswer can invoke it without a null check; the
    /// circle-pulsing lessons add a handler that calls StopAllCoroutines, so a right answer ends
    /// the pulse.
    /// </summary>
    public static UAction OnRightAnswerAction = () => { };
    Timer speedTimer;

    public bool ShowTutorial { get { return showTutorial; } set { showTutorial = value; } }
    public bool showingTutorial { get { return _showingTutorial; } private set { _showingTutorial = value; } }

    /// <summary>
    /// Pending delayed actions for the lesson steps; Update ticks them, and the skip action empties
    /// the list so no queued lesson step fires afterwards.
    /// </summary>
    private List<Timer> timers = new List<Timer>();
    /// <summary>
    /// Lesson index: 1 after StartTutorial, raised by the player's right answers up to 9, then
    /// reset to 0, which OverrideEquation treats as the end.
    /// </summary>
    private int tutorialStep;

    [SerializeField]
    private bool showTutorial = false;
    private bool _showingTutorial;

    /// <summary>
    /// Whether the tutorial_14 instruction banner has been shown; OnWrongAnswer and Finish show it
    /// at most once between them, and the skip action sets it so Finish bypasses the banner.
    /// </summary>
    bool clearInstructionBeenShow = false;

    /// <summary>
    /// Finger sprite made by OverrideShape; it follows the input panel's pointer while drawing,
    /// then falls and is destroyed.
    /// </summary>
    GameObject pointer;

    private void OnEnable()
    {
        tutorial = this;
    }
    private void OnDisable()
    {
        tutorial = null;
    }

    /// <summary>
    /// Does nothing unless showTutorial is set. Input is set to Manual here, so an equation
    /// arriving before anything switches input to Auto takes the demonstration branch of
    /// OverrideEquation.
    /// </summary>
    public void StartTutorial()
    {
        if (showTutorial)
        {
            showingTutorial = true;
            tutorialStep = 0;
            BlocksController.blocksController.PlayerBlock.OpenDoor();
            GamePlayDirector.gamePlayDirector.AddNewBlock();
            GamePlayDirector.gamePlayDirector.onNewEquation += OverrideEquation; // UI UPDATE
            GamePlayDirector.gamePlayDirector.onRightAnswer += OnRightAnswer;
            GamePlayDirector.gamePlayDirector.onWrongAnswer += OnWrongAnswer;
            GamePlayDirector.gamePlayDirector.canSpawnRandomBlocks = false;
            GamePlayDirector.gamePlayDirector.canUseSkills = false;
            InputController.inputMode = InputController.InputModes.Manual;
            // The step becomes 1 here and the demo's forced answer leaves it there, so the first
            // generated lesson is case 1.
            tutorialStep++;
            GamePlayNotifications.gamePlayNotifications.UnbindNotifications();
            PlayerController.playerController.SetInputLibrary(InputLinesLibrary.Numbers);
            // Greets by the logged-in user's name, or the literal "user" when not logged in, one
            // second after start.
            timers.Add(new Timer(1, () => { UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, string.Format(MultyLanguageSystem.GetLanguageItem("tutorial_0"), MathRunServer.server.IsLoggedIn() ? MathRunServer.server.user.name : "user"), 5); }));
            GamePlayDirector.gamePlayDirector.SetSpeed(1, 2, true);
        }
    }

    /// <summary>
    /// Runs on every onNewEquation while subscribed. The branch depends first on the input mode and
    /// only then on tutorialStep: an equation arriving in Manual mode replays the drawing demo
    /// whatever the step, steps 1 to 9 pick a lesson, and any other step ends the tutorial.
    /// </summary>
    void OverrideEquation()
    {
        // Each new equation schedules SlowGameDown two seconds later; OnRightAnswer schedules
        // SpeedGameUp the same way.
        speedTimer = new Timer(2, SlowGameDown);

        if (!timers.Contains(speedTimer))
            timers.Add(speedTimer);

        if (InputController.inputMode == InputController.InputModes.Manual) //First number
        {
            InputController.ReleaseMouseButton();
            // Banner chain: tutorial_1, then after a one-second timer tutorial_2, then the drawing
            // demo; the _showingTutorial check keeps the demo from starting if the tutorial was
            // skipped or finished while the banners were up.
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_1"), Vector2.zero, () =>
            {
                timers.Add( new Timer(1,()=> {
                    UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_2"), Vector2.zero, () =>
                    {
                        if (_showingTutorial)
                        {
                            OnFirstNumber();
                        }
                    }, 3);
                }));
            },false, 5);


            // Zero-delay timer, so the equation override runs from Update rather than inside the
            // onNewEquation callback.
            timers.Add(new Timer(0, () =>
            {
                if (_showingTutorial)
                {
                    // Fixed equation with answer 8, the value OverrideShape writes as the entry
                    // text.
                    GamePlayDirector.gamePlayDirector.OverrideEquation(new Equation("((35 * 38) / pi - (sqr(423) * 20.195))", 8));
                    // The skip prompt becomes available from here; Finish unsubscribes it.
                    InputController.onEscapePressed += onEscapeButton;
                    // Shows the equation in the bottom banner, which OnRightAnswer pops down after
                    // each right answer.
                    UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.bottomBanner, GamePlayDirector.gamePlayDirector.equation.EquationLine, -1);
                }
            }
                )
            );

        }
        else if (tutorialStep > 0 && tutorialStep < 10)
        {
            // Steps 1–7 set a target answer and difficulty, start the step's lesson, then replace
            // the equation with a generated one of that answer; steps 8 and 9 return early and
            // keep no generated equation.
            EquatationsGeneratorExample.Difficulties difficulty = EquatationsGeneratorExample.Difficulties.Eazy;
            int answer = 0;
            switch (tutorialStep)
            {
                case 1:
                    answer = 1;
                    // VeryEazy has no case in GenerateEquationForNumber, so it takes the default
                    // generator call.
                    difficulty = EquatationsGeneratorExample.Difficulties.VeryEazy;
                    OnSecondNumber();
                    break;
                case 2:
                    answer = 2;
                    difficulty = EquatationsGeneratorExample.Difficulties.Eazy;
                    OnThirdNumber();
                    break;
                case 3:
                    answer = 3;
                    difficulty = EquatationsGeneratorExample.Difficulties.Hard;
                    OnForthNumber();
                    break;
                case 4:
                    answer = 4;
                    difficulty = EquatationsGeneratorExample.Difficulties.Hard;
                    OnFiftNumber();
                    break;
                case 5:
                    answer = 56;
                    difficulty = EquatationsGeneratorExample.Difficulties.VeryHard;
                    OnSixthNumber();
                    break;
                case 6:
                    answer = 78;
                    difficulty = EquatationsGeneratorExample.Difficulties.VeryHard;
                    OnSeventhNumber();
                    break;
                // Step 7 changes only the equation; no lesson runs.
                case 7:
                    answer = 90;
                    difficulty = EquatationsGeneratorExample.Difficulties.VeryHard;
                    break;
                case 8:
                    // Fixed sequence puzzle with answer 24 in place of a generated equation.
                    GamePlayDirector.gamePlayDirector.OverrideEquation(new Equation("3 6 12 ?", 24));
                    UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.bottomBanner, GamePlayDirector.gamePlayDirector.equation.EquationLine, -1);
                    OnEigthNumber();
                    return;
                case 9:
                    // Step 9 leaves the current equation unchanged and runs the closing lesson,
                    // which calls Finish.
                    OnNinethNumber();
                    return;
            }
            GamePlayDirector.gamePlayDirector.OverrideEquation(GenerateEquationForNumber(answer, difficulty));
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.bottomBanner, GamePlayDirector.gamePlayDirector.equation.EquationLine, -1);
        }
        else
        {
            // Reached with tutorialStep 0 outside Manual mode, as OnRightAnswer sets after a right
            // answer at step 9.
            Finish();
        }
    }
    /// <summary>
    /// Traces centre, the four corners and back to centre over four seconds; OverrideShape scales
    /// each point down to normalized input space.
    /// </summary>
    void OnFirstNumber()
    {
        OverrideShape(new Shape(new Vector3[] { new Vector3(0, 0, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(0, 0, 0) }), 4);
    }
    /// <summary>
    /// Simulates drawing: it holds the virtual mouse button and steers the normalized mouse through
    /// shape.path, then releases and forces the answer after time seconds. It reads path[0]
    /// directly, so the path must not be empty.
    /// </summary>
    void OverrideShape(Shape shape, float time)
    {

        InputController.inputMode = InputController.InputModes.Manual;
        InputController.ReleaseMouseButton();
        Vector3[] path = shape.path;
        int shapeStep = 0;
        Vector2 offset = new Vector2(0, 0.01f);

        // Start point: x is halved then divided by 3, y divided by 3 then 4, with 0.01 added
        // twice; for (0, 0) that gives (0, 0.0125), within 0.05 of the first target (0, 0.01), so
        // steering moves on to the next point at once.
        Vector2 v = new Vector2(path[shapeStep].x / 2, path[shapeStep].y / 3) + offset;
        InputController.SetMouseNormalizedPosition(new Vector2(v.x / 3, (v.y / 4) + offset.y));

        InputController.HoldMouseButton();

        // Finger sprite on the UI layer, parented at the input panel's pointer with zero local
        // offset so it follows that transform.
        pointer = new GameObject("pointer_finger");
        pointer.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/pointer_finger");
        pointer.layer = LayerMask.NameToLayer("UI");
        pointer.transform.parent = PlayerController.playerController.InputPanel.pointer;
        pointer.transform.localPosition = Vector3.zero;

        // Shows 8 as the entry, matching the fixed equation's answer.
        PlayerController.playerController.InputPanel.SetEntryText("8");

        float delay = 0.5f;

        // Waits 0.5 s, then steers for time − 0.5 s, so the release and forced answer land at time
        // seconds: 4 s for OnFirstNumber.
        timers.Add(new Timer(delay, () =>
        {
            timers.Add(new Timer(time - delay, () =>
            {
                InputController.ReleaseMouseButton();
                timers.Add(new Timer(0.1f, () => { InputController.inputMode = InputController.InputModes.Auto; }));
                // Forced while input is still Manual; the 0.1 s timer above switches to Auto
                // afterwards.
                GamePlayDirector.gamePlayDirector.ForceAnswer();
                // Detached so the finger stays where it is in world space and the World timer
                // below can move it on its own.
                pointer.transform.parent = null;
                // Runs on World.timers rather than this list, so the falling pointer finishes and
                // is destroyed even after a skip clears `timers`; a skip may destroy it first.
                World.timers.Add(new Timer(3.5f, () =>
                {
                    Destroy(pointer);
                },
                () =>
                {
                    if (pointer == null)
                        return;
                    Vector3 v1 = pointer.transform.position;
                    // Falls at 8 units per second for the 3.5 s before it is destroyed, about 28
                    // units.
                    v1.y -= Time.deltaTime * 8;
                    pointer.transform.position = v1;
                }));
            },
            () =>
            {
                // Per tick the target is the path point with x/3 and y/4 + 0.01, e.g. (−1, 1)
                // becomes (−0.333, 0.26); once the mouse is within 0.05 of it the next point
                // becomes the target, and the mouse lerps 3.2 × deltaTime of the gap, about 5% per
                // frame at 60 fps. After the last point the mouse is no longer moved.
                if (shapeStep < path.Length)
                {
                    InputController.HoldMouseButton();
                    Vector2 p = path[shapeStep];
                    p.x = path[shapeStep].x / 3;
                    p.y = path[shapeStep].y / 4;
                    p.y += offset.y;
                    if (Vector2.Distance(InputController.MouseNormalizedPosition(), p) < 0.05f)
                    {
                        shapeStep++;
                    }
                    Vector2 vlerp = Vector2.Lerp(InputController.MouseNormalizedPosition(), p, 3.2f * Time.deltaTime);
                    InputController.SetMouseNormalizedPosition(vlerp);
                }
            }
            ));
        }));
    }
    /// <summary>
    /// stepOne and stepTwo are declared first so stepOne's closure captures the variable stepTwo,
    /// which holds the real body by the time stepOne runs.
    /// </summary>
    void OnSecondNumber()
    {
        UAction stepOne = () => { };
        UAction stepTwo = () => { };

        InputController.inputMode = InputController.InputModes.Manual;
        stepOne = () =>
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_3"), Vector2.zero, stepTwo);

        };

        stepTwo = () =>
        {
            UIWindowsSystem.uiWindowsSystem.GetBanner(UIWindowsSystem.uiWindowsSystem.centerBanner).Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_4"), Vector2.zero, () =>
            {
                // Hands input back to the player and pulses circles 1, 4, 7 until a right answer
                // stops all coroutines.
                InputController.inputMode = InputController.InputModes.Auto;
                StartCoroutine(_pressCircles(new int[] { 1, 4, 7 }, 0.3f));

                // Appended to OnRightAnswerAction so a right answer ends the pulse;
                // StopAllCoroutines also stops any other coroutine running on this component.
                UAction stop = () => { StopAllCoroutines(); };
                stop += OnRightAnswerAction = (UAction)Delegate.Remove(OnRightAnswerAction, stop);
                OnRightAnswerAction += stop;
            }

        );
        };

        stepOne();
    }

    void OnThirdNumber()
    {
        UAction stepOne = () => { };
        UAction stepTwo = () => { };

        // Same pulse-and-stop pattern as OnSecondNumber, with a nine-circle sequence and the
        // banner shown after a one-second timer.
        stepOne = () =>
        {
            InputController.inputMode = InputController.InputModes.Manual;
            timers.Add(new Timer(1, () => { UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_5"), Vector2.zero, stepTwo); }));
        };

        stepTwo = () =>
        {
            UIWindowsSystem.uiWindowsSystem.GetBanner(UIWindowsSystem.uiWindowsSystem.centerBanner).Popdown();
            InputController.inputMode = InputController.InputModes.Auto;
            StartCoroutine(_pressCircles(new int[] { 0, 1, 2, 5, 4, 3, 6, 7, 8 }, 0.3f));

            UAction stop = () => { StopAllCoroutines(); };
            stop += OnRightAnswerAction = (UAction)Delegate.Remove(OnRightAnswerAction, stop);
            OnRightAnswerAction += stop;
        };

        stepOne();
    }
    void OnForthNumber()
    {
        UAction stepOne = () => { };
        UAction stepTwo = () => { };

        stepOne = () =>
        {
            InputController.inputMode = InputController.InputModes.Manual;
            timers.Add(new Timer(1, () => { UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_6"), Vector2.zero, stepTwo); }));
        };

        stepTwo = () =>
        {
            InputController.inputMode = InputController.InputModes.Auto;
            StartCoroutine(_pressCircles(new int[] { 0, 1, 2, 4, 8, 7, 6 }, 0.3f));

            UAction stop = () => { StopAllCoroutines(); };
            stop += OnRightAnswerAction = (UAction)Delegate.Remove(OnRightAnswerAction, stop);
            OnRightAnswerAction += stop;
        };

        stepOne();
    }
    void OnFiftNumber()
    {
        // No Manual pause in this step: two top banners at 1 s and 4 s while the pulse starts
        // immediately.
        timers.Add(new Timer(1, () => UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.topBanner, MultyLanguageSystem.GetLanguageItem("tutorial_7"), 3)));
        timers.Add(new Timer(4, () => UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.topBanner, MultyLanguageSystem.GetLanguageItem("tutorial_8"), 5)));
        StartCoroutine(_pressCircles(new int[] { 0, 3, 4, 5, 2, 5, 8 }, 0.3f));

        UAction stop = () => { StopAllCoroutines(); };
        stop += OnRightAnswerAction = (UAction)Delegate.Remove(OnRightAnswerAction, stop);
        OnRightAnswerAction += stop;
    }
    /// <summary>
    /// Only pauses input for the tutorial_9 banner and returns it to Auto; the step's equation
    /// comes from OverrideEquation.
    /// </summary>
    void OnSixthNumber()
    {
        UAction stepOne = () => { };
        UAction stepTwo = () => { };


        stepOne = () =>
        {
            InputController.inputMode = InputController.InputModes.Manual;
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_9"), Vector2.zero, stepTwo);
        };

        stepTwo = () =>
        {
            InputController.inputMode = InputController.InputModes.Auto;
        };

        stepOne();
    }
    void OnSeventhNumber()
    {
        UAction stepOne = () =>
        {
            InputController.inputMode = InputController.InputModes.Auto;
        };
        InputController.inputMode = InputController.InputModes.Manual;
        UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_10"), Vector2.zero, stepOne);

    }
    void OnEigthNumber()
    {
        InputController.inputMode = InputController.InputModes.Manual;
        UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_11"), Vector2.zero, () => { InputController.inputMode = InputController.InputModes.Auto; });
    }
    /// <summary>
    /// Closing lesson: opens the store animation behind an empty panel, locks panel input shortly
    /// after, and on the banner's callback awards the tutorial achievement, jumps StartGame to its
    /// end (normalized time 1), removes the panel and calls Finish.
    /// </summary>
    void OnNinethNumber()
    {
        UAction stepOne = () => { };
        UAction stepTwo = () => { };

        stepOne = () =>
        {
            MenuController_alt.menuController.GetComponent<Animator>().Play("ToStore", 0, 0);
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.emptyPanel, string.Empty, -1);
            timers.Add(new Timer(0.05f, () =>
             {
                 PlayerController.playerController.LockPanelInput();
             }));
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_12"), Vector2.zero, stepTwo);
        };

        stepTwo = () =>
        {
            // Checked first so Achive is called only when the achievement is not yet achieved.
            if (!Achievements.achievements.GetAchievementByAchievementId(MathrunAchivmentsAsset.tutorial_completed.achivmentId).achived)
                Achievements.achievements.GetAchievementByAchievementId(MathrunAchivmentsAsset.tutorial_completed.achivmentId).Achive();

            MenuController_alt.menuController.GetComponent<Animator>().Play("StartGame", 0, 1);
            UIWindowsSystem.uiWindowsSystem.GetBanner(UIWindowsSystem.uiWindowsSystem.emptyPanel).Popdown();
            Finish();
        };


        stepOne();
    }
    /// <summary>
    /// Restores default speed 2 s after a right answer. The step advances on the player's answers,
    /// not on the demo's forced one (given while the input mode is Manual).
    /// </summary>
    void OnRightAnswer()
    {
        speedTimer = new Timer(2, SpeedGameUp);
        if (!timers.Contains(speedTimer))
            timers.Add(speedTimer);

        UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.topBanner, MultyLanguageSystem.GetLanguageItem("tutorial_13"), 0);

        // Only answers given outside Manual mode move the step: steps 1–8 go up by one and step 9
        // wraps to 0, which ends the tutorial on the next equation.
        if (InputController.inputMode != InputController.InputModes.Manual)
        {
            if (tutorialStep > 0 && tutorialStep < 9)
            {
                tutorialStep++;
            }
            else if (tutorialStep == 9)
            {
                tutorialStep = 0;
            }
        }
        // Any circle-pulse stop handlers fire here, before the bottom banner goes down.
        OnRightAnswerAction();

        UIWindowsSystem.uiWindowsSystem.GetBanner(UIWindowsSystem.uiWindowsSystem.bottomBanner).Popdown();
    }
    void OnWrongAnswer()
    {
        // The first wrong answer shows the instruction banner; the next one unsubscribes this
        // handler, so later wrong answers show nothing more.
        if (!clearInstructionBeenShow)
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_14"), -1);
            clearInstructionBeenShow = true;
        }
        else
        {
            GamePlayDirector.gamePlayDirector.onWrongAnswer -= OnWrongAnswer;
        }
    }
    void Update()
    {
        // Ticks each timer once per frame; null entries are removed.
        for (int i = 0; i < timers.Count; i++)
        {
            if (timers[i] == null)
                timers.Remove(timers[i]);
            else
                Timers.TickTimer(timers[i]);
        }
    }
    void SlowGameDown()
    {
        GamePlayDirector.gamePlayDirector.SetSpeed(0, 2, true);
    }
    void SpeedGameUp()
    {
        GamePlayDirector.gamePlayDirector.SetDefaultSpeed();
    }
    /// <summary>
    /// May run twice: if the instruction banner was never shown, the first call slows the game,
    /// shows it with Finish as the callback and returns; the teardown happens on that second call.
    /// </summary>
    void Finish()
    {
        InputController.onEscapePressed -= onEscapeButton;
        if(!clearInstructionBeenShow)
        {
            GamePlayDirector.gamePlayDirector.SetSpeed(0, 2, true);
            UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_14"), Vector2.zero, Finish);
            clearInstructionBeenShow = true;
            return;
        }
        showTutorial = false;
        showingTutorial = false;
        GamePlayDirector.gamePlayDirector.onNewEquation -= OverrideEquation;
        GamePlayDirector.gamePlayDirector.onRightAnswer -= OnRightAnswer;
        GamePlayDirector.gamePlayDirector.onWrongAnswer -= OnWrongAnswer;

        // One-shot handler: skills come back on the first equation of the new game and it then
        // removes itself; action refers to the combined delegate that was subscribed, so the
        // removal matches.
        UAction action = () => { };
        action += () =>
         {
             GamePlayDirector.gamePlayDirector.canUseSkills = true;
             GamePlayDirector.gamePlayDirector.onNewEquation -= action;
         };
        GamePlayDirector.gamePlayDirector.onNewEquation += action;


        GamePlayDirector.gamePlayDirector.canSpawnRandomBlocks = true;
        PlayerController.playerController.LockPanelInput();
        GamePlayDirector.gamePlayDirector.ResetScore();
        GamePlayDirector.gamePlayDirector.SetSpeed(0, 2, true);
        GamePlayDirector.gamePlayDirector.StartNewGame();
        // Notifications, unbound in StartTutorial, and Auto input are restored through this
        // banner's callback.
        UIWindowsSystem.uiWindowsSystem.PopupBanner(UIWindowsSystem.uiWindowsSystem.centerBanner, MultyLanguageSystem.GetLanguageItem("tutorial_15"), Vector2.zero, () =>
        {
            GamePlayNotifications.gamePlayNotifications.BindNotifications();
            InputController.inputMode = InputController.InputModes.Auto;
        }, true, 4);
        Debug.Log("Tutorial Finished");
    }
    /// <summary>
    /// Adds a LineRenderer with width 0.5 and the PulsedLine material to the input panel's object,
    /// on the UI layer, with one vertex per point in order, and returns it.
    /// </summary>
    public LineRenderer CreateHelpShape(Vector3[] points)
    {
        LineRenderer lr = PlayerController.playerController.InputPanel.gameObject.AddComponent<LineRenderer>();
        float width = 0.5f;
        lr.SetWidth(width, width);
        lr.materials = new Material[] { Resources.Load<Material>("Particles/PulsedLine") };
        lr.gameObject.layer = LayerMask.NameToLayer("UI");
        lr.SetVertexCount(points.Length);
        for (int i = 0; i < points.Length; i++)
        {
            lr.SetPosition(i, points[i]);
        }
        return lr;
    }
    /// <summary>
    /// Keeps generating random equations until one's Answer equals answer, with no attempt limit.
    /// Medium uses the easy generator, and unlisted difficulties such as VeryEazy use
    /// GenerateEazyEquation with 9.
    /// </summary>
    Equation GenerateEquationForNumber(int answer, EquatationsGeneratorExample.Difficulties difficulty)
    {
        Equation eq;
        do
        {
            switch (difficulty)
            {
                case EquatationsGeneratorExample.Difficulties.Eazy:
                    eq = EquatationsGeneratorExample.GenerateEazyEquation(10, 0, true, false, false);
                    break;
                case EquatationsGeneratorExample.Difficulties.Medium:
                    eq = EquatationsGeneratorExample.GenerateEazyEquation(10, 0, true, false, false);
                    break;
                case EquatationsGeneratorExample.Difficulties.Hard:
                    eq = EquatationsGeneratorExample.GenerateDificultEquation(10, 0, true, false, false);
                    break;
                case EquatationsGeneratorExample.Difficulties.VeryHard:
                    eq = EquatationsGeneratorExample.GenerateDificultEquation(100, 0, true, false, false);
                    break;
                case EquatationsGeneratorExample.Difficulties.SuperHard:
                    eq = EquatationsGeneratorExample.GenerateDificultEquation(100, 0, true, false, false);
                    break;
                case EquatationsGeneratorExample.Difficulties.Insane:
                    eq = EquatationsGeneratorExample.GenerateDificultEquation(100, 0, true, false, false);
                    break;
                case EquatationsGeneratorExample.Difficulties.Impossible:
                    eq = EquatationsGeneratorExample.GenerateDificultEquation(1000, 0, true, false, false);
                    break;
                default:
                    eq = EquatationsGeneratorExample.GenerateEazyEquation(9, 0, true, false, false);
                    break;
            }
        } while (eq.Answer != answer);

        return eq;
    }

    /// <summary>
    /// Writes through the static instance, not this, so it needs an enabled Tutorial.
    /// </summary>
    public void SetShowTutorial(bool showTutorial)
    {
        tutorial.showTutorial = showTutorial;
    }

    /// <summary>
    /// Escape handler: it returns early while the skip message is already the focused window, so
    /// repeated presses do not stack prompts.
    /// </summary>
    void onEscapeButton()
    {
        if (UIWindowsSystem.isWinowInFocus && UIWindowsSystem.focusedWindow != null)
        {
            if (UIWindowsSystem.focusedWindow is UIMessageWindow && ((UIMessageWindow)UIWindowsSystem.focusedWindow).text == MultyLanguageSystem.GetLanguageItem("tutorial_skip"))
                return;
        }

        // Setting clearInstructionBeenShow first makes Finish tear down at once instead of showing
        // the instruction banner; the timer list is emptied after Finish so no pending lesson step
        // runs.
        UAction action = () =>
        {
            clearInstructionBeenShow = true;
            tutorial.StopAllCoroutines();
            Finish();
            timers.RemoveRange(0, timers.Count);
            if (pointer != null)
            {
                Destroy(pointer);
                PlayerController.playerController.LockPanelInput();
            }
             // Jumps the menu animator to the end of GamePlay (normalized time 1).
             MenuController_alt.menuController.GetComponent<Animator>().Play("GamePlay",0,1);
            // The bottom banner is popped down only when the player is more than 1 unit from the
            // player block's door.
            if (Vector3.Distance(PlayerController.playerController.transform.position, BlocksController.blocksController.PlayerBlock.GetDoor.transform.position) > 1)
            {
                UIWindowsSystem.uiWindowsSystem.GetBanner(UIWindowsSystem.uiWindowsSystem.bottomBanner).Popdown();
            }
            // Analytics exceptions are caught and logged so the skip still completes.
            try
            {               
                if (FB.IsInitialized)
                    FB.AppEvents.LogEvent("fb_mobile_tutorial_completion");
                AppsFlyer.trackEvent("tutorialCompleted", string.Empty);

            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            
        };

        UIWindowsSystem.uiWindowsSystem.ShowMessageWindow(UIWindowsSystem.uiWindowsSystem.centerMessageWindow, MultyLanguageSystem.GetLanguageItem("tutorial_skip"), null, action);

    }


    /// <summary>
    /// Pulses ids in order every delay seconds, skipping the highlight while the mouse button is
    /// held, and after the last id waits an extra delay × ids.Length. For {1, 4, 7} at 0.3 s: 1, 4,
    /// 7 at 0, 0.3, 0.6 s, then 1 again at 1.8 s. ids must not be empty; it loops until its
    /// coroutines are stopped.
    /// </summary>
    IEnumerator _pressCircles(int[] ids, float delay)
    {
        InputLinesPanel panel = PlayerController.playerController.InputPanel;
        int i = 0;
        while (true)
        {
            if (!InputController.GetMouseButton())
            {
                panel.SetCircleSize(ids[i]);
                panel.SetCircleColor(ids[i], new Color(0, 0.1f, 1, 0.5f));
            }
            yield return new WaitForSeconds(delay);
            if (i < ids.Length - 1)
                i++;
            else
            {
                yield return new WaitForSeconds(delay * ids.Length);
                i = 0;
            }

        }
    }
}

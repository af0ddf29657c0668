/*
 * Tracks the primary mouse button, pointer position and Escape key once per frame in static state,
 * so any code can poll it or subscribe to its events without holding a reference. In Auto mode
 * Update copies Unity's input. In Manual mode the position and button come from outside through
 * SetMousePosition and the Press, Hold and Release methods, and Update only ages the one-frame
 * down and up flags. After either branch, Update tracks Escape edges, the hold timer and the
 * per-frame pointer delta from whatever state the branch left.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
    public static UAction onEscapePressed = new UAction(() => { });
    public static UAction onEscapeReleased = new UAction(() => { });
    
    public static UAction OnMouseButtonDown = new UAction(() => { });
    public static UAction OnMouseButtonHold = new UAction(() => { });
    public static UAction OnMouseButtonUp = new UAction(() => { });

    private static Vector2 mousePosition;
    private static bool mouseButtonDown;
    private static bool mouseButtonUp;
    private static bool mouseButton;
    private static float clickTimer = 0;

    /// <summary>
    /// Set by PressMouseButton and cleared by the next Manual-mode Update that finds the button not
    /// held, which is what raises the one-frame up flag.
    /// </summary>
    private static bool beenPressed = false;

    /// <summary>
    /// Remembers whether Escape was down on the previous Update, so the escape events fire once per
    /// press and once per release rather than every frame.
    /// </summary>
    private bool _isEscapePressed = false;
    private bool _hasEscapeBeenPressedLastFrame = false;

    public static Vector2 MousePosition
    {
        get { return mousePosition; }
    }

    public static float ClickTimer
    {
        get { return clickTimer; }
    }
    
    public static InputModes inputMode = InputModes.Auto;

    public enum InputModes
    {
        Auto,
        Manual
    }

    private static Vector2 lastMousePosition = Vector2.zero;
    private static Vector2 _mouseVelocity = Vector2.zero;

    public static Vector2 mouseVelocity
    {
        get { return _mouseVelocity; }
    }


    void Update()
    {
        switch (inputMode)
        {
            case InputModes.Manual:
                // Flags set by scripted calls last until the next Update; clearing the up flag
                // before re-testing beenPressed makes it true for exactly one frame after a
                // release.
                mouseButtonDown = false;

                if(mouseButtonUp == true) {
                    mouseButtonUp = false;
                }

                if(beenPressed && !mouseButton) {
                    beenPressed = false;
                    mouseButtonUp = true;
                }
                break;
            case InputModes.Auto:
                mousePosition = Input.mousePosition;
                mouseButtonDown = Input.GetMouseButtonDown(0);
                if (mouseButtonDown)
                {
                    OnMouseButtonDown();
                }

                mouseButtonUp = Input.GetMouseButtonUp(0);
                if (mouseButtonUp)
                {
                    OnMouseButtonUp();
                }
                
                mouseButton = Input.GetMouseButton(0);
                if (mouseButton)
                {
                    OnMouseButtonHold();
                }
                break;
        }

        if (Input.GetKey(KeyCode.Escape) == true && _isEscapePressed == false) {
            _isEscapePressed = true;
            onEscapePressed();
        }
        else if (Input.GetKey(KeyCode.Escape) == false && _isEscapePressed == true) {
            _isEscapePressed = false;
            onEscapeReleased();
        }
       
        // Unscaled time keeps the hold time counting even while the game is slowed or paused.
        if (mouseButton == true)
        {
            //we mouse down so we need to increment the timer
            clickTimer += Time.unscaledDeltaTime;
        }
        else
        {
            clickTimer = 0;
        }



        // Raw pixel change since the last frame, not divided by time: moving from (100, 50) to
        // (110, 50) gives (10, 0).
        _mouseVelocity = mousePosition - lastMousePosition;
        lastMousePosition = mousePosition;
    }

    public static bool GetMouseButtonDown()
    {
        return mouseButtonDown;
    }

    public static bool GetMouseButtonUp()
    {
        return mouseButtonUp;
    }

    public static bool GetMouseButton()
    {
        return mouseButton;
    }

    public static void SetMousePosition(Vector2 position)
    {
        mousePosition = position;
    }

    public static void PressMouseButton()
    {
        mouseButtonDown = true;
        beenPressed = true;
        OnMouseButtonDown();
    }

    public static void HoldMouseButton()
    {
        mouseButton = true;
        OnMouseButtonHold();
    }

    public static void ReleaseMouseButton()
    {
        mouseButtonDown = false;
        mouseButton = false;
        OnMouseButtonUp();
    }

    public static Vector2 MouseNormalizedPosition()
    {
        // Maps the screen to a range centred on zero: on a 1920-pixel-wide screen x = 960 gives 0
        // and x = 0 gives -0.5; SetMouseNormalizedPosition is the inverse.
        return new Vector2(mousePosition.x / Screen.width - 0.5f, mousePosition.y / Screen.height - 0.5f);
    }



    public static void SetMouseNormalizedPosition(Vector2 position)
    {
        mousePosition = new Vector2((position.x + 0.5f) * Screen.width, (position.y + 0.5f) * Screen.height);
    }
}

/*
 * Picks a graphics tier and applies it as Unity quality level 0 to 3 plus shader keywords, saves
 * it under the PlayerPrefs key Quality and broadcasts it through OnQualityChange. Awake restores
 * the saved tier, or VeryHigh on a first start. Update keeps an average frame rate over
 * half-second windows. FpsCheck runs 10 s after Start and then every 3 s, and reads that average
 * to step the tier down when frame rates are low.
 */
using UnityEngine;

public class PlatformDependecy : MonoBehaviour
{
    public static PlatformDependecy platform;
    public enum GraphicsQuality
    {
        Low,
        Medium,
        High,
        VeryHigh
    }

    /// <summary>
    /// Starts as an empty delegate so SetQuality can call it without a null check.
    /// </summary>
    public static UAction<GraphicsQuality> OnQualityChange = (a) => { };
    private GraphicsQuality _quality;

    public GraphicsQuality Quality
    {
        get
        {
            return _quality;
        }
    }

    private void Awake()
    {
      // On a first start the saved value is ignored and VeryHigh is applied; otherwise a missing
      // key also falls back to VeryHigh.
      if (!World.isFirstStart)
      {
        SetQuality((GraphicsQuality)PlayerPrefs.GetInt("Quality", (int)GraphicsQuality.VeryHigh));
        return;
      }
             SetQuality(GraphicsQuality.VeryHigh);
    }

    void OnEnable()
    {
        platform = this;
    }

    void OnDisable()
    {
        platform = null;
        Application.logMessageReceived -= HandleLog;
    }

    void Start()
    {
        _timeLeft = _updateInterval;  
        InvokeRepeating("FpsCheck", 10f, 3f);
    }

    void Update()
    {

        _timeLeft -= Time.deltaTime;
        // Time.deltaTime is already scaled, so timeScale divided by it equals one over the real
        // frame time. For example, timeScale 0.5 with 0.04 s real frames gives 0.5 / 0.02 = 25
        // fps. The window itself is timed in scaled seconds.
        _accum += Time.timeScale / Time.deltaTime;
        ++_frames;

        if (_timeLeft <= 0.0)
        {
            // _fps changes only at the end of a window; FpsCheck reads whatever the last window
            // produced.
            _fps = _accum / _frames;
            _timeLeft = _updateInterval;
            _accum = 0.0f;
            _frames = 0;
        }
    }
    
    private float _accum = 0.0f;
    private int _frames = 0;
    private float _timeLeft = 0f;          // Left time for current interval
    private float _updateInterval = 0.5f;
    private float _fps;
   private string _logMessage;

    #region fps_check

    /// <summary>
    /// as soon as fps check is not the best, the quality will set to lowser level
    /// For example, if quality is set to medium and the sum of three fps samples is lower than 60 it will go to low,
    /// </summary>
    private void FpsCheck()
    {
        // The first two calls only store samples, and the third compares the sum of three samples
        // against 60. For example, 15 + 20 + 22 = 57 drops one tier. Both flags reset either way,
        // so a verdict comes every third call, about 9 s apart.
        if (!_fistFpsChecked)
        {
            _fistFpsChecked = true;
            _firstFpsCheck = _fps;
            return;
        }
        if (!_secondFpsChecked)
        {
            _secondFpsChecked = true;
            _secondFpsCheck = _fps;
            return;
        }
        if (_firstFpsCheck + _secondFpsCheck + _fps < 60)
        {
            SetQualityDownwards();
            _fistFpsChecked = false;
            _secondFpsChecked = false;
        }
        else
        {
            _fistFpsChecked = false;
            _secondFpsChecked = false;
        }
    }
    private bool _showGUI = false;
   
    private float _firstFpsCheck;
    private bool _fistFpsChecked = false;
    private float _secondFpsCheck;
    private bool _secondFpsChecked = false;

    #endregion

    #region handle_log

    void HandleLog(string log, string stackTrace, LogType type)
    {
        _logMessage = log;
    }

    #endregion


    public void SetQuality(GraphicsQuality quality)
    {
        // Medium only disables the _ON keywords and leaves the _OFF ones as they were. A value
        // outside the four tiers, such as a stray saved int, hits default and changes no settings,
        // but it is still stored and broadcast.
        switch (quality)
        {
            case GraphicsQuality.Low:
                {
                    QualitySettings.SetQualityLevel(0);
                    Shader.DisableKeyword("REFLECTIONS_ON");
                    Shader.DisableKeyword("BUMP_ON");
                    Shader.EnableKeyword("REFLECTIONS_OFF");
                    Shader.EnableKeyword("BUMP_OFF");
                    break;
                }
            case GraphicsQuality.Medium:
                {
                    QualitySettings.SetQualityLevel(1);
                    Shader.DisableKeyword("REFLECTIONS_ON");
                    Shader.DisableKeyword("BUMP_ON");
                    break;
                }
            case GraphicsQuality.High:
                {
                    QualitySettings.SetQualityLevel(2);
                    Shader.DisableKeyword("REFLECTIONS_OFF");
                    Shader.EnableKeyword("REFLECTIONS_ON");
                    Shader.DisableKeyword("BUMP_OFF");
                    Shader.EnableKeyword("BUMP_ON");
                    break;
                }
            case GraphicsQuality.VeryHigh:
                {
                    QualitySettings.SetQualityLevel(3);
                    Shader.DisableKeyword("REFLECTIONS_OFF");
                    Shader.EnableKeyword("REFLECTIONS_ON");
                    Shader.DisableKeyword("BUMP_OFF");
                    Shader.EnableKeyword("BUMP_ON");
                    break;
                }
            default:
                break;
        }
        _quality = quality;
        OnQualityChange(quality);
        PlayerPrefs.SetInt("Quality", (int)quality);
    }

    /// <summary>
    /// Cycles one tier up and wraps from VeryHigh back to Low.
    /// </summary>
    public void SetQuality()
    {
        switch (_quality)
        {
            case GraphicsQuality.Low:
                {
                    SetQuality(GraphicsQuality.Medium);
                    break;
                }
            case GraphicsQuality.Medium:
                {
                    SetQuality(GraphicsQuality.High);
                    break;
                }
            case GraphicsQuality.High:
                {
                    SetQuality(GraphicsQuality.VeryHigh);
                    break;
                }
            case GraphicsQuality.VeryHigh:
                {
                    SetQuality(GraphicsQuality.Low);
                    break;
                }
        }
    }

    /// <summary>
    /// Steps one tier down; Low is the floor and stays unchanged.
    /// </summary>
    public void SetQualityDownwards()
    {
        switch (_quality)
        {
            case GraphicsQuality.Low:
                {
                    break;
                }
            case GraphicsQuality.Medium:
                {
                    SetQuality(GraphicsQuality.Low);
                    break;
                }
            case GraphicsQuality.High:
                {
                    SetQuality(GraphicsQuality.Medium);
                    break;
                }
            case GraphicsQuality.VeryHigh:
                {
                    SetQuality(GraphicsQuality.High);
                    break;
                }
        }
    }
}

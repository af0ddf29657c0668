/*
 * Holds the center, offset and radius of the lines input grid, clamps edits to set limits and
 * passes them to the InputLinesPanel as bounds and a radius. Values move between the serialized
 * fields and a settingsInfo record: SetUp copies the fields into it, Load copies it back into the
 * fields, and Save writes it to an XML file under persistentDataPath. Load reads that file first
 * and falls back to a bundled resource when opening it fails. Flags choose whether loading and
 * setup run on enable or on start, and whether setters re-run SetUp at once.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.Serialization;

public class LinesInputSettings : MonoBehaviour
{
    [SerializeField]
    public InputLinesPanel _linesInput;

    /// <summary>
    /// Horizontal grid center, kept within ±_xCenterMax by SetCenterX.
    /// </summary>
    [SerializeField]
    private float _centerX;
    
    [SerializeField]
    private float _xCenterMax = 4f;
    [SerializeField]
    private float _yCenterMax = 4f;

    [SerializeField]
    private float _centerY = 0.25f;
    [SerializeField]
    private float _centerZ = 5f;

    /// <summary>
    /// Upper limits for the x and y offsets; SetOffsetX and SetOffsetY clamp into 0 up to these.
    /// </summary>
    [SerializeField]
    private float _xOffsetMax = 4f;
    [SerializeField]
    private float _yOffsetMax = 4f;

    [SerializeField]
    private float _xOffset = 1.7f;
    [SerializeField]
    private float _yOffset = 2f;
    [SerializeField]
    private float _zOffset = 1.5f;

    [SerializeField]

    private float _radius = 0.5f;

    #region Properties
    public float xCenterMax
    {
        get
        {
            return _xCenterMax;
        }
    }
    public float yCenterMax
    {
        get
        {
            return _yCenterMax;
        }
    }
    public float centerX
    {
        get
        {
            return _centerX;
        }
    }
    public float centerY
    {
        get
        {
            return _centerY;
        }
    }
    public float centerZ
    {
        get
        {
            return _centerZ;
        }
    }
    public float xOffsetMax
    {
        get
        {
            return _xOffsetMax;
        }
    }
    public float yOffsetMax
    {
        get
        {
            return _yOffsetMax;
        }
    }
    public float xOffset
    {
        get
        {
            return _xOffset;
        }
    }
    public float yOffset
    {
        get
        {
            return _yOffset;
        }
    }
    public float zOffset
    {
        get
        {
            return _zOffset;
        }
    }
    public float radius
    {
        get
        {
            return _radius;
        }
    }

    #endregion Properties

    [SerializeField]
    private bool loadOnEnable;
    [SerializeField]
    private bool setUpOnEnable;
    [SerializeField]
    private bool loadOnStart;
    [SerializeField]
    private bool setupOnStart;
    [SerializeField]
    private bool saveOnDisable;
    public bool updateWhenValuesChanges;
    private UAction _onValuesChange = delegate { };

    private void OnEnable()
    {
        // When the matching Start flag is also set, enable skips the step so that it runs once, in
        // Start.
        if(loadOnEnable && !loadOnStart)
        {
            Load();
        }

        if(setUpOnEnable && !setupOnStart)
        {
            SetUp();
        }
    }

    private void OnDisable()
    {
        // Saves settingsInfo as last filled by SetUp or Load; setter changes made since then are
        // not in it.
        if(saveOnDisable)
        {
            Save();
        }
    }

    #region Settters
    public void SetCenterX(float x)
    {
        // Example: with _xCenterMax 4, SetCenterX(6) stores 4 and SetCenterX(-5) stores -4.
        _centerX = Mathf.Clamp(x, -_xCenterMax, _xCenterMax);
        ValueChangedHandler();
    }

    /// <summary>
    /// Sets the point max near by IndexOfGrid.x last point array max amount X. With Mathf.lerp.
    /// </summary>
    /// <param name="t"> From 0 (left side) To 1 (right side)</param>
    public void SetCenterXLerp(float t)
    {
        // t 0 gives -_xCenterMax, 0.5 gives 0 and 1 gives +_xCenterMax; Mathf.Lerp clamps t to
        // 0..1.
        SetCenterX(Mathf.Lerp(-_xCenterMax, _xCenterMax, t));
    }

    public void SetCenterY(float y)
    {
        _centerY = Mathf.Clamp(y, -_yCenterMax, _yCenterMax);
        ValueChangedHandler();
    }

    /// <summary>
    /// see SetCenterXLerp comments.
    /// </summary>
    /// <param name="t"> From 0 (down side) To 1 (up side)</param>
    public void SetCenterYLerp(float t)
    {
        SetCenterY(Mathf.Lerp(-_yCenterMax, _yCenterMax, t));
    }

    public void SetCenterZ(float z)
    {
        // The z center, the z offset and the radius are stored without clamping.
        _centerZ = z;
        ValueChangedHandler();
    }

    public void SetOffsetX(float x)
    {
        _xOffset = Mathf.Clamp(x, 0, _xOffsetMax);
        ValueChangedHandler();
    }

    public void SetOffsetXLerp(float t)
    {
        // Example: with _xOffsetMax 4, t 0.25 gives an offset of 1.
        SetOffsetX(Mathf.Lerp(0, _xOffsetMax, t));
    }

    public void SetOffsetY(float y)
    {
        _yOffset = Mathf.Clamp(y, 0, _yOffsetMax);
        ValueChangedHandler();
    }

    public void SetOffsetYLerp(float t)
    {
        SetOffsetY(Mathf.Lerp(0, _yOffsetMax, t));
    }
    
    public void SetOffsetZ(float z)
    {
        _zOffset = z;
        ValueChangedHandler();
    }

    public void SetRaduis(float radius)
    {
        _radius = radius;
        ValueChangedHandler();
    }
    #endregion Setters

    public void SetUp()
    {
        // Copies the current fields into settingsInfo before building the grid, so a later Save
        // writes what the grid was built from.
        settingsInfo.Center = new Vector3(_centerX, _centerY, _centerZ);
        settingsInfo.Offset = new Vector3(_xOffset, _yOffset, _zOffset);
        settingsInfo.Radius = _radius;
        
        // SizeAndOffset is Bounds(Center, Offset), so the offset vector serves as the bounds size.
        _linesInput.SetGrid(settingsInfo.SizeAndOffset, settingsInfo.Radius);
        onSetup();
    }

    /// <summary>
    /// Every setter calls this; with updateWhenValuesChanges on, it runs SetUp through
    /// _onValuesChange.
    /// </summary>
    private void ValueChangedHandler()
    {
        if(!updateWhenValuesChanges)
        {
            return;
        }

        if(_onValuesChange != null)
        {
            _onValuesChange();
        }
    }

    private void Start()
    {
        // SetUp is subscribed only here, so setter calls before Start do not rebuild the grid even
        // with updateWhenValuesChanges on.
        _onValuesChange += SetUp;
        if(loadOnStart)
        {
            Load();
        }

        if(setupOnStart)
        {
            SetUp();
        }
    }

    public UAction onSetup = delegate { };

    LinesInputSettingsInfo settingsInfo = new LinesInputSettingsInfo();

    public void Load()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LinesInputSettingsInfo));

        XmlTextReader textReader;
        // Any failure to open the saved file, such as the file not existing yet, falls back to the
        // default text asset in Resources.
        try
        {
            var input = new FileStream(Application.persistentDataPath + "/LinesInputSettings.txt", FileMode.Open);
            textReader = new XmlTextReader(input);
        }
        catch
        {
            textReader = new XmlTextReader(new StringReader(((TextAsset)Resources.Load("XMLDocs/LinesInputSettings", typeof(TextAsset))).text));
        }
        // With no resolver, the reader does not fetch external resources that the XML refers to.
        textReader.XmlResolver = null;
        
        LinesInputSettingsInfo f;
        try
        {
            // The reader is closed whether or not deserializing throws. A throw still leaves Load
            // without updating fields or raising onLoaded.
            f = serializer.Deserialize(textReader) as LinesInputSettingsInfo;
        }
        finally
        {
            textReader.Close();
        }

        // A null result leaves the fields and settingsInfo as they were, but onLoaded still fires.
        if(f != null)
        {
            settingsInfo = f;
            _centerX = settingsInfo.Center.x;
            _centerY = settingsInfo.Center.y;
            _centerZ = settingsInfo.Center.z;

            _xOffset = settingsInfo.Offset.x;
            _yOffset = settingsInfo.Offset.y;
            _zOffset = settingsInfo.Offset.z;

            _radius = settingsInfo.Radius;
        }

        onLoaded();
    }

    public void Save()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LinesInputSettingsInfo));
        // FileMode.Create overwrites any earlier file.
        Stream writer = new FileStream(Application.persistentDataPath + "/LinesInputSettings.txt", FileMode.Create);
        serializer.Serialize(writer, settingsInfo);
        writer.Close();
    }
    
    public UAction onLoaded = delegate { };

    /// <summary>
    /// XML record of the settings; each field maps to an attribute of the root element.
    /// </summary>
    [XmlRoot("LinesInputSettingsInfo")]
    public sealed class LinesInputSettingsInfo
	{
        #region Serialized Fields
		[XmlAttribute("centerX")]
		public float centerX;
		[XmlAttribute("centerY")]
		public float centerY = 0.25f;
		[XmlAttribute("centerZ")]
		public float centerZ = 5f;

        [XmlAttribute("offsetX")]
		public float offsetX = 3.4f;
		[XmlAttribute("offsetY")]
		public float offsetY = 4f;
		[XmlAttribute("offsetZ")]
		public float offsetZ = 1.5f;

		[XmlAttribute("Radius")]
		public float Radius = 0.5f;
        #endregion Serialized Fields

		public Vector3 Center
		{
			get
			{
				return new Vector3(centerX, centerY, centerZ);
			}
			set
			{
                centerX = value.x;
				centerY = value.y;
                centerZ = value.z;
			}
		}

		public Vector3 Offset
		{
			get
			{
				return new Vector3(offsetX, offsetY, offsetZ);
			}
			set
			{
				offsetX = value.x;
                offsetY = value.y;
                offsetZ = value.z;
			}
		}
		
		/// <summary>
		/// Bounds centered on Center, with Offset as size; with the defaults, size 3.4 × 4 × 1.5
		/// around (0, 0.25, 5).
		/// </summary>
		public Bounds SizeAndOffset
		{
			get
			{
				return new Bounds(Center, Offset);
			}
		}
	}
}

/*
 * A Unity input panel that lets the player drag a pointer across a 3x3 grid of circles and turns
 * the drawn path into a digit. Each frame Update calls CheckMouse, which fires the touch delegate
 * (OnTouchDelegate by default). Begin places the pointer, Move calls SelectCircles to link circles
 * and append their ids to _current_ids, and Ended looks that id sequence up in the library from
 * SetLibrary. A match appends a number to m_text, or clears the text when the mapped number is -1.
 * The selection state is then reset. InputLinesLibrary and IDToNumber are the XML-serialized form
 * of that lookup table.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// XML root type holding every known path, each an id sequence with the number it stands for.
/// </summary>
[XmlRoot("InputLinesLibrary")]
public struct InputLinesLibrary
{
	[XmlArrayItem("IdToNumbers")]
	public IDToNumber[] IdToNumbers;

	/// <summary>
	/// Cache behind Numbers; it stays in its default state, with a null array, until the first
	/// read.
	/// </summary>
	[XmlIgnore]
	static private InputLinesLibrary _numbers;

	public InputLinesLibrary(IDToNumber[] idToNumbers)
	{
		IdToNumbers = idToNumbers;
	}

	/// <summary>
	/// Reads the table from a TextAsset under a Resources folder, so path has no file extension. It
	/// returns a fresh deserialized value and does not touch the _numbers cache.
	/// </summary>
	static public InputLinesLibrary Load(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(InputLinesLibrary));

		// Resources.Load returns the asset, and its text is parsed from memory rather than from
		// disk.
		XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(((TextAsset)Resources.Load(path, typeof(TextAsset))).text));
		var result = new InputLinesLibrary();
		result = (InputLinesLibrary)serializer.Deserialize(xmlTextReader);
		xmlTextReader.Close();

		return result;
	}
	/// <summary>
	/// Writes to a plain file-system path, not into Resources, so Load only sees the result once
	/// that file is an imported asset.
	/// </summary>
	static public void Save(InputLinesLibrary libray, string path)
	{
		var serializer = new XmlSerializer(typeof(InputLinesLibrary));
		// FileMode.Create overwrites any existing file. The finally block closes the stream even
		// when serialization throws.
		Stream stream = new FileStream(path, FileMode.Create);
		try
		{
			serializer.Serialize(stream, libray);
		}
		finally
		{
			stream.Close();
		}
	}

	/// <summary>
	/// Loads "XMLDocs/NumbersIdsLybrary" on first access and serves the cached copy after that.
	/// Because this is a struct, a null IdToNumbers array is the only "not loaded" signal.
	/// </summary>
	static public InputLinesLibrary Numbers
	{
		get
		{
			if (_numbers.IdToNumbers == null)
			{
				_numbers = Load("XMLDocs/NumbersIdsLybrary");
			}

			return _numbers;
		}
	}
}

/// <summary>
/// One table entry. ids must equal _current_ids element by element, in order, and number is what
/// gets typed.
/// </summary>
public struct IDToNumber
{
	[XmlArray("ids")]
	public int[] ids;
	/// <summary>
	/// MatchLinesToIds treats a number of -1 as "erase", not as a digit.
	/// </summary>
	[XmlAttribute("number")]
	public int number;

	public IDToNumber(int[] ids, int number)
	{
		this.ids = ids;
		this.number = number;
	}
}

/// <summary>
/// The fields below share state across the touch cycle, so Clear and UnselectCircles must run
/// between entries for the next path to start clean.
/// </summary>
public class InputLinesPanel : InputPanel
{
	public enum TOUCH_EVENT
	{
		Begin,
		Move,
		Ended,
	}
	/// <summary>
	/// Handlers receive the phase plus a position. OnTouchDelegate ignores that position and reads
	/// the mouse itself.
	/// </summary>
	public delegate void TouchDelegate(TOUCH_EVENT touchEvent, Vector3 _touchPosition);

	/// <summary>
	/// Starts as a no-op lambda so it can be invoked without a null check. It receives the raw id
	/// array, which is null when no link was drawn.
	/// </summary>
	public UAction<int[]> OnEnterEnded = (a) => { };

	[SerializeField]
	private Camera _camera;
	[SerializeField]
	private Transform _pointerTransform;
	[SerializeField]
	private Vector3 _pointerOffset = new Vector3(0, 0, 10);
	public Transform pointer
	{
		get
		{
			return _pointerTransform;
		}
	}

	private TouchDelegate _touchDelegate;
	private Vector3 _touchPosition = new Vector3();
	/// <summary>
	/// Built by SetGrid. Its index runs 0 to 8, while Circle.id runs 1 to 9.
	/// </summary>
	private Circle[] _circles;
	private Circle _lastSelectedCircle;
	/// <summary>
	/// Every circle the pointer has touched this stroke, in touch order. Index 0 is the stroke's
	/// first circle.
	/// </summary>
	private Circle[] _selectedCircles;
	private IDToNumber[] _idsToNubmers;
	/// <summary>
	/// The id trail that MatchLinesToIds compares against the library. UnselectCircles resets it to
	/// null.
	/// </summary>
	private int[] _current_ids;
	[SerializeField]
	private Bounds _circlesBounds = new Bounds(Vector3.zero, new Vector3(3.0f, 3.0f, 3.0f));
	[SerializeField]
	private float _circlesRadius = 0.5f;
	[SerializeField]
	private float _pointerRadius = 0.5f;
	[SerializeField]
	private Sprite _circleSprite;
	private SpriteRenderer[] _circlesSprites;
	private float _circlesSpritesAutoUpdateCountDown = 0.15f;
	private float _circlesSpritesAutoUpdateDownTimeLeft;

	[SerializeField]
	private Color _circlesHiddenColor = new Color(1, 1, 1, 0.0f);
	[SerializeField]
	private Color _circlesNormalColor = new Color(1, 1, 1, 0.15f);
	[SerializeField]
	private Color _circlesSelectedColor = new Color(0.0f, 0.1f, 0.5f, 0.6f);
	[SerializeField]
	private Color _circlesOnEraseColor = new Color(1.0f, 0.0f, 0.0f, 0.6f);
	[SerializeField]
	private Color _circlesOnEnterColor = new Color(0.0f, 1.0f, 1.0f, 0.6f);
	[SerializeField]
	private Color _circlesRightColor = new Color(0.0f, 1.0f, 1.0f, 0.6f);
	[SerializeField]
	private float _cricleColorFadeInSpeed = 4.0f;
	[SerializeField]
	private float _cricleColorFadeOutSpeed = 2.0f;
	[SerializeField]
	private float _circleSelectedSizeMult = 0.3f;
	[SerializeField]
	private float _circlesHiddenSizeMult = 0.1f;
	[SerializeField]
	private float _cricleSizeOffsetSpeed = 2.0f;

	[SerializeField]
	private Text m_entryText;

	private bool _isEntering;
	private MeshRenderer gridLinesMeshRenderer;
	private MeshFilter gridLinesMeshFilter;
	private Mesh gridLinesMesh;
	[SerializeField]
	private Color gridLinesEnteringColor;
	[SerializeField]
	private Color gridLinesHideColor;

	/// <summary>
	/// _circlesBounds is stored relative to this object, and this property shifts it into world
	/// space for placing the circles.
	/// </summary>
	private Bounds circlesWorldBounds
	{
		get
		{
			return new Bounds(_circlesBounds.center + transform.position, _circlesBounds.size);
		}
	}

	private void Start()
	{
		// Locking the panel wipes both the typed text and any half-drawn path.
		onLocked += Clear;
		onLocked += UnselectCircles;

		SetGrid(_circlesBounds, _circlesRadius);
		SetTouchDelegate(OnTouchDelegate);

		_circlesSpritesAutoUpdateDownTimeLeft = _circlesSpritesAutoUpdateCountDown;
	}

	public void SetLibrary(InputLinesLibrary library)
	{
		_idsToNubmers = library.IdToNumbers;
	}
	/// <summary>
	/// Rebuilds the circles for new bounds and radius, keeps one SpriteRenderer per circle, and
	/// regenerates the line mesh.
	/// </summary>
	public void SetGrid(Bounds bounds, float radius)
	{
		_circlesBounds = bounds;
		_circles = GenerateCirclesGrid3x3(circlesWorldBounds, radius);

		// On later calls the existing renderers are reused and only repositioned. The array length
		// is fixed by the first call, which is always 9.
		_circlesSprites = _circlesSprites ?? new SpriteRenderer[_circles.Length];
		for (int i = 0; i < _circlesSprites.Length; i++)
		{
			var sprite = _circlesSprites[i] ?? new GameObject("Circle_" + i).AddComponent<SpriteRenderer>();
			sprite.transform.position = _circles[i].position;
			// The starting scale equals the radius. Update then eases it toward its
			// state-dependent target.
			sprite.transform.localScale = new Vector3(_circles[i].radius, _circles[i].radius);
			sprite.transform.SetParent(transform);
			sprite.sprite = _circleSprite;
			sprite.gameObject.layer = LayerMask.NameToLayer("UI");

			_circles[i].sprite_renderer = sprite;
			_circlesSprites[i] = sprite;
		}

		UpdateGridLinesMesh();
	}

	/// <summary>
	/// Eases each circle's scale and colour toward a target every frame, so any colour or size set
	/// from outside fades back within a few frames.
	/// </summary>
	private void Update()
	{
		if (_circlesSpritesAutoUpdateDownTimeLeft > 0)
		{
			_circlesSpritesAutoUpdateDownTimeLeft -= Time.deltaTime;
			if (_circlesSpritesAutoUpdateDownTimeLeft <= 0)
			{
				_circlesSpritesAutoUpdateDownTimeLeft = _circlesSpritesAutoUpdateCountDown;
			}
		}

		foreach (var circle in _circles)
		{
			var sprite = circle.sprite_renderer;
			// When locked, every circle shrinks to _circlesHiddenSizeMult of its radius and fades
			// to the hidden colour.
			if (IsLocked)
			{
				sprite.transform.localScale = Vector3.Lerp(sprite.transform.localScale, new Vector3(circle.radius, circle.radius) * _circlesHiddenSizeMult, _cricleSizeOffsetSpeed * Time.deltaTime);
				sprite.color = Color.Lerp(sprite.color, _circlesHiddenColor, Time.deltaTime * _cricleSizeOffsetSpeed);
			}
			else
			{
				// The stroke's first circle has no link of its own yet, so it is highlighted
				// explicitly through _selectedCircles[0].
				if (circle.IsPaired() || (_selectedCircles != null && circle == _selectedCircles[0]))
				{
					sprite.transform.localScale = Vector3.Lerp(sprite.transform.localScale, new Vector3(circle.radius, circle.radius) * _circleSelectedSizeMult, _cricleSizeOffsetSpeed * Time.deltaTime);
					sprite.color = Color.Lerp(sprite.color, _circlesSelectedColor, Time.deltaTime * _cricleColorFadeInSpeed);
				}
				else
				{
					// Lerping with speed * deltaTime closes a fixed fraction of the gap each
					// frame, giving an ease-out rather than a fixed-length animation.
					sprite.transform.localScale = Vector3.Lerp(sprite.transform.localScale, new Vector3(1, 1) * circle.radius, _cricleSizeOffsetSpeed * Time.deltaTime);
					sprite.color = Color.Lerp(sprite.color, _circlesNormalColor, Time.deltaTime * _cricleColorFadeOutSpeed);
				}
			}
		}

		if (gridLinesMeshRenderer != null)
		{
			// The grid lines fade in while a path is being drawn and fade out otherwise, using the
			// material's _TintColor property.
			var prevColor = gridLinesMeshRenderer.material.GetColor("_TintColor");
			if (_isEntering)
			{
				gridLinesMeshRenderer.material.SetColor("_TintColor", Color.Lerp(prevColor, gridLinesEnteringColor, _cricleColorFadeOutSpeed * Time.deltaTime));
			}
			else
			{
				gridLinesMeshRenderer.material.SetColor("_TintColor", Color.Lerp(prevColor, gridLinesHideColor, _cricleColorFadeOutSpeed * Time.deltaTime));
			}
		}

		if (!m_isLocked)
		{
			CheckMouse();
		}
	}

	/// <summary>
	/// Begin and Move recompute the pointer from the current mouse position, so the position
	/// argument is unused.
	/// </summary>
	private void OnTouchDelegate(TOUCH_EVENT touchEvent, Vector3 position)
	{
		GetTouchPosition(ref _touchPosition);
		switch (touchEvent)
		{
			case TOUCH_EVENT.Begin:
				{
					_pointerTransform.position = _touchPosition + _pointerOffset;
					break;
				}
			case TOUCH_EVENT.Ended:
				{
					// The ids are reported before matching because UnselectCircles, called below
					// or inside MatchLinesToIds, nulls _current_ids.
					OnEnterEnded(GetCurrentEntryIds());
					// When nothing matches, no digit is added and the path is still discarded by
					// the next line.
					MatchLinesToIds(_current_ids, _idsToNubmers);
					UnselectCircles();
					if (onEnter != null)
					{
						// onEnter fires only once at least one digit has been entered.
						if (m_text != string.Empty)
						{
							onEnter();
						}
					}
					break;
				}
			case TOUCH_EVENT.Move:
				{
					_pointerTransform.position = _touchPosition + _pointerOffset;

					// The pointer is turned into a Circle with id -1 so the grid circles can test
					// overlap against it.
					SelectCircles(new Circle(_pointerTransform.position, _pointerRadius));
					break;
				}
		}
	}

	/// <summary>
	/// Clears every link on the touched circles and forgets the stroke. _isEntering drops even when
	/// nothing was selected, so the grid lines fade out.
	/// </summary>
	private void UnselectCircles()
	{
		if (_selectedCircles != null)
		{
			foreach (var circle in _selectedCircles)
			{
				circle.UnpairAll();
			}

			_selectedCircles = null;
			_lastSelectedCircle = null;
			_current_ids = null;
		}

		_isEntering = false;
	}

	/// <summary>
	/// Records the circle under the pointer and links it to the previously touched circle,
	/// appending to _current_ids when a new link is made.
	/// </summary>
	private void SelectCircles(Circle checkCircle)
	{
		Circle selectingCircle = null;
		foreach (var circle in _circles)
		{
			// When several circles overlap the pointer, all are added to _selectedCircles, but the
			// last one in grid order becomes selectingCircle.
			if (circle.Intersects(checkCircle))
			{
				if (!_selectedCircles.ExistsInArray(circle))
				{
					_selectedCircles = _selectedCircles.AddToArray(circle);
				}

				selectingCircle = circle;
			}
		}

		// A link needs a different circle than last time. Staying inside one circle across frames
		// adds nothing.
		if (_lastSelectedCircle != null && _lastSelectedCircle != selectingCircle && selectingCircle != null)
		{
			// The first link into a circle appends both endpoints. Example: dragging 1→2→3 gives
			// {1,2} then {2,3}, so _current_ids = {1,2,2,3}.
			if (selectingCircle.pair1 == null)
			{
				selectingCircle.SetPair1(_lastSelectedCircle);
				_current_ids = _current_ids.AddRangeToArray(new int[]{ _lastSelectedCircle.id, selectingCircle.id });
			}
			else if (selectingCircle.pair2 == null && selectingCircle.pair1 != _lastSelectedCircle)
			{
				// Later links into an already-linked circle append only that circle's id.
				// Re-entering from a predecessor already stored in a pair slot adds nothing.
				selectingCircle.SetPair2(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
			else if (selectingCircle.pair3 == null && selectingCircle.pair1 != _lastSelectedCircle && selectingCircle.pair2 != _lastSelectedCircle)
			{
				selectingCircle.SetPair3(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
			else if (selectingCircle.pair4 == null && selectingCircle.pair1 != _lastSelectedCircle && selectingCircle.pair2 != _lastSelectedCircle && selectingCircle.pair3 != _lastSelectedCircle)
			{
				selectingCircle.SetPair4(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
			else if (selectingCircle.pair5 == null && selectingCircle.pair1 != _lastSelectedCircle && selectingCircle.pair2 != _lastSelectedCircle && selectingCircle.pair3 != _lastSelectedCircle && selectingCircle.pair4 != _lastSelectedCircle)
			{
				selectingCircle.SetPair5(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
			else if (selectingCircle.pair6 == null && selectingCircle.pair1 != _lastSelectedCircle && selectingCircle.pair2 != _lastSelectedCircle && selectingCircle.pair3 != _lastSelectedCircle && selectingCircle.pair4 != _lastSelectedCircle && selectingCircle.pair5 != _lastSelectedCircle)
			{
				selectingCircle.SetPair6(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
			else if (selectingCircle.pair7 == null && selectingCircle.pair1 != _lastSelectedCircle && selectingCircle.pair2 != _lastSelectedCircle && selectingCircle.pair3 != _lastSelectedCircle && selectingCircle.pair4 != _lastSelectedCircle && selectingCircle.pair5 != _lastSelectedCircle && selectingCircle.pair6 != _lastSelectedCircle)
			{
				selectingCircle.SetPair7(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
			else if (selectingCircle.pair8 == null && selectingCircle.pair1 != _lastSelectedCircle && selectingCircle.pair2 != _lastSelectedCircle && selectingCircle.pair3 != _lastSelectedCircle && selectingCircle.pair4 != _lastSelectedCircle && selectingCircle.pair5 != _lastSelectedCircle && selectingCircle.pair6 != _lastSelectedCircle && selectingCircle.pair7 != _lastSelectedCircle)
			{
				selectingCircle.SetPair8(_lastSelectedCircle);
				_current_ids = _current_ids.AddToArray(selectingCircle.id);
			}
		}

		// Moving over empty space keeps the previous circle, so the next circle reached still
		// links to it.
		if (selectingCircle != null)
		{
			_lastSelectedCircle = selectingCircle;
		}

		// Set on every Move, even with no circle hit, which starts the grid-line fade-in.
		_isEntering = true;
	}


	/// <summary>
	/// Only one phase fires per frame, in the order press, release, hold, so a press frame is never
	/// also treated as a Move.
	/// </summary>
	public void CheckMouse()
	{
		if (InputController.GetMouseButtonDown())
		{
			if (_touchDelegate != null)
				_touchDelegate(TOUCH_EVENT.Begin, _touchPosition);
		}
		else if (InputController.GetMouseButtonUp())
		{
			if (_touchDelegate != null)
				_touchDelegate(TOUCH_EVENT.Ended, Vector3.zero);
		}
		else if (InputController.GetMouseButton())
		{
			if (_touchDelegate != null)
				_touchDelegate(TOUCH_EVENT.Move, _touchPosition);
		}
	}

	public void SetTouchDelegate(TouchDelegate touchDelegate)
	{
		_touchDelegate = touchDelegate;
	}

	/// <summary>
	/// Converts the mouse position to world space through _camera and flattens it to z = 0. It
	/// writes the result into the ref argument and also returns it.
	/// </summary>
	private Vector3 GetTouchPosition(ref Vector3 position)
	{
		position = _camera.ScreenToWorldPoint(InputController.MousePosition);
		position.z = 0;
		return position;
	}

	/// <summary>
	/// Draws the grid from the serialized bounds so it shows in the editor before Start runs, plus
	/// green lines for the current links.
	/// </summary>
	private void OnDrawGizmos()
	{
		Circle[] gridCircles = GenerateCirclesGrid3x3(circlesWorldBounds, _circlesRadius);

		foreach (var circle in gridCircles)
		{
			Gizmos.DrawWireSphere(circle.position, circle.radius);
		}

		Gizmos.color = Color.green;

		if (_selectedCircles != null)
		{
			for (int i = 0; i < _selectedCircles.Length; i++)
			{
				if (_selectedCircles[i].pair1 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair1.position);
				if (_selectedCircles[i].pair2 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair2.position);
				if (_selectedCircles[i].pair3 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair3.position);
				if (_selectedCircles[i].pair4 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair4.position);
				if (_selectedCircles[i].pair5 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair5.position);
				if (_selectedCircles[i].pair6 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair6.position);
				if (_selectedCircles[i].pair7 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair7.position);
				if (_selectedCircles[i].pair8 != null)
					Gizmos.DrawLine(_selectedCircles[i].position, _selectedCircles[i].pair8.position);
			}
		}
	}

	/// <summary>
	/// Places circles on the bounds' centre, edges and corners, row by row from the top (+y) left.
	/// Ids run 1 to 9, so the centre circle is id 5.
	/// </summary>
	private Circle[] GenerateCirclesGrid3x3(Bounds bounds, float radius)
	{
		var result = new Circle[9];

		float f_extentsY = bounds.extents.y;
		float f_extentsX = bounds.extents.x;
		var vec3_center = bounds.center;

		result[0] = new Circle(vec3_center + new Vector3(-f_extentsX, f_extentsY), radius, 1);
		result[1] = new Circle(vec3_center + new Vector3(0, f_extentsY), radius, 2);
		result[2] = new Circle(vec3_center + new Vector3(f_extentsX, f_extentsY), radius, 3);
		result[3] = new Circle(vec3_center + new Vector3(-f_extentsX, 0), radius, 4);
		result[4] = new Circle(vec3_center, radius, 5);
		result[5] = new Circle(vec3_center + new Vector3(f_extentsX, 0), radius, 6);
		result[6] = new Circle(vec3_center + new Vector3(-f_extentsX, -f_extentsY), radius, 7);
		result[7] = new Circle(vec3_center + new Vector3(0, -f_extentsY), radius, 8);
		result[8] = new Circle(vec3_center + new Vector3(f_extentsX, -f_extentsY), radius, 9);

		return result;
	}

	/// <summary>
	/// This sets the colour instantly. Update then fades it back toward the normal or selected
	/// colour, which makes it a flash.
	/// </summary>
	public void SetColorForAllCircles(Color color)
	{
		foreach (var circle in _circles)
		{
			circle.sprite_renderer.color = color;
		}
	}

	public override void OnRightAnswer()
	{
		base.OnRightAnswer();

		SetColorForAllCircles(_circlesRightColor);
	}

	/// <summary>
	/// Returns true only when a table entry with a non-negative number matches. The first matching
	/// entry in table order wins.
	/// </summary>
	private bool MatchLinesToIds(int[] ids, IDToNumber[] idToNumbers)
	{
		if (idToNumbers == null)
			return false;

		foreach (var idToNumber in idToNumbers)
		{
			// Lengths must be equal, so a prefix of a longer path never matches.
			if (ids != null && idToNumber.ids.Length == ids.Length)
			{
				bool isFound = false;
				// isFound becomes true only after at least one equal element, so a zero-length
				// entry cannot match.
				for (int i = 0; i < ids.Length; i++)
				{
					if (idToNumber.ids[i] != ids[i])
					{
						isFound = false;
						break;
					}

					isFound = true;
				}

				if (isFound)
				{
					// -1 flashes the erase colour and empties the text instead of adding a digit.
					if (idToNumber.number == -1)
					{
						SetColorForAllCircles(_circlesOnEraseColor);
						UnselectCircles();
						Clear();

						return false;
					}

					AddNumberToAnswer(idToNumber.number);
					SetColorForAllCircles(_circlesOnEnterColor);
					UnselectCircles();

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Appends the number's decimal digits when unlocked and the text is shorter than maxSize. The
	/// label is refreshed either way.
	/// </summary>
	public void AddNumberToAnswer(int number)
	{
		if (IsLocked) return;

		if (m_text.Length < maxSize)
		{
			m_text += number.ToString();
		}

		if (m_entryText != null)
			m_entryText.text = m_text;
	}

	public int[] GetCurrentEntryIds()
	{
		return _current_ids;
	}

	public void Clear()
	{
		m_text = string.Empty;

		if (m_entryText != null)
			m_entryText.text = string.Empty;
	}

	/// <summary>
	/// Each Circle converts to its position through the implicit operator at the bottom.
	/// </summary>
	public Vector3[] GetCirclesPositions()
	{
		Vector3[] positions = new Vector3[_circles.Length];
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = _circles[i];
		}

		return positions;
	}

	/// <summary>
	/// index is the array position from 0 to 8, not Circle.id.
	/// </summary>
	public Vector3 GetCirclePosition(int index)
	{
		return _circles[index].position;
	}

	/// <summary>
	/// Builds one mesh of 16 strips: six horizontal, six vertical and four diagonals through the
	/// centre circle, all between circle centres.
	/// </summary>
	private void UpdateGridLinesMesh()
	{
		// The offsets are half the thickness with the opposite sign to each strip's width vector,
		// so each strip is shifted by half its width.
		var thickness = -0.05f;
		var up = new Vector3(0, -thickness / 2, 0);
		var left = new Vector3(-thickness / 2, 0, 0);
		var mesh_0_1 = LineBuilder.Quad(_circles[0].position + up, new Vector3(0, thickness, 0), _circles[1].position - _circles[0].position);
		var mesh_1_2 = LineBuilder.Quad(_circles[1].position + up, new Vector3(0, thickness, 0), _circles[2].position - _circles[1].position);

		var mesh_3_4 = LineBuilder.Quad(_circles[3].position + up, new Vector3(0, thickness, 0), _circles[4].position - _circles[3].position);
		var mesh_4_5 = LineBuilder.Quad(_circles[4].position + up, new Vector3(0, thickness, 0), _circles[5].position - _circles[4].position);

		var mesh_6_7 = LineBuilder.Quad(_circles[6].position + up, new Vector3(0, thickness, 0), _circles[7].position - _circles[6].position);
		var mesh_7_8 = LineBuilder.Quad(_circles[7].position + up, new Vector3(0, thickness, 0), _circles[8].position - _circles[7].position);

		var mesh_0_3 = LineBuilder.Quad(_circles[0].position + left, new Vector3(thickness, 0, 0), _circles[3].position - _circles[0].position);
		var mesh_3_6 = LineBuilder.Quad(_circles[3].position + left, new Vector3(thickness, 0, 0), _circles[6].position - _circles[3].position);

		var mesh_1_4 = LineBuilder.Quad(_circles[1].position + left, new Vector3(thickness, 0, 0), _circles[4].position - _circles[1].position);
		var mesh_4_7 = LineBuilder.Quad(_circles[4].position + left, new Vector3(thickness, 0, 0), _circles[7].position - _circles[4].position);

		var mesh_2_5 = LineBuilder.Quad(_circles[2].position + left, new Vector3(thickness, 0, 0), _circles[5].position - _circles[2].position);
		var mesh_5_8 = LineBuilder.Quad(_circles[5].position + left, new Vector3(thickness, 0, 0), _circles[8].position - _circles[5].position);

		// The diagonals use width vectors at 45 degrees, half the thickness along each axis.
		var mesh_0_4 = LineBuilder.Quad(_circles[0].position + left, new Vector3(thickness / 2, thickness / 2, 0), _circles[4].position - _circles[0].position);
		var mesh_4_8 = LineBuilder.Quad(_circles[4].position + left, new Vector3(thickness / 2, thickness / 2, 0), _circles[8].position - _circles[4].position);

		var mesh_6_4 = LineBuilder.Quad(_circles[6].position + left, new Vector3(thickness / 2, -thickness / 2, 0), _circles[4].position - _circles[6].position);
		var mesh_4_2 = LineBuilder.Quad(_circles[4].position + left, new Vector3(thickness / 2, -thickness / 2, 0), _circles[2].position - _circles[4].position);


		var meshes = new Mesh[] { mesh_0_1, mesh_1_2, mesh_3_4, mesh_4_5, mesh_6_7, mesh_7_8, mesh_0_3, mesh_3_6, mesh_1_4, mesh_4_7, mesh_2_5, mesh_5_8, mesh_0_4, mesh_4_8, mesh_6_4, mesh_4_2	/* cross lines */ };
		var combines = new CombineInstance[meshes.Length];

		for (int i = 0; i < combines.Length; i++)
		{
			combines[i].mesh = meshes[i];
			// The circle positions are in world space, and the inverse of localToWorldMatrix maps
			// them back into this object's local space for the MeshFilter.
			combines[i].transform = transform.localToWorldMatrix.inverse;
		}

		if (gridLinesMeshFilter == null)
		{
			// An existing MeshFilter or MeshRenderer on the object is reused instead of adding a
			// second one.
			gridLinesMeshFilter = GetComponent<MeshFilter>() == null ? gameObject.AddComponent<MeshFilter>() : GetComponent<MeshFilter>();
		}

		if (gridLinesMeshRenderer == null)
		{
			gridLinesMeshRenderer = GetComponent<MeshRenderer>() == null ? gameObject.AddComponent<MeshRenderer>() : GetComponent<MeshRenderer>();
			// The material is loaded only when the renderer is first found or created, and Update
			// reads its _TintColor.
			gridLinesMeshRenderer.material = Resources.Load<Material>("Particles/PulsedLineH");
		}

		// A new Mesh is assigned on each rebuild, and combining with true merges all strips into
		// one submesh.
		gridLinesMeshFilter.mesh = new Mesh();
		gridLinesMeshFilter.mesh.CombineMeshes(combines, true);
	}

	/// <summary>
	/// Shrinks one circle at once to hidden size, using _circlesRadius rather than that circle's
	/// own radius. Update then eases it back.
	/// </summary>
	public void SetCircleSize(int id)
	{
		_circles[id].sprite_renderer.transform.localScale = Vector3.one * _circlesRadius * _circlesHiddenSizeMult;
	}

	public void SetCircleColor(int id, Color color)
	{
		_circles[id].sprite_renderer.color = color;
	}

	public void SetEntryText(string text)
	{
		if (m_entryText != null)
			m_entryText.text = text;
	}

	/// <summary>
	/// A grid cell or the pointer probe. pair1 to pair8 hold the circles that linked into this one,
	/// filled in slot order by SelectCircles.
	/// </summary>
	private class Circle
	{
		public Vector3 position;
		public float radius;
		public int id;

		public Circle pair1;
		public Circle pair2;
		public Circle pair3;
		public Circle pair4;
		public Circle pair5;
		public Circle pair6;
		public Circle pair7;
		public Circle pair8;

		public SpriteRenderer sprite_renderer;

		/// <summary>
		/// Used for the pointer probe. Its id of -1 never matches a grid id from 1 to 9.
		/// </summary>
		public Circle(Vector3 position, float radius)
		{
			this.position = position;
			this.radius = radius;
			this.id = -1;
		}

		public Circle(Vector3 position, float radius, int id)
		{
			this.position = position;
			this.radius = radius;
			this.id = id;
		}

		public void SetPair1(Circle pair)
		{
			this.pair1 = pair;
		}
		public void SetPair2(Circle pair)
		{
			this.pair2 = pair;
		}
		public void SetPair3(Circle pair)
		{
			this.pair3 = pair;
		}
		public void SetPair4(Circle pair)
		{
			this.pair4 = pair;
		}
		public void SetPair5(Circle pair)
		{
			this.pair5 = pair;
		}
		public void SetPair6(Circle pair)
		{
			this.pair6 = pair;
		}
		public void SetPair7(Circle pair)
		{
			this.pair7 = pair;
		}
		public void SetPair8(Circle pair)
		{
			this.pair8 = pair;
		}

		public void Unpair1()
		{
			pair1 = null;
		}
		public void Unpair2()
		{
			pair2 = null;
		}
		public void Unpair3()
		{
			pair3 = null;
		}
		public void Unpair4()
		{
			pair4 = null;
		}
		public void Unpair5()
		{
			pair5 = null;
		}
		public void Unpair6()
		{
			pair6 = null;
		}
		public void Unpair7()
		{
			pair7 = null;
		}
		public void Unpair8()
		{
			pair8 = null;
		}

		public void UnpairAll()
		{
			Unpair1();
			Unpair2();
			Unpair3();
			Unpair4();
			Unpair5();
			Unpair6();
			Unpair7();
			Unpair8();
		}

		/// <summary>
		/// True when any pair slot holds a link. Update uses it to draw the circle as selected.
		/// </summary>
		public bool IsPaired()
		{
			return
				!(pair1 == null && pair2 == null && pair3 == null &&
				pair4 == null && pair5 == null && pair5 == null &&
				pair6 == null && pair7 == null && pair8 == null);
		}

		/// <summary>
		/// True when the two discs overlap or touch. The test is centre distance in the x-y plane
		/// &lt;= the sum of the radii, so the pointer's depth offset does not count.
		/// </summary>
		public bool Intersects(Circle circle)
		{
			return Vector2.Distance(this.position, circle.position) - circle.radius <= this.radius;
		}

		/// <summary>
		/// Treats position as local to the given transform.
		/// </summary>
		public Vector3 GetWorldPosition(Transform transform)
		{
			return transform.TransformPoint(position);
		}

		/// <summary>
		/// Lets a Circle be used wherever a Vector3 position is expected.
		/// </summary>
		public static implicit operator Vector3(Circle circle)
		{
			return circle.position;
		}
	}
}

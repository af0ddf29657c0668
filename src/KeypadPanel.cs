/*
 * Numeric keypad that feeds button presses into the input panel it extends, follows an optional
 * anchor and mirrors the typed text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeypadPanel : InputPanel
{
    [SerializeField]
    private Button enterButton;
    [SerializeField]
    private Button eraseButton;
    [SerializeField]
    private Button[] key_buttons;

	[SerializeField]
	private Transform m_anchor;
	[SerializeField]
	private Text m_entryText;

    protected virtual void Start()
	{
        if (eraseButton != null)
        {
            eraseButton.onClick.AddListener(delegate { CE(); });
        }

        if (enterButton != null)
        {
            enterButton.onClick.AddListener(_onEnter);
        }
		// Button i types digit i. Copying i into number gives each listener its own value, because
		// a lambda that captures the for-loop variable would see its final value.
		for(int i = 0; i < key_buttons.Length; ++i)
        {
            int number = i;
            key_buttons[i].onClick.AddListener(() => AddNumberToAnswer(number));
        }
		
	}

	private void Update()
    {
		if(m_anchor != null)
        { 
            transform.position = m_anchor.position;
            transform.rotation = m_anchor.rotation;
        }
        // The typed number shows in the entry text, as the lines panel shows its own.
        if (m_entryText != null)
            m_entryText.text = m_text;
    }

    private void _onEnter()
    {
        // Enter is ignored while the panel is locked.
        if(IsLocked)
        {
            return;
        }

        onEnter();
    }

    public void CE()
    {
        Clear();
    }
}

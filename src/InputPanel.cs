/*
 * Collects a short typed number as text, appending input only while unlocked and under a length
 * cap, and parses it when the answer is read; Lock toggles input and raises the matching event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class InputPanel : MonoBehaviour {
	public UAction onEnter = new UAction(() => { });

	protected int maxSize = 4;
	protected bool m_isLocked = false;
    protected string m_text = string.Empty;

	public UAction onLocked = new UAction(() => { });
	public UAction onUnlocked = new UAction(() => { });

	//------------------------------------------------------------------------------------
	public bool IsLocked {
		get {
			return m_isLocked;
		}
	}

	public int GetAnswer () {
		int result;
		// TryParse leaves result at 0 on empty or non-numeric text, so an empty answer reads as 0.
		Int32.TryParse (m_text, out result);

		return result;
	}

	public void Clear () {
		m_text = string.Empty;
	}

	public  void Lock(bool _lock) {
		m_isLocked = _lock;

		if (_lock) {
			onLocked.Invoke ();
		} else {
			onUnlocked.Invoke ();
		}
	}

	/// <summary>
	/// Adds the number to answer.
	/// </summary>
	public void AddNumberToAnswer(int number) {
		if (IsLocked) {
			return;
		}

		if (m_text.Length < maxSize) {
			m_text += number.ToString ();
		}
	}

	public void AddNumberToAnswer(string number) {
		if (IsLocked) {
			return;
		}

		// The cap is checked before appending, so a multi-character string added at length 3 can
		// take the text past four characters.
		if (m_text.Length < maxSize) {
			m_text += number;
		}
	}

	//------------------------------------------------------------------------------------
	public virtual void OnRightAnswer() {
	}

	//------------------------------------------------------------------------------------
}

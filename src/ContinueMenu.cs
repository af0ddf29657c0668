/*
 * Shows a countdown in a text field, one number per second, each time the menu is enabled.
 */
using UnityEngine;
using System.Collections;

public class ContinueMenu : MonoBehaviour {
	[SerializeField] UnityEngine.UI.Text m_text;
	[SerializeField] int _countTo;
	[SerializeField] int _countrFrom = 5;

	void OnEnable()
	{
		CountDown();
	}


	public void CountDown()
	{
		StartCoroutine(_CountDown());
	}

	IEnumerator _CountDown()
	{
		// Counts one step per second from _countrFrom toward _countTo; _countTo itself is never
		// shown. From 5 to 0, the text shows 5, 4, 3, 2 and 1. Each enable starts another
		// coroutine.
		for (int i = _countrFrom; i != _countTo;)
		{
			m_text.text = i.ToString();
			yield return new WaitForSeconds(1);

			if (_countrFrom > _countTo)
			{
				
				i--;
			}
			else
			{
				i++;
			}
		}
	}

}

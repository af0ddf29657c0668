/*
 * Shows energy as the scale of a bar. With unlimited energy, the bar is filled and an infinity
 * marker is shown. Otherwise the bar starts empty and animates toward the current fraction of
 * energy on every amount change.
 */
using UnityEngine;
using System.Collections;

public class EnergyBar : MonoBehaviour {
	[SerializeField] Transform m_Bar;
	[SerializeField] GameObject infinity_holder;
	Vector3 _fillnessScale= Vector3.zero;
	[SerializeField] float _fillTime = 1.0f;
	[SerializeField] Vector3 minFillSize = new Vector3(0, 1, 1);
	[SerializeField] Vector3 maxFillSize = Vector3.one;

    private void Start()
    {
		UpdateBar();
	}

    private void OnEnable()
	{
		// With unlimited energy, no handler is added, so the bar stays full.
		if (Soomla.Store.StoreInfo.GetItemByItemId(Soomla.Store.MathRunStoreAsset.UNLIMITED_ENERGY.ItemId).GetBalance() > 0)
		{
			infinity_holder.SetActive(true);
			m_Bar.transform.localScale = maxFillSize;
		}
		else
		{
			infinity_holder.SetActive(false);
			if (m_Bar!=null)
			{
				m_Bar.transform.localScale = minFillSize;
				UpdateBar();
			}
			ItemsManager.onAmountChange += UpdateBar;
		}
	}
	private void OnDisable()
	{
		ItemsManager.onAmountChange -= UpdateBar;
	}


	public void UpdateBar()
    {
		if (ItemsManager.manager != null)
		{
			// For example, 2 of 5 points gives an InverseLerp of 0.4. Between (0,1,1) and (1,1,1),
			// that yields a scale of (0.4,1,1).
			_fillnessScale = Vector3.Lerp(minFillSize, maxFillSize, Mathf.InverseLerp(0, EnergyPointsManager.energyManager.MaxAmount, EnergyPointsManager.energyManager.Amount));
			// Each call starts another coroutine. Several may run at the same time, all of them
			// moving toward the latest _fillnessScale.
			StartCoroutine(_fillBar());
		}
	}

	IEnumerator _fillBar()
	{
		// The step takes unscaled time so the bar still fills when the game is slowed or paused.
		// The loop stops within 0.01 and then snaps to the target.
		while (Vector3.Distance(m_Bar.transform.localScale, _fillnessScale)> 0.01f)
		{
			// The fraction applies to the remaining distance each frame, so the bar eases out. At
			// 60 fps with _fillTime 1, each frame covers about 1.7% of the gap.
			m_Bar.transform.localScale = Vector3.Lerp(m_Bar.transform.localScale, _fillnessScale, Time.unscaledDeltaTime / _fillTime);
			yield return new WaitForEndOfFrame();
		}
		m_Bar.transform.localScale = _fillnessScale;
    }
}

/*
 * Models one achievement whose unlocked flag is stored in PlayerPrefs under its id, as 1 or 0. The
 * caller supplies a check delegate, run by CheckCondition, and optionally a binding delegate, run
 * by Bind. Achive stores the unlock and raises AchievementsEvents.OnAchivmentAchived with the
 * achieve message. The achived property reads PlayerPrefs, while IsAchivied returns only the
 * in-memory field, which stays false until achived is set or Achive runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievement
{
	protected string _achivmentId;
	protected bool _achived;

	protected string _achiveMessage;
	protected bool _bindOnInitializaing;

	/// <summary>
	/// Both delegates start as no-ops, so an achievement built without them can still be checked or
	/// bound.
	/// </summary>
	protected System.Action CheckAciton = () => { };
	protected System.Action callCheck = () => { };

	string _name;

	object _img;

	public Achievement(string name, string achivmentId, object img = null)
	{
		this.name = name;
		this.achivmentId = achivmentId;
		this.img = img;
	}
	public Achievement(string name, string achivmentId, string onachieveMessage, object img = null)
	{
		this.name = name;
		this.achivmentId = achivmentId;
		this._achiveMessage = onachieveMessage;
		this.img = img;
	}
	public Achievement(string name, string achivmentId, string onachieveMessage, System.Action checkAction, object img = null)
	{
		this.name = name;
		this.achivmentId = achivmentId;
		this._achiveMessage = onachieveMessage;
		CheckAciton = checkAction;
		this.img = img;
	}

	/// <summary>
	/// This is the only constructor that sets callCheck and the flag that makes Init call Bind.
	/// </summary>
	public Achievement(string name, string achivmentId, string onachieveMessage, System.Action checkAction, System.Action callCheck, bool _bindOnInitializaing, object img = null)
	{
		this.name = name;
		this.achivmentId = achivmentId;
		this._achiveMessage = onachieveMessage;
		CheckAciton = checkAction;

		this.callCheck = callCheck;
		this._bindOnInitializaing = _bindOnInitializaing;
		this.img = img;
	}

	public string achivmentId
	{
		get
		{
			return _achivmentId;
		}
		private set
		{
			_achivmentId = value;
		}
	}

	public bool achived
	{
		get
		{
			// A missing key reads as 0, and any stored value other than 1 counts as not achieved.
			if (PlayerPrefs.GetInt(achivmentId, 0) == 1)
				return true;
			else
				return false;
		}
		set
		{
			PlayerPrefs.SetInt(achivmentId, value ? 1 : 0);
			_achived = value;
		}
	}
	public string achieveMessage { get { return _achiveMessage; } }

	public bool bindOnInitializaing { get { return _bindOnInitializaing; } }


	public string name
	{
		get
		{
			return _name;
		}
		private set
		{
			_name = value;
		}
	}

	public object img
	{
		get
		{
			return _img;
		}
		private set
		{
			_img = value;
		}
	}


	public virtual void CheckCondition()
	{
		if (CheckAciton != null)
		{
			CheckAciton();
		}
	}

	protected virtual void _onAchived()
	{
		_achived = true;
		// The value is written before the event fires, so listeners that read achived already see
		// true.
		PlayerPrefs.SetInt(achivmentId, 1);
		AchievementsEvents.OnAchivmentAchived(this, _achiveMessage);
	}

	public void Achive()
	{
		_onAchived();
	}

	public virtual bool IsAchivied()
	{
		return _achived;
	}

	public void Bind()
	{
		callCheck();
	}

	public virtual void EditMessage(string message)
	{
		_achiveMessage = message;
	}

	public virtual void EditName(string name)
	{
		this.name = name;
	}
}

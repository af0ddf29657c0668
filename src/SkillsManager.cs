/*
 * Keeps the use counts of the "Freeze" and "Skip" skills in step with their Soomla store balances.
 * Counts are read from the store once it is initialized and at each game start, spent locally
 * through UseSkill, and written back on game over and on application pause. A balance change on a
 * skill's good resets that skill's count, and each count change is reported through static
 * delegates that listeners attach by name through IBindable.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;

public class SkillsManager : MonoBehaviour, IBindable
{
    // Singleton
    public static SkillsManager manager;

    // Delegates
    public static UAction onAmountChange = delegate
    {
    };

    /// <summary>
    /// Receives the skill key and its new count; the empty starting handler lets it be invoked
    /// without a null check.
    /// </summary>
    public static UAction<string, int> onAmountChange_TWO_PARAMS = delegate
    {
    };

    // This variable is a storage for all active skills (variables with type inherited from Skill)
    Dictionary<string, Skill> _skillsStorage = new Dictionary<string, Skill>();

    // Events
    public static UAction<string, int, int> OnSkillUsed = delegate { };

    void OnEnable()
    {
        // The most recently enabled instance becomes the shared one; OnDisable clears it.
        manager = this;
        StoreEvents.OnGoodBalanceChanged += onGoodsBalanceChanged;
    }

    void OnDisable()
    {
        // The director may already be gone when this is disabled, so its events are only
        // unsubscribed if it exists.
        if (GamePlayDirector.gamePlayDirector != null)
        {
            GamePlayDirector.gamePlayDirector.onGameStart -= UpdateSkills;
            GamePlayDirector.gamePlayDirector.onGameOver -= SaveSkills;
        }

        StoreEvents.OnGoodBalanceChanged -= onGoodsBalanceChanged;
        manager = null;
    }

    void Start()
    {

        // Skills are only created once the store is ready, so before that the storage is empty and
        // the other methods see no skills.
        if (SoomlaStore.Initialized)
        {
            onStoreInitialized();
        }
        else
        {
            StoreEvents.OnSoomlaStoreInitialized += onStoreInitialized;
        }

        if (GamePlayDirector.gamePlayDirector != null)
        {
            GamePlayDirector.gamePlayDirector.onGameStart += UpdateSkills;
            GamePlayDirector.gamePlayDirector.onGameOver += SaveSkills;
        }
        else
        {
            // If the director does not exist yet, the subscription waits for its initialization.
            GamePlayDirector.onInit += delegate
            {
                GamePlayDirector.gamePlayDirector.onGameStart += UpdateSkills;
                GamePlayDirector.gamePlayDirector.onGameOver += SaveSkills;
            };
        }

    }

    void onStoreInitialized()
    {
        // Runs once per registration; a new dictionary replaces any earlier skills, and
        // UpdateSkills fills their counts from the store.
        StoreEvents.OnSoomlaStoreInitialized -= onStoreInitialized;
        _skillsStorage = new Dictionary<string, Skill>();
        _skillsStorage.Add("Freeze", new FreezeSkill());
        _skillsStorage.Add("Skip", new SolveSkill());
        UpdateSkills();
    }

    void onGoodsBalanceChanged (VirtualItem item, int total, int added)
    {
        // Only the skill of the changed good follows the store, so unsaved uses of the others are
        // kept.
        foreach (KeyValuePair<string, Skill> skill in _skillsStorage)
        {
            if (skill.Value.GetItemId() == item.ItemId)
            {
                skill.Value.SetAmount(total);
                onAmountChange_TWO_PARAMS(skill.Key, skill.Value.amount);
            }
        }
    }

    public void UpdateSkills()
    {
        List<string> keys = new List<string>(_skillsStorage.Keys);
        foreach (string key in keys)
        {
            Skill skill = _skillsStorage[key];
            // Overwrites each local count with the store balance, discarding uses not yet saved.
            skill.SetAmount(StoreInventory.GetItemBalance(skill.GetItemId()));
            onAmountChange_TWO_PARAMS(key, skill.amount);
        }
    }

    /*
	 * Save skills amount to local storage
	 */ 
    void SaveSkills()
    {
        // Pushes local counts into the store. Each write's balance event sets that skill's count
        // from the store; all counts are taken before the first write.
        Dictionary<string, int> amounts = _skillsStorage.Values.ToDictionary(skill => skill.GetItemId(), skill => skill.amount);
        foreach (KeyValuePair<string, int> amount in amounts)
        {
            StoreInfo.GetItemByItemId(amount.Key).ResetBalance(amount.Value);
        }
    }

    /*
	 * Get skill
	 */
    public Skill GetSkill(string key)
    {
        // Throws KeyNotFoundException for an unknown key, including any key asked for before the
        // store is initialized.
        return _skillsStorage[key];
    }

    /*
	 * Use skill
	 */
    public void UseSkill(string key)
    {
        Skill skill;
        // A use needs a known skill with a count above zero that is not already running, a player
        // block that is not done, and a director that allows skills; with a count of 1, one use
        // leaves 0 and the next call does nothing.
        if (this._skillsStorage.TryGetValue(key, out skill) && skill.amount > 0 && !skill.IsInUse() && !BlocksController.blocksController.PlayerBlock.isDone && GamePlayDirector.gamePlayDirector.canUseSkills)
        {
			// Skill is active!
			skill.Use ();
			// Decrease skill amount
			skill.Take (1);
			// Update indicators
			if (onAmountChange_TWO_PARAMS != null) onAmountChange_TWO_PARAMS.Invoke(key, skill.amount);
			// Fire onSkillUsed event
            if (OnSkillUsed != null) OnSkillUsed.Invoke(skill.GetItemId(), skill.amount, 1);
        }
    }

    /*
	 * IBindable implementation
	 */
    public virtual void Bind(string target, UAction action)
    {
        // Only the "onAmountChange" target is recognized; any other name is ignored.
        switch (target)
        {
            case "onAmountChange":
                onAmountChange += action;
                break;
        }
    }

    public void Bind(string target, UAction<string, int> action)
    {
        switch (target)
        {
            case "onAmountChange_TWO_PARAMS":
                onAmountChange_TWO_PARAMS += action;
                break;
        }
    }

    public virtual void Unbind(string target, UAction action)
    {
        switch (target)
        {
            case "onAmountChange":
                onAmountChange -= action;
                break;
        }
    }

    public virtual void Unbind(string target, UAction<string, int> action)
    {
        switch (target)
        {
            case "onAmountChange_TWO_PARAMS":
                onAmountChange_TWO_PARAMS -= action;
                break;
        }
    }

    /// <summary>
    /// Resets to an empty handler rather than null, so invoking the delegate still works.
    /// </summary>
    public virtual void UnbindAll(string target)
    {
        switch (target)
        {
            case "onAmountChange":
                onAmountChange = delegate { };
                break;
            case "onAmountChange_TWO_PARAMS":
                onAmountChange_TWO_PARAMS = delegate { };
                break;
        }
    }

    void OnApplicationPause()
    {
        // Pausing pushes the local counts into the store.
        SaveSkills();
    }
}

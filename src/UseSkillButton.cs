/*
 * Shows the stored amount of one skill, chosen by its serialized key, and asks the skills manager
 * to use that skill when Use is called. The amount is read on enable, then kept current from
 * amount-change events, which carry a key and are ignored for other skills.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseSkillButton : MonoBehaviour {

    [SerializeField] string skillKey;
    [SerializeField] Text _amountText;

    private void OnEnable()
    {
        SkillsManager.onAmountChange_TWO_PARAMS += UpdateAmount;
        LoadAmount();
    }
    private void OnDisable()
    {
        SkillsManager.onAmountChange_TWO_PARAMS -= UpdateAmount;
    }

    public void Use()
    {
        SkillsManager.manager.UseSkill(skillKey);
    }

    void UpdateAmount(string key, int amount)
    {
        if (_amountText != null && key == skillKey)
            _amountText.text = amount.ToString();
    }

    void LoadAmount()
    {
        _amountText.text = SkillsManager.manager != null ? SkillsManager.manager.GetSkill(skillKey).amount.ToString() : "0";
    }

}

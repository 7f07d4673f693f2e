/*
 * Shows equipment set bonuses. Start dresses each preview character in one set and shows the first
 * set. Each of the ten OnCharacter handlers picks a 0-based index and calls SetList. SetList
 * lights the matching focus object and shows that set's name, its buff formatted into the
 * crew_atk_speed text, and its description.
 */
using UnityEngine;

public class EquipmentSetPopup : Popup
{
    public UILabel titleLabel;

    public CharacterPartsManager[] characters;
    public GameObject[] focusObjs;

    public UILabel nameLabel;
    public UILabel descLabel;

    /// <summary>
    /// 0-based index into equipmentSetBonus and focusObjs. It starts at 0, so Start shows the first
    /// set.
    /// </summary>
    private int currentSelect;

    public void OnCharacter1()
    {
        currentSelect = 0;
        SetList();
    }

    public void OnCharacter2()
    {
        currentSelect = 1;
        SetList();
    }

    public void OnCharacter3()
    {
        currentSelect = 2;
        SetList();
    }

    public void OnCharacter4()
    {
        currentSelect = 3;
        SetList();
    }

    public void OnCharacter5()
    {
        currentSelect = 4;
        SetList();
    }

    public void OnCharacter6()
    {
        currentSelect = 5;
        SetList();
    }

    public void OnCharacter7()
    {
        currentSelect = 6;
        SetList();
    }

    public void OnCharacter8()
    {
        currentSelect = 7;
        SetList();
    }

    public void OnCharacter9()
    {
        currentSelect = 8;
        SetList();
    }

    public void OnCharacter10()
    {
        currentSelect = 9;
        SetList();
    }

    public void SetList()
    {
        for (int i = 0; i < focusObjs.Length; i++)
        {
            // Exactly one focus object stays lit when currentSelect is within range.
            focusObjs[i].SetActive(i == currentSelect);
        }

        EquipmentSetBonus data = GameManager.Instance.equipmentSetBonus[currentSelect];

        nameLabel.text = GameManager.Instance.GetEquipSetName(data.id) +"  ("+string.Format( GameManager.Instance.GetText("crew_atk_speed"),data.buff)+")";
        descLabel.text = GameManager.Instance.GetEquipSetDesc(data.id);
    }

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("set_effect"); 

        // characters needs at least as many entries as equipmentSetBonus, because each set goes to
        // the preview with the same index.
        for (int i = 0; i < GameManager.Instance.equipmentSetBonus.Count; i++)
        {
            characters[i].SetEquipmentSet(GameManager.Instance.equipmentSetBonus[i].id);
        }
        SetList();
    }
}

/*
 * Places battle characters on the stage. Crews are instantiated from Resources into per-slot
 * parents, and monsters are preloaded in batches of ten into a dictionary keyed by index, then
 * shown one at a time. Monsters alternate between two stage slots, each drawn through its own
 * UITexture, so one can fade out while the next appears. MonsterCharacter's death handler starts
 * that fade and stores it in textureTweener, and SetMonster finishes it before reusing a slot.
 * LoadMonsterObj or LoadOverLimitMonster must fill the dictionary before SetMonster or
 * DestoryMonster index it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;


[Serializable]
public class BattleStageCharacterData
{
    public int idx;
    public Transform parent;
    public int layer;
}

public class BattleStageManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by the idx passed to LoadCrew, so that idx must be within this array's bounds.
    /// </summary>
    public BattleStageCharacterData[] crewStageData;

    public BattleStageCharacterData monsterStageData1;
    public BattleStageCharacterData monsterStageData2;

    public Transform effectParent;
    public int effectLayer;

    public Vector3 transformScale;

    public UITexture monsterTexture1;
    public UITexture monsterTexture2;

    /// <summary>
    /// Fade-out tween of the last dying monster's texture, set by MonsterCharacter and cleared when
    /// that fade completes.
    /// </summary>
    public Tweener textureTweener;

    /// <summary>
    /// Preloaded monsters keyed by index. LoadMonsterObj uses startIdx to startIdx+9 and
    /// LoadOverLimitMonster uses 1 to 10.
    /// </summary>
    private Dictionary<int, MonsterCharacter> monsters = new Dictionary<int, MonsterCharacter>();

    /// <summary>
    /// Monster last shown in each slot, hidden when that slot is reused.
    /// </summary>
    private GameObject monsterObj1;
    private GameObject monsterObj2;

    /// <summary>
    /// Instantiates the prefab at crew.path under slot idx and resets its scale and position. It
    /// then moves the skill's effect objects under effectParent so they render on the effect layer
    /// instead of the crew slot's layer.
    /// </summary>
    public CrewCharacter LoadCrew(int idx, CrewData crew)
    {
        var crewPrefab = Resources.Load(crew.path) as GameObject;
        var obj = Instantiate(crewPrefab);
        
        obj.transform.parent = crewStageData[idx].parent;
        obj.transform.localScale = transformScale;
        obj.transform.localPosition = Vector3.zero;

        var character = obj.GetComponent<CrewCharacter>();

        if (character.skill.effect != null)
        {
            character.skill.effect.transform.parent = effectParent;
            GameManager.Instance.SetLayerChild(character.skill.effect.gameObject, effectLayer);
        }

        if (character.skill.skillEffect != null)
        {
            character.skill.skillEffect.transform.parent = effectParent;
            GameManager.Instance.SetLayerChild(character.skill.skillEffect.gameObject, effectLayer);
        }

        if (character.skill.skillAni != null)
        {
            character.skill.skillAni.transform.parent = effectParent;
            GameManager.Instance.SetLayerChild(character.skill.skillAni.gameObject, effectLayer);
        }

        // Runs after the effects were moved out from under obj, so the crew layer does not
        // overwrite the effect layer.
        GameManager.Instance.SetLayerChild(obj, crewStageData[idx].layer);
        character.crewId = crew.id;
        character.crewType = crew.type;
        obj.gameObject.SetActive(true);

        return character;
    }

    /// <summary>
    /// LoadCrew reparented the effects under effectParent, so destroying the crew object alone
    /// would leave them behind, and each is destroyed separately.
    /// </summary>
    public void DestroyCrew(CrewCharacter character)
    {
        Destroy(character.gameObject);

        if (character.skill.effect != null)
        {
            Destroy(character.skill.effect.gameObject);
        }

        if (character.skill.skillEffect != null)
        {
            Destroy(character.skill.skillEffect.gameObject);
        }

        if (character.skill.skillAni != null)
        {
            Destroy(character.skill.skillAni.gameObject);
        }
            
        Destroy(character);
    }

    /// <summary>
    /// Replaces all preloaded monsters with the ten whose info indices run from startIdx to
    /// startIdx+9, so startIdx 11 loads keys 11 to 20. New instances stay where Instantiate puts
    /// them until SetMonster parents them.
    /// </summary>
    public void LoadMonsterObj(int startIdx)
    {

        foreach(var kv in monsters )
        {
            Destroy(kv.Value.gameObject);
        }

        monsters.Clear();

        for (int i = startIdx; i < startIdx + 10; i++)
        {
            MonsterInfo info = GameManager.Instance.GetMonsterInfo(i);

            var monsterPrefab = Resources.Load(info.path) as GameObject;
            var obj = Instantiate(monsterPrefab);

            var monster = obj.GetComponent<MonsterCharacter>();
            monster.monsterId = info.id;

            monsters.Add(i, monster);
            
        }
    }

    /// <summary>
    /// Shows monster idx. Odd indices go to slot 1 and even ones to slot 2, so consecutive monsters
    /// alternate: idx 3 uses slot 1 and idx 4 uses slot 2.
    /// </summary>
    public MonsterCharacter SetMonster(int idx)
    {
        // Finishes any running fade to its end value before the textures' depth and alpha are
        // reset below.
        if(textureTweener != null)
        {
            textureTweener.Kill(true);
        }

        // Asks BattleManager to load more monsters when idx is outside the current batch; the
        // lookups below expect idx to be present afterwards.
        if (!monsters.ContainsKey(idx))
        {
            BattleManager.Instance.LoadMonsterObj();
        }

        if (idx % 2 == 1)
        {
            if (monsterObj1 != null && monsterObj1.activeSelf)
                monsterObj1.SetActive(false);

            monsters[idx].transform.parent = monsterStageData1.parent;
            GameManager.Instance.SetLayerChild(monsters[idx].gameObject, monsterStageData1.layer);

            monsters[idx].thisTexture = monsterTexture1;
            // Depth 200 against 199 draws the new monster's texture over the other slot, which may
            // still be fading out.
            monsterTexture1.depth = 200;
            monsterTexture2.depth = 199;
            monsterTexture1.alpha = 1;

            monsterTexture1.gameObject.SetActive(true);

            monsterObj1 = monsters[idx].gameObject;
        }

        else
        {
            if (monsterObj2 != null && monsterObj2.activeSelf)
                monsterObj2.SetActive(false);

            monsters[idx].transform.parent = monsterStageData2.parent;
            GameManager.Instance.SetLayerChild(monsters[idx].gameObject, monsterStageData2.layer);

            monsters[idx].thisTexture = monsterTexture2;
            monsterTexture1.depth = 199;
            monsterTexture2.depth = 200;
            monsterTexture2.alpha = 1;

            monsterTexture2.gameObject.SetActive(true);

            monsterObj2 = monsters[idx].gameObject;
        }

        // Reset after reparenting so the monster sits at its new slot's origin at the shared
        // scale.
        monsters[idx].transform.localScale = transformScale;
        monsters[idx].transform.localPosition = Vector3.zero;

        monsters[idx].gameObject.SetActive(true);

        return monsters[idx];
    }

    /// <summary>
    /// Only hides the monster and its texture; the instance stays in the dictionary and SetMonster
    /// can show it again.
    /// </summary>
    public void DestoryMonster(int idx)
    {
        monsters[idx].gameObject.SetActive(false);
        monsters[idx].thisTexture.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills keys 1 to 10 with ten instances of the same prefab, replacing the current batch.
    /// </summary>
    public void LoadOverLimitMonster(string path)
    {
        foreach (var kv in monsters)
        {
            Destroy(kv.Value.gameObject);
        }

        monsters.Clear();

        var monsterPrefab = Resources.Load(path) as GameObject;

        for(int i = 1; i <= 10; i++)
        {
            var obj = Instantiate(monsterPrefab);
            monsters.Add(i, obj.GetComponent<MonsterCharacter>());
        }
    }
}

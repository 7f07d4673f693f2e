/*
 * Dresses character animations in equipment. For each AfterEffectAnimation in anis, SetAniParts
 * finds sprite parts whose names contain the constants below and swaps their texture to the
 * equipment's texture name. The public entry points only choose which equipment records to apply:
 * the tutorial record, one given record, the player's current gear, or a whole set. Each of them
 * ends in SetAniParts.
 */
using UnityEngine;

public class CharacterPartsManager : MonoBehaviour
{
    /// <summary>
    /// Matched with Contains, so any sprite whose name includes one of these strings counts as that
    /// part.
    /// </summary>
    private const string armArmorName1 = "ch01_arm01_clothes";
    private const string armArmorName2 = "ch01_arm02_clothes";
    private const string bodyArmorName = "ch01_body_clothes";
    private const string footArmorName1 = "ch01_foot01_armor";
    private const string footArmorName2 = "ch01_foot02_armor";
    private const string headArmorName = "ch01_head_armor";

    private const string shieldName = "ch01_shield";
    private const string swordName = "ch01_wooden sword";

    private const string headName = "ch01_hair"; //대머리
    private const string footName = "ch01_foot01";

    public AfterEffectAnimation[] anis;

    /// <summary>
    /// Applies equipmentModel entry 6 to every animation, then closes the loading screen. Unlike
    /// the other entry points, it does not skip null slots in anis.
    /// </summary>
    public void SetTutorial()
    {
        for (int i = 0; i < anis.Length; i++)
        {
            SetAniParts(anis[i], GameManager.Instance.equipmentModel[6]);

        }
        UIManager.Instance.CloseLoading();
    }

    public void SetEquipmentData(EquipmentData data)
    {
        for (int i = 0;i < anis.Length; i++)
        {
            if(anis[i] != null)
                SetAniParts(anis[i], data);
        }
    }

    /// <summary>
    /// Each value in currentEquipment is a key into equipmentModel, and every equipped record is
    /// applied to every animation.
    /// </summary>
    public void SetPlayerCharacter()
    {
        for(int i = 0; i < anis.Length; i++)
        {
            if (anis[i] != null)
            {
                foreach (var kv in GameManager.Instance.PlayerData.currentEquipment)
                {
                    var equip = GameManager.Instance.equipmentModel[kv.Value];
                    SetAniParts(anis[i], equip);
                }
            }
        }
    }

    /// <summary>
    /// Applies every equipment record whose key, integer-divided by 100, equals id. Keys 300 to 399
    /// belong to set 3, so key 305 gives 3 and matches id 3.
    /// </summary>
    public void SetEquipmentSet(int id)
    {
        for (int i = 0; i < anis.Length; i++)
        {
            if (anis[i] != null)
            {
                foreach (var kv in GameManager.Instance.equipmentModel)
                {
                    if(kv.Key / 100 == id)
                    {
                        SetAniParts(anis[i], kv.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans one animation's sprites for the part matching data.equipType. HEAD, BODY and SHIELD
    /// stop at the first matching sprite, while WEAPON, ARMS and BOOTS keep scanning so every
    /// matching sprite is updated. Equipment types not listed here leave the animation unchanged.
    /// </summary>
    private void SetAniParts(AfterEffectAnimation ani, EquipmentData data)
    {
        for (int i = 0; i < ani.sprites.Count; i++)
        {

            if (data.equipType == EquipmentType.HEAD && ani.sprites[i].name.Contains(headArmorName))
            {
                if(data.texture == headName) //대머리면 오브젝트를 꺼야한다.
                {
                    ani.sprites[i].gameObject.SetActive(false);
                    break;
                }
                // Reactivated in case a bald texture hid this sprite on an earlier call.
                ani.sprites[i].gameObject.SetActive(true);
                AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                aniSprite.SetTexture(data.texture);
                
                break;
            }
            else if (data.equipType == EquipmentType.BODY && ani.sprites[i].name.Contains(bodyArmorName))
            {
                ani.sprites[i].gameObject.SetActive(true);
                AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                aniSprite.SetTexture(data.texture);

                break;
            }
            else if(data.equipType == EquipmentType.SHIELD && ani.sprites[i].name.Contains(shieldName))
            {
                ani.sprites[i].gameObject.SetActive(true);
                AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                aniSprite.SetTexture(data.texture);

                break;
            }
            else if(data.equipType == EquipmentType.WEAPON && ani.sprites[i].name.Contains(swordName))
            {
                //무기는 끄면 안된다. 왜냐하면 무기를 미장착시 무기로 다시 초기화 해줘야하기 때문에 꺼지지 않게 해준다.
                AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                aniSprite.SetTexture(data.texture);
            }
            else if(data.equipType == EquipmentType.ARMS)
            {
                if (ani.sprites[i].name.Contains(armArmorName1))
                {
                    ani.sprites[i].gameObject.SetActive(true);
                    AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                    // Both arm sprites take the same record. The first arm sprite gets the texture
                    // name with arm02 turned into arm01, so a name ending in _arm02 becomes
                    // _arm01, while the second arm sprite uses the name unchanged.
                    string texture = data.texture.Replace("arm02", "arm01");
                    aniSprite.SetTexture(texture);
                }
                else if(ani.sprites[i].name.Contains(armArmorName2))
                {
                    ani.sprites[i].gameObject.SetActive(true);
                    AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                    aniSprite.SetTexture(data.texture);
                }
            }
            else if(data.equipType == EquipmentType.BOOTS)
            {
                if (ani.sprites[i].name.Contains(footArmorName1))
                {
                    ani.sprites[i].gameObject.SetActive(true);
                    AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                    // Same pairing for boots: foot02 in the texture name is turned into foot01 for
                    // the first foot sprite.
                    string texture = data.texture.Replace("foot02", "foot01");
                    aniSprite.SetTexture(texture);
                }
                else if (ani.sprites[i].name.Contains(footArmorName2))
                {
                    ani.sprites[i].gameObject.SetActive(true);
                    AESpriteFootage aniSprite = ani.sprites[i].GetComponent<AESpriteFootage>();
                    aniSprite.SetTexture(data.texture);
                }
            }
        }
    }
}

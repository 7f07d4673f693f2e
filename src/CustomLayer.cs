/*
 * Each value is one bit, 1 shifted by a layer index from 7 to 18, so masks combine with OR;
 * nothing is empty.
 */
using UnityEngine;

public enum CustomLayer
{
    nothing = 0,
    ui = 1 << 7,
    battle_stage = 1 << 8,
    battle_character = 1 << 9,
    battle_effect = 1 << 10,
    battle_ui = 1 << 11,
    main_ui = 1 << 12,
    main_character = 1 << 13,
    popup_ui = 1 << 14,
    popup_character = 1 << 15,
    popup_effect = 1 << 16,
    popup_summon = 1 << 17,
    tutorial = 1 << 18,
}

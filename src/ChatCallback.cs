/*
 * Parameterless delegate type with no return value, used for chat callbacks.
 */
using UnityEngine;

public delegate void ChatCallback();

/*
 * Empty component that requires a SpriteRenderer and also runs in edit mode.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer)), ExecuteInEditMode]
public class SpriteCustomizer : MonoBehaviour
{
}

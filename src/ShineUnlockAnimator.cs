/*
 * Holds inspector settings for a shine effect: a material, alpha bounds, a scale modifier, a timer
 * and a direction flag.
 */
using UnityEngine;

public class ShineUnlockAnimator : MonoBehaviour
{
    [SerializeField] private Material shineMaterial;
    [SerializeField] private float brightMinAlphaModifier;
    [SerializeField] private float brightMaxAlphaModifier;
    [SerializeField] private float scaleModifier;
    [SerializeField] private float animTimer;
    [SerializeField] private bool incr;
}

/*
 * Holds three inspector-tuned float settings, and this component defines no methods that read
 * them.
 */
using UnityEngine;

public class ArrowsAnim : MonoBehaviour
{
    [SerializeField] private float timer;
    [SerializeField] private float scaleModifier;
    [SerializeField] private float upMoveModifier;
}

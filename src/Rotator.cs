/*
 * Stores an inspector-set rotation direction and speed; the class body defines no behavior.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField] private Vector3 rotationDirection;
    [SerializeField] private float rotationSpeed;
}

/*
 * Marks a border; the serialized flag says whether it is the right one.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    [SerializeField]
    private bool isItRightBorder = false;
}

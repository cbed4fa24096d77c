/*
 * Exposes a name string, set in the Inspector, through a read-only property.
 */
using UnityEngine;

public class CharacterName : MonoBehaviour
{
    [SerializeField]
    private string name;

    public string Name { get { return name; } }
}

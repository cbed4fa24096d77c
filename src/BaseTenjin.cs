/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BaseTenjin : MonoBehaviour
{
}

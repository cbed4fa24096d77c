/*
 * Empty subclass of MoPubBase that declares no members of its own.
 */
using UnityEngine;

public class MoPubAndroid : MoPubBase
{
}

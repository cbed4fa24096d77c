/*
 * Declares an empty plain class with no fields, methods or base class.
 */
using UnityEngine;

public class MoPubAndroidInterstitial
{
}

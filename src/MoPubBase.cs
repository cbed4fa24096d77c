/*
 * Empty class serving as the base of MoPubAndroid and MoPubiOS.
 */
using UnityEngine;

public class MoPubBase
{
}

/*
 * Empty class deriving from AbstractNativeAd, adding no members of its own.
 */
using UnityEngine;

public class MoPubStaticNativeAd : AbstractNativeAd
{

}

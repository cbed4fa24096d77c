/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NativeAdClickHandler : MonoBehaviour {

}

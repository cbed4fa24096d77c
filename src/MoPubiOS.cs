/*
 * Empty subclass of MoPubBase, declaring no members of its own.
 */
using UnityEngine;

public class MoPubiOS : MoPubBase {
}

/*
 * Declares an empty plain class, not a component, with no members.
 */
using UnityEngine.Purchasing;

public class PackageConfig
{
}

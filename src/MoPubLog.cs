/*
 * Declares an empty class with no fields, methods or base class.
 */
using System.Xml.Schema;
using UnityEngine;

public class MoPubLog
{

}

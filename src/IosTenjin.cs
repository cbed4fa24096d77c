/*
 * Empty subclass of BaseTenjin that adds no members of its own.
 */
using UnityEngine;

public class IosTenjin : BaseTenjin {
	
}

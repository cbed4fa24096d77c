/*
 * A subclass of BaseTenjin that adds nothing of its own.
 */
using UnityEngine;

public class AndroidTenjin : BaseTenjin
{

}

/*
 * Declares a class whose only member is an empty public constructor.
 */
using System.Timers;

public class MoPubBinding
{
	public MoPubBinding()
	{

	}
}

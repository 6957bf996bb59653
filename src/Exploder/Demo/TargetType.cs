/*
 * Enum listing four target kinds, numbered 0 to 3 in declaration order.
 */
namespace Exploder.Demo
{

	public enum TargetType
	{
		DestroyableObject,
		UseObject,
		Default,
		None
	}
}

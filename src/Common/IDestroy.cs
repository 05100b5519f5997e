/*
 * Contract for objects that release their own resources when asked.
 */
namespace Common
{
	public interface IDestroy
	{
		void DestroySelf();
	}
}

/*
 * Forget has an empty body, so calling it on a task neither awaits nor observes that task.
 */
using System.Threading.Tasks;

namespace GalneVel.Shared
{
	static class TaskExtensions
	{
		public static void Forget(this Task task)
		{ }
	}
}

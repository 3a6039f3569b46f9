/*
 * A Base that the UI initializes once, with Init, when its scene is loaded; inactive objects
 * included, so that their static instances are ready before the first use.
 */
namespace Zalvevex.Common
{
	public class BaseInitializable : Base
	{
		public virtual void Init()
		{ }
	}
}

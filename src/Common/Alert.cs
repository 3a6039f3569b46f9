/*
 * Base type whose subclasses must implement Show, which receives a callback to run once showing is
 * completed.
 */
namespace Zalvevex.Common
{
    [System.Serializable]
    public abstract class Alert
    {
        public abstract void Show(System.Action completed);
    }
}

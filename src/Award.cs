/*
 * Base for awards that can be shown as alerts. Each award keys its localized texts on its own
 * runtime type name, keeps the reason it was granted and a priority, and subclasses must supply
 * Double.
 */
using Zalvevex.Common;

// ReSharper disable once CheckNamespace
namespace Zalvevex
{
    /// <summary>
    /// Major class for all awards
    /// </summary>
    [System.Serializable]
    public abstract class Award : Alert
    {
        [UnityEngine.SerializeField] protected string _id;
        [UnityEngine.SerializeField] protected string _reason;

        [UnityEngine.SerializeField] public int priority;

        public Award(string reason)
        {
            // GetType() returns the concrete subclass, so each award type gets its own id. For
            // example, an award class named X reads the keys X, X_name and X_description.
            _id = GetType().Name;
            _reason = reason;
        }

        public override string ToString()
        {
            // Reads the field, so a subclass that overrides Id does not change this text.
            return LocalizationManager.GetLocalizedText(_id);
        }

        public string GetReason()
        {
            return _reason;
        }
        
        public abstract void Double();
        
        public virtual string Id => _id;
        
        public virtual string LocalizedName => LocalizationManager.GetLocalizedText(Id + "_name");
         
        public virtual string LocalizedDescription => LocalizationManager.GetLocalizedText(Id + "_description");
    }
}

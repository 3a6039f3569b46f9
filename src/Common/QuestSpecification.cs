using UnityEngine;

namespace Zalvevex.Common
{
    /// <summary>
    /// That's an specification for different quests without specific implementation
    /// </summary>
    [System.Serializable]
    public class QuestSpecification
    {
        /// <summary>
        /// Should be pretty self-explanatory, unless users want the same quest appear on different DCs
        /// </summary>
        [SerializeField] public string questCode;

        /// <summary>
        /// Below specified levels will never see this quest
        /// </summary>
        [SerializeField] public int minimumLevel;
        
        /// <summary>
        /// CMS Code for text fetching, where player will it as a caption for the quest
        /// </summary>
        [SerializeField] public string descriptionCode;
        
        /// <summary>
        /// Implementation class of quest logic.
        /// This will be passed to `QuestImplementation Init(QuestSpecification specification)`
        /// where all implementations should do their quest-specific logic
        /// </summary>
        [SerializeField] public string className;
        

        /// <summary>
        ///  Currency that will be granted to player for completing this specific quest
        /// </summary>
        [SerializeField] public string reward;
        
        /// <summary>
        /// Optional. QuestSpecification treats that as simple on-off switch.
        /// Implementations may require additional flags and pass them via param
        /// </summary>
        [SerializeField] public bool inOneRun;

        [SerializeField] public int priority;

        [SerializeField] public bool isOneTime;

        /// <summary>
        /// Optional. Dependent on implementation. You can read if from `QuestImplementation.Init(specification)` to see the example for `QuestCollect`
        /// </summary>
        [SerializeField] public string param;

        public QuestImplementation InitImplementation()
        {
            var questImplementation = GetImplementation();

            if (questImplementation != null)
            {
                questImplementation.Init(this);
            }
            
            return questImplementation;
        }
        
        protected QuestImplementation GetImplementation()
        {
            var questClass = System.Type.GetType(className + ", Assembly-CSharp");
            if (questClass == null)
            {
                return null;
            }
            
            return System.Activator.CreateInstance(questClass) as QuestImplementation;
        }

        public override bool Equals(object obj)
        {
            var qs = obj as QuestSpecification;
            return qs != null && qs.questCode != null && qs.questCode.Equals(questCode);
        }

        public override int GetHashCode()
        {
            return questCode.GetHashCode();
        }
    }
}

/*
 * Abstract, Unity-serialized base for one quest, holding its specification and reporting
 * completion to the quest manager. Subclasses supply an alert and may override progress,
 * possibility and handler removal.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.Common
{
	[System.Serializable]
	public abstract class QuestImplementation
	{
		protected const string questReasonCode = "AwardReason_quest";

		[SerializeField, HideInInspector]
		protected bool _initialised;

		[SerializeField]
		protected QuestSpecification _specification;

		public QuestSpecification Specification
		{
			get { return _specification; }
		}

		public string QuestReason
		{
			get { return string.Format(LocalizationManager.GetLocalizedText(questReasonCode), this.ToString()); }
		}

		// because _specification will be destroyed after each restart
		public virtual void Init(QuestSpecification specification)
		{
			_specification = specification;
		}

		/// <summary>
		/// Handlers are removed before the manager is notified, so the quest stops reacting to
		/// events once it is reported complete.
		/// </summary>
		protected void Completed()
		{
			RemoveHandlers();
			Manager<QuestManager>.Instance.Complete(this);
		}

		public virtual bool IsPossible()
		{
			return true;
		}

		public virtual void RemoveHandlers( )
		{

		}

		public abstract Alert GetAlert();

        public bool IsNew;

		/// <summary>
		/// With the defaults of 0 and 1, progress never reaches the goal, so a quest that overrides
		/// neither is never counted as finished.
		/// </summary>
		public virtual int CurrentProgress
		{
			get { return 0; }
		}

		public virtual int GoalProgress
		{
			get { return 1; }
		}
		
		public override string  ToString ()
		{
			return LocalizationManager.GetLocalizedText(this.Specification.descriptionCode);
		}
	}
}

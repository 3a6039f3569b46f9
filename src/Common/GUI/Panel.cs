/*
 * Implements a screen that a PanelManager shows, stacks and hides. Initialize must run first,
 * because it stores the gameObject, the transform and the manager, and Open, Push, Pop,
 * SwitchParent and OnOpen all use them. OnOpen can pause the game, activates the object and raises
 * Opened. OnClose deactivates the object and raises Closed. The pause is undone in OnDisable,
 * which Unity calls when the object goes inactive, so the pause lasts while the panel is active.
 * IsOpened compares against PanelManager.Current, not against the Manager this panel was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
    /// <summary>
    /// Basic element of GUI. Common functionality for windows, screens which can be opened
    /// </summary>
    public class Panel : MonoBehaviour
    {
        /// <see cref="PanelManager"/> object
        public PanelManager Manager { get; private set; }

        /// <summary>
        /// Called when panel is shown
        /// </summary>
        public event Action Opened = delegate { };

        /// <summary>
        /// Called when panel is closed
        /// </summary>
        public event Action Closed = delegate { };

        /// <summary>
        /// OnOpen and OnDisable each read this flag when they run, not the value it had when the
        /// panel opened.
        /// </summary>
        [SerializeField]
        protected bool _pauseOnOpen;

        /// <summary>
        /// HasTag looks up entries here with List.Contains, which is an exact, case-sensitive
        /// string match.
        /// </summary>
        [SerializeField]
        protected List<string> _tags;

        /// <summary>
        /// Flag which tells whether the game should be paused when this panel is opened
        /// </summary>
        public bool PauseOnOpen
        {
            get
            {
                return _pauseOnOpen;
            }

            set
            {
                _pauseOnOpen = value;
            }
        }

        /// <summary>
        /// GameObject object of current window
        /// </summary>
        public GameObject GameObjectCached { private set; get; }

        /// <summary>
        /// Transform object of current window
        /// </summary>
        public Transform TransformCached { private set; get; }

        /// <summary>
        /// Flag which tells whether this panel is opened
        /// </summary>
        public bool IsOpened => PanelManager.Current != null && PanelManager.Current.CurrentPanel == this;

        /// <summary>
        /// Initializes the panel with supplied manager.
        /// Performs cache of transform, gameObject objects
        /// </summary>
        /// <param name="manager">Manager which will be handling this panel</param>
        public virtual void Initialize(PanelManager manager)
        {
            // These cached references are null until this runs, and OnClose checks for that case.
            GameObjectCached = gameObject;
            TransformCached = transform;
            Manager = manager;
        }
        /// <summary>
        /// Swaps parent transform of this panel, also swaps Manager.
        /// Because manager places panels as a child to itself
        /// and this is a method to change the parent of the panel,
        /// the manager swap is done here.
        /// </summary>
        /// <param name="manager">New manager which will handle this panel</param>
        public void SwitchParent(PanelManager manager)
        {
            Manager = manager;
            // Passing false for worldPositionStays keeps the panel's local position, rotation and
            // scale, so its layout stays relative to the new parent.
            TransformCached.SetParent(Manager.transformCached, false);
        }
        /// <summary>
        /// Check if the panel has tag
        /// </summary>
        /// <param name="tag">the tag</param>
        /// <returns>true if the panel has tag, otherwise false</returns>
        public bool HasTag(string tag)
        {
            return _tags.Contains(tag);
        }

        /// <summary>
        /// Called when the panel is opened. Triggers the <see cref="Opened"/> event.
        /// Pauses the game scene if <see cref="PauseOnOpen"/> is true
        /// </summary>
        public virtual void OnOpen()
        {
            // The pause is applied before activation and before Opened is raised, so Opened
            // handlers already see the game paused.
            if (_pauseOnOpen)
            {
                PauseManager.SetPause(true);
            }

            GameObjectCached.SetActive(true);

            // Opened starts with an empty delegate, so it can be invoked without a null check even
            // when nothing has subscribed.
            Opened();
        }

        /// <summary>
        /// Called when the panel is closed. Triggers the <see cref="Closed"/> event.
        /// </summary>
        public virtual void OnClose()
        {
            // Unity's overloaded == makes a destroyed object compare equal to null, so this guard
            // also covers a torn-down panel; Closed is raised in either case.
            if (GameObjectCached != null)
            {
                GameObjectCached.SetActive(false);
            }

            Closed();
        }

        /// <summary>
        /// Called when the panel is suspended.
        /// Used when the another panel is opened above this one
        /// and this one temporarily deactivated
        /// </summary>
        public virtual void OnSuspend()
        {

        }

        /// <summary>
        /// Called when the panel is resumed.
        /// Used when there is no panel opened above this one
        /// and this one is active again.
        /// </summary>
        public virtual void OnResume()
        {

        }

        /// <summary>
        /// Called when the panel's gameObject is set as inactive.
        /// </summary>
        public virtual void OnDisable()
        {
            // Unity calls this on any deactivation, including the SetActive(false) in OnClose and
            // the deactivation or destruction of a parent, so every active period that paused ends
            // by unpausing.
            if (_pauseOnOpen)
            {
                PauseManager.SetPause(false);
            }
        }

        /// <summary>
        /// Opens the current <see cref="Panel"/>.
        /// </summary>
        [ContextMenu("Open")]
        public void Open()
        {
            // Open, Push and Pop all forward to Manager, so they throw a NullReferenceException if
            // Initialize has not set it.
            Manager.Open(this);
        }

        /// <summary>
        /// Pushes the current <see cref="Panel"/>.
        /// </summary>
        public void Push()
        {
            Manager.Push(this);
        }

        /// <summary>
        /// Pops the current <see cref="Panel"/>.
        /// </summary>
        public void Pop()
        {
            Manager.Pop();
        }

        /// <summary>
        /// Invokes the <see cref="Opened"/> event.
        /// </summary>
        protected void InvokeOpened()
        {
            // C# allows only the declaring class to raise an event, so subclasses that override
            // OnOpen or OnClose without calling base use these to raise it.
            Opened();
        }

        /// <summary>
        /// Invokes the <see cref="Closed"/> event.
        /// </summary>
        protected void InvokeClosed()
        {
            Closed();
        }
    }
}

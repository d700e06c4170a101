using System;

namespace RensaRio.Utilities
{
    /// <summary>
    /// Undo/redo engine that runs ActionItem objects and tracks whether the current state matches
    /// the last save.
    /// </summary>
    public interface IActionEngine
    {
        #region State members

        /// <summary>
        /// Returns true if executed action items have been added
        /// </summary>
        bool CanUndo { get; }

        /// <summary>
        /// Returns true if reverted action items have been added
        /// </summary>
        bool CanRedo { get; }

        /// <summary>
        /// Returns true if the current state is the last-saved state
        /// </summary>
        bool IsInSaveState { get; }

        #endregion

        #region State events

        /// <summary>
        /// Raised whenever the API members have changed values - Can undo, can repeat, etc
        /// </summary>
        event EventHandler StateChanged;

        #endregion

        #region Execution Events

        /// <summary>
        /// Raised before an action is executed
        /// </summary>
        event EventHandler BeforeDoAction;

        /// <summary>
        /// Raised after an action is executed, regardless of success
        /// </summary>
        event EventHandler AfterDoAction;

        /// <summary>
        /// Event raised if an action succeeds
        /// </summary>
        event EventHandler ActionSuccess;

        /// <summary>
        /// Event raised if an action fails
        /// </summary>
        event EventHandler ActionError;

        #endregion

        /// <summary>
        /// Executes the action, raising BeforeDoAction, then ActionSuccess or ActionError, then
        /// AfterDoAction.
        /// </summary>
        void DoAction(ActionItem action);

        void Undo();

        void Redo();

        void Repeat();

        /// <summary>
        /// Records the current position as saved, so IsInSaveState reports true until a further
        /// change.
        /// </summary>
        void MarkSaveState();
    }
}

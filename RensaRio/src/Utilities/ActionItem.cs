/*
 * An abstract action whose subclasses perform, undo and merge with another action, each reporting
 * success as a bool, with a settable error message and a Notice flag.
 */
namespace RensaRio.Utilities
{
    public abstract class ActionItem
    {
        private string _errorString;

        public abstract bool Undoable { get; }
        
        public abstract bool Mergeable { get; }
        
        public abstract bool DoAction();
        
        public abstract bool UndoAction();
        
        public abstract bool Merge(ActionItem action);

        public virtual string ErrorString
        {
            get { return _errorString; }
            set { _errorString = value; }
        }

        /// <summary>
        /// Returns true unless a subclass overrides it.
        /// </summary>
        public virtual bool Notice
        {
            get { return true; }
        }
    }
}

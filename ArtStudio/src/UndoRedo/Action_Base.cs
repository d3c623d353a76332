/*
 * Base for undoable editing actions: subclasses supply public Undo and Redo, the protected steps
 * that set control values for each, and Merge to combine with another action, returning whether it
 * succeeded.
 */
using System;

namespace ArtStudio.UndoRedo
{
    public abstract class Action_Base
    {
        protected abstract void UndoSetControlValue();
        protected abstract void RedoSetControlValue();
        public abstract void Undo();
        public abstract void Redo();
        public abstract bool Merge(Action_Base Action);
        public virtual string ActionName
        {
            get { return m_ActionName; }
        }
        public virtual bool DoOnRegister
        {
            get { return m_DoOnRegister; }
        }

        protected bool m_DoOnRegister = true;
        protected string m_ActionName;

        // Release resources, in case an action still holds resources.
        public virtual void Free() { }
    }
}

/*
 * Keeps a linear history of Action_Base entries with a cursor, m_iCurrentAction, on the last
 * applied entry. Undo reverts the entry at the cursor and steps back, while Redo steps forward and
 * reapplies the entry there. RegisterAction discards every entry after the cursor before it merges
 * or appends the new one. Undo and Redo apply entries while holding the lock on
 * SettingsHolder.Instance.CS, and Undo, Redo, RegisterAction and ClearActions raise ActionProceed
 * after changing the history.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using ArtStudio.Common;

namespace ArtStudio.UndoRedo
{
    public class UndoRedoManager : Singleton<UndoRedoManager>
    {
        #region Attributes
        /// <summary>
        /// Index of the last applied entry; -1 means nothing is applied, so CanUndo is false and
        /// entry 0 is the next to redo.
        /// </summary>
        private int m_iCurrentAction = -1;
        /// <summary>
        /// Position recorded by SetCurrentStateAsSaved; IsDirty compares it with m_iCurrentAction,
        /// so undoing back to it clears the dirty state. -2, which the cursor never reaches, marks
        /// a saved state that no position holds any more.
        /// </summary>
        private int m_iSavedOnAction = -1;
        /// <summary>
        /// StackPosition holds this set while it walks the cursor; other code reads it through
        /// IsLocked.
        /// </summary>
        private bool m_Locked = false;

        /// <summary>
        /// ClearActions calls ForceReset on whichever dumper is held here, including one assigned
        /// through MaskDumper.
        /// </summary>
        private MaskEditionDumper m_MaskDumper = new MaskEditionDumper();

        private List<Action_Base> m_Actions = new List<Action_Base>();
        #endregion


        #region Properties
        public MaskEditionDumper MaskDumper 
        { 
            get
            {
                return m_MaskDumper;
            }

            set
            {
                m_MaskDumper = value;
            }
        }

        public string UndoActionName
        {
            get
            {
                if (m_iCurrentAction >= 0 && m_iCurrentAction < m_Actions.Count)
                {
                    return m_Actions[m_iCurrentAction].ActionName;
                }
                return string.Empty; 
            }
        }

        public string RedoActionName
        {
            get
            {
                // Example: with 3 entries and the cursor at 1, the name of entry 2 is returned; at
                // cursor 2 nothing lies ahead and the empty string comes back. The first test
                // always holds, since the cursor never drops below -1.
                if (m_iCurrentAction + 1 >= 0 && m_iCurrentAction < (m_Actions.Count - 1))
                {
                    return m_Actions[m_iCurrentAction + 1].ActionName;
                }
                return string.Empty;
            }
        }

        public bool CanUndo
        {
            get { return m_iCurrentAction >= 0; }
        }

        public bool CanRedo
        {
            get { return m_iCurrentAction < (m_Actions.Count - 1); }
        }

        public bool IsDirty
        {
            // Example: saved at cursor 2, undoing to 1 makes this true, and redoing back to 2
            // makes it false again. Both fields start at -1, so a fresh history is not dirty.
            get { return m_iSavedOnAction != m_iCurrentAction; }
        }

        public bool IsLocked
        {
            get { return m_Locked; }
        }

        /// <summary>
        /// Builds a new list on every read, one descriptor per entry in stack order, including
        /// entries past the cursor that can still be redone.
        /// </summary>
        public List<ActionDescriptor> ActionsList
        {
            get
            {
                List<ActionDescriptor> actionDescriptors = new List<ActionDescriptor>();

                foreach (Action_Base action in m_Actions)
                {
                    actionDescriptors.Add(new ActionDescriptor(action));
                }

                return actionDescriptors;
            }
        }

        public int StackPosition
        {
            set
            {
                Lock();

                // Each step moves the cursor by one, and the loops stop at the ends. Example: 3
                // entries, cursor 1, value 4: one Redo reaches 2, then CanRedo fails, so the
                // cursor ends at 2 rather than 4.
                while( value > m_iCurrentAction && CanRedo) { Redo(); }
                while( value < m_iCurrentAction && CanUndo) { Undo(); }

                Unlock();
            }

            get
            {
                return m_iCurrentAction;
            }
        }
        #endregion


        #region Events
        public delegate Control GetParamEditorHandler(int Layer, int Param);
        public delegate Control GetLayersListBoxHandler();
        public delegate Control GetLayerNameTextBoxHandler();

        public event GetParamEditorHandler GetParamEditorNeeded;
        public event GetLayerNameTextBoxHandler GetLayerNameTextBoxNeeded;

        public event EventHandler ActionProceed;
        #endregion


        #region Constructors
        public UndoRedoManager() 
        {
        }

        ~UndoRedoManager()
        {
            ClearActions();
        }
        #endregion

        
        private void OnActionProceed()
        {
            if (ActionProceed != null)
            {
                ActionProceed(this, EventArgs.Empty);
            }
        }

        public void Undo()
        {
            if (m_iCurrentAction >= 0 && m_iCurrentAction < m_Actions.Count)
            {                
                lock (SettingsHolder.Instance.CS)
                {
                    // Post-decrement takes the entry at the cursor and then moves the cursor back.
                    // The cursor therefore already points at the previous entry when Undo runs and
                    // ActionProceed is raised.
                    Action_Base action = m_Actions[m_iCurrentAction--];
                    action.Undo();
                    OnActionProceed();
                }
            }
        }

        public void Redo()
        {
            if ((m_iCurrentAction + 1) >= 0 && m_iCurrentAction < (m_Actions.Count - 1))
            {
                lock (SettingsHolder.Instance.CS)
                {
                    // Pre-increment moves onto the next entry before reapplying it.
                    Action_Base action = m_Actions[++m_iCurrentAction];
                    action.Redo();
                    OnActionProceed();
                }
            }
        }

        public void RegisterAction(Action_Base pAction)
        {
            // Example: 5 entries, cursor 2: entries 3 and 4 are freed and removed, leaving 3.
            // Registering after an undo therefore discards the redo branch.
            int LastStackLevel = m_iCurrentAction + 1;
            int iActionIdx = m_Actions.Count - 1;

            if ((LastStackLevel) >= 0 && m_iCurrentAction < (iActionIdx))
            {
                for (int i = LastStackLevel; i <= iActionIdx; i++)
                {
                    m_Actions[i].Free();
                }
                m_Actions.RemoveRange(LastStackLevel, iActionIdx - LastStackLevel + 1);
                // A saved state among the dropped entries can no longer be reached.
                if (m_iSavedOnAction >= LastStackLevel) m_iSavedOnAction = -2;
                Utils.FullCollect();
            }

            if (m_iCurrentAction >= 0)
            {
                // When the last applied entry absorbs the new action, the incoming object is freed
                // and the existing entry replaces it. DoOnRegister is then read from the merged
                // entry, and Redo runs on it.
                if (m_Actions[m_iCurrentAction].Merge(pAction))
                {
                    pAction.Free();
                    pAction = m_Actions[m_iCurrentAction];
                    // The merged entry no longer matches a state saved on it.
                    if (m_iSavedOnAction == m_iCurrentAction) m_iSavedOnAction = -2;
                }
                else
                {
                    m_Actions.Add(pAction);
                }
            }
            else
            {
                m_Actions.Add(pAction);
            }

            if (pAction.DoOnRegister)
            {
                pAction.Redo();
            }

            // Whether the action was appended or merged, the cursor ends on the last entry,
            // because everything after it was removed above.
            m_iCurrentAction = m_Actions.Count - 1;
            OnActionProceed();
        }

        /// <summary>
        /// Frees every entry before dropping the list and resets both the cursor and the saved
        /// position to -1. An emptied history therefore reads as not dirty.
        /// </summary>
        public void ClearActions()
        {
            for (int i = 0; i < m_Actions.Count; i++)
            {
                m_Actions[i].Free();
            }

            m_Actions.Clear();

            m_iCurrentAction = -1;
            m_iSavedOnAction = -1;

            m_MaskDumper.ForceReset();

            Utils.FullCollect();
            OnActionProceed();
        }

        public void SetCurrentStateAsSaved()
        {
            m_iSavedOnAction = m_iCurrentAction;
        }

        public void Lock()
        {
            m_Locked = true;
        }

        public void Unlock()
        {
            m_Locked = false;
        }

        public Control GetParamEditor(int Layer, int Param)
        {
            // Invokes the event directly and returns the last subscribed handler's result. With no
            // subscriber the delegate is null, and the call throws NullReferenceException.
            return GetParamEditorNeeded(Layer, Param);
        }

        public Control GetLayerNameTextBox()
        {
            return GetLayerNameTextBoxNeeded();
        }
    }
}

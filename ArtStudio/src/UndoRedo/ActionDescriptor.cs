/*
 * Describes one entry of the undo history for display. A null action stands for the initial state:
 * it shows a resource string and reports Action_Base as its type. Any other action gives its own
 * name and runtime type.
 */
using System;
using ArtStudio.Properties;

namespace ArtStudio.UndoRedo
{
    public class ActionDescriptor
    {
        public string Description
        {
            get
            {
                if (null == m_Action)
                {
                    return (Resources.strAction_InitialState);
                }
                return (m_Action.ActionName);
            }
        }

        public Type Type
        {
            get
            {
                if (null == m_Action)
                {
                     return (typeof(Action_Base));                   
                }
                return (m_Action.GetType());
            }
        }

        public static ActionDescriptor InitialAction
        {
            get
            {
                // A new descriptor is created on each read.
                return (new ActionDescriptor(null));
            }
        }

        internal ActionDescriptor(Action_Base Action)
        {
            m_Action = Action;
        }

        public override string ToString()
        {
            string RetValue = Description;
            // Capitalizes only the first character, so a name of "add layer" displays as "Add
            // layer". An empty name is returned unchanged.
            if ((RetValue.Length > 0) && Char.IsLower(RetValue[0]))
            {
                //Make first letter capital.
                RetValue = String.Format("{0}{1}", Char.ToUpper(RetValue[0]),
                    RetValue.Substring(1, RetValue.Length - 1));
            }
            return (RetValue); 
        }

        private Action_Base m_Action;
    }
}

/*
 * Event data naming which persisted user setting changed, together with the settings object that
 * holds the new values.
 */
using System;

namespace HexViewer
{
    public class DisplayPropertiesChangedEventArgs : EventArgs
    {
        private PersistableUserSettings m_Persistable;
        private PersistablePropertyIdentifier m_PropertyChanged;

        public PersistableUserSettings Persistable
        {
            get { return m_Persistable; }
            set { m_Persistable = value; }
        }
        public PersistablePropertyIdentifier PropertyChanged
        {
            get { return m_PropertyChanged; }
            set { m_PropertyChanged = value; }
        }

        /// <summary>
        /// Both values are stored as given, without a null check, and both can still be replaced
        /// later through the setters.
        /// </summary>
        public DisplayPropertiesChangedEventArgs(
            PersistableUserSettings Persistable,
            PersistablePropertyIdentifier PropertyChanged)
        {
            m_Persistable = Persistable;
            m_PropertyChanged = PropertyChanged;
        }
    }
}

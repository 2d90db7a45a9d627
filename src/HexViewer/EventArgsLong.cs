/*
 * Carries one long value with an event; handlers can read it or overwrite it through LongArg,
 * since it has a public setter.
 */
namespace HexViewer
{
    using System;

    public class EventArgsLong : EventArgs
    {
        private long m_Long;

        public EventArgsLong(long Arg)
        {
            this.m_Long = Arg;
        }

        public long LongArg
        {
            get
            {
                return this.m_Long;
            }
            set
            {
                this.m_Long = value;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SyveNor
{
    /// <summary>
    /// Opens a new message in the default mail client through Windows Simple MAPI. SendMailPopup
    /// returns the MAPI result: 0 sent, 1 cancelled by the user, 2 and above a failure (2 also
    /// when no MAPI32.DLL can be loaded).
    /// </summary>
    public class MAPI
    {
        const int MAPI_LOGON_UI = 0x00000001;
        const int MAPI_DIALOG = 0x00000008;
        const int MAPI_TO = 1;
        const int MAPI_E_FAILURE = 2;

        List<MapiRecipDesc> m_Recipients = new List<MapiRecipDesc>();

        public void AddRecipientTo(string email)
        {
            MapiRecipDesc recipient = new MapiRecipDesc();
            recipient.recipClass = MAPI_TO;
            recipient.name = email;
            // Simple MAPI takes an address as a type and an address joined by a colon, so the
            // prefix marks an SMTP address. The bare email is only the display name.
            recipient.address = "SMTP:" + email;
            m_Recipients.Add(recipient);
        }

        public int SendMailPopup(string subject, string body)
        {
            MapiMessage message = new MapiMessage();
            message.subject = subject;
            message.noteText = body;

            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            // At least one element is allocated so AllocHGlobal never gets a zero size. With no
            // recipients the block goes unused and recipCount is 0.
            IntPtr recipients = Marshal.AllocHGlobal(size * Math.Max(1, m_Recipients.Count));
            try
            {
                for (int i = 0; i < m_Recipients.Count; i++)
                {
                    // fDeleteOld is false because the block is fresh memory, and freeing its old
                    // contents would follow garbage pointers.
                    Marshal.StructureToPtr(m_Recipients[i], (IntPtr)((long)recipients + i * size), false);
                }
                message.recipCount = m_Recipients.Count;
                message.recips = recipients;

                // A zero session lets MAPI log on for this call only. MAPI_DIALOG shows the
                // compose window instead of sending at once.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            catch (Exception ex)
            {
                LogServices.Log.LogThis("MAPI: " + ex.Message, LogServices.eloglevel.error);
                return MAPI_E_FAILURE;
            }
            finally
            {
                for (int i = 0; i < m_Recipients.Count; i++)
                {
                    // This frees the ANSI strings that StructureToPtr allocated for name and
                    // address, so it must come before the block itself is freed.
                    Marshal.DestroyStructure((IntPtr)((long)recipients + i * size), typeof(MapiRecipDesc));
                }
                Marshal.FreeHGlobal(recipients);
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);

        /// <summary>
        /// This is a class, not a struct, so MAPISendMail receives a pointer. Field order and types
        /// must match the native MapiMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }
    }
}

/*
 * Loads per-culture string tables from text files under the application's Resources\Languages
 * folder and answers text lookups for the chosen culture. A single lazily built instance is
 * reached through Instance, which needs CultureName set first; its constructor scans the language
 * files once and then sets the building thread's culture. Controls and menu items add their
 * design-time text as defaults under "Prefix.Name" keys. Message looks a key up in the current
 * culture, then in "en-US", then in those defaults, and can finally return the key itself.
 * Messages and GetDefaultMessages return all entries that share a prefix.
 */
using LogServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace Common_Globalization
{
    public class CommonGlobalization
    {
        /// <summary>
        /// Static, so it is shared by every caller; the constructor and the DefaultCulture setter
        /// both overwrite it, and Message and Messages read it to choose the table.
        /// </summary>
        static string m_CultureDefault = "en-US";
        static string m_CultureName = null;
        /// <summary>
        /// Built once; later changes to CultureName do not rebuild it.
        /// </summary>
        static CommonGlobalization instance = null;
        string m_ResourcesPath = Application.StartupPath + @"\Resources\Languages";
        /// <summary>
        /// Keyed by culture name, then by message key; each culture's table comes from the first
        /// resource file found for that culture.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> m_LocalizedStrings = new Dictionary<string, Dictionary<string, string>>();
        Dictionary<string, string> m_CultureToLanguageName = new Dictionary<string, string>();
        /// <summary>
        /// Fallback text gathered from controls at runtime, keyed like "Prefix.Name" or
        /// "Prefix.Name.ToolTipText".
        /// </summary>
        Dictionary<string, string> m_DefaultTextMessages = new Dictionary<string, string>();


        public static string CultureName
        {
            get { return CommonGlobalization.m_CultureName; }
            set { CommonGlobalization.m_CultureName = value; }
        }


        public static CommonGlobalization Instance
        {
            get
            {
                // Creation needs CultureName to be set first, otherwise the getter throws.
                if (CommonGlobalization.instance == null)
                {
                    if (CultureName == null)
                    {
                        throw new Exception("Culture name has to be initialized first");
                    }
                    CommonGlobalization.instance = new CommonGlobalization(CultureName);
                }
                return CommonGlobalization.instance;
            }
        }


        CommonGlobalization(string DefaultCulture)
        {

            // If the name can't be parsed as a culture, the exception is swallowed and
            // m_CultureDefault keeps its earlier value.
            try
            {
                CultureInfo c   = new CultureInfo(DefaultCulture);
                m_CultureDefault = c.Name;
            }
            catch (Exception)
            {

            }

            if (System.IO.Directory.Exists(m_ResourcesPath))
            {
                DirectoryInfo d = new DirectoryInfo(m_ResourcesPath);
                FileInfo[] files = d.GetFiles("Resources.*.txt");
                foreach (FileInfo file in files)
                {
                    string[] s = file.Name.Split('.');
                    // A name such as "Resources.fr-FR.txt" splits into three parts, and s[1]
                    // ("fr-FR") is taken as the culture.
                    if (s.Length > 2)
                    {

                        try
                        {

                            CultureInfo c = new CultureInfo(s[1]);

                            // The display label is the native name joined to the display name,
                            // each cut before any "(" part, e.g. a French culture gives "français
                            // - French".
                            string Language_Name = c.NativeName.Split('(')[0].Trim();
                            string sLang_Name = c.DisplayName.Split('(')[0].Trim();
                            Language_Name = Language_Name + " - " + sLang_Name;

                            // A second file for a culture that is already loaded is skipped
                            // completely.
                            if (!m_LocalizedStrings.ContainsKey(c.Name))
                            {
                                if (!m_CultureToLanguageName.ContainsKey(c.Name))
                                {
                                    m_CultureToLanguageName.Add(c.Name, Language_Name);
                                }


                                if (!m_LocalizedStrings.ContainsKey(c.Name))
                                {
                                    m_LocalizedStrings.Add(c.Name, new Dictionary<string, string>());
                                }


                                using (TextReader t = new StreamReader(file.FullName))
                                {
                                    string text = t.ReadLine();
                                    while (text != null)
                                    {
                                        // Lines starting with "#" are skipped. Other lines must
                                        // hold "key|text": the key is trimmed, the text is kept as
                                        // written, and anything after a second "|" is dropped.
                                        if (!text.StartsWith("#"))
                                        {
                                            string[] ts = text.Split('|');

                                            if (ts.Length > 1)
                                            {
                                                string key = ts[0].Trim();
                                                // When a key appears twice, the first line wins.
                                                if (!m_LocalizedStrings[c.Name].ContainsKey(key))
                                                {
                                                    m_LocalizedStrings[c.Name].Add(key, ts[1]);
                                                }

                                            }
                                        }

                                        text = t.ReadLine();
                                    }
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            Log.LogThis("Error loading Languaage resources: " + err.Message);
                        }
                    }
                }
            }
            // The "EN-us" entry, with an empty table, is added only when at least one language
            // file was loaded.
            if (m_CultureToLanguageName.Count > 0)
            {
                if (!m_CultureToLanguageName.ContainsKey("EN-us"))
                {
                    m_CultureToLanguageName.Add("EN-us", "English");
                }


                if (!m_LocalizedStrings.ContainsKey("EN-us"))
                {
                    m_LocalizedStrings.Add("EN-us", new Dictionary<string, string>());
                }

            }
            // Sets the culture of the constructing thread only.
            Globalize(m_CultureDefault);
        }


        public Dictionary<string, string> GetDefaultMessages(string Prefix)
        {
            //begins with
            Dictionary<string, string> defaultMessages = new Dictionary<string, string>();
            // The dot is added here, so the prefix "Main" matches "Main.btnOk" and also
            // "Main.btnOk.ToolTipText". Returned keys keep the prefix.
            Prefix = Prefix + ".";
            foreach (string key in m_DefaultTextMessages.Keys)
            {
                if (key.StartsWith(Prefix))
                {
                    defaultMessages.Add(key, m_DefaultTextMessages[key]);
                }
            }
            return defaultMessages;
        }

        public void addDefaultMessage(ToolStripItem ct, string Prefix)
        {
            // When the same key is added more than once, only the first text is kept. Empty text
            // is not recorded.
            string key = Prefix + "." + ct.Name;
            if (ct.Text != "")
            {
                if (!m_DefaultTextMessages.ContainsKey(key))
                {
                    m_DefaultTextMessages.Add(key, ct.Text);
                }
            }
            if (!string.IsNullOrEmpty(ct.ToolTipText))
            {
                // The tooltip gets its own key, e.g. "Main.mnuFile.ToolTipText", even when the
                // item's Text was empty.
                key = key + ".ToolTipText";
                if (!m_DefaultTextMessages.ContainsKey(key))
                {
                    m_DefaultTextMessages.Add(key, ct.ToolTipText);
                }    

            }
        }
       


        public void addDefaultMessage(string key, string Value)
        {
            if (!m_DefaultTextMessages.ContainsKey(key))
            {
                m_DefaultTextMessages.Add(key, Value);
            }
            
        }

        /// <summary>
        /// Records only the Text property, and only when it is not empty.
        /// </summary>
        public void addDefaultMessage(Control ct, string Prefix)
        {
            if (ct.Text != "")
            {
                string key = Prefix + "." + ct.Name;

                if (!m_DefaultTextMessages.ContainsKey(key))
                {
                    m_DefaultTextMessages.Add(key, ct.Text);
                }
            }
        }


        public string Message(string Key, bool useEN_US_WhenMissing)
        { 
            return Message(Key, useEN_US_WhenMissing, false);
        }



        public string Message(string Key, bool useEN_US_WhenMissing, bool useNotTranslated)
        {
            // Real newlines in the key become the two characters backslash-n, which is how they
            // are written on a resource line. The text that is found gets them turned back into
            // newlines.
            Key = Key.Replace("\n", "\\n");
            if (m_LocalizedStrings.ContainsKey(m_CultureDefault) && m_LocalizedStrings[m_CultureDefault].ContainsKey(Key))
            {
                return m_LocalizedStrings[m_CultureDefault][Key].Replace("\\n", "\n");
            }
            else
                if (useEN_US_WhenMissing && m_LocalizedStrings.ContainsKey("en-US") && m_LocalizedStrings["en-US"].ContainsKey(Key))
                {
                    return m_LocalizedStrings["en-US"][Key].Replace("\\n", "\n");
                }
                else
                    if (m_DefaultTextMessages.ContainsKey(Key))
                    {
                        return m_DefaultTextMessages[Key].Replace("\\n", "\n");
                    }
                    else
                        if (useNotTranslated)
                        {
                            // A leading "<!-...-->" marker is removed from the raw key, e.g.
                            // "<!--ctx-->Save" gives LastIndexOf 7 and returns "Save".
                            if (Key.StartsWith("<!-"))
                            {
                                int i = Key.LastIndexOf("-->");
                                if (i > 0)
                                {
                                    Key = Key.Substring(i + 3);
                                }
                            }
                            return Key.Replace("\\n", "\n");
                        }


            // Null is returned when no table has the key and useNotTranslated is false.
            return null;

        }

        public Dictionary<string, string> Messages(string Prefix)
        {
            //begins_with
            Dictionary<string, string> Values = new Dictionary<string, string>();
            // The prefix length is cut from each matching key, so with prefix "Form1." the key
            // "Form1.btnOk" is returned as "btnOk".
            int i = Prefix.Length;
            if (m_LocalizedStrings.ContainsKey(m_CultureDefault))
            {
                // Entries from the current culture come first. Defaults only fill in the keys
                // those entries lack. Values are returned without the newline conversion that
                // Message applies.
                foreach (string key in m_LocalizedStrings[m_CultureDefault].Keys)
                {
                    if (key.StartsWith(Prefix))
                        Values.Add(key.Substring(i), m_LocalizedStrings[m_CultureDefault][key]);
                }
            }
            foreach (string key in m_DefaultTextMessages.Keys)
            {
                if (key.StartsWith(Prefix) && !Values.ContainsKey(key.Substring(i)))
                    Values.Add(key.Substring(i), m_DefaultTextMessages[key]);

            }
            return Values;

        }


        /// <summary>
        /// Uses every fallback, so it returns the key itself rather than null when nothing matches.
        /// </summary>
        public string Translate(string key)
        {
            return Message(key, true, true);
        }

        public string Message(string Key)
        {
            return Message(Key, true);
        }

        /// <summary>
        /// Setting this changes which table lookups use, but leaves the thread culture unchanged.
        /// </summary>
        public static string DefaultCulture
        {
            set
            {
                m_CultureDefault = value;
            }
            get
            {
                return m_CultureDefault;
            }
        }

        /// <summary>
        /// Returns the internal dictionary itself, so changes a caller makes to it change this
        /// object.
        /// </summary>
        public Dictionary<string, string> AvailableLanguages
        {
            get
            {
                return m_CultureToLanguageName;
            }
        }


        void Globalize(string strCulture)
        {
            SetCulture(strCulture);
        }

        // Culture needs to be set on a thread-by-thread basis
        private void SetCulture(string strCulture)
        {
            // Throws for a name that CultureInfo does not recognize.
            CultureInfo ci = new CultureInfo(strCulture);

            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HexViewer
{
    /// <summary>
    /// A named region of a disk map. EndAddress is inclusive and derived from StartAddress and
    /// Length in the constructor, so assigning one field later does not update the others.
    /// </summary>
    public class DiskMapEntry
    {
        public string Name;
        public string EnglishName;
        public UInt64 StartAddress;
        public UInt64 EndAddress;
        public UInt64 Length;

        public string Addtlnfo;

        public void TranslateToCurrentCulture()
        {
            TranslateToCurrentCulture(this.EnglishName);
        }

        /// <summary>
        /// converts all parts of the name we want to translate
        /// </summary>
        public void TranslateToCurrentCulture(string name)
        {
            // The name is split on '#' and each part is trimmed and translated separately. For
            // example "Boot # Sector" becomes the translations of "Boot" and "Sector", joined
            // again with '#' and no spaces.
            string[] sa = name.Split('#');
            string[] saTo = new string[sa.Length];
            for (int i = 0; i < sa.Length; i++)
            {
                saTo[i] = Common_Globalization.CommonGlobalization.Instance.Translate(sa[i].Trim());
            }

            // Split always returns at least one element, so saTo[0] exists even when the name
            // contains no '#'.
            this.Name = saTo[0];
            for (int i = 1; i < saTo.Length; i++)
            {
                this.Name += "#" + saTo[i];
            }
        }


        /// <summary>
        /// ctor
        /// </summary>
        public DiskMapEntry(string name, UInt64 startAddress, UInt64 length, string addtlInfo)
        {
            this.EnglishName = name;
            // EnglishName is kept so the entry can be translated again later from the untranslated
            // text.
            TranslateToCurrentCulture(this.EnglishName);

            this.StartAddress = startAddress;
            this.Length = length;
            // The end address is the last byte of the region, not one past it. For example, start
            // 0x200 with length 0x200 gives end 0x3FF. A length of 0 gives an end one below the
            // start, and a start of 0 wraps around.
            this.EndAddress = this.StartAddress + length - 1;
            this.Addtlnfo = addtlInfo;
        }
    }


    /// <summary>
    /// This is a node's algorithm -> be careful at refactoring as the variable naming etc, is not written from the POV of a reader of this code!
    /// http://msdn.microsoft.com/en-us/library/42xwas9k.aspx
    /// </summary>
	public class TreeNode<T>
    {
        private T m_data;
        private List<TreeNode<T>> m_children;

        /// <summary>
        /// This is a node's algorithm -> be careful at refactoring as the variable naming etc, is not written from the POV of a reader of this code!
        /// </summary>
        public TreeNode(T data)
        {
            this.m_data = data;
            this.m_children = null;
        }

        /// <summary>
        /// This is a node's algorithm -> be careful at refactoring as the variable naming etc, is not written from the POV of a reader of this code!
        /// </summary>
        public List<TreeNode<T>> Children
        {
            get
            {
                // The child list is created only on first access, so hasChildren checks for null
                // instead of reading Children.
                if (this.m_children == null)
                {
                    this.m_children = new List<TreeNode<T>>();
                }
                return this.m_children;
            }
        }

        /// <summary>
        /// This is a node's algorithm -> be careful at refactoring as the variable naming etc, is not written from the POV of a reader of this code!
        /// </summary>
        public bool hasChildren
        {
            get
            {
                return this.m_children != null && this.m_children.Count > 0;
            }
        }

        public T Data
        {
            get
            {
                return this.m_data;
            }
        }

        /// <summary>
        /// This is a node's algorithm -> be careful at refactoring as the variable naming etc, is not written from the POV of a reader of this code!
        /// </summary>
        public TreeNode<T> AddChild(T Child)
        {
            TreeNode<T> node = new TreeNode<T>(Child);
            this.Children.Add(node);
            return node;
        }

    }
}

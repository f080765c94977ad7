// Stand-in for the EWS Managed API folders (Microsoft.Exchange.WebServices.Data): a folder is a
// directory of the mailbox in the local Office 365 tenant store; its display name and folder
// class are kept in its "folder.properties" file. Search filters and views for FindFolders.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Bind gives the mailbox root's id, Save creates a subdirectory under a parent id, and
    /// FindFolders reads each subdirectory through Load and keeps those a SearchFilter matches;
    /// only the local disk is touched.
    /// </summary>
    public enum WellKnownFolderName { MsgFolderRoot }

    public enum LogicalOperator { Or }

    public class FolderId
    {
        /// <summary>
        /// Unlike the EWS Managed API, whose FolderId has public constructors taking a unique id or
        /// a well-known folder name, this id can be made only inside the stub, from a directory.
        /// </summary>
        internal FolderId(string p_strPath)
        {
            m_strPath = p_strPath;
        }

        /// <summary>Here: the folder's directory.</summary>
        internal readonly string m_strPath;
    }

    public class Folder
    {
        internal const string FOLDER_FILE = "folder.properties";
        protected readonly ExchangeService m_objService;

        public Folder(ExchangeService p_objService)
        {
            m_objService = p_objService;
        }

        public FolderId Id { get; private set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }

        /// <summary>The message root (top of the store) of the mailbox the service acts on.</summary>
        public static Folder Bind(ExchangeService p_objService, WellKnownFolderName p_enmName)
        {
            // The well-known name is not read, so the id is always the mailbox directory, whereas
            // EWS binds to the folder that is named.
            return new Folder(p_objService) { Id = new FolderId(p_objService.MailboxPath()) };
        }

        /// <summary>Makes the folder under its parent; a sibling of the same name (any case) is an error.</summary>
        public void Save(FolderId p_objParentFolderId)
        {
            if (Id != null)
                throw new ServiceLocalException("This operation can't be performed because this folder has already been saved.");
            string l_strParent = m_objService.FolderPath(p_objParentFolderId);
            if (string.IsNullOrEmpty(DisplayName))
                throw new ServiceResponseException("The folder has no display name.");
            if (Directory.GetDirectories(l_strParent).Select(p => Load(m_objService, p)).Any(f => f != null && string.Equals(f.DisplayName, DisplayName, StringComparison.OrdinalIgnoreCase)))
                throw new ServiceResponseException("A folder with the specified name already exists.");
            string l_strPath = Path.Combine(l_strParent, string.Join("_", DisplayName.Split(Path.GetInvalidFileNameChars())));
            while (Directory.Exists(l_strPath))
                l_strPath += "_";
            Directory.CreateDirectory(l_strPath);
            File.WriteAllText(Path.Combine(l_strPath, FOLDER_FILE), "DisplayName: " + DisplayName + "\nFolderClass: " + FolderClass + "\n");
            Id = new FolderId(l_strPath);
        }

        /// <summary>The folder kept in a directory; null for a directory that is no folder (item attachments).</summary>
        internal static Folder Load(ExchangeService p_objService, string p_strPath)
        {
            string l_strFile = Path.Combine(p_strPath, FOLDER_FILE);
            if (!File.Exists(l_strFile))
                return p_strPath.EndsWith(Item.ATTACHMENTS) ? null : new Folder(p_objService) { Id = new FolderId(p_strPath), DisplayName = Path.GetFileName(p_strPath) };
            Folder l_objFolder = new Folder(p_objService) { Id = new FolderId(p_strPath) };
            foreach (string l_strLine in File.ReadAllLines(l_strFile))
            {
                if (l_strLine.StartsWith("DisplayName: "))
                    l_objFolder.DisplayName = l_strLine.Substring(13);
                else if (l_strLine.StartsWith("FolderClass: "))
                    l_objFolder.FolderClass = l_strLine.Substring(13);
            }
            return l_objFolder;
        }
    }

    public class CalendarFolder : Folder
    {
        public CalendarFolder(ExchangeService p_objService) : base(p_objService) { FolderClass = "IPF.Appointment"; }
    }

    public class ContactsFolder : Folder
    {
        public ContactsFolder(ExchangeService p_objService) : base(p_objService) { FolderClass = "IPF.Contact"; }
    }

    public class TasksFolder : Folder
    {
        public TasksFolder(ExchangeService p_objService) : base(p_objService) { FolderClass = "IPF.Task"; }
    }

    /// <summary>
    /// Unlike EWS, whose results also carry TotalCount and MoreAvailable for paging, this
    /// collection holds only the folders found.
    /// </summary>
    public class FindFoldersResults : Collection<Folder> { }

    public class FolderView
    {
        internal readonly int m_intPageSize;

        public FolderView(int p_intPageSize)
        {
            m_intPageSize = p_intPageSize;
        }
    }

    public class PropertyDefinition
    {
        internal PropertyDefinition() { }
    }

    public static class FolderSchema
    {
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition();
    }

    public abstract class SearchFilter
    {
        internal abstract bool Matches(Folder p_objFolder);

        /// <summary>The folder's property holds the text (any case); DisplayName is the one folder property known.</summary>
        public class ContainsSubstring : SearchFilter
        {
            private readonly PropertyDefinition m_objProperty;
            private readonly string m_strValue;

            public ContainsSubstring(PropertyDefinition p_objProperty, string p_strValue)
            {
                m_objProperty = p_objProperty;
                m_strValue = p_strValue;
            }

            internal override bool Matches(Folder p_objFolder)
            {
                string l_strText = m_objProperty == FolderSchema.DisplayName ? p_objFolder.DisplayName : null;
                return l_strText != null && m_strValue != null && l_strText.IndexOf(m_strValue, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public class SearchFilterCollection : SearchFilter
        {
            private readonly SearchFilter[] m_arrFilters;

            /// <summary>
            /// The operator is not read and Matches always ORs the filters; this stub defines only
            /// Or, while EWS also offers And.
            /// </summary>
            public SearchFilterCollection(LogicalOperator p_enmOperator, params SearchFilter[] p_arrFilters)
            {
                m_arrFilters = p_arrFilters;
            }

            internal override bool Matches(Folder p_objFolder)
            {
                return m_arrFilters.Any(f => f.Matches(p_objFolder));
            }
        }
    }
}

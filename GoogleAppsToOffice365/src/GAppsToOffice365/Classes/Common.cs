/*
 * Provides shared state and plain data carriers for an export from Google Apps to Office 365.
 * User-facing texts come from one static resource manager through read-only properties, so that
 * manager must be assigned before any text is read. A static input bag, a filter-options object
 * and a connectivity check hold what the run needs. The remaining classes carry one unit of work
 * from the code that reads it to the code that writes it: a file name, a destination path and a
 * payload such as a contact table, a calendar or a mail item. Two classes report counts or
 * completion for a user.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GAppsToOffice365.Classes
{
    namespace Common
    {
        /// <summary>
        /// Holds the single resource manager that every MessageClass getter reads through; because
        /// the field is static, all callers in the process share one instance.
        /// </summary>
        internal class ClassObjects
        {
            /// <summary>
            /// Starts null and nothing in this class assigns it, so it must be set before the first
            /// MessageClass property is read; otherwise that getter throws a NullReferenceException
            /// when it calls GetString.
            /// </summary>
            internal static SYSLocalLibrary.ClassResourceManager ResourceStrManager = null;

        }
        /// <summary>
        /// Exposes each message text as a static read-only property; every read performs a fresh
        /// GetString lookup, so nothing is cached and a replaced ResourceStrManager takes effect on
        /// the next read.
        /// </summary>
        internal class MessageClass
        {
            /// <summary>
            /// The string literal, not the property name, selects the resource entry; renaming a
            /// property leaves its lookup unchanged, while editing the literal points it at a
            /// different entry.
            /// </summary>
            internal static string ASK_EXIT
            {
                get
                {
                    // Every getter in this class passes the fixed culture "en-US", so the returned
                    // text does not follow the thread's UI culture; localizing means changing that
                    // argument in each getter.
                    return ClassObjects.ResourceStrManager.GetString("ASK_EXIT", "en-US");
                    
                }
            }
            internal static string PleaseAllowGoogle
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("PleaseAllowGoogle", "en-US");

                }
            }

            /// <summary>
            /// Reads the key "ValidAdminId", which is separate from the "ValidAdmin_Id" key read
            /// further down, so the two properties can return different texts.
            /// </summary>
            internal static string ValidAdminId
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("ValidAdminId", "en-US");
                }
            }

            internal static string OfcCredWithoutImpersonation
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("OfcCredWithoutImpersonation", "en-US");
                }
            }

            internal static string OpenCSV
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("OpenCSV", "en-US");
                }
            }

            internal static string Advanced_Setting
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Advanced_Setting", "en-US");
                }
            }

            internal static string Empty_CSV
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Empty_CSV", "en-US");
                }
            }

            internal static string RedirectBrowser
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("RedirectBrowser", "en-US");
                }
            }

            /// <summary>
            /// The key is spelled exactly as the property, InvaliUserIds, so the resource entry
            /// must carry that same spelling for this lookup to find it.
            /// </summary>
            internal static string InvaliUserIds
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("InvaliUserIds", "en-US");
                }
            }

            internal static string InternetConnection
            {
                get
                {
                    // The key here is "InternateConnection", which differs from the property name;
                    // the resource entry must keep that exact spelling to match this lookup.
                    return ClassObjects.ResourceStrManager.GetString("InternateConnection", "en-US");
                }
            }

            internal static string DemoLimit
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("DemoLimit", "en-US");
                }
            }

            internal static string Atleast1Category
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Atleast1Category", "en-US");
                }
            }

            internal static string Select_One_User
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Select_One_User", "en-US");
                }
            }

            internal static string CDTPLDAT
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("CDTPLDAT", "en-US");
                }
            }

            /// <summary>
            /// Temp and TORTEZATemp read two distinct keys, so each can hold its own text.
            /// </summary>
            internal static string Temp
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Temp", "en-US");
                }
            }

            internal static string GoogleApiAuth
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("GoogleApiAuth", "en-US");
                }
            }

            internal static string TORTEZATemp
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("TORTEZATemp", "en-US");
                }
            }

            internal static string Apply_Mail_Filter
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Apply_Mail_Filter", "en-US");
                }
            }

            internal static string Login
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Login", "en-US");
                }
            }

            internal static string Select_Account_to_export
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Select_Account_to_export", "en-US");
                }
            }

            internal static string Select_Csv
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Select_Csv", "en-US");
                }
            }

            /// <summary>
            /// Separate from ValidAdminId above; callers pick the key through the property they
            /// use.
            /// </summary>
            internal static string ValidAdmin_Id
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("ValidAdmin_Id", "en-US");
                }
            }

            internal static string Gapps_Admin_Id
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Gapps_Admin_Id", "en-US");
                }
            }

            internal static string Gapps_Id_Pwd
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Gapps_Id_Pwd", "en-US");
                }
            }

            internal static string Gapps_Password
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Gapps_Password", "en-US");
                }
            }

            internal static string GmailBackup_Promotion
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("GmailBackup_Promotion", "en-US");
                }
            }

            internal static string Apply_Cal_Filter
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Apply_Cal_Filter", "en-US");
                }
            }

            internal static string Ofc_365_Credentials
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Ofc_365_Credentials", "en-US");
                }
            }

            internal static string Continue_Exporting
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Continue_Exporting", "en-US");
                }
            }

            internal static string Folder_Name
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Folder_Name", "en-US");
                }
            }

            /// <summary>
            /// Original_New_Folder_Name, New_Folder_Name and Original_Folder_Name each read their
            /// own key, so each of the three texts can change without affecting the others.
            /// </summary>
            internal static string Original_New_Folder_Name
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Original_New_Folder_Name", "en-US");
                }
            }

            internal static string New_Folder_Name
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("New_Folder_Name", "en-US");
                }
            }

            internal static string Original_Folder_Name
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Original_Folder_Name", "en-US");
                }
            }

            internal static string License_Activation_Error
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("License_Activation_Error", "en-US");
                }
            }

            internal static string License_Activation_Successfull
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("License_Activation_Successfull", "en-US");
                }
            }

            internal static string Login_Failed
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Login_Failed", "en-US");
                }
            }

            internal static string DownLoadingSuccessfull
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("DownLoadingSuccessfull", "en-US");
                }
            }

            internal static string Ofc365_Valid_User_Pwd
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Ofc365_Valid_User_Pwd", "en-US");
                }
            }

            internal static string Ofc365_Login_Success
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("Ofc365_Login_Success", "en-US");
                }
            }

            internal static string ASK_EXPORT_STOP
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("ASK_EXPORT_STOP", "en-US");
                }
            }

            /// <summary>
            /// The four CUETEXT properties read separate keys for source admin, source user, target
            /// admin and target user, so each field can show a different hint.
            /// </summary>
            internal static string OFFICE365_SOURCE_ADMIN_ID_CUETEXT
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("OFFICE365_SOURCE_ADMIN_ID_CUETEXT", "en-US");
                }
            }

            internal static string OFFICE365_SOURCE_USER_ID_CUETEXT
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("OFFICE365_SOURCE_USER_ID_CUETEXT", "en-US");
                }
            }

            internal static string OFFICE365_TARGET_ADMIN_ID_CUETEXT
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("OFFICE365_TARGET_ADMIN_ID_CUETEXT", "en-US");
                }
            }

            internal static string OFFICE365_TARGET_USER_ID_CUETEXT
            {
                get
                {
                    return ClassObjects.ResourceStrManager.GetString("OFFICE365_TARGET_USER_ID_CUETEXT", "en-US");
                }
            }

           
        
        }


        /// <summary>
        /// Bundles an Exchange service object with the name of the user to impersonate, so both can
        /// be passed as a single object; both fields are null until the caller assigns them.
        /// </summary>
        internal class ThreadParams
        {
            /// <summary>
            /// Nothing here creates the service; the holder only keeps the reference it is given.
            /// </summary>
            public Microsoft.Exchange.WebServices.Data.ExchangeService m_objExchangeService;
            public string m_ImpersonatedUser;
        }

    /// <summary>
    /// Mixes static members, which are reached through the class name, with two instance fields,
    /// which exist only on a created Constants object.
    /// </summary>
    internal class Constants
	{
		//Google App

        internal static string ClientID = "<GOOGLE_CLIENT_ID>";
        internal static string ClientSecret = "<GOOGLE_CLIENT_SECRET>";

		/// <summary>
		/// These fields have the same names and types as those in ThreadParams but are separate
		/// storage; assigning one set does not change the other.
		/// </summary>
		public Microsoft.Exchange.WebServices.Data.ExchangeService m_objExchangeService;
		public string m_ImpersonatedUser;

		/// <summary>
		/// Returns true when the host name resolves and false when the lookup throws for any
		/// reason; a true result shows only that name resolution succeeded, because no connection
		/// to the host is opened.
		/// </summary>
		internal static bool InternetConnectionCheck()
		{
			try
			{
				// Pumps pending Windows Forms messages first, so queued UI work such as repaints
				// runs before the synchronous DNS call blocks the calling thread.
				System.Windows.Forms.Application.DoEvents();
				// GetHostEntry blocks until the resolver answers or fails; the returned entry is
				// discarded because only success or an exception matters here.
				System.Net.Dns.GetHostEntry("www.google.com");
				return true;
			}
			catch (Exception)
			{
				// The catch takes every Exception, such as a socket error, so any failure is
				// reported as no connection instead of reaching the caller.
				return false;
			}
		}
	}
	/// <summary>
	/// Holds process-wide input and run state in static fields, with one copy per application;
	/// values left by one run remain until code overwrites them.
	/// </summary>
	internal class InputDetails
	{
		/// <summary>
		/// Null until a caller assigns a table, so readers must handle the null case.
		/// </summary>
		internal static System.Data.DataTable m_InputDataTable = null;

		internal static System.Data.DataTable ExportDataTable = null;

		/// <summary>
		/// The single-user and domain credentials live in separate fields, so assigning one never
		/// replaces the other.
		/// </summary>
		internal static Google.Apis.Auth.OAuth2.UserCredential m_SingleUserCredentials = null;
		internal static Google.Apis.Auth.OAuth2.UserCredential m_DomainUserCredentials = null;

		/// <summary>
		/// Defaults to false until a caller sets it.
		/// </summary>
		internal static bool isSingleUser = false;

		internal static bool m_ISOffice365UserImpersonation = false;
		internal static string CSVFilePath = null;
		public static bool m_bISDemoVersion = false;
		internal static string m_OfcAdminUserId = null;
		internal static string m_OfcAdminPassword = null;
        /// <summary>
        /// m_UserList, m_CurrentUser and m_CSVList all start null; each must be created before
        /// items are added or it is read.
        /// </summary>
        public static System.Collections.Generic.List<string> m_UserList = null;
        public static System.Collections.Generic.List<string> m_CurrentUser = null;
        public static System.Collections.Generic.List<string> m_CSVList = null;
		/// <summary>
		/// Defaults to false, and nothing here resets it, so once set it stays true until other
		/// code clears it.
		/// </summary>
		internal static bool m_isStoppedForcefully = false;
		internal static bool m_isOfcUserAdded = false;
		internal static bool m_isOfcUserPwdAdded = false;
		/// <summary>
		/// Shared Manager instance; it stays null until assigned, and every reader sees the same
		/// object.
		/// </summary>
		internal static GoogleAppsToOffice365.Model.Manager m_objManager = null;

		internal static bool m_isContinueNo = false;

		/// <summary>
		/// The month names are stored in lowercase, so a comparison with input such as "January"
		/// must lowercase that input or compare case-insensitively to match.
		/// </summary>
		public static string January = "january";
		public static string February = "february";
		public static string March = "march";
		public static string April = "april";
		public static string May = "may";
		public static string June = "june";
		public static string July = "july";
		public static string August = "august";
		public static string September = "september";
		public static string October = "october";
		public static string November = "november";
		public static string December = "december";
	}
	/// <summary>
	/// Event data for a contact entry to be written
	/// </summary>
	public class OnWriteContactEntry
	{
		#region Varibales
		/// <summary>
		/// Object for File Name
		/// </summary>
		private string m_strFileName = string.Empty;
		/// <summary>
		/// Object for Destination path
		/// </summary>
		private string m_strDestinationPath = string.Empty;
		/// <summary>
		/// Object for Contact Data
		/// </summary>
		private System.Data.DataTable m_objAContactDataTable = null;
		/// <summary>
		/// Defaults to false and is overwritten by the constructor, which requires the flag as an
		/// argument.
		/// </summary>
		private bool m_isPSt = false;

		#endregion

		#region Properties
		/// <summary>
		/// The setter allows the file name to be changed after construction, so a receiver can
		/// redirect the output before writing.
		/// </summary>
		public string FILE_NAME
		{
			get
			{
				return m_strFileName;
			}
			set
			{
				m_strFileName = value;
			}
		}

		public bool IsPSt
		{

			get
			{
				return m_isPSt;
			}
			set
			{
				m_isPSt = value;
			}
		}

		public string DESTINATION_PATH
		{
			get
			{
				return m_strDestinationPath;
			}
			set
			{
				m_strDestinationPath = value;
			}
		}

		/// <summary>
		/// Returns the same DataTable reference the object was given, so rows changed through it
		/// also change the caller's table.
		/// </summary>
		public System.Data.DataTable CONTACT_ENTRY_DATA
		{
			get
			{
				return m_objAContactDataTable;
			}
			set
			{
				m_objAContactDataTable = value;
			}
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Intializing the structure with Contact entries
		/// </summary>
		public OnWriteContactEntry(string p_strFileName, string p_strDestinationPath, System.Data.DataTable p_objContactDataTable, bool p_isPSt)
		{
			// Stores each argument as given, with no null or empty checks; a null table or an
			// empty path passes straight through to the code that reads this object.
			m_strFileName = p_strFileName;
			m_strDestinationPath = p_strDestinationPath;
			m_objAContactDataTable = p_objContactDataTable;
			m_isPSt = p_isPSt;
		}

		#endregion

	}

	/// <summary>
	/// Event Argument for Calendar Entry Complection
	/// </summary>
	internal class WriteCalendarEntry
	{
		#region Variables

		/// <summary>
		/// Object for File Name
		/// </summary>
		internal string m_strFileName = string.Empty;
		/// <summary>
		/// Object for Destination path
		/// </summary>
		internal string m_strDestinationPath = string.Empty;
		/// <summary>
		/// Object for Calendar Data
		/// </summary>
		internal DDay.iCal.iCalendar m_Cal_Events = null;
		/// <summary>
		/// Exposed as internal fields rather than properties, so code in the same assembly reads
		/// and writes it directly.
		/// </summary>
		internal bool m_IsPst = false;

		#endregion

		#region Constructor
		/// <summary>
		/// Intializing the structure with Calendar entries
		/// </summary>
		internal WriteCalendarEntry(string p_strFileName,
													 string p_strDestinationPath,
													 DDay.iCal.iCalendar p_objCalEvents,
													 Boolean p_IsPst)
		{
			// Keeps the iCalendar reference itself, so events added to it later by the caller are
			// visible through m_Cal_Events.
			m_strFileName = p_strFileName;
			m_strDestinationPath = p_strDestinationPath;
			m_Cal_Events = p_objCalEvents;
			m_IsPst = p_IsPst;
		}

		#endregion
	}
	/// <summary>
	/// Public Content to give event for the other class(Number of entries added by the process)
	/// </summary>
	public class OnEntryFoundEventArgs : System.EventArgs
	{
		#region Variables
		/// <summary>
		/// Count of entries reported with the event; the setter accepts any int.
		/// </summary>
		private int m_iEntryCount;
		/// <summary>
		/// Tells receivers which kind of data the count refers to, using the DOWNLOAD_TYPE enum.
		/// </summary>
		private DataSourceCommon.DOWNLOAD_TYPE m_objDownLoadType;
		private string m_strEntryBelongingUser = string.Empty;

		#endregion

		#region Properties
		public int ENTRY_COUNT
		{
			get
			{
				return m_iEntryCount;
			}
			set
			{
				m_iEntryCount = value;
			}
		}

		public DataSourceCommon.DOWNLOAD_TYPE DOWNLOAD_TYPE
		{
			get
			{
				return m_objDownLoadType;
			}
			set
			{
				m_objDownLoadType = value;
			}
		}

		public string ENTRY_BELONG_USER_NAME
		{
			get
			{
				return m_strEntryBelongingUser;
			}
			set
			{
				m_strEntryBelongingUser = value;
			}
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Intializing the structure with datas
		/// </summary>
		public OnEntryFoundEventArgs()
		{
			// A default instance reads as zero EMAILS entries for an empty user name.
			m_strEntryBelongingUser = string.Empty;
			m_iEntryCount = 0;
			m_objDownLoadType = DataSourceCommon.DOWNLOAD_TYPE.EMAILS;
		}

		/// <summary>
		/// Stores the three values as given; a null user name stays null, whereas the parameterless
		/// constructor uses string.Empty.
		/// </summary>
		public OnEntryFoundEventArgs(int p_iEntryCount,
							 DataSourceCommon.DOWNLOAD_TYPE p_objDownLoadType,
									string p_strEntryBelongingUser)
		{
			m_iEntryCount = p_iEntryCount;
			m_objDownLoadType = p_objDownLoadType;
			m_strEntryBelongingUser = p_strEntryBelongingUser;
		}


		#endregion
	}

	/// <summary>
	/// Class for Holding Date Filtering Options and Folder Filtering Options any many common Options
	/// </summary>
	public class FilterOptionsCommon
	{
		/// <summary>
		/// Public fields that callers fill before the export reads them; there are no property
		/// checks, so each value is kept exactly as assigned.
		/// </summary>
		public bool MailSelected;
		public bool ContactSelected;
		public bool CalendarSelected;
		/// <summary>
		/// When left unassigned, EmailFrom and EmailTo hold DateTime.MinValue, the default for a
		/// DateTime field; no check here keeps From before To.
		/// </summary>
		public bool EmailDateFilter;
		public System.DateTime EmailFrom;
		public System.DateTime EmailTo;

		/// <summary>
		/// CalFrom and CalTo follow the same pattern as the email range and are likewise unchecked
		/// against each other.
		/// </summary>
		public bool CalendarDateFilter;
		public System.DateTime CalFrom;
		public System.DateTime CalTo;

		public bool ISAdvSettings;
		//Folder Hierarchy
		public bool FolderMapping = false;
		public bool isIncludeFolderList = false;
		/// <summary>
		/// FolderMappingDict and IncludeFolderList start null even though their flags default to
		/// false; setting a flag to true without assigning the collection leaves readers holding
		/// null.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> FolderMappingDict = null;
		public System.Collections.Generic.List<String> IncludeFolderList = null;

		/// <summary>
		/// A third folder dictionary, separate from FolderMappingDict; filling one does not fill
		/// the other.
		/// </summary>
		public Dictionary<string, string> objMapFoldDictionary = null;
		/// <summary>
		/// This is the only flag in this class that defaults to true, so the folder hierarchy is
		/// kept unless a caller turns it off.
		/// </summary>
		public bool isMaintainFolderHierarchy = true;
	}
        /// <summary>
        /// Carries one mail to be written, either as a Chilkat email or as a generic message item,
        /// together with its destination path and output store type; the arrays, folder and
        /// create-params fields are set only through properties.
        /// </summary>
        public class OnWriteEmailEntry
        {
            private Chilkat.Email m_objEmailToWrite = null;
            private TORTEZA.SysMessagingItems.Mail m_objSYSMailobj = null;
            private TORTEZA.SysMessagingItems.GenericMessageItem[] m_objItemsCollection = null;
            private TORTEZA.Writer.CreateParams[] m_objCreateParamsItemsCollection = null;
            private TORTEZA.SysMessagingItems.Folder m_objSYSFolder = null;
            private string m_strDestinationPath = string.Empty;
            /// <summary>
            /// Both constructors assign this field, so the MSG initializer never survives
            /// construction.
            /// </summary>
            private DataSourceCommon.OUTPUT_MAILSTORE_TYPE m_objEmlFormat = DataSourceCommon.OUTPUT_MAILSTORE_TYPE.MSG;
            private TORTEZA.Writer.CreateParams m_objCreateParamForSigleItem = null;
            private TORTEZA.SysMessagingItems.GenericMessageItem m_objGenericMessageForSingleItem = null;
            /// <summary>
            /// Neither constructor sets this flag, so it stays false unless ISOAuth is assigned
            /// afterwards.
            /// </summary>
            private bool m_ISOAuthReader = false;
            public bool ISOAuth
            {
                get
                {
                    return m_ISOAuthReader;
                }
                set
                {
                    m_ISOAuthReader = value;
                }
            }
            public TORTEZA.SysMessagingItems.GenericMessageItem GENERIC_MESSAGE_FOR_SINGLE_ITEM
            {
                get
                {
                    return m_objGenericMessageForSingleItem;
                }
                set
                {
                    m_objGenericMessageForSingleItem = value;
                }
            }
            public TORTEZA.Writer.CreateParams CREATE_PARAMS_FOR_SINGLE_ITEM
            {
                get
                {
                    return m_objCreateParamForSigleItem;
                }
                set
                {
                    m_objCreateParamForSigleItem = value;
                }
            }
            /// <summary>
            /// The getter returns the same array reference, so element changes made by the receiver
            /// also affect the sender's array.
            /// </summary>
            public TORTEZA.Writer.CreateParams[] CREATE_PARAMS_ITEM_COLLECTION
            {
                get
                {
                    return m_objCreateParamsItemsCollection;
                }
                set
                {
                    m_objCreateParamsItemsCollection = value;
                }
            }
            public TORTEZA.SysMessagingItems.GenericMessageItem[] GENERIC_ITEM_COLLECTION
            {
                get
                {
                    return m_objItemsCollection;
                }
                set
                {
                    m_objItemsCollection = value;
                }
            }
            public Chilkat.Email OBJ_CHILKAT_MAIL
            {
                get
                {
                    return m_objEmailToWrite;
                }
                set
                {
                    m_objEmailToWrite = value;
                }
            }
            public TORTEZA.SysMessagingItems.Mail SYS_MESSAGING_MAIL
            {
                get
                {
                    return m_objSYSMailobj;
                }
                set
                {
                    m_objSYSMailobj = value;
                }
            }
            public TORTEZA.SysMessagingItems.Folder SYS_FOLDER
            {
                get
                {
                    return m_objSYSFolder;
                }
                set
                {
                    m_objSYSFolder = value;
                }
            }
            public string EML_WRITE_DESTINATION_PATH
            {
                get
                {
                    return m_strDestinationPath;
                }
                set
                {
                    m_strDestinationPath = value;
                }
            }
            /// <summary>
            /// Holds the output store type chosen at construction; receivers can read or change it
            /// before writing.
            /// </summary>
            public DataSourceCommon.OUTPUT_MAILSTORE_TYPE EML_FORMAT
            {
                get
                {
                    return m_objEmlFormat;
                }
                set
                {
                    m_objEmlFormat = value;
                }
            }
            /// <summary>
            /// Each constructor fills only one of the two mail objects. This one sets
            /// OBJ_CHILKAT_MAIL and leaves GENERIC_MESSAGE_FOR_SINGLE_ITEM null; the other
            /// constructor does the reverse. Consumers must check which of the two is present.
            /// </summary>
            public OnWriteEmailEntry(Chilkat.Email p_objEmailToWrite, string p_strDestinationPath, DataSourceCommon.OUTPUT_MAILSTORE_TYPE p_objEmlFormat)
            {
                m_objEmailToWrite = p_objEmailToWrite;
                m_strDestinationPath = p_strDestinationPath;
                m_objEmlFormat = p_objEmlFormat;
            }

            /// <summary>
            /// Leaves OBJ_CHILKAT_MAIL, SYS_MESSAGING_MAIL, both collections and the single create
            /// params null until they are set through the properties.
            /// </summary>
            public OnWriteEmailEntry(TORTEZA.SysMessagingItems.GenericMessageItem p_objEmailToWrite, string p_strDestinationPath, DataSourceCommon.OUTPUT_MAILSTORE_TYPE p_objEmlFormat)
            {
                m_objGenericMessageForSingleItem = p_objEmailToWrite;
                m_strDestinationPath = p_strDestinationPath;
                m_objEmlFormat = p_objEmlFormat;
            }
        }
        /// <summary>
        /// Unlike OnEntryFoundEventArgs, this class does not derive from System.EventArgs, so it
        /// cannot be passed where an EventArgs is required.
        /// </summary>
        public class OnUserCompletionEventArgs
		{
			#region Variables
			private string m_strUserName = string.Empty;
			private string m_strDestinationPath = string.Empty;
			#endregion

			#region Properties
			public string ENTRY_BELONG_USER_NAME
			{
				get
				{
					return m_strUserName;
				}
				set
				{
					m_strUserName = value;
				}
			}

			public string ENTRY_DESTINATION_STORE_PATH
			{
				get
				{
					return m_strDestinationPath;
				}
				set
				{
					m_strDestinationPath = value;
				}
			}
			#endregion

			#region Constructor
			/// <summary>
			/// A default instance has empty strings for both the user name and the store path,
			/// never null.
			/// </summary>
			public OnUserCompletionEventArgs()
			{
				m_strUserName = string.Empty;
				m_strDestinationPath = string.Empty;
			}

			/// <summary>
			/// Stores both strings as given; a null argument stays null here, unlike the
			/// parameterless constructor.
			/// </summary>
			public OnUserCompletionEventArgs(string p_strEntryBelongingUser, string p_strDestinationPath)
			{
				m_strUserName = p_strEntryBelongingUser;
				m_strDestinationPath = p_strDestinationPath;
			}
			#endregion
		}
}
}

namespace Office365EWSWriter
{
    using System.Runtime.CompilerServices;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;
    using Microsoft.Exchange.WebServices.Data;

    /// <summary>
    /// Office365HelperClass implementation
    /// </summary>
    class Office365HelperClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Office365HelperClass"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Office365HelperClass()
        {
        }
    }

    /// <summary>
    /// Helper class for thread invoke
    /// </summary>
    public class ThreadParams
    {
        /// <summary>
        /// FolderID folder Id description
        /// </summary>
        public FolderId f_objFolderID;

        /// <summary>
        /// CreateParams create params object
        /// </summary>
        public TORTEZA.Writer.CreateParams f_objCreateParams;

        /// <summary>
        /// Result boolean result value
        /// </summary>
        public bool f_Result;

        /// <summary>
        /// Folder folder description
        /// </summary>
        public TORTEZA.SysMessagingItems.Folder f_Folder;

        /// <summary>
        /// Specifies weather the thread is still running
        /// </summary>
        public bool IsProcessing;

        /// <summary>
        /// Internal instance of the Exchange Service
        /// </summary>
        public ExchangeService f_objExchangeService;

        /// <summary>
        /// E Mail
        /// </summary>
        public EmailMessage f_objMail;

        /// <summary>
        /// Calender Item
        /// </summary>
        public Microsoft.Exchange.WebServices.Data.Appointment f_objCal;

        /// <summary>
        /// Contact Item
        /// </summary>
        public Microsoft.Exchange.WebServices.Data.Contact f_objContact;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadParams"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ThreadParams()
        {
        }
        #endregion Constructor
    }

    /// <summary>
    /// Serialize Params
    /// </summary>
    [System.Serializable]
    public class SerializeParams
    {
        /// <summary>
        /// Marked Serializable, so these fields are written to the failure file by the engine.
        /// </summary>
        public GenericMessageItem GenericMessageItem;
        public TORTEZA.SysMessagingItems.Folder SysFolderObj;

        /// <summary>
        /// Full content of the EML file, kept because the worker deletes the file from disk once
        /// the item is stored.
        /// </summary>
        public byte[] TempEmlBytes;

        /// <summary>
        /// All fields start as null, so a new instance carries nothing until the failing worker
        /// fills it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SerializeParams()
        {
            GenericMessageItem = null;
            SysFolderObj = null;
            TempEmlBytes = null;
        }
    }
}

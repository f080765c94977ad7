using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.IMailboxWriter
{
    /// <summary>
    /// Raised when a mailbox writer has written every item it was given.
    /// </summary>
    public delegate void ExportCompleted();

    /// <summary>
    /// Raised when a mailbox writer finds its target drive full.
    /// </summary>
    public delegate void ExportDriveFull();

    /// <summary>
    /// Raised when a mailbox writer goes on in a new output file.
    /// </summary>
    public delegate void ExportFileNameChanged();

    /// <summary>
    /// Raised when a mailbox writer has signed in to its target.
    /// </summary>
    public delegate void UserAuthentication();

    /// <summary>
    /// A writer into one mailbox, made by an IMailboxWriterFactory.
    /// </summary>
    public interface IMailboxWriter
    {
    }

    /// <summary>
    /// A mailbox writer that can be stopped and resumed, and tells when it is done.
    /// </summary>
    public interface ImailBoxWriter2 : IMailboxWriter
    {
        event ExportCompleted OnExportCompleted;

        bool Resume();
        bool StopMailboxWriter();
    }

    /// <summary>
    /// Makes mailbox writers. A writer assembly holds one class derived from this; the writer
    /// manager finds it by this base class's name and creates it with its parameterless
    /// constructor.
    /// </summary>
    public abstract class IMailboxWriterFactory
    {
        public abstract IMailboxWriter CreateInstance(CreateMailboxWriterParams p_objCreateParam);
    }
}

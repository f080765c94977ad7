using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// The kind of item a writer has written, reported in ItemInfo.
    /// </summary>
    public enum ItemType
    {
        MAIL, CONTACT, APPOINTMENT, TASK, CONTACTGRP
    }

    /// <summary>
    /// What a writer reports about one item it wrote or failed to write.
    /// </summary>
    public class ItemInfo
    {
        public string ReaderID;
        public ItemType Type;
        public string Subject;
        public string FolderPath;
    }

    /// <summary>
    /// One item to write and the path its output is named after.
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
        public string DestinationFileNameWithoutExtension;
    }

    /// <summary>
    /// Raised when an item has been written.
    /// </summary>
    public delegate void ExportSuccess(ItemInfo p_objItemInfo);

    /// <summary>
    /// Raised when an item could not be written.
    /// </summary>
    public delegate void ExportFailure(ItemInfo p_objItemInfo);

    /// <summary>
    /// A writer of items into a target store: folders first, then items into them.
    /// </summary>
    public interface IWriter
    {
        event ExportSuccess OnExportSuccess;
        event ExportFailure OnExportFailure;

        bool AddFolder(Folder p_objFolder);
        bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        void Release();
    }
}

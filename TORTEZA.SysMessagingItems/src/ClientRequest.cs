/*
 * Holds a fixed set of colon-prefixed string constants, with no instance state or behaviour, which
 * other code reads through the class name.
 */
namespace TORTEZA.SysMessagingItems
{
    public class ClientRequest
    {
        /// <summary>
        /// Because these are const, their values are compiled into any assembly that uses them, so
        /// changing one only takes effect there once that assembly is rebuilt.
        /// </summary>
        public const string INDEX = ":INDEX";
        public const string RESET = ":ResetVariables";
        public const string LOAD_DLL = ":LoadDll";
        public const string SEARCH = ":Search";
        public const string CREATE = ":CreateInstance";
        public const string IS_INSTANTIATED = ":IsSearchObjectInstantiated";
        public const string GETLIST_OF_FIELDS = ":GetListOfFieldsForIndexing";
        public const string GETLIST_FROM_XML = ":GetDllNameAndCategoryFromXmlFile";
        public const string PARAMS = ":PARAMS";

        public ClientRequest()
        {
        }
    }
}

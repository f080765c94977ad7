using System;
using System.Reflection;
using log4net;

namespace TORTEZA.ReaderManager
{
    /// <summary>
    /// Creates readers from their assemblies on disk.
    /// </summary>
    public class ReaderManager
    {
        private const string CLASS_NAME = "ReaderManager";
        private static ILog m_objLogFile = LogManager.GetLogger(CLASS_NAME);

        #region Methods

        /// <summary>
        /// Loads the assembly at the given path and creates the class of the given full name with
        /// the given constructor arguments. Gives null when the assembly, the class or a matching
        /// constructor is missing, or the constructor throws.
        /// </summary>
        public object GetReader(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            object objReader = null;
            try
            {
                objReader = Activator.CreateInstance(Assembly.LoadFrom(p_strDllPath).GetType(p_strClassName), p_objArgs);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "GetReader() : " + ex.Message);
            }
            return objReader;
        }

        #endregion
    }
}

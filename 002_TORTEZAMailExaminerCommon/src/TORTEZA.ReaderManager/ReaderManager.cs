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
        /// Loads the assembly at the given path and creates the named class (full name, or the
        /// class name alone) with the given constructor arguments. Gives null when the assembly,
        /// the class or a matching constructor is missing, or the constructor throws.
        /// </summary>
        public object GetReader(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            object objReader = null;
            try
            {
                Assembly objAssembly = Assembly.LoadFrom(p_strDllPath);
                Type objType = objAssembly.GetType(p_strClassName);
                if (objType == null)
                {
                    foreach (Type objCandidate in objAssembly.GetTypes())
                    {
                        if (objCandidate.Name == p_strClassName)
                        {
                            objType = objCandidate;
                            break;
                        }
                    }
                }
                objReader = Activator.CreateInstance(objType, p_objArgs);
            }
            catch (Exception ex)
            {
                Exception objInner = ex.InnerException ?? ex;
                m_objLogFile.Error(CLASS_NAME + "->" + "GetReader() : " + objInner.Message);
            }
            return objReader;
        }

        #endregion
    }
}

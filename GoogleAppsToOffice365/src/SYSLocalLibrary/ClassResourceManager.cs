using System;
using System.Collections.Generic;
using System.Xml;

namespace SYSLocalLibrary
{
    /// <summary>
    /// The program's messages, read once from a strings file of the form
    /// &lt;Messages&gt;&lt;Culture Name="en-US"&gt;&lt;String Key="..."&gt;text&lt;/String&gt;...
    /// </summary>
    public class ClassResourceManager
    {
        #region Variables

        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ClassResourceManager");

        /// <summary>
        /// Culture name -> (key -> text). Filled in the constructor and only read afterwards, so
        /// worker threads may read it at the same time.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_objCultures = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructor

        public ClassResourceManager(string p_strFilePath)
        {
            try
            {
                XmlDocument l_objDoc = new XmlDocument();
                l_objDoc.Load(p_strFilePath);
                foreach (XmlNode l_objCulture in l_objDoc.SelectNodes("//Culture"))
                {
                    Dictionary<string, string> l_objStrings = new Dictionary<string, string>();
                    foreach (XmlNode l_objString in l_objCulture.SelectNodes("String"))
                    {
                        l_objStrings[l_objString.Attributes["Key"].Value] = l_objString.InnerText;
                    }
                    m_objCultures[l_objCulture.Attributes["Name"].Value] = l_objStrings;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ClassResourceManager->ClassResourceManager() : " + ex.Message);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the text stored under p_strKey for p_strCulture, or null when there is none.
        /// </summary>
        public string GetString(string p_strKey, string p_strCulture)
        {
            Dictionary<string, string> l_objStrings = null;
            string l_strText = null;
            try
            {
                if (m_objCultures.TryGetValue(p_strCulture, out l_objStrings))
                {
                    l_objStrings.TryGetValue(p_strKey, out l_strText);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ClassResourceManager->GetString() : " + ex.Message);
            }
            return l_strText;
        }

        #endregion
    }
}

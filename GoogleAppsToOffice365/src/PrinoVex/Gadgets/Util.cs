using System;

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// The program keeps some settings encrypted (ServiceEmailID, P12key, P12KeyFileBytes). They
    /// ship empty and nothing here decodes them.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Empty in, empty out; any other value is not supported.
        /// </summary>
        public static string Decrypt(string p_strCipherText, bool p_blnUseHashing)
        {
            if (string.IsNullOrEmpty(p_strCipherText))
            {
                return string.Empty;
            }
            throw new NotSupportedException("Encrypted settings are not supported.");
        }
    }
}

using System.Drawing;

namespace GSuiteToOffice365.Properties
{
    /// <summary>
    /// Step images of the main form (1 input, 2 options, 3 export report): blank placeholders.
    /// </summary>
    internal class Resources
    {
        private static readonly Bitmap m_objStep1 = new Bitmap(1, 1);
        private static readonly Bitmap m_objStep2 = new Bitmap(1, 1);
        private static readonly Bitmap m_objStep3 = new Bitmap(1, 1);

        internal static Bitmap step1 { get { return m_objStep1; } }
        internal static Bitmap step2 { get { return m_objStep2; } }
        internal static Bitmap step3 { get { return m_objStep3; } }
    }
}

using System.Drawing;

namespace GSuiteToOffice365.Properties
{
    /// <summary>
    /// Step images of the main form (1 input, 2 options, 3 export report): blank placeholders.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap step1 { get; } = new Bitmap(1, 1);
        internal static Bitmap step2 { get; } = new Bitmap(1, 1);
        internal static Bitmap step3 { get; } = new Bitmap(1, 1);
    }
}

using System.Windows.Forms;

namespace GAppsToOffice365.View
{
    /// <summary>
    /// Processing window, shown while a sign-in runs in the background.
    /// </summary>
    public partial class Processing : Form
    {
        public Processing()
        {
            InitializeComponent();
        }
    }
}

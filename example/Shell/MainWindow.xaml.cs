/*
 * Main shell window; its XAML provides the four region hosts.
 */
namespace Shell
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}

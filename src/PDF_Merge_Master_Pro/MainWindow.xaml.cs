using System.Windows;

namespace PDF_Merge_Master_Pro
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}

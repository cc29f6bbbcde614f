using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using PDF_Master_Pro;

namespace PDF_Merge_Master_Pro
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // The icon is drawn once, on first start, and kept beside the program.
            string iconPath = IconGenerator.GetDefaultIconPath();
            if (!File.Exists(iconPath))
            {
                IconGenerator.GeneratePdfMergeIcon(iconPath);
            }
            Icon = BitmapFrame.Create(new Uri(iconPath));
        }
    }
}

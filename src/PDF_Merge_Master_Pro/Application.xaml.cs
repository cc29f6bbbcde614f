using System.Windows;

namespace PDF_Merge_Master_Pro
{
    public partial class App : Application
    {
    }
}

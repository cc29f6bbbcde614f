/*
 * Declares the WPF application class with no members of its own, so it keeps the base Application
 * behavior unchanged.
 */
using System.Windows;

namespace PDF_Master_Pro
{
    public class App : Application
    {
    }
}

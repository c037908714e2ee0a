/*
 * Modal dialog whose two buttons set DialogResult to false or true. This closes the window, and
 * the caller receives the value from ShowDialog.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace LabelPrinter.Views
{
  /// <summary>
  /// Interaction logic for SerialNumberWindow.xaml
  /// </summary>
  public partial class SerialNumberWindow : ThemedWindow
  {
    public SerialNumberWindow()
    {
      InitializeComponent();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      DialogResult= false;
    }

    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }
  }
}

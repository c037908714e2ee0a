// Stand-in for the DevExpress WPF ribbon: a plain panel that holds a page's buttons and editors.
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonControl : WrapPanel
    {
    }
}

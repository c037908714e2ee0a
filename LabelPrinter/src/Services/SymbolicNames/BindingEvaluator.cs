/*
 * A dependency object with one object-typed Target property, default null; a WPF binding set on
 * TargetProperty can be read back as a value through Target.
 */
using System.Windows;

namespace LabelPrinter.Services.SymbolicNames
{
    public class BindingEvaluator : DependencyObject
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(BindingEvaluator));

        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
    }
}

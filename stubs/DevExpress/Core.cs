// Stand-in for the DevExpress WPF core (DevExpress.Xpf.Core) and DevExpress.Mvvm.UICommand: plain WPF
// windows and message boxes with only the members this project calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "DevExpress.Xpf.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/diagram", "DevExpress.Xpf.Diagram")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace DevExpress.Mvvm
{
    public class UICommand
    {
        public object Caption { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }
        public ICommand Command { get; set; }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Adds nothing to Window: unlike the DevExpress ThemedWindow, it applies no theme and draws no
    /// themed title bar.
    /// </summary>
    public class ThemedWindow : Window
    {
    }

    /// <summary>
    /// Shows its content above one button per command (Themes/Generic.xaml); a button runs its
    /// command, then closes the window.
    /// </summary>
    public class DXDialogWindow : ThemedWindow
    {
        private readonly List<UICommand> _commands = new List<UICommand>();

        static DXDialogWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DXDialogWindow), new FrameworkPropertyMetadata(typeof(DXDialogWindow)));
        }

        public DXDialogWindow(string title, MessageBoxButton buttons, MessageBoxResult? defaultButton, MessageBoxResult? cancelButton)
        {
            Title = title;
            var results = buttons == MessageBoxButton.OK ? new[] { MessageBoxResult.OK }
                : buttons == MessageBoxButton.OKCancel ? new[] { MessageBoxResult.OK, MessageBoxResult.Cancel }
                : buttons == MessageBoxButton.YesNo ? new[] { MessageBoxResult.Yes, MessageBoxResult.No }
                : new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
            var captions = new Dictionary<MessageBoxResult, string>
            {
                { MessageBoxResult.OK, "OK" }, { MessageBoxResult.Cancel, "Storno" },
                { MessageBoxResult.Yes, "Ano" }, { MessageBoxResult.No, "Ne" }
            };
            foreach (var result in results)
            {
                _commands.Add(new UICommand
                {
                    Caption = captions[result],
                    IsDefault = result == defaultButton,
                    IsCancel = result == cancelButton
                });
            }
            // Closing waits until the clicked button has run its command.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                if ((e.OriginalSource as FrameworkElement)?.DataContext is UICommand)
                {
                    Dispatcher.BeginInvoke(new Action(Close));
                }
            }));
        }

        public IEnumerable<UICommand> CommandsSource => _commands;
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Shows the standard WPF message box, not the themed DevExpress one.
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }
}

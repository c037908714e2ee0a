// Stand-in for the DevExpress WPF editors: an image editor, a button showing EditValue (an image)
// that loads a new one from a file, and the combo-box settings that a grid column edits with.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace DevExpress.Xpf.Editors
{
    public class PopupImageEdit : Button
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(PopupImageEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((PopupImageEdit)d).Content = new Image { Source = e.NewValue as ImageSource, MaxHeight = 64 }));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        /// <summary>
        /// A click opens the file dialog at once, where the DevExpress editor opens a popup that
        /// shows the image and offers its own load command.
        /// </summary>
        protected override void OnClick()
        {
            var dialog = new OpenFileDialog { Filter = "Obrázky (*.bmp;*.jpg;*.jpeg;*.png)|*.bmp;*.jpg;*.jpeg;*.png" };
            if (dialog.ShowDialog() == true)
            {
                EditValue = new BitmapImage(new Uri(dialog.FileName));
            }
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class ComboBoxEditSettings : FrameworkContentElement
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBoxEditSettings));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
    }
}

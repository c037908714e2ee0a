// Stand-in for the DevExpress WPF image editor: a button showing EditValue (an image) that loads a
// new one from a file.
using System;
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

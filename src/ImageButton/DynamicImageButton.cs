/*
 * A WPF button loads a bitmap from the string in IconImageUri and shows it stacked above its
 * content, which it renders as text. Setting IconImageUri fires the change callback. The callback
 * builds a BitmapImage and stores it in the private IconImage property. The content template built
 * in the constructor binds its Image to that property and its TextBlock to the content itself.
 */
namespace Dorvefen.Printing.PSPrinterExtension.ImageButton
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// A button that shows the image IconImageUri names above its caption, the Content.
    /// </summary>
    public class DynamicImageButton : Button
    {
        public static readonly DependencyProperty IconImageUriProperty = DependencyProperty.Register(
            "IconImageUri", typeof(string), typeof(DynamicImageButton), new PropertyMetadata(null, OnIconImageUriChanged));

        // The image loaded from IconImageUri, which the content template shows.
        private static readonly DependencyProperty IconImageProperty = DependencyProperty.Register(
            "IconImage", typeof(ImageSource), typeof(DynamicImageButton));

        public DynamicImageButton()
        {
            FrameworkElementFactory icon = new FrameworkElementFactory(typeof(Image));
            // The template's elements sit inside this button's visual tree, so FindAncestor at
            // level 1 reaches this button and reads its IconImage.
            icon.SetBinding(Image.SourceProperty, new Binding { Path = new PropertyPath(IconImageProperty), RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DynamicImageButton), 1) });
            FrameworkElementFactory caption = new FrameworkElementFactory(typeof(TextBlock));
            // An empty Binding binds to the DataContext, which inside a content template is the
            // button's Content, so the caption shows the content.
            caption.SetBinding(TextBlock.TextProperty, new Binding());
            caption.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(icon);
            panel.AppendChild(caption);
            // The StackPanel stacks vertically by default, which puts the icon above the centred
            // caption.
            ContentTemplate = new DataTemplate { VisualTree = panel };
        }

        public string IconImageUri
        {
            get { return (string)GetValue(IconImageUriProperty); }
            set { SetValue(IconImageUriProperty, value); }
        }

        private static void OnIconImageUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each change builds a new BitmapImage, so the shown image always follows the latest
            // string; RelativeOrAbsolute accepts both full and relative URIs.
            d.SetValue(IconImageProperty, new BitmapImage(new Uri((string)e.NewValue, UriKind.RelativeOrAbsolute)));
        }
    }
}

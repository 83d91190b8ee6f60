// Stands in for the Silverlight runtime: controls, media, imaging and input; nothing is drawn or laid out.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; }
    }

    public class Canvas : Panel
    {
        public static double GetLeft(UIElement element) => element.left;
        public static void SetLeft(UIElement element, double length) => element.left = length;
        public static double GetTop(UIElement element) => element.top;
        public static void SetTop(UIElement element, double length) => element.top = length;
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner) { this.owner = owner; }

        /// <summary>
        /// This stub only overwrites parent, so an element can sit in two collections at once,
        /// unlike Silverlight, which throws when the element already has a parent.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            item.parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.parent = null;
            base.ClearItems();
        }
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class UserControl : FrameworkElement
    {
        private UIElement content;

        public UIElement Content
        {
            get => content;
            set
            {
                if (content != null) content.parent = null;
                content = value;
                if (value != null) value.parent = this;
            }
        }
    }
}

namespace System.Windows.Media
{
    public abstract class Transform : DependencyObject { }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public abstract class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions { None }

    public sealed class BitmapImage : ImageSource
    {
        /// <summary>
        /// This stub only keeps the Uri and never reads or decodes the file, unlike Silverlight,
        /// which loads the image.
        /// </summary>
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        public BitmapCreateOptions CreateOptions { get; set; }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : EventArgs { }

    public sealed class MouseButtonEventArgs : MouseEventArgs
    {
        public bool Handled { get; set; }
    }
}

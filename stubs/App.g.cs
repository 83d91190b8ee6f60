// Stands in for the half of App that Silverlight's build tools generate from App.xaml.
namespace SLGDemo5
{
    public partial class App
    {
        private bool contentLoaded;

        public void InitializeComponent()
        {
            if (contentLoaded) return;
            contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SLGDemo5;component/App.xaml", System.UriKind.Relative));
        }
    }
}

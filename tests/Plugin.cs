/*
 * Creates one App when the module loads, with an 800 by 600 host, and provides helpers that reach
 * into the visual tree by fixed child indexes. Parallel test runs are disabled because every test
 * shares this App and its host clock.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using SLGDemo5;
using SLGDemo5.Controls;
using SLGDemo5.Controls.Sprite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Plugin
{
    public static App App;

    [ModuleInitializer]
    internal static void Start()
    {
        App = new App();
        App.Host.Content.ActualWidth = 800;
        App.Host.Content.ActualHeight = 600;
    }

    /// <summary>
    /// The tests use child 0 of a Space as the map entity, layer 2 for move tiles and layer 4 for
    /// roles.
    /// </summary>
    public static Space Space(MainPage page) => (Space)((Canvas)page.Content).Children[0];

    public static Canvas Layer(Space space, int index) => (Canvas)space.Children[index];

    public static Role[] Roles(Space space) => Layer(space, 4).Children.Cast<Role>().ToArray();

    /// <summary>
    /// The clickable body of a role or tile is the first child of its canvas, an Image.
    /// </summary>
    public static Image Body(UIElement element) => (Image)((Canvas)element).Children[0];
}

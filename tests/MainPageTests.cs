/*
 * Starts the app and takes each of the two roles through a left click, which fills layer 2 with
 * its movement range, and then a right click, which clears that layer.
 */
using System.Windows;
using SLGDemo5;
using SLGDemo5.Controls;
using SLGDemo5.Controls.Sprite;
using Xunit;

public class MainPageTests
{
    [Fact]
    public void StartShowsTheMapAndRolesThatAnswerLeftAndRightClicks()
    {
        Plugin.App.Host.Start();
        var space = Plugin.Space(Assert.IsType<MainPage>(Plugin.App.RootVisual));
        var roles = Plugin.Roles(space);
        Assert.Equal(2, roles.Length);
        Assert.NotNull(((EntityObject)space.Children[0]).Source);

        foreach (var role in roles)
        {
            Plugin.App.Host.MouseLeftButtonDown(Plugin.Body(role));
            // The map stays at (-20,-20), the same position the clamp in SpaceTests gives for the
            // top-left corner.
            Assert.Equal(new Point(-20, -20), space.Position);
            // Layer 2 holds one tile per cell of the path range, and the range must cover more
            // than one cell.
            Assert.Equal(role.PathRange.Count, Plugin.Layer(space, 2).Children.Count);
            Assert.True(role.PathRange.Count > 1);
            Assert.IsType<Animation>(role.Children[1]);

            Plugin.App.Host.MouseRightButtonDown(Plugin.Body(role));
            Assert.Empty(Plugin.Layer(space, 2).Children);
            Assert.Equal(8, Plugin.Layer(space, 1).Children.Count);
        }
    }
}

/*
 * Checks a role's walk after a move-tile click, timed on the host clock, and the cells its attack
 * range yields in both four- and six-direction mode.
 */
using System.Linq;
using System.Windows;
using SLGDemo5.Controls;
using SLGDemo5.Controls.Sprite;
using SLGDemo5.Static;
using Toolkits.AStar;
using Xunit;

public class RoleTests
{
    [Fact]
    public void ClickOnAMoveTileWalksTheRoleThereOnTheClock()
    {
        Plugin.App.Host.Start();
        var space = Plugin.Space((SLGDemo5.MainPage)Plugin.App.RootVisual);
        var role = Plugin.Roles(space)[0];
        Plugin.App.Host.MouseLeftButtonDown(Plugin.Body(role));
        // Position (200,280) is cell (5,7) at 40 pixels per cell.
        var tile = Plugin.Layer(space, 2).Children.Cast<EntityObject>().Single(t => t.Position.Equals(new Point(200, 280)));

        Plugin.App.Host.MouseLeftButtonDown(Plugin.Body(tile));
        // Right after the click, (6,5) is marked 1. At 599 the role is one cell short at (6,7)
        // with (5,7) marked 1. At 600 it reaches (5,7) and that mark reads 0.
        Assert.Equal(1, space.Matrix[6, 5]);
        Plugin.App.Host.Wait(599);
        Assert.Equal(new Point(6, 7), role.Coordinate);
        Assert.Equal(1, space.Matrix[5, 7]);
        Plugin.App.Host.Wait(1);

        Assert.Equal(new Point(5, 7), role.Coordinate);
        Assert.Equal(new Point(200, 280), role.Position);
        Assert.Equal(0, space.Matrix[5, 7]);
    }

    [Fact]
    public void AttackRangeStaysOnTheMapAndLeavesOutTheExclusion()
    {
        var space = new Space { Code = 1 };
        var role = new Role { Coordinate = new Point(0, 1) };
        space.AddRole(role);

        // A cross of 3 minus a circle of 1 around (0,1). The negative cells are dropped and (0,2),
        // (0,0) and (1,1) are excluded, leaving four cells.
        var cells = role.AttackRange(AttackRangeTypes.Cross, 3, AttackRangeTypes.Circle, 1);

        Assert.Equal(new[] { new Point(0, 3), new Point(0, 4), new Point(2, 1), new Point(3, 1) }, cells);
        // The direction mode is global, so the finally block restores four-way mode for later
        // tests.
        Global.DirectionNum = DirectionNumber.Six;
        try
        {
            role.Coordinate = new Point(12, 12);
            // A hexagon circle of radius 2 minus a cross of 2 around (12,12) leaves these six
            // cells.
            Assert.Equal(new[] { new Point(10, 12), new Point(11, 10), new Point(11, 13), new Point(13, 10), new Point(13, 13), new Point(14, 12) },
                role.AttackRange(AttackRangeTypes.Circle, 2, AttackRangeTypes.Cross, 2));
        }
        finally
        {
            Global.DirectionNum = DirectionNumber.Four;
        }
    }
}

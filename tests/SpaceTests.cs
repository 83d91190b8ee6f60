/*
 * Loads map 1 into a Space and checks its size, offset and terrain matrix. It also checks the
 * movement range a role gets from terrain costs in four- and six-direction mode, the tiles placed
 * for that range, and how the map center is clamped. Add places a role with a given cell and
 * movement points into the space.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SLGDemo5.Controls;
using SLGDemo5.Controls.Sprite;
using SLGDemo5.Static;
using Toolkits.AStar;
using Xunit;

public class SpaceTests
{
    static Role Add(Space space, int x, int y, int mov)
    {
        var role = new Role { Coordinate = new Point(x, y), Mov = mov };
        space.AddRole(role);
        return role;
    }

    [Fact]
    public void Map1LoadsSizeOffsetAndMatrix()
    {
        var space = new Space { Code = 1 };
        var map = (EntityObject)space.Children[0];
        var offset = (TranslateTransform)space.RenderTransform;

        // The map is 1200 by 1000 pixels. The space is shifted by +20 and the map image by -20.
        Assert.Equal((1200.0, 1000.0), (map.BodyWidth, map.BodyHeight));
        Assert.Equal((20.0, 20.0), (offset.X, offset.Y));
        Assert.Equal((-20.0, -20.0), (((TranslateTransform)map.RenderTransform).X, ((TranslateTransform)map.RenderTransform).Y));
        Assert.Equal(24, space.Matrix.GetLength(0));
        // Cells sampled from map 1 read 1, 0, 2 and 3.
        Assert.Equal(new byte[] { 1, 0, 2, 3 }, new[] { space.Matrix[0, 0], space.Matrix[8, 2], space.Matrix[7, 5], space.Matrix[7, 6] });
    }

    [Fact]
    public void MoveRangeCountsTerrainCostsAndPlacesTiles()
    {
        var space = new Space { Code = 1 };
        // With movement 4 from (6,5): (6,1) is four cost-1 steps up, while (6,0) would need a
        // fifth step. (7,6) costs 3, so it fits only after a single cost-1 step.
        var role = Add(space, 6, 5, 4);

        space.ShowPathRange(role);

        Assert.Contains(new Point(7, 6), role.PathRange);
        Assert.Contains(new Point(6, 1), role.PathRange);
        Assert.DoesNotContain(new Point(8, 5), role.PathRange);
        Assert.DoesNotContain(new Point(8, 6), role.PathRange);
        Assert.DoesNotContain(new Point(6, 0), role.PathRange);
        var tiles = Plugin.Layer(space, 2).Children.Cast<EntityObject>().Select(t => t.Position);
        // Each tile sits at its cell times 40 pixels, in the same order as PathRange.
        Assert.Equal(role.PathRange.Select(p => new Point(p.X * 40, p.Y * 40)), tiles);
    }

    [Fact]
    public void CellReachedFirstThroughADearCellKeepsItsLowestCost()
    {
        // From (0,0) with movement 5: the route through (1,0), which costs 4, reaches (2,0) at 5
        // and stops. The route through (0,1), (1,1) and (2,1) reaches (2,0) at 4, so (3,0) costs
        // 5. (3,0) appears only if the lower cost replaces the first one.
        var space = new Space { Code = 1, Dimension = 5, Matrix = new byte[5, 5] };
        foreach (var x in Enumerable.Range(0, 5)) foreach (var y in Enumerable.Range(0, 5)) space.Matrix[x, y] = 1;
        space.Matrix[1, 0] = 4;
        space.Matrix[3, 1] = 0;
        var role = Add(space, 0, 0, 5);

        space.ShowPathRange(role);

        Assert.Contains(new Point(3, 0), role.PathRange);
    }

    [Fact]
    public void HexagonRangeTakesColumnParityCellsAndHexagonPositions()
    {
        Global.DirectionNum = DirectionNumber.Six;
        try
        {
            var space = new Space { Code = 1 };
            var even = Add(space, 12, 12, 1);
            var odd = Add(space, 15, 12, 1);

            space.ShowPathRange(even);
            // Even column 12 takes its diagonal neighbors from row 11, and odd column 15 takes
            // them from row 13.
            Assert.Equal(new[] { (11, 11), (11, 12), (12, 11), (12, 12), (12, 13), (13, 11), (13, 12) }, even.PathRange.Select(p => ((int)p.X, (int)p.Y)).Order());
            space.ShowPathRange(odd);
            Assert.Equal(new[] { (14, 12), (14, 13), (15, 11), (15, 12), (15, 13), (16, 12), (16, 13) }, odd.PathRange.Select(p => ((int)p.X, (int)p.Y)).Order());
            // Odd column 15 lands at 15 times 60, which is 900.
            Assert.Equal(900, odd.Position.X, 3);
            Assert.Equal(25 * 20 * System.Math.Sqrt(3), odd.Position.Y, 3);
        }
        finally
        {
            Global.DirectionNum = DirectionNumber.Four;
        }
    }

    [Fact]
    public void MapCenterIsClampedAtTheMapEdges()
    {
        var space = new Space { Code = 1 };

        // The center (600,500) minus half of the 800 by 600 host gives 200 on each axis, shown as
        // -220 with the 20 offset. Far centers stop at -400, and negative ones stop at -20.
        space.MapCenter = new Point(600, 500);
        Assert.Equal(new Point(-220, -220), space.Position);
        space.MapCenter = new Point(5000, 5000);
        Assert.Equal(new Point(-400, -400), space.Position);
        space.MapCenter = new Point(-100, -100);
        Assert.Equal(new Point(-20, -20), space.Position);
    }
}

/*
 * Runs the A* finder on small grids indexed [x, y], where 0 blocks a cell and a larger value costs
 * more. Four-way searches detour around walls, and a walled-in goal or a tiny search limit gives
 * null. Six-way searches step across hexagon columns by parity.
 */
using SLGDemo5.Controls;
using Toolkits.AStar;
using Xunit;

public class PathFinderTests
{
    /// <summary>
    /// Builds a width by height grid with every cell set to 1.
    /// </summary>
    static byte[,] Open(int width, int height)
    {
        var matrix = new byte[width, height];
        for (int x = 0; x < width; x++) for (int y = 0; y < height; y++) matrix[x, y] = 1;
        return matrix;
    }

    [Fact]
    public void PathGoesAroundAWallTheCheaperWay()
    {
        // The start cell is itself 0, yet the path still begins there. The wall at (2,1) forces a
        // detour through row 0 or row 2. Because (1,2) costs 3, the cheaper route goes through
        // (2,0), giving seven points counting both ends.
        var matrix = Open(5, 3);
        matrix[0, 1] = 0;
        matrix[2, 1] = 0;
        matrix[1, 2] = 3;
        var finder = new PathFinderFast(matrix) { DirectionNum = DirectionNumber.Four, HeuristicEstimate = 1, SearchLimit = 1000 };

        var path = finder.FindPath(new Point2D(0, 1), new Point2D(4, 1));

        Assert.Equal(7, path.Count);
        Assert.Equal(new Point2D(0, 1), path[0]);
        Assert.Equal(new Point2D(4, 1), path[6]);
        Assert.Contains(new Point2D(2, 0), path);
    }

    [Fact]
    public void WalledInEndOrSearchLimitGivesNull()
    {
        var matrix = Open(5, 5);
        // Blocking (3,4) and (4,3) leaves the corner (4,4) with no four-way neighbor to enter
        // from. A limit of 2 then stops an otherwise reachable search to (3,3).
        matrix[3, 4] = matrix[4, 3] = 0;
        var finder = new PathFinderFast(matrix) { DirectionNum = DirectionNumber.Four, HeuristicEstimate = 1, SearchLimit = 1000 };

        Assert.Null(finder.FindPath(new Point2D(0, 0), new Point2D(4, 4)));
        finder.SearchLimit = 2;
        Assert.Null(finder.FindPath(new Point2D(0, 0), new Point2D(3, 3)));
    }

    [Fact]
    public void HexagonPathTakesParitySteps()
    {
        var finder = new PathFinderFast(Open(4, 4)) { DirectionNum = DirectionNumber.Six, HeuristicEstimate = 1, SearchLimit = 1000 };

        // Each pair is one hexagon step apart across neighboring columns, so each path holds just
        // its start and end.
        Assert.Equal(new[] { new Point2D(0, 1), new Point2D(1, 0) }, finder.FindPath(new Point2D(0, 1), new Point2D(1, 0)));
        Assert.Equal(new[] { new Point2D(1, 1), new Point2D(2, 2) }, finder.FindPath(new Point2D(1, 1), new Point2D(2, 2)));
    }
}

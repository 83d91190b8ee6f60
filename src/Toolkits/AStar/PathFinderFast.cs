using System;
using System.Collections.Generic;
using System.Linq;
using SLGDemo5.Controls;

namespace Toolkits.AStar
{
    /// <summary>
    /// 寻路引擎遍历方向数
    /// </summary>
    public enum DirectionNumber
    {
        /// <summary>
        /// 四方向(方格)
        /// </summary>
        Four = 4,

        /// <summary>
        /// 六方向(六角格)
        /// </summary>
        Six = 6,
    }

    /// <summary>
    /// A*寻路引擎
    /// </summary>
    public class PathFinderFast
    {
        /// <summary>
        /// 地形矩阵，0为不可通过，其余为进入该格的消耗
        /// </summary>
        private byte[,] matrix;

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="matrix">地形矩阵</param>
        public PathFinderFast(byte[,] matrix)
        {
            this.matrix = matrix;
        }

        /// <summary>
        /// 遍历方向数
        /// </summary>
        public DirectionNumber DirectionNum { get; set; }

        /// <summary>
        /// 估价系数
        /// </summary>
        public int HeuristicEstimate { get; set; }

        /// <summary>
        /// 最多关闭的节点数
        /// </summary>
        public int SearchLimit { get; set; }

        /// <summary>
        /// 两格之间的网格向量(六方向时为立方坐标的 q 与 r)
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <param name="directionNum">遍历方向数</param>
        /// <returns></returns>
        public static Point2D GetVector(Point2D start, Point2D end, DirectionNumber directionNum)
        {
            int dy = end.Y - start.Y;
            if (directionNum == DirectionNumber.Six)
            {
                // Odd columns lie half a row lower, so rows are counted along the hexagon axis.
                // From (2,3), (3,2) gives (1,-1): one step.
                dy -= end.X / 2 - start.X / 2;
            }

            return new Point2D(end.X - start.X, dy);
        }

        /// <summary>
        /// 网格向量的步数
        /// </summary>
        /// <param name="vector">网格向量</param>
        /// <param name="directionNum">遍历方向数</param>
        /// <returns></returns>
        public static int GetSteps(Point2D vector, DirectionNumber directionNum)
        {
            int steps = Math.Abs(vector.X) + Math.Abs(vector.Y);
            return directionNum == DirectionNumber.Six ? (steps + Math.Abs(vector.X + vector.Y)) / 2 : steps;
        }

        /// <summary>
        /// 寻找路径
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <returns>含起点与终点的路径，无路可走时为null</returns>
        public List<Point2D> FindPath(Point2D start, Point2D end)
        {
            //-- 起点到各节点的消耗与各节点的父节点
            Dictionary<Point2D, int> cost = new Dictionary<Point2D, int>() { { start, 0 } };
            Dictionary<Point2D, Point2D> parent = new Dictionary<Point2D, Point2D>();
            List<Point2D> open = new List<Point2D>() { start };
            HashSet<Point2D> closed = new HashSet<Point2D>();

            while (open.Count > 0)
            {
                //-- 取出估价最小的节点
                Point2D node = open.OrderBy(p => cost[p] + this.HeuristicEstimate * GetSteps(GetVector(p, end, this.DirectionNum), this.DirectionNum)).First();
                if (node.Equals(end))
                {
                    //-- 沿父节点回溯出路径
                    List<Point2D> path = new List<Point2D>() { node };
                    while (!node.Equals(start))
                    {
                        node = parent[node];
                        path.Insert(0, node);
                    }

                    return path;
                }

                open.Remove(node);
                closed.Add(node);
                if (closed.Count > this.SearchLimit)
                {
                    return null;
                }

                foreach (Point2D next in this.Neighbours(node))
                {
                    // The start may be 0 (a role stands there), but no 0 cell is entered.
                    if (next.X < 0 || next.Y < 0 || next.X >= this.matrix.GetLength(0) || next.Y >= this.matrix.GetLength(1)
                        || this.matrix[next.X, next.Y] == 0 || closed.Contains(next))
                    {
                        continue;
                    }

                    int nextCost = cost[node] + this.matrix[next.X, next.Y];
                    if (!cost.ContainsKey(next) || nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        parent[next] = node;
                        if (!open.Contains(next))
                        {
                            open.Add(next);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 某格的相邻格
        /// </summary>
        /// <param name="p">此格</param>
        /// <returns></returns>
        private IEnumerable<Point2D> Neighbours(Point2D p)
        {
            //-- 上右下左
            yield return new Point2D(p.X, p.Y - 1);
            yield return new Point2D(p.X + 1, p.Y);
            yield return new Point2D(p.X, p.Y + 1);
            yield return new Point2D(p.X - 1, p.Y);

            //-- 六角格按列的奇偶取两个斜向格，与 Space.RangeScan 相同
            if (this.DirectionNum == DirectionNumber.Six)
            {
                int dy = p.X % 2 == 0 ? -1 : 1;
                yield return new Point2D(p.X + 1, p.Y + dy);
                yield return new Point2D(p.X - 1, p.Y + dy);
            }
        }
    }
}

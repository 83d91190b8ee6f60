using System.Collections.Generic;
using System.Windows;
using SLGDemo5.Static;
using Toolkits.AStar;

namespace SLGDemo5.Controls.Sprite
{
    /// <summary>
    /// 攻击范围的形状，距离按网格自身的步数计算
    /// </summary>
    public enum AttackRangeTypes
    {
        /// <summary>
        /// 圆形：步数以内的所有格子
        /// </summary>
        Circle,

        /// <summary>
        /// 十字形：沿网格轴线的格子
        /// </summary>
        Cross,
    }

    /// <summary>
    /// 角色
    /// </summary>
    public class Role : EntityObject
    {
        /// <summary>
        /// 每走一格的时间(毫秒)
        /// </summary>
        private const double stepInterval = 200;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public Role()
        {
            this.PathRange = new List<Point>();
        }

        /// <summary>
        /// 所处的格子坐标
        /// </summary>
        public Point Coordinate { get; set; }

        /// <summary>
        /// 移动力
        /// </summary>
        public int Mov { get; set; }

        /// <summary>
        /// 可行走范围
        /// </summary>
        public List<Point> PathRange { get; set; }

        /// <summary>
        /// 角色所在的空间(角色容器之上)
        /// </summary>
        private Space Space
        {
            get
            {
                return (this.Parent as FrameworkElement).Parent as Space;
            }
        }

        /// <summary>
        /// 计算攻击范围
        /// </summary>
        /// <param name="rangeType">范围类型</param>
        /// <param name="range">范围数值</param>
        /// <param name="exclusionRangeType">排除范围类型</param>
        /// <param name="exclusionRange">排除范围数值</param>
        /// <returns>地图内的攻击范围坐标</returns>
        public List<Point> AttackRange(AttackRangeTypes rangeType, int range, AttackRangeTypes exclusionRangeType, int exclusionRange)
        {
            List<Point> attackRange = new List<Point>();
            Point2D center = new Point2D((int)this.Coordinate.X, (int)this.Coordinate.Y);

            // No step moves more than one column or row, so the square around the role holds
            // every cell within range.
            for (int x = center.X - range; x <= center.X + range; x++)
            {
                for (int y = center.Y - range; y <= center.Y + range; y++)
                {
                    Point2D p = new Point2D(x, y);
                    if (this.Space.IsEffectivelyCoordinate(p)
                        && this.InRange(center, p, rangeType, range)
                        && !this.InRange(center, p, exclusionRangeType, exclusionRange))
                    {
                        attackRange.Add(p.ToPoint());
                    }
                }
            }

            return attackRange;
        }

        /// <summary>
        /// 判断某格是否处于某形状的范围之内
        /// </summary>
        /// <param name="center">中心格</param>
        /// <param name="p">此格</param>
        /// <param name="rangeType">范围类型</param>
        /// <param name="range">范围数值</param>
        /// <returns></returns>
        private bool InRange(Point2D center, Point2D p, AttackRangeTypes rangeType, int range)
        {
            Point2D vector = PathFinderFast.GetVector(center, p, Global.DirectionNum);

            //-- 十字形只取沿轴线的格子(六角格有三条轴线)
            if (rangeType == AttackRangeTypes.Cross && vector.X != 0 && vector.Y != 0
                && (Global.DirectionNum == DirectionNumber.Four || vector.X + vector.Y != 0))
            {
                return false;
            }

            return PathFinderFast.GetSteps(vector, Global.DirectionNum) <= range;
        }

        /// <summary>
        /// 沿寻得的路径移动到某格
        /// </summary>
        /// <param name="p">目标格子坐标</param>
        /// <param name="matrix">所处空间的矩阵</param>
        public void MoveTo(Point p, byte[,] matrix)
        {
            //-- 与悬浮预览相同的设置，走所显示的路径
            PathFinderFast pf = new PathFinderFast(matrix)
            {
                DirectionNum = Global.DirectionNum,
                HeuristicEstimate = 2,
                SearchLimit = 1000
            };
            var path = pf.FindPath(new Point2D((int)this.Coordinate.X, (int)this.Coordinate.Y), new Point2D((int)p.X, (int)p.Y));

            if (path != null)
            {
                //-- 离开的格子恢复可通过
                matrix[(int)this.Coordinate.X, (int)this.Coordinate.Y] = 1;
                this.Walk(path, 1, matrix);
            }
        }

        /// <summary>
        /// 逐格行走
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="index">下一格在路径中的序号</param>
        /// <param name="matrix">所处空间的矩阵</param>
        private void Walk(List<Point2D> path, int index, byte[,] matrix)
        {
            if (index < path.Count)
            {
                Global.SetTimeout(() =>
                {
                    //-- 走到下一格
                    this.Coordinate = path[index].ToPoint();
                    this.Position = this.Space.GetPositionFromCoordinate(this.Coordinate);
                    this.Walk(path, index + 1, matrix);
                }, stepInterval);
            }
            else
            {
                //-- 到达后占据新的格子，与 Space.AddRole 相同
                matrix[(int)this.Coordinate.X, (int)this.Coordinate.Y] = 0;
            }
        }
    }
}

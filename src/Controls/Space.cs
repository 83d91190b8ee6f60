/*
 * Holds a square grid map loaded from Config/Space.xml, together with the layers drawn over it:
 * flashing attack and movement tiles, the route preview and the roles. Setting Code reads the map
 * image, offset, grid size, angle and per-cell values into Matrix, and must run before the
 * coordinate and scrolling members use them. ShowPathRange grows the reachable cell set pass by
 * pass through RangeScan and DirectionScan and adds one tile per cell. Hovering a tile runs a
 * PathFinderFast search from the role to draw the route, and a click moves the role. Point2D is
 * the integer cell key used throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;
using SLGDemo5.Controls.Sprite;
using Toolkits.AStar;
using SLGDemo5.Static;
using System.Xml.Linq;

namespace SLGDemo5.Controls
{
    /// <summary>
    /// 描述此结构用于存储二维坐标
    /// </summary>
    public struct Point2D
    {
        /// <summary>
        /// x坐标
        /// </summary>
        public int X;

        /// <summary>
        /// y坐标
        /// </summary>
        public int Y;

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="x">x坐标</param>
        /// <param name="y">y坐标</param>
        public Point2D(int x, int y)
        {
            // Point2D has only these two int fields, so its default struct equality compares X and
            // Y field by field, which lets it serve as a Dictionary key and as a List.Contains
            // value in the range scan.
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// 将此坐标类型转换为Point类型
        /// </summary>
        /// <returns></returns>
        public Point ToPoint()
        {
            // Widens both ints to double so a cell can be passed to Point-based members such as
            // GetPositionFromCoordinate.
            return new Point(X, Y);
        }
    }

    /// <summary>
    /// 描述此类用来展现地图元素
    /// </summary>
    public sealed class Space : ObjectBase
    {
        #region 私有字段

        /// <summary>
        /// 相对偏移量
        /// </summary>
        private Point relativeOffset;

        /// <summary>
        /// 单位宽度
        /// </summary>
        private double unitWidth;

        /// <summary>
        /// 单位高度
        /// </summary>
        private double unitHeight;

        /// <summary>
        /// 用于标识当前地图的名称
        /// </summary>
        private int _Code;

        /// <summary>
        /// 地图中心坐标点
        /// </summary>
        private Point _MapCenter;

        /// <summary>
        /// X轴偏移量
        /// </summary>
        private double mapOffsetX;

        /// <summary>
        /// Y轴偏移量
        /// </summary>
        private double mapOffsetY;

        /// <summary>
        /// 用于闪烁效果的 Storyboard
        /// </summary>
        private Storyboard storyboard;

        #endregion

        #region 属性

        /// <summary>
        /// 此二位矩阵用于描述对象矩阵信息
        /// 0为对象覆盖点(行走不可通过)
        /// 1为标准覆盖点(行走可通过)
        /// </summary>
        public byte[,] Matrix { get; set; }

        /// <summary>
        /// 网格边长度
        /// </summary>
        public double GridSize { get; set; }

        /// <summary>
        /// 梯度值(60或45度角)
        /// </summary>
        public double Gradient { get; set; }

        /// <summary>
        /// 格子矩阵的维度
        /// </summary>
        public int Dimension { get; set; }

        /// <summary>
        /// 此属性为动态矩阵信息，存储了单位随着时间行动的障碍情况
        /// 初始为空，当需要寻路时，会被临时分配
        /// </summary>
        public byte[,] DynamicMatrix { get; set; }

        #endregion

        /// <summary>
        /// 描述相对计算节点
        /// </summary>
        private TranslateTransform thisTranslateTransform = new TranslateTransform();

        /// <summary>
        /// 地图对象实体
        /// </summary>
        private EntityObject map = new EntityObject();

        /// <summary>
        /// 攻击范围显示系统
        /// </summary>
        private ObjectBase attackRangeSystem = new ObjectBase();

        /// <summary>
        /// 路径范围显示系统
        /// </summary>
        private ObjectBase pathRangeSystem = new ObjectBase();

        /// <summary>
        /// 路径数据显示容器
        /// </summary>
        private ObjectBase locusContainer = new ObjectBase();

        /// <summary>
        /// 角色数据容纳容器
        /// </summary>
        private ObjectBase roleContainer = new ObjectBase();

        /// <summary>
        /// 辅助临时格存储对象
        /// 用于避免当鼠标在移动范围处移动时
        /// 寻路引擎频繁计算的情况
        /// </summary>
        private EntityObject tempBox = null;

        /// <summary>
        /// 空间构造函数
        /// </summary>
        public Space()
        {    
            // 追加容器
            this.Children.Add(map);
            // Children are added in drawing order, so the attack and movement tiles sit above the
            // map image, the route markers above them and the roles on top.
            this.Children.Add(attackRangeSystem);
            this.Children.Add(pathRangeSystem);
            this.Children.Add(locusContainer);
            this.Children.Add(roleContainer);

            //-- 绑定偏移变换入口
            this.RenderTransform = thisTranslateTransform;
        }

        /// <summary>
        /// 用于标识空间中地图名称
        /// </summary>
        public int Code
        {
            get
            {
                return _Code;
            }

            set
            {
                _Code = value;
                // Single throws unless exactly one Spaces child has this Code, and _Code has
                // already been assigned by then.
                var space = Global.LoadXML("Config/Space.xml")
                    .DescendantsAndSelf("Spaces")
                    .Elements()
                    .Single(X => X.Attribute("Code").Value == value.ToString());

                //-- 计算地图层的元素
                var map = space.Element("MapLayer");

                //-- 设置宽高
                this.map.BodyWidth = (double)map.Attribute("Width");
                this.map.BodyHeight = (double)map.Attribute("Height");

                //-- 设置相对偏移
                this.relativeOffset = new Point(
                    (double)map.Attribute("OffsetX"),
                    (double)map.Attribute("OffsetY"));

                // The whole space is shifted by the offset while the map image gets the opposite
                // shift below. The two cancel for the image, so only the overlay and role layers
                // move.
                this.thisTranslateTransform.X = this.relativeOffset.X;
                this.thisTranslateTransform.Y = this.relativeOffset.Y;

                //-- 当前层的相对偏移
                this.map.RenderTransform = new TranslateTransform()
                {
                    X = -this.relativeOffset.X,
                    Y = -this.relativeOffset.Y
                };

                this.map.Source = Global.GetImage(string.Format("Map/{0}.jpg", value));

                //-- 设置地形信息相关数据
                var terrain = space.Element("Terrain");
                this.GridSize = (double)terrain.Attribute("GridSize");

                // Gradient is stored and converted to radians in one step. unitWidth is the sine
                // part and unitHeight the cosine part of a grid side, used by
                // GetPositionFromCoordinate for hexagon spacing; at 45 degrees and GridSize 40
                // both are about 28.28.
                double radian = Global.GetRadian(this.Gradient = (double)terrain.Attribute("Gradient"));
                this.unitWidth = Math.Sin(radian) * this.GridSize;
                this.unitHeight = Math.Cos(radian) * this.GridSize;

                // 设置矩阵
                this.Dimension = (int)terrain.Attribute("Dimension");
                // Matrix is indexed [x, y]; every cell starts at 1 and only cells listed in Data
                // get another value.
                this.Matrix = new byte[this.Dimension, this.Dimension];

                //-- 矩阵初始化
                for (int y = 0; y < this.Dimension; y++)
                {
                    for (int x = 0; x < this.Dimension; x++)
                    {
                        this.Matrix[x, y] = 1;
                    }
                }

                //-- 解析数据集
                var data = terrain.Attribute("Data").Value.Split(',');
                // Data is a comma list of x_y_value entries, such as 3_5_0, which sets Matrix[3,
                // 5] to 0; empty entries, for example from a trailing comma, are skipped. Each
                // part goes through Convert.ToByte, so every number must be 0 to 255 and the
                // coordinates below Dimension, or an exception is thrown.
                for (int x = 0; x < data.Count(); x++)
                {
                    if (data[x] != string.Empty)
                    {
                        var pro = data[x].Split('_');
                        this.Matrix[Convert.ToByte(pro[0]), Convert.ToByte(pro[1])] = Convert.ToByte(pro[2]);
                    }
                }
            }
        }

        /// <summary>
        /// 检测是否超出地图
        /// </summary>
        /// <param name="p">检测者的坐标</param>
        /// <returns>是否有效</returns>
        public bool IsEffectivelyCoordinate(Point2D p)
        {
            // Valid cells have both X and Y in 0 to Dimension - 1. DirectionScan calls this before
            // reading Matrix, so neighbours off the edge are dropped.
            return !(p.X < 0 || p.Y < 0 || p.X >= this.Dimension || p.Y >= this.Dimension);
        }

        /// <summary>
        /// 根据格子坐标，返回其格子在空间中的位置
        /// </summary>
        /// <param name="coordinate">格子坐标</param>
        /// <returns>格子左上角的位置</returns>
        public Point GetPositionFromCoordinate(Point coordinate)
        {
            if (Global.DirectionNum == DirectionNumber.Six)
            {
                // Hexagon columns are GridSize + unitHeight apart and rows 2 x unitWidth apart,
                // odd columns half a row lower. With GridSize 40, (1,0) gives (60, 34.64).
                return new Point(
                    coordinate.X * (this.GridSize + this.unitHeight),
                    (coordinate.Y * 2 + coordinate.X % 2) * this.unitWidth);
            }

            // Square grids place cell (x, y) at x and y times GridSize, so with GridSize 40 cell
            // (2, 3) starts at (80, 120).
            return new Point(coordinate.X * this.GridSize, coordinate.Y * this.GridSize);
        }

        /// <summary>
        /// 地图中心坐标点
        /// </summary>
        public Point MapCenter
        {
            get
            {
                return _MapCenter;
            }

            set
            {
                #region X区间判断

                // The centre is clamped to half a screen inside each map edge: with ScreenWidth
                // 800 and a map 2000 wide, X is kept in 400 to 1600, so 100 becomes 400.
                double fixedCenterX = MapCenterBorder(value.X, Global.ScreenWidth / 2, this.map.BodyWidth - Global.ScreenWidth / 2);

                #endregion

                #region Y区间判断
                double fixedCenterY = MapCenterBorder(value.Y, Global.ScreenHeight / 2, this.map.BodyHeight - Global.ScreenHeight / 2);
                #endregion

                // The clamped centre is stored first, then turned into the offset written to
                // Position.
                Position = MapPosition(_MapCenter = new Point(fixedCenterX, fixedCenterY));
            }
        }

        /// <summary>
        /// 判断地图中心坐标点是否越界
        /// </summary>
        /// <param name="value">数值</param>
        /// <param name="min">边界限定小值</param>
        /// <param name="max">边界限定大值</param>
        /// <returns>允许范围内的数</returns>
        private double MapCenterBorder(double value, double min, double max)
        {
            // min is tested first, so when the map is narrower than the screen and min exceeds
            // max, the result is min.
            if (value < min)
            {
                return min;
            }
            else if (value > max)
            {
                return max;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// 根据计算出的地图中心点
        /// 返回其在某坐标值系统定位的偏移坐标值
        /// </summary>
        /// <param name="center">地图中心点</param>
        /// <returns>偏移坐标值</returns>
        private Point MapPosition(Point center)
        {
            // Both axis offsets are cached in mapOffsetX and mapOffsetY as well as returned.
            this.mapOffsetX = MapOffset(center.X, Global.ScreenWidth, this.map.BodyWidth, this.relativeOffset.X);
            this.mapOffsetY = MapOffset(center.Y, Global.ScreenHeight, this.map.BodyHeight, this.relativeOffset.Y);

            return new Point(mapOffsetX, mapOffsetY);
        }

        /// <summary>
        /// 判断地图另一维度的偏移值
        /// </summary>
        /// <param name="coordinate">此维中心点坐标</param>
        /// <param name="containerSize">容器大小</param>
        /// <param name="spaceSize">空间大小</param>
        /// <param name="offset">偏移值</param>
        /// <returns></returns>
        private double MapOffset(double coordinate, double containerSize,
            double spaceSize, double offset)
        {
            // The offset is 0 at the near end, containerSize - spaceSize at the far end, and
            // otherwise puts the centre mid-screen. With offset 0, screen 800 and map 2000, centre
            // 400 gives 0, centre 1000 gives 400 - 1000 = -600, and 1600 or more gives -1200.
            if (coordinate - containerSize / 2 <= -offset)
            {
                return 0;
            }
            else if (coordinate >= spaceSize - containerSize / 2 - offset)
            {
                return containerSize - spaceSize;
            }
            else
            {
                return containerSize / 2 - coordinate - offset;
            }
        }

        /// <summary>
        /// 增加角色
        /// </summary>
        /// <param name="role">角色类</param>
        public void AddRole(Role role)
        {
            this.roleContainer.Children.Add(role);
            // The role is placed at its cell's top-left point, and the next write sets that cell
            // to 0, which DirectionScan treats as not passable.
            role.Position = this.GetPositionFromCoordinate(role.Coordinate);
            // 总归是添加角色
            this.Matrix[(int)role.Coordinate.X, (int)role.Coordinate.Y] = 0;
        }

        /// <summary>
        /// 显示攻击范围
        /// </summary>
        /// <param name="role">角色</param>
        /// <param name="rangeType">范围类型</param>
        /// <param name="range">范围数值</param>
        /// <param name="exclusionRangeType">排除范围类型</param>
        /// <param name="exclusionRange">排除范围数值</param>
        public void ShowAttackRange(Role role, AttackRangeTypes rangeType, int range, AttackRangeTypes exclusionRangeType, int exclusionRange)
        {
            // Earlier tiles and the running flash are cleared first, so only one range shows at a
            // time.
            this.ClearAllRange();
            var attList = role.AttackRange(rangeType, range, exclusionRangeType, exclusionRange);

            for (var i = 0; i < attList.Count(); i++)
            {
                // The tile image folder is HexagonTile for six-direction grids and Tile otherwise;
                // movement tiles make the same choice.
                this.attackRangeSystem.Children.Add(
                  new EntityObject()
                  {
                      Source = Global.GetImage(string.Format("{0}/AttackTile.png", Global.DirectionNum == DirectionNumber.Six ? "HexagonTile" : "Tile")),
                      Position = GetPositionFromCoordinate(attList.ElementAt(i))
                  });
            }

            this.SystemFlashStart(this.attackRangeSystem);
        }

        /// <summary>
        /// 显示路径范围
        /// </summary>
        /// <param name="role">此角色</param>
        public void ShowPathRange(Role role)
        {
            //清空角色前一次的可行走范围
            role.PathRange.Clear();

            this.ClearAllRange();
            //可行走范围
            List<Point2D> pathList = new List<Point2D>();
            //装载扫描坐标(需开辟新的内存空间)
            Dictionary<Point2D, int> tempList = new Dictionary<Point2D, int>();

            // The role's own cell seeds both the range and the frontier at cost 0. It has to be
            // added here because AddRole set it to 0 and DirectionScan would skip it.
            Point2D center = new Point2D((int)role.Coordinate.X, (int)role.Coordinate.Y);

            pathList.Add(center);
            tempList.Add(center, 0);

            //需要进行几次扫描
            for (int i = 0; i < role.Mov; i++)
            {
                // Every passable cell costs at least 1, so a route longer than Mov steps already
                // exceeds the limit, and Mov passes reach every cell within it. With Mov 3 and all
                // cells costing 1, the passes add cells 1, 2 and 3 steps away.
                tempList = this.RangeScan(tempList, pathList, role.Mov);
            }

            for (int i = 0; i < pathList.Count; i++)
            {
                // p and box are declared inside the loop, so each handler below captures its own
                // cell and tile.
                Point p = pathList.ElementAt(i).ToPoint();
                role.PathRange.Add(p);

                //可行走范围显示块
                EntityObject box = new EntityObject()
                {
                    Source = Global.GetImage(string.Format("{0}/MoveTile.png", Global.DirectionNum == DirectionNumber.Six ? "HexagonTile" : "Tile")),
                    Position = GetPositionFromCoordinate(p)
                };

                this.pathRangeSystem.Children.Add(box);

                // enterHandler is declared before the assignment so the click handler can
                // unsubscribe it.
                MouseEventHandler enterHandler = null;
                box.MouseEnter += enterHandler = (s, e) =>
                {
                    // tempBox holds the last hovered tile, so moving within the same tile does not
                    // run the search again.
                    if (this.tempBox != box)
                    {
                        this.tempBox = box;
                        //鼠标悬浮时调用寻路引擎计算可能路径并显示
                        PathFinderFast pf = new PathFinderFast(this.Matrix)
                        {
                            DirectionNum = Global.DirectionNum,
                            HeuristicEstimate = 2,
                            SearchLimit = 1000
                        };
                        // A new PathFinderFast is built over the shared Matrix for each newly
                        // hovered tile, using the same direction count as the range scan.
                        var pathLocus = pf.FindPath(new Point2D()
                        {
                            X = (int)role.Coordinate.X,
                            Y = (int)role.Coordinate.Y
                        },
                        new Point2D()
                        {
                            X = (int)p.X,
                            Y = (int)p.Y
                        });

                        // When FindPath returns null the previous route stays on screen. Otherwise
                        // the route is cleared and one marker is added per returned cell.
                        if (pathLocus != null)
                        {
                            //清空显示路径
                            this.ClearLocus();
                            //渲染新路径
                            for (int j = 0; j < pathLocus.Count; j++)
                            {
                                // Route markers ignore hit testing, so the pointer keeps reaching
                                // the movement tile beneath them.
                                EntityObject locus = new EntityObject()
                                {
                                    IsHitTestVisible = false,
                                    Source = Global.GetImage("Locus.png"),
                                    Position = GetPositionFromCoordinate(new Point(pathLocus[j].X, pathLocus[j].Y))
                                };

                                this.locusContainer.Children.Add(locus);
                            }
                        }

                    }
                };

                //单击路径移动显针时移动角色
                MouseButtonEventHandler downHandler = null;
                box.MouseLeftButtonDown += downHandler = (s, e) =>
                {
                    //清空之前事件
                    box.MouseLeftButtonDown -= downHandler;
                    // Only this tile's handlers are removed; the other tiles keep theirs until
                    // ClearAllRange removes the tiles.
                    box.MouseEnter -= enterHandler;

                    // MoveTo receives the clicked cell and the shared Matrix.
                    role.MoveTo(p, this.Matrix);        
                };
            }

            this.SystemFlashStart(this.pathRangeSystem);
        }

        /// <summary>
        /// 清除路径数据显示
        /// </summary>
        public void ClearLocus()
        {
            // Only route markers are removed here; ClearAllRange does not touch this layer.
            this.locusContainer.Children.Clear();
        }

        /// <summary>
        /// 扫描可行走范围
        /// </summary>
        /// <param name="tempList">临时集合</param>
        /// <param name="rangeList">可行走范围集合</param>
        /// <param name="moveLimit">可行走最大范围</param>
        /// <returns>扫描后返回的临时集合</returns>
        private Dictionary<Point2D, int> RangeScan(Dictionary<Point2D, int> tempList, List<Point2D> rangeList, int moveLimit)
        {
            // The result holds the cells reached in this pass, with their lowest cost. Cells already
            // in range are taken again, so a cheaper but longer route to them is still followed.
            // It becomes the next pass's frontier.
            Dictionary<Point2D, int> newTempList = new Dictionary<Point2D, int>();
            // Each frontier cell tries its four edge neighbours, and on hexagon grids two more,
            // below.
            for (int i = 0; i < tempList.Count; i++)
            {
                var ob = tempList.ElementAt(i);

                this.DirectionScan(new Point2D(ob.Key.X, ob.Key.Y - 1), ob.Value, newTempList, rangeList, moveLimit);
                this.DirectionScan(new Point2D(ob.Key.X + 1, ob.Key.Y), ob.Value, newTempList, rangeList, moveLimit);
                this.DirectionScan(new Point2D(ob.Key.X, ob.Key.Y + 1), ob.Value, newTempList, rangeList, moveLimit);
                this.DirectionScan(new Point2D(ob.Key.X - 1, ob.Key.Y), ob.Value, newTempList, rangeList, moveLimit);

                //六角格边
                if (Global.DirectionNum == DirectionNumber.Six)
                {
                    // Even columns take the upper diagonals (y - 1) and odd columns the lower ones
                    // (y + 1), matching GetPositionFromCoordinate, which draws odd columns half a
                    // row lower. From (2, 4) the extra cells are (3, 3) and (1, 3); from (3, 4)
                    // they are (2, 5) and (4, 5).
                    if (ob.Key.X % 2 == 0)
                    {
                        this.DirectionScan(new Point2D(ob.Key.X + 1, ob.Key.Y - 1), ob.Value, newTempList, rangeList, moveLimit);
                        this.DirectionScan(new Point2D(ob.Key.X - 1, ob.Key.Y - 1), ob.Value, newTempList, rangeList, moveLimit);
                    }
                    else
                    {
                        this.DirectionScan(new Point2D(ob.Key.X - 1, ob.Key.Y + 1), ob.Value, newTempList, rangeList, moveLimit);
                        this.DirectionScan(new Point2D(ob.Key.X + 1, ob.Key.Y + 1), ob.Value, newTempList, rangeList, moveLimit);
                    }
                }
            }
            return newTempList;
        }

        /// <summary>
        /// 格网扫描
        /// </summary>
        /// <param name="p">当前坐标点</param>
        /// <param name="cost">到达此点前累计的行走消耗</param>
        /// <param name="tempList">临时集合</param>
        /// <param name="range">可行走范围集合</param>
        /// <param name="moveLimit">可行走最大范围</param>
        private void DirectionScan(Point2D p, int cost, Dictionary<Point2D, int> tempList, List<Point2D> range, int moveLimit)
        {
            //如果该点符合定义有效的坐标且可通过
            if (this.IsEffectivelyCoordinate(p) && Matrix[p.X, p.Y] != 0)
            {
                // For example, cost 2 plus a cell value of 3 gives 5, which is kept only if 5 ≤
                // moveLimit.
                int nextCost = cost + Matrix[p.X, p.Y];
                //如果父节点到子节点的行走消耗不超过
                if (nextCost <= moveLimit)
                {
                    //是否拥有节点
                    if (!tempList.ContainsKey(p))
                    {
                        // A cell met for the first time keeps its cost; if it is reached again in
                        // the same pass, the lower cost wins.
                        tempList.Add(p, nextCost);
                    }
                    else if (nextCost < tempList[p])
                    {
                        tempList[p] = nextCost;
                    }
                    //压入查找队列
                    if (!range.Contains(p))
                    {
                        // range only grows and holds one entry per cell, whatever its cost.
                        range.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// 启动系统闪动动画
        /// </summary>
        private void SystemFlashStart(ObjectBase system)
        {
            // Each call replaces the stored Storyboard, and ClearAllRange stops the one stored
            // here.
            storyboard = new Storyboard();

            // Opacity runs from 1 to 0.1 over 1.5 seconds with an ease-out curve. AutoReverse
            // plays it back and RepeatBehavior.Forever repeats it, giving a 3-second cycle until
            // stopped.
            var animation = Global.CreateDoubleAnimation(system, "Opacity", 1, 0.1, TimeSpan.FromMilliseconds(1500), new PowerEase()
            {
                EasingMode = EasingMode.EaseOut,
            });
            animation.AutoReverse = true;
            animation.RepeatBehavior = RepeatBehavior.Forever;

            storyboard.Children.Add(animation);

            storyboard.Begin();
        }

        /// <summary>
        /// 清除显示范围
        /// </summary>
        private void ClearAllRange()
        {
            //如果存在闪动动画
            if (this.storyboard != null)
            {
                // Stopping the storyboard releases the animated Opacity, so the layer shows at its
                // base value again.
                this.storyboard.Stop();
            }

            // Route markers and roles are not cleared here.
            this.attackRangeSystem.Children.Clear();
            this.pathRangeSystem.Children.Clear();
        }
    }
}

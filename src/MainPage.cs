/*
 * Builds the page as a Canvas holding one Space and places two roles on it, each with its own
 * mouse handlers. A left click centres the map on the role, shows its move range and plays a
 * one-shot animation. A right click shows its attack range.
 */
using System.Windows;
using System.Windows.Controls;
using SLGDemo5.Controls;
using SLGDemo5.Controls.Sprite;
using SLGDemo5.Static;

namespace SLGDemo5
{
    /// <summary>
    /// 主页面
    /// </summary>
    public class MainPage : UserControl
    {
        /// <summary>
        /// 空间
        /// </summary>
        private Space space = new Space() { Code = 1 };

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MainPage()
        {
            // The space sits in a Canvas, so that its Position (Canvas.Left/Top) moves it.
            this.Content = new Canvas() { Children = { this.space } };

            this.AddRole(new Role() { Coordinate = new Point(6, 5), Mov = 4, Source = Global.GetImage("Role/1.png") });
            this.AddRole(new Role() { Coordinate = new Point(9, 7), Mov = 6, Source = Global.GetImage("Role/2.png") });
        }

        /// <summary>
        /// 增加角色并响应其点击
        /// </summary>
        /// <param name="role">角色</param>
        private void AddRole(Role role)
        {
            this.space.AddRole(role);

            //-- 左键：地图居中于角色，显示移动范围，并播放一次动画
            role.MouseLeftButtonDown += (s, e) =>
            {
                this.space.MapCenter = role.Position;
                this.space.ShowPathRange(role);
                // The animation's Position is relative to the role, so half GridSize on both axes
                // puts it half a cell right of and below the role's origin; with GridSize 40 that
                // is (20, 20).
                role.Children.Add(new Animation()
                {
                    Code = 1,
                    Loop = false,
                    Position = new Point(this.space.GridSize / 2, this.space.GridSize / 2)
                });
            };

            //-- 右键：显示攻击范围
            role.MouseRightButtonDown += (s, e) =>
            {
                // Handled stops the press from reaching the role's ancestors, so containers
                // further up never get this right click.
                e.Handled = true;
                this.space.ShowAttackRange(role, AttackRangeTypes.Cross, 3, AttackRangeTypes.Circle, 1);
            };
        }
    }
}

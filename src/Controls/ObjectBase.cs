/*
 * Gives canvas-based objects a Position that reads and writes their Canvas.Left and Canvas.Top,
 * which only place them inside a parent Canvas.
 */
using System.Windows;
using System.Windows.Controls;

namespace SLGDemo5.Controls
{
    /// <summary>
    /// 对象基类
    /// </summary>
    public class ObjectBase : Canvas
    {
        /// <summary>
        /// 对象在容器中的位置(左上角)
        /// </summary>
        public Point Position
        {
            get
            {
                return new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
            }

            set
            {
                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);
            }
        }
    }
}

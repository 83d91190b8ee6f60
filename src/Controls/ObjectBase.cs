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
        /// 对象位置
        /// </summary>
        private Point _Position;

        /// <summary>
        /// 对象在容器中的位置
        /// </summary>
        public Point Position
        {
            get
            {
                return _Position;
            }

            set
            {
                _Position = value;
                // The position is the object's top left corner in the Canvas that holds it.
                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);
            }
        }
    }
}

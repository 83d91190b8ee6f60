/*
 * Wraps one Image, the body, inside a canvas-based object and passes Source, BodyWidth and
 * BodyHeight straight through to it, so the object shows as that picture at its Position.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace SLGDemo5.Controls
{
    /// <summary>
    /// 实体对象，以一张图片为身体
    /// </summary>
    public class EntityObject : ObjectBase
    {
        /// <summary>
        /// 身体
        /// </summary>
        protected Image body = new Image();

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public EntityObject()
        {
            // Added in the constructor, so the body is always the first child and anything added
            // later follows it.
            this.Children.Add(body);
        }

        /// <summary>
        /// 身体图片源
        /// </summary>
        public ImageSource Source
        {
            get
            {
                return this.body.Source;
            }

            set
            {
                this.body.Source = value;
            }
        }

        /// <summary>
        /// 身体宽度
        /// </summary>
        public double BodyWidth
        {
            get
            {
                return this.body.Width;
            }

            set
            {
                // FrameworkElement sizes start as NaN, so BodyWidth and BodyHeight read NaN until
                // they are set.
                this.body.Width = value;
            }
        }

        /// <summary>
        /// 身体高度
        /// </summary>
        public double BodyHeight
        {
            get
            {
                return this.body.Height;
            }

            set
            {
                this.body.Height = value;
            }
        }
    }
}

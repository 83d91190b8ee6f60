using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SLGDemo5.Controls.Sprite
{
    /// <summary>
    /// 帧图片的文件格式，成员名即文件的扩展名
    /// </summary>
    public enum FileFormat
    {
        jpg,
        png,
    }

    /// <summary>
    /// 精灵基类
    /// </summary>
    public class SpriteBase : EntityObject
    {
        /// <summary>
        /// 描述帧序列
        /// </summary>
        public struct Frame
        {
            /// <summary>
            /// 当前帧
            /// </summary>
            public int Current;

            /// <summary>
            /// 最大帧
            /// </summary>
            public int Max;
        }

        /// <summary>
        /// 心跳器
        /// </summary>
        private DispatcherTimer heart = new DispatcherTimer();

        /// <summary>
        /// 内部偏移
        /// </summary>
        private Point _InternalOffset;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SpriteBase()
        {
            //-- 启动心跳
            this.heart.Tick += this.HeartTick;
            this.heart.Start();
        }

        /// <summary>
        /// 精灵代号
        /// </summary>
        public virtual int Code { get; set; }

        /// <summary>
        /// 精灵名称
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// 帧的中心点，落在精灵的位置上
        /// </summary>
        public Point Center { get; set; }

        /// <summary>
        /// 心跳间隔(毫秒)
        /// </summary>
        public int HeartInterval
        {
            get
            {
                return (int)this.heart.Interval.TotalMilliseconds;
            }

            set
            {
                this.heart.Interval = TimeSpan.FromMilliseconds(value);
            }
        }

        /// <summary>
        /// 身体在此帧中的内部偏移
        /// </summary>
        public Point InternalOffset
        {
            get
            {
                return _InternalOffset;
            }

            set
            {
                _InternalOffset = value;
                // The body is shifted back by Center, so the frame's center lies on Position.
                Canvas.SetLeft(this.body, value.X - this.Center.X);
                Canvas.SetTop(this.body, value.Y - this.Center.Y);
            }
        }

        /// <summary>
        /// 心跳事件
        /// </summary>
        /// <param name="sender">事件发起者</param>
        /// <param name="e">事件发起者的参数</param>
        protected virtual void HeartTick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 停止心跳并从父容器中移除
        /// </summary>
        /// <param name="sender">事件发起者</param>
        /// <param name="e">事件发起者的参数</param>
        public void Dispose(object sender, EventArgs e)
        {
            this.heart.Stop();

            Panel parent = this.Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(this);
            }
        }
    }
}

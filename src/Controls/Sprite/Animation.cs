/*
 * Plays a frame animation described by one Animations entry in Config/Animation.xml. Setting Code
 * loads the name, centre, tick interval, loop pause, file extension, and each frame's file ID and
 * offset, and must happen before any tick. Each HeartTick shows the current frame image with its
 * offset and advances. After the last frame it raises End, then either restarts with LoopInterval
 * added to the interval or calls Dispose.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using SLGDemo5.Static;

namespace SLGDemo5.Controls.Sprite
{
    /// <summary>
    /// 此类主要用于加载动画类
    /// </summary>
    public class Animation : SpriteBase
    {
        /// <summary>
        /// 定义一个事件，当播放完成时发生
        /// </summary>
        public event EventHandler End = delegate { };

        /// <summary>
        /// 此动画的资源格式
        /// </summary>
        private string format = string.Empty;

        /// <summary>
        /// 用于计算当前帧序列
        /// </summary>
        private SpriteBase.Frame frame;

        /// <summary>
        /// 动画所有帧的文件名集合
        /// </summary>
        private string[] frameFile;

        /// <summary>
        /// 动画所有帧的相对偏移集合
        /// </summary>
        private Point[] frameOffset;

        /// <summary>
        /// 动画播放一轮的原始时间间隔
        /// </summary>
        private int originalInterval;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public Animation()
        {

        }

        /// <summary>
        /// 用于识别当前动画代号
        /// </summary>
        public override int Code
        {
            get
            {
                return base.Code;
            }
            set
            {
                // base.Code is set before the lookup, and HeartTick builds image paths under
                // Animation/{Code}/ from it.
                base.Code = value;
                // Single throws unless exactly one Animations child has this Code.
                var animation = Global.LoadXML("Config/Animation.xml")
                    .DescendantsAndSelf("Animations")
                    .Elements()
                    .Single(X => X.Attribute("Code").Value == value.ToString());

                //-- 设置动画名称
                this.FullName = animation.Attribute("FullName").Value;

                //-- 动画中心点
                this.Center = new Point(
                    (double)animation.Attribute("CenterX"),
                    (double)animation.Attribute("CenterY"));

                //-- 计算动画的速度
                this.HeartInterval = originalInterval = (int)animation.Attribute("Interval");

                //-- 是否存在循环播放的时间间隔
                this.LoopInterval = (int)animation.Attribute("LoopInterval");

                //-- 赋予格式种类
                this.format = string.Format(".{0}", (FileFormat)(int)animation.Attribute("Format"));

                //-- 计算动画的帧结构
                var frames = animation.Element("Frames").Elements();
                // framesCount sets both array lengths and frame.Max, the last valid index, so
                // three frames give Max 2 and no frames give Max -1. The file extension stored in
                // format is a dot followed by the FileFormat value as text.
                var framesCount = frames.Count();

                //-- 设置当前帧为初始帧，因为此时还没有开始
                this.frame.Current = 0;
                //-- 设置最大帧
                this.frame.Max = framesCount - 1;

                //-- 处理帧集合初始化并读取
                this.frameFile = new string[framesCount];
                this.frameOffset = new Point[framesCount];

                //-- 开始加载动画的帧集合、偏移等信息
                for (int x = 0; x < framesCount; x++)
                {
                    // Frames are read in document order, and index x links each file ID to its
                    // offset.
                    var frame = frames.ElementAt(x);

                    frameFile[x] = frame.Attribute("ID").Value;
                    frameOffset[x] = new Point()
                        {
                            X = (double)frame.Attribute("OffsetX"),
                            Y = (double)frame.Attribute("OffsetY"),
                        };
                }

            }
        }

        /// <summary>
        /// 描述是否此动画循环
        /// </summary>
        public bool Loop { get; set; }

        /// <summary>
        /// 内部循环间隔
        /// </summary>
        public int LoopInterval { get; set; }

        /// <summary>
        /// 心跳事件
        /// </summary>
        /// <param name="sender">事件发起者</param>
        /// <param name="e">事件发起者的参数</param>
        protected override void HeartTick(object sender, EventArgs e)
        {
            // At the end of a looping round the code below copies HeartInterval into
            // originalInterval and adds LoopInterval. With Interval 100 and LoopInterval 500,
            // HeartInterval stays 600 until frame 0 sets it back to 100 here.
            if (frame.Current == 0)
            {
                this.HeartInterval = originalInterval;
            }

            //-- 改变帧动画为当前帧
            this.Source = Global.GetImage(string.Format("Animation/{0}/{1}{2}", this.Code, frameFile[frame.Current], this.format));
            //-- 帧内部偏移
            this.InternalOffset = frameOffset[frame.Current];

            //-- 移动至下一帧
            frame.Current += 1;

            //-- 如果播放完 则暂停
            if (frame.Current > frame.Max)
            {            
                //-- 触发Ending事件
                this.End(this, e);

                //-- 是否循环
                if (this.Loop)
                {
                    //-- 回归当前帧为第一帧
                    frame.Current = 0;

                    //-- 初始化动画速度
                    originalInterval = HeartInterval;

                    //-- 播放间隔
                    HeartInterval += LoopInterval;
                }
                else
                {
                    //-- 在心跳器功能处终结
                    this.Dispose(this, e);

                }
            }
        }

      
    }
}

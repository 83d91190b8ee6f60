using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Threading;

namespace SLGDemo5.Static
{
    /// <summary>
    /// Static settings and helpers. The field initializers read App.Current, so this class must
    /// first be used after the application object exists. ScreenWidth and ScreenHeight are read
    /// once, at that moment.
    /// </summary>
    public static class Global
    {
        #region 全局变量

        /// <summary>
        /// 项目的名称
        /// </summary>
        public static string ProjectName = App.Current.GetType().Assembly.FullName.Split(',')[0];

        /// <summary>
        /// 随机数生成器
        /// </summary>
        public static Random RandomSeed = new Random();

        /// <summary>
        /// 屏幕宽度
        /// </summary>
        public static double ScreenWidth = App.Current.Host.Content.ActualWidth;

        /// <summary>
        /// 屏幕高度
        /// </summary>
        public static double ScreenHeight = App.Current.Host.Content.ActualHeight;

        /// <summary>
        /// 格子边长
        /// </summary>
        public static int GridSide = 40;

        /// <summary>
        /// 寻路引擎遍历方向
        /// </summary>
        public static Toolkits.AStar.DirectionNumber DirectionNum = Toolkits.AStar.DirectionNumber.Four;

        #endregion

        /// <summary>
        /// 获取带有目录的项目路径( project scheme )
        /// </summary>
        /// <param name="uri">uri</param>
        /// <returns></returns>
        public static string ProjectPath(string uri)
        {
            // ProjectName is the first comma-separated part of the assembly full name. For
            // example, "SLGDemo5" and "Config/Space.xml" give
            // "/SLGDemo5;component/Config/Space.xml".
            return string.Format("/{0};component/{1}", ProjectName, uri);
        }

        /// <summary>
        /// 加载某XML文件
        /// </summary>
        /// <param name="uri">uri</param>
        /// <returns></returns>
        public static XElement LoadXML(string uri)
        {
            return XElement.Load(ProjectPath(uri));
        }

        /// <summary>
        /// 根据URI，返回一个图片实例
        /// </summary>
        /// <param name="uri">uri</param>
        /// <returns></returns>
        public static BitmapImage GetImage(string uri)
        {
            // The uri is relative to the Images folder, so "Map/1.jpg" resolves to
            // Images/Map/1.jpg inside the project.
            return new BitmapImage(new Uri(ProjectPath("Images/" + uri), UriKind.Relative))
            {
                // CreateOptions None makes the image start loading at once instead of waiting
                // until it is first used.
                CreateOptions = BitmapCreateOptions.None
            };
        }

        /// <summary>
        /// 将角度转换为弧度
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns></returns>
        public static double GetRadian(double angle)
        {
            // Degrees to radians. For example, 60 gives about 1.047 and 45 gives about 0.785.
            return angle * Math.PI / 180.0;
        }

        /// <summary>
        /// 得到两点之间的弧度
        /// </summary>
        /// <param name="p1">第一点</param>
        /// <param name="p2">第二点</param>
        /// <returns></returns>
        public static double GetRadian(Point p1, Point p2)
        {
            // Angle of the vector from p2 to p1, in radians within -π..π. Screen Y grows downward,
            // so p1 (0,10) with p2 (0,0) gives π/2, which points down.
            return Math.Atan2(p1.Y - p2.Y, p1.X - p2.X);
        }

        /// <summary>
        /// 创建一个双精度型动画
        /// </summary>
        /// <param name="d">动画目标</param>
        /// <param name="propertyName">动画属性</param>
        /// <param name="to">动画终点值</param>
        /// <param name="duration">动画时长</param>
        /// <param name="easingFunction">动画算法</param>
        /// <returns></returns>
        public static DoubleAnimation CreateDoubleAnimation(DependencyObject d, string propertyName, double to, Duration duration, IEasingFunction easingFunction)
        {
            var animation = new DoubleAnimation()
            {
                To = to,
                Duration = duration,
                EasingFunction = easingFunction
            };

            // Target and property path are fixed on the animation itself, so it can be added to a
            // Storyboard without further setup.
            Storyboard.SetTarget(animation, d);
            Storyboard.SetTargetProperty(animation, new PropertyPath(propertyName));

            return animation;
        }

        /// <summary>
        /// 创建一个双精度型动画
        /// </summary>
        /// <param name="d">动画目标</param>
        /// <param name="propertyName">动画属性</param>
        /// <param name="from">动画起始值</param>
        /// <param name="to">动画终点值</param>
        /// <param name="duration">动画时长</param>
        /// <param name="easingFunction">动画算法</param>
        /// <returns></returns>
        public static DoubleAnimation CreateDoubleAnimation(DependencyObject d, string propertyName, double from, double to, Duration duration, IEasingFunction easingFunction)
        {
            // Without From, the animation starts from the property's current value. Setting it
            // here forces a fixed start.
            var animation = CreateDoubleAnimation(d, propertyName, to, duration, easingFunction);
            animation.From = from;

            return animation;
        }

        /// <summary>
        /// 创建一个Point型动画
        /// </summary>
        /// <param name="d">动画目标</param>
        /// <param name="propertyName">动画属性</param>
        /// <param name="to">动画终点值</param>
        /// <param name="duration">动画时长</param>
        /// <param name="easingFunction">动画算法</param>
        /// <returns></returns>
        public static PointAnimation CreatePointAnimation(DependencyObject d, string propertyName, Point to, Duration duration, IEasingFunction easingFunction)
        {
            var animation = new PointAnimation()
            {
                To = to,
                Duration = duration,
                EasingFunction = easingFunction
            };

            Storyboard.SetTarget(animation, d);
            Storyboard.SetTargetProperty(animation, new PropertyPath(propertyName));

            return animation;
        }

        /// <summary>
        /// 创建一个Point型动画
        /// </summary>
        /// <param name="d">动画目标</param>
        /// <param name="propertyName">动画属性</param>
        /// <param name="from">动画起始值</param>
        /// <param name="to">动画终点值</param>
        /// <param name="duration">动画时长</param>
        /// <param name="easingFunction">动画算法</param>
        /// <returns></returns>
        public static PointAnimation CreatePointAnimation(DependencyObject d, string propertyName, Point from, Point to, Duration duration, IEasingFunction easingFunction)
        {
            var animation = CreatePointAnimation(d, propertyName, to, duration, easingFunction);
            animation.From = from;

            return animation;
        }

        /// <summary>
        /// 开启一个一次性定时器
        /// </summary>
        /// <param name="action">执行方法</param>
        /// <param name="interval">时间间隔</param>
        public static void SetTimeout(Action action, double interval)
        {
            // The interval is in milliseconds. DispatcherTimer ticks on the UI thread, so the
            // action may touch UI elements.
            DispatcherTimer timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(interval)
            };

            // The handler is declared before it is assigned so the lambda can refer to itself when
            // it unsubscribes.
            EventHandler handler = null;

            timer.Tick += handler = (s, e) =>
            {
                // Stopping and unsubscribing before calling the action makes the timer fire
                // exactly once, even if the action throws.
                timer.Stop();
                timer.Tick -= handler;

                action();
            };

            timer.Start();
        }
    }
}

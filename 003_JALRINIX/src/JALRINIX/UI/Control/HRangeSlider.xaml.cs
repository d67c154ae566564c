/*
 * Lets a user pick a sub-range between MinValue and MaxValue with two sliders named LowerSlider
 * and UpperSlider, and turns the chosen range into LeftWidth, RightWidth and Range. Any change to
 * one of the four value properties runs OnPropertyValueChanged, which validates their order and
 * then calls UpdateLayout. The slider handlers are attached only once the control has loaded.
 * After that, moving one slider past the other drags the other along, and each move recomputes the
 * layout. UpdateLayout also raises RangeValueChanged when the span between the two values changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JALRINIX.UI.Control
{
    /// <summary>
    /// HRangeSliderControl.xaml 的交互逻辑
    /// </summary>
    public partial class HRangeSliderControl : UserControl
    {

        #region 依赖属性

        /// <summary>
        /// 最小值
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
             "MinValue", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)0, OnPropertyValueChanged));


        /// <summary>
        /// 最大值
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
             "MaxValue", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)10, OnPropertyValueChanged));


        /// <summary>
        /// 值域低值
        /// </summary>
        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register(
             "LowerValue", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)3, OnPropertyValueChanged));


        /// <summary>
        /// 值域高值
        /// </summary>
        public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register(
             "UpperValue", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)5, OnPropertyValueChanged));

        /// <summary>
        /// Has no change callback and is not read in this class, so changing it neither validates
        /// the values nor refreshes the layout.
        /// </summary>
        public static readonly DependencyProperty IsSnapToTickEnabledProperty = DependencyProperty.Register(
          "IsSnapToTickEnabled", typeof(bool), typeof(HRangeSliderControl), new UIPropertyMetadata(false));

        public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register(
           "TickFrequency", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)1));

        public static readonly DependencyProperty TickValuesProperty = DependencyProperty.Register(
           "TickValues", typeof(DoubleCollection), typeof(HRangeSliderControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 值域高值与低值的差
        /// </summary>
        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register(
          "Range", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)5));

        /// <summary>
        /// 滑轨左侧宽度
        /// </summary>
        public static readonly DependencyProperty LeftWidthProperty = DependencyProperty.Register(
          "LeftWidth", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)5));

        /// <summary>
        /// 滑轨右测宽度
        /// </summary>
        public static readonly DependencyProperty RightWidthProperty = DependencyProperty.Register(
          "RightWidth", typeof(double), typeof(HRangeSliderControl), new UIPropertyMetadata((double)5));


        /// <summary>
        /// 滑轨背景色
        /// </summary>
        public static readonly DependencyProperty TrackBarColorProperty = DependencyProperty.Register(
          "TrackBarColor", typeof(Color), typeof(HRangeSliderControl), new UIPropertyMetadata(SystemColors.ControlDarkColor));

        /// <summary>
        /// 值域滑杆背景色
        /// </summary>
        public static readonly DependencyProperty RangeBarColorProperty = DependencyProperty.Register(
          "RangeBarColor", typeof(Color), typeof(HRangeSliderControl), new UIPropertyMetadata(Colors.SkyBlue));

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        /// <summary>
        /// Setting it through this wrapper or through SetValue runs OnPropertyValueChanged, which
        /// throws if the new value breaks the ordering rules.
        /// </summary>
        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set
            {
                SetValue(LowerValueProperty, value);
            }
        }
        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set
            {
                SetValue(UpperValueProperty, value);
            }
        }
        public bool IsSnapToTickEnabled
        {
            get { return (bool)GetValue(IsSnapToTickEnabledProperty); }
            set { SetValue(IsSnapToTickEnabledProperty, value); }
        }
        public double TickFrequency
        {
            get { return (double)GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }
        public DoubleCollection TickValues
        {
            get { return (DoubleCollection)GetValue(TickValuesProperty); }
            set { SetValue(TickValuesProperty, value); }
        }

        /// <summary>
        /// Output only: UpdateLayout stores UpperValue minus LowerValue here after raising
        /// RangeValueChanged, and the protected setter keeps code outside this class and its
        /// subclasses from writing it.
        /// </summary>
        public double Range
        {
            get { return (double)GetValue(RangeProperty); }
            protected set { SetValue(RangeProperty, value); }
        }

        /// <summary>
        /// Output only: UpdateLayout rewrites it, together with RightWidth, each time it runs with
        /// a nonzero ActualWidth; until then the registered default of 5 stays.
        /// </summary>
        public double LeftWidth
        {
            get { return (double)GetValue(LeftWidthProperty); }
            protected set { SetValue(LeftWidthProperty, value); }
        }


        public double RightWidth
        {
            get { return (double)GetValue(RightWidthProperty); }
            protected set { SetValue(RightWidthProperty, value); }
        }

        /// <summary>
        /// 设置滑轨背景色
        /// </summary>
        public Color TrackBarColor
        {
            get { return (Color)GetValue(TrackBarColorProperty); }
            set { SetValue(TrackBarColorProperty, value); }
        }

        /// <summary>
        /// 设置中间滑杆背景色
        /// </summary>
        public Color RangeBarColor
        {
            get { return (Color)GetValue(RangeBarColorProperty); }
            set { SetValue(RangeBarColorProperty, value); }
        }
        #endregion
        #region 值改变事件
        /// <summary>
        /// Raised by UpdateLayout only when UpperValue minus LowerValue differs from the stored
        /// Range, so a change to MinValue or MaxValue alone raises nothing.
        /// </summary>
        public event EventHandler<RangeValueChangedEventArgs> RangeValueChanged;

        /// <summary>
        /// Carries the two values and their difference as they stood when the event was raised.
        /// </summary>
        public class RangeValueChangedEventArgs : EventArgs
        {
            public double LowerValue { get; }
            public double UpperValue { get; }
            public double Range { get; }

            public RangeValueChangedEventArgs(double lowerValue, double upperValue, double range)
            {
                LowerValue = lowerValue;
                UpperValue = upperValue;
                Range = range;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Slider handlers are attached in RangeSlider_Loaded rather than here, so slider values
        /// set before loading do not clamp each other.
        /// </summary>
        public HRangeSliderControl()
        {
            InitializeComponent();
            this.Loaded += RangeSlider_Loaded;
        }


        #endregion
        #region 控件事件处理
        /// <summary>
        /// Runs on Loaded; an inverted pair is reported by throwing rather than being corrected.
        /// </summary>
        private void RangeSlider_Loaded(object sender, RoutedEventArgs e)
        {
            //校验数据
            if (UpperValue < LowerValue)
            {
                throw new Exception("UpperValue must be greater than or equal to LowerValue");
            }

            //绑定事件
            this.LowerSlider.ValueChanged += LowerSlider_ValueChanged;
            this.UpperSlider.ValueChanged += UpperSlider_ValueChanged;


            //在代码中设置UpperValue 或 LowerValue 的值时，不会触发控件的值变化事件
            UpperSlider.Value = UpperValue;
            LowerSlider.Value = LowerValue;



            //加载事件时，强制更新界面的值
            UpdateLayout();

        }

        /// <summary>
        /// Keeps LowerSlider at or below UpperSlider. Dragging the upper slider to 2 while the
        /// lower one sits at 3 sets the lower one to 2. Its handler then computes max(2, 2),
        /// changes nothing, and so ends the chain.
        /// </summary>
        private void UpperSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //解决滑动后value的值可能不精准的问题
            LowerSlider.Value = Math.Min(UpperSlider.Value, LowerSlider.Value);
            UpdateLayout();
        }
        /// <summary>
        /// Mirror of the handler above, pushing UpperSlider up when the lower slider passes it.
        /// </summary>
        private void LowerSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //解决滑动后value的值可能不精准的问题
            UpperSlider.Value = Math.Max(UpperSlider.Value, LowerSlider.Value);
            UpdateLayout();
        }
        /// <summary>
        /// Shares its name and signature with UIElement.UpdateLayout, which it hides, so calls in
        /// this class run this computation and not a WPF layout pass.
        /// </summary>
        private void UpdateLayout()
        {
            //根据现在的值域计算滑轨的宽度，当界面还没加载完成时，不更新
            if (ActualWidth > 0d)
            {
                // Widths are proportional to the span from MinValue to MaxValue; with width 200,
                // Min 0, Max 10, Lower 3 gives 60. An empty span divides by zero and yields
                // infinity or NaN.
                LeftWidth = ActualWidth * ((LowerValue - MinValue) * 1d) / (MaxValue - MinValue);
                // Same scale for the right side: width 200, Min 0, Max 10, Upper 5 gives 100.
                RightWidth = ActualWidth * ((MaxValue - UpperValue) * 1d) / (MaxValue - MinValue);
            }

            //计算Range的值
            var range = UpperValue - LowerValue;
            // Range defaults to 5 while the default values give 5 - 3 = 2, so the first call
            // raises RangeValueChanged. Handlers see the old Range because it is stored only after
            // the event.
            if (Range != range)
            {
                RangeValueChanged?.Invoke(this, new RangeValueChangedEventArgs(LowerValue, UpperValue, range));
                Range = range;
            }
        }


        #endregion
        #region 依赖属性改变事件
        /// <summary>
        /// Shared by MinValue, MaxValue, LowerValue and UpperValue, and it checks all four
        /// together, so every intermediate state of a multi-step edit must already be valid. With
        /// the defaults Min 0, Max 10, Lower 3, Upper 5, setting LowerValue to 7 before setting
        /// UpperValue to 9 throws, while the reverse order passes.
        /// </summary>
        private static void OnPropertyValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {


            if (sender is HRangeSliderControl control)
            {
                //校验数据
                if (control.LowerValue > control.UpperValue)
                {
                    throw new Exception("LowerValue must be less than or equal to UpperValue");
                }
                if (control.LowerValue < control.MinValue || control.LowerValue > control.MaxValue)
                {
                    throw new Exception("LowerValue must be between MinValue and MaxValue");
                }
                if (control.UpperValue < control.MinValue || control.UpperValue > control.MaxValue)
                {
                    throw new Exception("UpperValue must be between MinValue and MaxValue");
                }
                // Reached only when the three checks above pass, so from the defaults, setting
                // MinValue to 12 is already rejected above as LowerValue out of range.
                if (control.MinValue > control.MaxValue)
                {
                    throw new Exception("MinValue must be less than or equal to MaxValue");
                }

                //设置属性值后，需要在设计界面显示更新
                control.UpdateLayout();
            }
        }
        #endregion

    }
}

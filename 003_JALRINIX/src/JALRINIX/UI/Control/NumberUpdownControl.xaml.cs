/*
 * An integer spinner whose Value stays between MinValue and MaxValue and moves by Step through
 * minus and plus buttons or by typing. The Value setter clamps values set from code.
 * OnValueChanged clamps again for values that reach the property by other means, such as a binding
 * that calls SetValue directly. ValueChanged is raised only from the in-range branch of that
 * callback, with correctedFrom carrying the value held before a corrected set, so one event covers
 * an out-of-range set and its correction.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JALRINIX.UI.Control
{
    /// <summary>
    /// NumberUpdownControl.xaml 的交互逻辑
    /// </summary>
    public partial class NumberUpdownControl : UserControl
    {
        // 定义依赖属性的改变事件
        public class ValueChangedEventArgs : EventArgs
        {
            public int OldValue { get; }
            public int NewValue { get; }

            public ValueChangedEventArgs(int oldValue, int newValue)
            {
                OldValue = oldValue;
                NewValue = newValue;
            }
        }
        // 定义依赖属性
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(NumberUpdownControl), new UIPropertyMetadata(1, OnValueChanged));
        //步长
        public static readonly DependencyProperty StepProperty =
           DependencyProperty.Register("Step", typeof(int), typeof(NumberUpdownControl), new UIPropertyMetadata(1));

        //最大值
        public static readonly DependencyProperty MaxValueProperty =
          DependencyProperty.Register("MaxValue", typeof(int), typeof(NumberUpdownControl), new UIPropertyMetadata(100));
        //最小值
        public static readonly DependencyProperty MinValueProperty =
          DependencyProperty.Register("MinValue", typeof(int), typeof(NumberUpdownControl), new UIPropertyMetadata(0));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set
            {
                // With the defaults 0 and 100, assigning 150 stores 100 and assigning -5 stores 0.
                value = Math.Min(Math.Max(value, MinValue), MaxValue);
                SetValue(ValueProperty, value);
            }
        }
        public int Step
        {
            get { return (int)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }
        /// <summary>
        /// The adjustments in this setter and in MinValue's run only through these wrappers; a XAML
        /// binding or SetValue on the property skips them. Lowering MaxValue to 50 while Value is
        /// 80 also sets Value to 50.
        /// </summary>
        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set
            {
                if (value < MinValue)
                {
                    value = MinValue;
                }
                SetValue(MaxValueProperty, value);
                if (Value > MaxValue)
                {
                    Value = MaxValue;
                }
            }
        }
        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set
            {
                if (value > MaxValue)
                {
                    value = MaxValue;
                }
                SetValue(MinValueProperty, value);
                if (Value < MinValue)
                {
                    Value = MinValue;
                }
            }
        }
        // 定义事件
        public event EventHandler<ValueChangedEventArgs> ValueChanged;
        /// <summary>
        /// Set just before a correcting assignment and consumed by the nested callback that
        /// assignment causes, so it is null between changes.
        /// </summary>
        private int? correctedFrom;

        // 依赖属性的改变处理函数
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is NumberUpdownControl control)
            {
                //校正
                if (control.Value < control.MinValue)
                {
                    // Re-entering the setter triggers this callback again with an in-range value,
                    // and that nested call raises ValueChanged from the value held before; the
                    // out-of-range intermediate value is never reported.
                    control.correctedFrom = (int)e.OldValue;
                    control.Value = control.MinValue;
                }
                else if (control.Value > control.MaxValue)
                {
                    control.correctedFrom = (int)e.OldValue;
                    control.Value = control.MaxValue;
                }
                else
                {
                    var oldValue = control.correctedFrom ?? (int)e.OldValue;
                    control.correctedFrom = null;
                    var newValue = (int)e.NewValue;
                    // A correction can land back on the value it started from: with Value 100 and
                    // MaxValue 100, SetValue 150 corrects to 100 and raises nothing.
                    if (oldValue != newValue)
                    {
                        control.ValueChanged?.Invoke(control, new ValueChangedEventArgs(oldValue, newValue));
                    }
                }
            }
        }
        public NumberUpdownControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Refuses a step that would pass the bound rather than stopping at it: Value 3, Step 5 and
        /// MinValue 0 leave Value at 3.
        /// </summary>
        private void MinusNumber_Click(object sender, RoutedEventArgs e)
        {
            if (Value - Step < MinValue)
            {
                return;
            }
            else Value -= Step;
        }

        /// <summary>
        /// Same rule upward: Value 98, Step 5 and MaxValue 100 leave Value at 98.
        /// </summary>
        private void PlusNumber_Click(object sender, RoutedEventArgs e)
        {
            if (Value + Step > MaxValue)
            {
                return;
            }
            else Value += Step;
        }

        private void TextBox_TextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // TextInput carries only the newly typed characters, so they are put in the box
                // text at the caret: typing "12" sets 1 and then 12. Non-digits throw and are
                // ignored.
                var box = (TextBox)sender;
                var tmp = Convert.ToInt32(box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.Text));
                // When the typed text parses to the current Value, for example 05 while Value is
                // 5, e.Handled stays false.
                if (tmp != this.Value)
                {
                    // The setter clamps an out-of-range result, so typing up to 150 with MaxValue
                    // 100 stores 100.
                    this.Value = tmp;
                    // The box already shows the new value, so the typed text is not added again.
                    e.Handled = true;
                    box.CaretIndex = box.Text.Length;
                }
            }
            catch (Exception ex)
            {
                // Text that is not a number or lies outside the int range lands here, and the
                // input is then not marked handled.
                Console.WriteLine("Invalid input: " + ex.Message);
            }
        }
    }
}

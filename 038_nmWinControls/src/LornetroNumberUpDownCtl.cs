/*
 * An integer spin control in which a text box between minus and plus buttons holds a value kept
 * within Minimum..Maximum. Every change passes through the Value setter, which lets ValueChanging
 * subscribers veto or rewrite the proposed value, clamps it and writes the text; the resulting
 * TextChanged handler parses the text back, stores it as the last accepted text and raises
 * ValueChanged. A click steps by one, while holding a button starts a 50 ms System.Timers.Timer
 * whose ticks repeat the step on a thread-pool thread, so the setter marshals its text update with
 * Invoke. Typed text that does not parse is reverted.
 */
using System;
using System.Timers;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// User control NumberUpDown
    /// </summary>
    public partial class lornetroNumberUpDownCtl : UserControl
    {

        /// <summary>
        /// A handler may rewrite newVal through the ref parameter; returning false cancels the
        /// change.
        /// </summary>
        public delegate bool ValueChangingEventHandler(object sender, ref int newVal);

        /// <summary>
        /// Set last in the constructor so that the handler ignores the initial text assignment made
        /// there.
        /// </summary>
        private bool _inited = false;

        /// <summary>
        /// Минимальное значение
        /// </summary>
        private int _minimum = 1;

        /// <summary>
        /// Значение меняется по кнопке Plus
        /// </summary>
        private bool _upValueOnMouseDown = false;

        /// <summary>
        /// Last text accepted by the TextChanged handler: restored on invalid input and compared to
        /// decide whether ValueChanged is due.
        /// </summary>
        private string _oldText = "1";

        private int _countTimerElapsed = 0;

        /// <summary>
        /// Reentrancy guard: a tick arriving while the previous one still runs is dropped.
        /// </summary>
        private bool _timer_Elapsed_Called = false;
        
        /// <summary>
        /// Текущее значение
        /// </summary>
        public int Value
        {
            get
            {
                return _value;
            }

            set
            {

                int newVal = value;

                // Если текущее значение парметра совпадает с устанавливаемым, то устанавливать не нужно
                if (_value == newVal)
                {
                    return;
                }

                // The equality check runs before the veto, and clamping after it, so a subscriber
                // cannot push the value out of range: with Maximum 100, a handler that rewrites
                // the value to 150 ends with 100 stored.
                if (!RaiseValueChanging(ref newVal))
                {
                    return;
                }

                if (newVal > _maximum)
                {
                    newVal = _maximum;
                }
                if (newVal < _minimum)
                {
                    newVal = _minimum;
                }
                _value = newVal;

                string strValue = _value.ToString();
                // Needed because the timer handler calls this setter from a worker thread.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => { nudTextSet(strValue); }));
                }
                else
                {
                    nudTextSet(strValue); ;
                }
            }
        }

        private int _value = 1;

        private void nudTextSet(string s)
        {
            dfNudText.Text = s;
            // Refresh repaints the box at once rather than on the next paint message.
            dfNudText.Refresh();
        }

        /// <summary>
        /// Минимальное значение
        /// </summary>
        public int Minimum
        {
            get
            {
                return _minimum;
            }

            set
            {
                // Raising Minimum above Maximum pulls Maximum up with it; a current value below
                // the new minimum goes back through Value, so it is clamped and passed to
                // ValueChanging. Example: Minimum 1 to 10 with Value 5 sets Value to 10.
                _minimum = value;

                if(_minimum > _maximum)
                {
                    _maximum = _minimum;
                }

                if (_value < _minimum)
                {
                    Value = _minimum;
                }
            }
        }

        public event ValueChangingEventHandler ValueChanging;

        private bool RaiseValueChanging(ref int newVal)
        {
            if (ValueChanging != null)
            {
                return ValueChanging(this, ref newVal);
            }
            return true;
        }

        /// <summary>
        /// Максимальное занчение
        /// </summary>
        public int Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                // Mirror of Minimum: a lower Maximum drags Minimum down, and a larger current
                // value is reset through Value.
                _maximum = value;
                
                if(_maximum < _minimum)
                {
                    _minimum = _maximum;
                }

                if (_value > _maximum)
                {
                    Value = _maximum;
                }
            }
        }

        private int _maximum = 100;

        public event EventHandler ValueChanged;

        private void RaiseValueChanged ()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Таймер для обработки нажатия (удержания) кнопок Minus, Plus
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();


        /// <summary>
        /// Конструктор
        /// </summary>
        public lornetroNumberUpDownCtl()
        {
            InitializeComponent();
            dfNudText.Text = _oldText;
            _timer.Interval = 50;
            _timer.Elapsed += _timer_Elapsed;
            _inited = true;
        }

    /// <summary>
    /// At the limit the step is discarded before touching Value, so no ValueChanging is raised.
    /// </summary>
    private void pbNudMinus_Click(object sender, EventArgs e)
        {
            int value = this.Value;
            value--;
            if (value < Minimum)
            {
                return;
            }

            Value = value;
        }

        private void pbNudPlus_Click(object sender, EventArgs e)
        {
            int value = this.Value;
            value++;

            if (value > Maximum)
            {
                return;
            }

            Value = value;
        }
        
        private void pbNud_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender == pbNudPlus)
            {
                _upValueOnMouseDown = true;
            }
            else
            {
                _upValueOnMouseDown = false;
            }

            // Resetting the tick count gives every press the same initial delay.
            _countTimerElapsed = 0;
            _timer.Start();
        }

        private void pbNud_MouseLeave(object sender, EventArgs e)
        {
            // Repeating stops once the pointer leaves the button, even while it is still pressed.
            _timer.Stop();
        }

        private void pbNud_MouseUp(object sender, MouseEventArgs e)
        {
            _timer.Stop();
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_timer_Elapsed_Called)
            {
                return;
            }
            _timer_Elapsed_Called = true;

            try
            {
                _countTimerElapsed++;
                // Tick schedule at 50 ms: ticks 1 to 4 do nothing (about 200 ms delay), ticks 5 to
                // 19 step only on multiples of 3 (6, 9, 12, 15, 18, every 150 ms), and from tick
                // 20 every tick steps.
                if (_countTimerElapsed < 5)
                {
                    return;
                }

                if (_countTimerElapsed < 20 && _countTimerElapsed % 3 != 0)
                {
                    return;
                }

                int value;

                if (_upValueOnMouseDown)
                {
                    // The timer stops on the step that reaches the bound: with Maximum 100 and
                    // Value 99 it stops and still sets 100.
                    if (Value >= (Maximum - 1))
                    {
                        _timer.Stop();
                    }
                    value = Value;
                    value += 1;
                    Value = value;
                }
                else
                {
                    if (Value <= (Minimum + 1))
                    {
                        _timer.Stop();
                    }
                    value = Value;
                    value -= 1;
                    Value = value;
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Any exception ends the tick silently; clearing the guard here lets later ticks
                // run.
                _timer_Elapsed_Called = false;
            }
        }

        /// <summary>
        /// Guards against re-entry from text writes made inside the handler itself, such as reverts
        /// and rewrites.
        /// </summary>
        bool _dfNudText_TextChanged_called = false;

        private void dfNudText_TextChanged(object sender, EventArgs e)
        {
            if (_dfNudText_TextChanged_called)
            {
                return;
            }
            if (!_inited)
            {
                return;
            }

            string txtnew = dfNudText.Text;
            if (_oldText == txtnew)
            {
                return;
            }

            _dfNudText_TextChanged_called = true;
            try
            {
                int val;
                // Text such as "abc" or an empty box restores the last accepted text; that write
                // re-fires TextChanged, which the guard ignores.
                if (!int.TryParse(txtnew, out val))
                {
                    dfNudText.Text = _oldText;
                    return;
                }
                // The setter clamps and may be rewritten by subscribers, so the box is rewritten
                // with the accepted number: with Maximum 100, typing "250" leaves Value 100 and
                // shows "100".
                Value = val;
                txtnew = Value.ToString();
                if (Value != val)
                {
                    nudTextSet(txtnew);
                }
                // ValueChanged is raised only when the accepted text differs from the previous
                // one.
                if (_oldText != txtnew)
                {
                    nudTextSet(txtnew);
                    _oldText = txtnew;
                    RaiseValueChanged();
                }
            }
            catch (Exception)
            {
                dfNudText.Text = _oldText;
                return;
            }
            finally
            {
                _dfNudText_TextChanged_called = false;
            }
        }
        
    }
}

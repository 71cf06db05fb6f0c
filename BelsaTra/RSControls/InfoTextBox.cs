/*
 * Builds a composite input from three children that share one Grid cell: the read-only message
 * box, the editable text box and the button. Each later child is drawn over the earlier ones.
 * AlarmingState recolours the typed text.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace BelsaTra.RSControls
{
    // a text box with a grey hint text over it and an optional clear ("x") button
    public class InfoTextBox : UserControl
    {
        public TextBox TextBoxControl { get; private set; }
        public TextBox TextMessageControl { get; private set; }
        public RSButton ButtonControl { get; private set; }
        public bool HasXButton { get; set; }
        public Color AlarmingStateColor;
        private bool alarmingState;

        public InfoTextBox()
        {
            TextBoxControl = new TextBox();
            TextMessageControl = new TextBox { IsReadOnly = true };
            ButtonControl = new RSButton();
            Grid grid = new Grid();
            // The order of Add sets the stacking: the message box lies beneath the input box, and
            // the button lies above both.
            grid.Children.Add(TextMessageControl);
            grid.Children.Add(TextBoxControl);
            grid.Children.Add(ButtonControl);
            Content = grid;
        }

        public bool AlarmingState
        {
            get { return alarmingState; }
            set
            {
                alarmingState = value;
                // The colour is read when the flag is set, so changing AlarmingStateColor
                // afterwards takes effect only on the next assignment. Setting false restores the
                // system control-text brush.
                TextBoxControl.Foreground = value ? new SolidColorBrush(AlarmingStateColor) : System.Windows.SystemColors.ControlTextBrush;
            }
        }

        public string TextBoxInfo
        {
            // Write-only; it only sets the message box text.
            set { TextMessageControl.Text = value; }
        }

        public void SetAlarmingStateColor(Color color)
        {
            AlarmingStateColor = color;
        }
    }
}

/*
 * Holds an ordered list of RSButtonState looks, with CurrentState as an index into it. UpdateState
 * copies the chosen look's image, colour, caption, padding, alignment and font onto the Button
 * properties, matching the current enabled, pressed and hover status. Nothing here calls
 * UpdateState by itself, so callers must call it after changing CurrentState, the states or the
 * mouse status.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelsaTra.RSControls
{
    // a button drawn from skin images; a multi-state button shows one of its states at a time
    public class RSButton : Button
    {
        private readonly List<RSButtonState> states = new List<RSButtonState>();
        public int CurrentState;

        public void Reset()
        {
            // The index returns to 0, so a later UpdateState uses the first state added
            // afterwards.
            states.Clear();
            CurrentState = 0;
        }

        public void AddState(RSButtonState state)
        {
            states.Add(state);
        }

        public void UpdateState()
        {
            // An index past the end, including when there are no states, leaves the look
            // untouched; a negative index would make the list indexer throw.
            if (CurrentState >= states.Count)
                return;
            RSButtonState state = states[CurrentState];
            // Priority runs disabled, then pressed, then hover, then up, so a disabled button
            // never shows its pressed image.
            eButtonStates mouseState = !IsEnabled ? eButtonStates.eBS_DISABLED : (IsPressed ? eButtonStates.eBS_DOWN : (IsMouseOver ? eButtonStates.eBS_MOUSE_OVER : eButtonStates.eBS_UP));
            BitmapSource image;
            // Falls back to the up image when the state has none for this status; with neither,
            // the background stays as it was.
            if (state.images.TryGetValue(mouseState, out image) || state.images.TryGetValue(eButtonStates.eBS_UP, out image))
                Background = new ImageBrush(image);
            Color? color;
            // A missing or null colour leaves the foreground unchanged rather than resetting it.
            if (state.foregroundColors.TryGetValue(mouseState, out color) && color.HasValue)
                Foreground = new SolidColorBrush(color.Value);
            // Caption and padding are always overwritten, even with null or a zero Thickness.
            Content = state.m_strCaption;
            Padding = state.margins;
            if (state.horizontalAlignment.HasValue)
                HorizontalContentAlignment = state.horizontalAlignment.Value;
            if (state.verticalAlignment.HasValue)
                VerticalContentAlignment = state.verticalAlignment.Value;
            if (state.m_fontDetails.HasValue)
            {
                FontFamily = state.m_fontDetails.Value.ffamily;
                FontSize = state.m_fontDetails.Value.fsize;
                FontWeight = state.m_fontDetails.Value.fweight;
                FontStyle = state.m_fontDetails.Value.fstyle;
            }
        }
    }
}

/*
 * Stacks an InfoTextBox above a ListBox and registers both by name in the control's own name
 * scope, so FindName on this control finds them.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelsaTra.RSControls
{
    // a search box ("infoText") over the list of proposals ("listBox")
    public class SearchProposalUserControl : UserControl
    {
        public SearchProposalUserControl()
        {
            InfoTextBox infoText = new InfoTextBox();
            ListBox listBox = new ListBox();
            StackPanel panel = new StackPanel();
            panel.Children.Add(infoText);
            panel.Children.Add(listBox);
            Content = panel;
            // A control built in code has no name scope, and RegisterName throws
            // InvalidOperationException without one.
            NameScope.SetNameScope(this, new NameScope());
            RegisterName("infoText", infoText);
            RegisterName("listBox", listBox);
        }
    }
}

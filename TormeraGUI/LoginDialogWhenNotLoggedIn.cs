/*
 * Shows a modal WPF window with a name box, a password box and one default button captioned "Log
 * in" or "Sign up". Both captions lead to the same action. Pressing the button, or Enter, passes
 * the name to isValidUsername. If the name is accepted, it calls LogIn and closes the window with
 * a true result.
 */
using System.Windows;
using System.Windows.Controls;
using ManagedInterfaces;

namespace TormeraGUI
{
    // The log-in and sign-up dialog, in its plainest form: a user name and a password.
    public class LoginDialogWhenNotLoggedIn : Window
    {
        readonly TextBox username = new TextBox();
        readonly PasswordBox password = new PasswordBox();

        LoginDialogWhenNotLoggedIn(ITormeraLogin login, string caption)
        {
            Title = caption;
            SizeToContent = SizeToContent.WidthAndHeight;
            var ok = new Button { Content = caption, IsDefault = true };
            ok.Click += (s, e) =>
            {
                // An invalid name leaves the window open and shows no message. The cast on the
                // next line requires the object passed in to be a TormeraLogin, or the click
                // throws.
                if (login.isValidUsername(username.Text))
                {
                    ((TormeraLogin)login).LogIn(username.Text, password.Password);
                    DialogResult = true;
                }
            };
            var panel = new StackPanel();
            panel.Children.Add(username);
            panel.Children.Add(password);
            panel.Children.Add(ok);
            Content = panel;
        }

        /// <summary>
        /// Gives true only after an accepted click; closing the window any other way gives false.
        /// </summary>
        public static bool? ShowLoginDialog(ITormeraLogin login)
        {
            return new LoginDialogWhenNotLoggedIn(login, "Log in").ShowDialog();
        }

        public static bool? ShowSignUpDialog(ITormeraLogin login)
        {
            return new LoginDialogWhenNotLoggedIn(login, "Sign up").ShowDialog();
        }
    }
}

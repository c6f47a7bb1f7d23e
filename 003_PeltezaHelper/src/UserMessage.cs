using System;
using System.Windows.Forms;

namespace Pelteza.Helper
{
    /// <summary>
    /// Message boxes shown to the user by the helpers and the controls.
    /// </summary>
    public class UserMessage
    {
        /// <summary>
        /// Shows an error text with the error icon.
        /// </summary>
        /// <param name="message">Text of the message.</param>
        public static void ErrorMessage(String message)
        {
            MessageBox.Show(message, Resources.ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows a warning text with the warning icon.
        /// </summary>
        /// <param name="message">Text of the message.</param>
        public static void WarningMessage(String message)
        {
            MessageBox.Show(message, Resources.WARNING_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}

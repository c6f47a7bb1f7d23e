using System.Windows.Forms;

namespace Pelteza.Common
{
    /// <summary>
    /// Text through the system clipboard.
    /// </summary>
    public class ClipboardCore
    {
        public static void CopyTextToClipboad(string text)
        {
            Clipboard.SetText(text);
        }

        public static string PasteTextFromClipboad()
        {
            return Clipboard.GetText();
        }
    }

    /// <summary>
    /// What a drag carries.
    /// </summary>
    public class DRAGDROP
    {
        public enum DRAGTYPE
        {
            FROM_TEXT = 0,
            FROM_FILE = 1
        }
    }

    /// <summary>
    /// The kinds of object that text exchanged between the controls holds.
    /// </summary>
    public class Objects
    {
        public enum TYPE
        {
            NONE = 0,
            CERTIFICATE = 1
        }

        /// <summary>
        /// "CERT:" text holds a certificate; any other text nothing known.
        /// </summary>
        public static TYPE GetObjectType(string text)
        {
            if (text != null && text.StartsWith("CERT:"))
            {
                return TYPE.CERTIFICATE;
            }
            return TYPE.NONE;
        }
    }
}

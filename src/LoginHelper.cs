/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Windows.Forms;

namespace SelmeTor
{
    public class LoginHelper
    {
        public LoginHelper()
        {
        }

    }
}

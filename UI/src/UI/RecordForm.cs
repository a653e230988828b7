using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// Recording window; the recording menu that would open it is hidden.
    /// </summary>
    public class RecordForm : Form
    {
    }
}

using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Label that shows the name of the file being analysed.
    /// </summary>
    public class IxdavoAnalysisFileNameLable : Label
    {
    }
}

/*
 * Starts the WinForms message loop with QCSettingForm as its main window.
 */
using System.Windows.Forms;

namespace Torvoza.Wms
{
    static class Program
    {
        [System.STAThread]
        static void Main()
        {
            Application.Run(new QCSettingForm());
        }
    }
}

// Stand-in for Infragistics.Win.Misc.UltraButton, a push button, built on the Windows Forms Button.
namespace Infragistics.Win.Misc
{
    public class UltraButton : System.Windows.Forms.Button
    {
    }
}

// Stand-in for Infragistics.Win.UltraWinEditors.UltraTextEditor, an editable text box, built on the Windows Forms TextBox.
using System.ComponentModel;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : System.Windows.Forms.TextBox, ISupportInitialize
    {
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

using FDVUserMessage;
using SeldaNex;
namespace QuadaNix
{
    /*!
    * \addtogroup QuadaNix
     *  @{
    * \class cJobHistoryBox 
    * \brief Klassen viser historikktekst i en memoobjekt istedenfor i en Litenvindu.
        */

    public class cJobHistoryBox:cJTRibbonFormWindow
    {
		//constructor
		public cJobHistoryBox(string s_text)
        {
            // Must run before controls are added, because AddRibbon below builds on the form this
            // sets up.
            InitializeRibbonForm("LOVSTD");                     
            ClientSize = new Size(500, 400);
            StartPosition = FormStartPosition.CenterParent;

            cJTMemoEdit memo = new cJTMemoEdit();
            memo.Properties.ReadOnly = true;
            // Read-only but enabled, so the text can be focused and scrolled but not changed.
            memo.Enabled = true;
            memo.Padding = new Padding(10);
		    memo.Dock = DockStyle.Fill;
            memo.EditValue = s_text;
            Controls.Add(memo);

            AddRibbon();
            // The constructor shows the window modally itself and returns only after it has been
            // closed.
            ShowDialog();
        }
    }
    /*! @} */
}

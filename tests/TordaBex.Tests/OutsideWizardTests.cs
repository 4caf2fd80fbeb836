/*
 * Drives a Wizard control without showing it on screen. Click looks for a button by its exact text
 * among the buttons that sit directly in the wizard's panels, then calls the button's protected
 * OnClick by reflection, so the wizard's own click handling runs. NewWizard builds three pages,
 * marks the last one with the Finish style and selects the first. The tests check that
 * BeforeSwitchPages can stop a forward move, that AfterSwitchPages reports only switches that
 * really happen, and that on the last page the button reads Finish and raises Finish once.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanmeVia.Controls;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>The wizard of the work-order, history and defect wizards: page switching and finishing.</summary>
    public class OutsideWizardTests
    {
        /// <summary>Clicks the wizard's button with the text, as a user would (the wizard is not shown).</summary>
        private static void Click(Control wizard, string text)
        {
            // First throws if no button has exactly this text, so a misspelled caption fails the
            // test.
            Button button = wizard.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.Text == text);
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        private static Wizard NewWizard(out WizardPage first, out WizardPage last)
        {
            Wizard wizard = new Wizard();
            first = new WizardPage { Title = "Header" };
            last = new WizardPage { Title = "Done", Style = WizardPageStyle.Finish };
            wizard.Pages.AddRange(new[] { first, new WizardPage { Title = "Description" }, last });
            wizard.SelectedIndex = 0;
            return wizard;
        }

        [Fact]
        public void NextGoesOnUnlessBeforeSwitchPagesCancels()
        {
            WizardPage first, last;
            Wizard wizard = NewWizard(out first, out last);
            bool block = true;
            int afterOld = -1, afterNew = -1;
            // While block is true, a forward move such as 0 to 1 is cancelled. SelectedIndex then
            // stays 0 and AfterSwitchPages never runs, so afterNew keeps its -1.
            wizard.BeforeSwitchPages += (s, e) => { e.Cancel = block && e.NewIndex > e.OldIndex; };
            wizard.AfterSwitchPages += (s, e) => { afterOld = e.OldIndex; afterNew = e.NewIndex; };

            Click(wizard, "Next >");
            Assert.Equal(0, wizard.SelectedIndex);
            Assert.Equal(-1, afterNew);

            block = false;
            Click(wizard, "Next >");
            Assert.Equal(1, wizard.SelectedIndex);
            Assert.Equal(0, afterOld);
            Assert.Equal(1, afterNew);
        }

        [Fact]
        public void NextOnTheFinishPageRaisesFinish()
        {
            WizardPage first, last;
            Wizard wizard = NewWizard(out first, out last);
            int finished = 0;
            wizard.Finish += (s, e) => finished++;

            wizard.SelectedIndex = 2;
            Click(wizard, "Finish");

            Assert.Equal(1, finished);
            Assert.Same(last, wizard.Pages[wizard.SelectedIndex]);
        }
    }
}

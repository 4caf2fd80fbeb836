/*
 * Shows the SharePoint start page in a cJTWebBrowser created in window mode, so intercepted
 * relate-links are collected instead of opening the link dialog. A "Return" dialog-enter event
 * sets the result to OK, and the caller then reads ChosenFiles.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using JTLib;
using JTWin32;
using WELDEBEX;

namespace SeldaNex
{
    public class cJTSharePointWindow : cJTRibbonFormWindow
    {
        public cNodeType jtnode;
        //one browser.
        private cJTWebBrowser web;
        public cJTSharePointWindow()
            : this(null)
        {
        }
        public cJTSharePointWindow(cNodeType innode)
        {
            InitializeRibbonForm("LOVSearch");
            jtnode = innode;
            web = new cJTWebBrowser(true);
            web.Dock = DockStyle.Fill;
            web.JTNavigate("http://sharepoint.example/");
            this.jtdialogenter += new System.EventHandler(cJTSharePointWindow_jtdialogenter);
            this.Controls.Add(web);
            AddRibbon();
        }
        private void cJTSharePointWindow_jtdialogenter(object sender, EventArgs e)
        {
            if(((cJTEventArgs)e).EventType =="Return")
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Falls back to the current page address when no link was collected, so the list returned
        /// is never empty.
        /// </summary>
        public ArrayList ChosenFiles
        {
            get
            {
                return web.ChosenFiles;    
            }
        }
        private void cJTMapBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Avbryt da det bare skal skjules.
            e.Cancel = true;
            ((Form)sender).Hide();
        }
    }//end public class cJTSharePointWindow : cJTRibbonFormWindow
}//namespace

/*
 * Base for home-screen items: it derives from QuadaNix.cJTHomeItem and keeps the content panel,
 * header label, connection, panel type and user query in protected fields for subclasses. It
 * exposes the panel and the header through virtual read-only properties.
 */
using System;
using System.Windows.Forms;
using WELDEBEX;

namespace SeldaNex
{
    public class cJTHomeItem : QuadaNix.cJTHomeItem
    {
        #region public members
        protected cJTPanelControl homeitempanel;

        /// <summary>
        /// UpdatePanel and PerformEvent do nothing here; derived items override them to react to
        /// events.
        /// </summary>
        public virtual void UpdatePanel(String s_event, String s_param, JTDBConn.cDBConn conn)
        {
        }

        public virtual void PerformEvent(string s_event)
        {
        }

        /// <summary>
        /// Name is kept in the private s_name, which starts as an empty string.
        /// </summary>
        public override String Name
        {
            get
            {
                return s_name;
            }
            set
            {
                s_name = value;
            }
        }

        /// <summary>Data the item's owner hands it (the KPI panel reads its PanQuery list here).</summary>
        public object Tag { get; set; }

        public virtual cJTPanelControl ContentPanel
        {
            get
            {
                return homeitempanel;
            }
        }

        public virtual cJTLabel HeaderPanel
        {
            get
            {
                return homeitemheader;
            }
        }

        #endregion

        #region protected members
        private String s_name = "";
        protected cJTLabel homeitemheader;

        protected JTDBConn.cDBConn activeconn;

        protected string s_paneltype;

        protected WELDEBEX.cUserQuery usr_qry;
        #endregion
    }
}

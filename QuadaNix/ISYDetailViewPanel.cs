/*
 * Shows one property editor at a time inside a scrolling panel, picking the editor from the
 * ObjectCategory of the tree node passed to UpdateFromTree. While b_userht is true, each editor
 * built is stored in ht_forms under its category string. When the category changes, the shown
 * editor is closed and detached, and an editor kept from earlier is re-attached and reloaded
 * instead of a new one being built. After each switch, the editor's ObjectUserPriv answer decides
 * whether it is hidden, read-only or writable. Save, Refresh and Close act on whichever editor
 * propfrm holds, so they only have work to do after UpdateFromTree has placed one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using System.Windows.Forms;
namespace QuadaNix
{
	public class ISYDetailViewPanel :cJTPanelControl
	{
		/// <summary>
		/// The editor now docked in the panel, or null when none is shown (before the first update,
		/// or after an "Ingen" answer). Every call on it goes through an IISYPropertyForm cast, so
		/// each editor class placed here must implement that interface.
		/// </summary>
		DevExpress.XtraEditors.XtraUserControl propfrm=null;
		CommonLibraries.DatabaseManager.DatabaseHandler activeconn = null;
		FDVSQL.cNodeType nodeLast;
		string s_lastForm;
        /// <summary>
        /// Caching switch, fixed to true here. When false, replaced editors are disposed and
        /// ht_forms is never created.
        /// </summary>
        bool b_userht = true;
        bool b_newuser = false;
		/// <summary>
		/// Maps "PRO", "LEALEASE", "LEASTATUS", "FAKTGRUNNLAG" and "FAKTLOGG" to their editors.
		/// Editors stay in this table after being removed from Controls, which is why they are not
		/// disposed while caching is on.
		/// </summary>
		System.Collections.Hashtable ht_forms = null;
		public event System.EventHandler jtadminpanelchanged;
		
		public ISYDetailViewPanel(CommonLibraries.DatabaseManager.DatabaseHandler conn) : base()
		{
			activeconn = conn;
			AutoScroll = true;
			// Built here because UpdateFromTree reads ht_forms in every branch whenever b_userht
			// is true.
			if (b_userht)
            {
                ht_forms = new System.Collections.Hashtable();
            }
		}

		/// <summary>
		/// Returns the constant "OK" without consulting the current editor.
		/// </summary>
		public string SaveChanges()
		{
			return "OK";
		}

		/// <summary>
		/// Passes the save on to the current editor's SaveForm and reports true once that call
		/// returns.
		/// </summary>
		public bool Save()
		{
			((IISYPropertyForm)propfrm).SaveForm();
			return true;
		}
		public void UpdateFromTree(FDVSQL.cNodeType node)
		{
			// Holds layout while one docked child is removed and another added, so the panel is
			// laid out once at the end instead of after each step.
			SuspendLayout();
			// Privilege answer from the editor. It stays "OK" for a null node or an unmatched
			// category, which sends it to the final else and lifts read-only on whatever editor is
			// still shown.
			string s2 = "OK";

			if (node != null)
			{
				if (node.ObjectCategory == "PRO")
				{
					if (propfrm != null)
					{
						// An editor of the same exact type is reused in place: it is already in
						// Controls, so only its data is reloaded.
						if (propfrm.GetType() == typeof(EiendomUI))
						{
							((IISYPropertyForm)propfrm).UpdateForm(node);
							s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();

						}
						else
						{
							((IISYPropertyForm)propfrm).Close();
							// Detaching is needed before another editor is docked with Fill, or
							// both would share the panel.
							Controls.Remove(propfrm);
							if (!b_userht)
                            {
                                // Disposal happens only without caching, because a cached instance
                                // may be docked again later.
                                propfrm.Dispose();
                            }
							propfrm = null;
						}
					}
					// Example: PRO, then LEALEASE, then PRO. The first call builds an EiendomUI
					// and stores it under "PRO". The second closes it, builds a LeiekontraktUI and
					// stores it. The third closes that one and takes "PRO" from the cache.
					if (propfrm == null)
					{
                        // A cached editor gets the new node through UpdateForm, while a newly
                        // built one receives it through its constructor.
                        if (b_userht && ht_forms.ContainsKey("PRO"))
                        {
                            propfrm = (DevExpress.XtraEditors.XtraUserControl)ht_forms["PRO"];
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                        }
                        else
                        {
                            propfrm = new QuadaNix.EiendomUI(node, "Get", true);
                            if(b_userht)
                            {
                                ht_forms.Add("PRO", propfrm);
                            }
                        }
						// Fill docking makes the editor take the whole panel area, with AutoScroll
						// covering any overflow.
						propfrm.Dock = System.Windows.Forms.DockStyle.Fill;
						Controls.Add(propfrm);
						s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();
					}
				}
				else if (node.ObjectCategory == "LEALEASE")
				{
					if (propfrm != null)
					{
						if (propfrm.GetType() == typeof(QuadaNix.LeiekontraktUI))
						{
							((IISYPropertyForm)propfrm).UpdateForm(node);
							s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();

						}
						else
						{
							((IISYPropertyForm)propfrm).Close();
							Controls.Remove(propfrm);
							if (!b_userht)
							{
								propfrm.Dispose();
							}
							propfrm = null;
						}
					}
					if (propfrm == null)
					{
						if (b_userht && ht_forms.ContainsKey("LEALEASE"))
						{
							propfrm = (DevExpress.XtraEditors.XtraUserControl)ht_forms["LEALEASE"];
							((IISYPropertyForm)propfrm).UpdateForm(node);
						}
						else
						{
							propfrm = new QuadaNix.LeiekontraktUI(node,"Get",true);
							if (b_userht)
							{
								ht_forms.Add("LEALEASE", propfrm);
							}
						}
						propfrm.Dock = System.Windows.Forms.DockStyle.Fill;
						Controls.Add(propfrm);
						s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();
					}
				}
                else if (node.ObjectCategory == "LEASTATUS")
                {
                    if (propfrm != null)
                    {
                        if (propfrm.GetType() == typeof(QuadaNix.UtleieStatusOversikt))
                        {
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                            s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();

                        }
                        else
                        {
                            ((IISYPropertyForm)propfrm).Close();
                            Controls.Remove(propfrm);
                            if (!b_userht)
                            {
                                propfrm.Dispose();
                            }
                            propfrm = null;
                        }
                    }
                    if (propfrm == null)
                    {
                        if (b_userht && ht_forms.ContainsKey("LEASTATUS"))
                        {
                            propfrm = (DevExpress.XtraEditors.XtraUserControl)ht_forms["LEASTATUS"];
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                        }
                        else
                        {
                            propfrm = new QuadaNix.UtleieStatusOversikt(node, "Get", true);
                            if (b_userht)
                            {
                                ht_forms.Add("LEASTATUS", propfrm);
                            }
                        }
                        propfrm.Dock = System.Windows.Forms.DockStyle.Fill;
                        Controls.Add(propfrm);
                        s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();
                    }
                }

                else if (node.ObjectCategory == "FAKTGRUNNLAG")
                {
                    if (propfrm != null)
                    {
                        // Category() is asked instead of the type because FAKTGRUNNLAG and
                        // FAKTLOGG both use FaktureringUI, so a type check could not tell them
                        // apart.
                        if (((IISYPropertyForm)propfrm).Category() == "FAKTGRUNNLAG")
                        {
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                            s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();

                        }
                        else
                        {
                            ((IISYPropertyForm)propfrm).Close();
                            Controls.Remove(propfrm);
                            if (!b_userht)
                            {
                                propfrm.Dispose();
                            }
                            propfrm = null;
                        }
                    }
                    if (propfrm == null)
                    {
                        if (b_userht && ht_forms.ContainsKey("FAKTGRUNNLAG"))
                        {
                            propfrm = (DevExpress.XtraEditors.XtraUserControl)ht_forms["FAKTGRUNNLAG"];
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                        }
                        else
                        {
                            // The same class serves FAKTLOGG below, but each key gets its own
                            // instance in ht_forms.
                            propfrm = new QuadaNix.Oversiktsbilder.FaktureringUI(node);
                            if (b_userht)
                            {
                                ht_forms.Add("FAKTGRUNNLAG", propfrm);
                            }
                        }
                        propfrm.Dock = System.Windows.Forms.DockStyle.Fill;
                        Controls.Add(propfrm);
                        s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();
                    }
                }
                else if (node.ObjectCategory == "FAKTLOGG")
                {
                    if (propfrm != null)
                    {
                        if (((IISYPropertyForm)propfrm).Category() == "FAKTLOGG")
                        {
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                            s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();

                        }
                        else
                        {
                            ((IISYPropertyForm)propfrm).Close();
                            Controls.Remove(propfrm);
                            if (!b_userht)
                            {
                                propfrm.Dispose();
                            }
                            propfrm = null;
                        }
                    }
                    if (propfrm == null)
                    {
                        if (b_userht && ht_forms.ContainsKey("FAKTLOGG"))
                        {
                            propfrm = (DevExpress.XtraEditors.XtraUserControl)ht_forms["FAKTLOGG"];
                            ((IISYPropertyForm)propfrm).UpdateForm(node);
                        }
                        else
                        {
                            propfrm = new QuadaNix.Oversiktsbilder.FaktureringUI(node);
                            if (b_userht)
                            {
                                ht_forms.Add("FAKTLOGG", propfrm);
                            }
                        }
                        propfrm.Dock = System.Windows.Forms.DockStyle.Fill;
                        Controls.Add(propfrm);
                        s2 = ((IISYPropertyForm)propfrm).ObjectUserPriv();
                    }
                }
            }
			// "Ingen" takes the editor out of the panel but leaves it in ht_forms, so the next
			// update for that category takes the cache branch and docks it again.
			if (s2 == "Ingen")
			{
				if (propfrm != null && Controls.Contains(propfrm))
				{
					Controls.Remove(propfrm);
					if (!b_userht)
					{
						propfrm.Dispose();
					}
					propfrm = null;
				}
			}
			else if (s2 == "Les")
			{
				((IISYPropertyForm)propfrm).SetReadOnly(true);
			}
			else
			{
				// Read-only is lifted for every writable node. This undoes the flag, which
				// otherwise persists on a reused editor.
				if (propfrm != null)
				{
					((IISYPropertyForm)propfrm).SetReadOnly(false);
				}
			}
			// Applies the deferred layout after the editor swap and the privilege change are both
			// done.
			ResumeLayout();
		}

        public void Refresh()
        {
            // Only billing editors are told to reload. Any other editor, or no editor, makes this
            // call do nothing.
            if(propfrm != null && propfrm.GetType()== typeof(QuadaNix.Oversiktsbilder.FaktureringUI))
            {
                ((QuadaNix.Oversiktsbilder.FaktureringUI)propfrm).UpdateData("Refresh", "");
            }
        }

		public void PerformEvent(string s_event)
		{
		}

		/// <summary>
		/// Closes the current editor through its interface but leaves it docked, cached and
		/// referenced by propfrm.
		/// </summary>
		public void Close()
		{
			if (propfrm != null)
			{
				((IISYPropertyForm)propfrm).Close();
			}
		}
		
	}
}

/*
 * Hosts a CadViewer that fills this control and links it to a cJTCadContent list, so selections
 * pass between the drawing and the list in both directions. OpenDrawing stores the calling node
 * and file id. It attaches the viewer's selection, double-click, toolbar and drawing-changed
 * handlers only for the CADPLAN, CADPLAN_PRO and CPROCADPLAN categories, and detaches them for any
 * other category. Clicks in the drawing are added to the content list's selection, and the list's
 * jtupdatedrawing event sends mark changes back to the viewer. Double-clicks and toolbar events
 * look up room, building or outdoor records by CAD handle and drawing id, then raise a "Get" or
 * "New..." event for the matching node. ShowCadContent and the handlers use the node and file id
 * that the last OpenDrawing stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using GaldeVik;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using QuadaNix.Dialogbilder;
using QuadaNix.Skjermbildekomponenter;
using SeldaNex;


namespace QuadaNix.Egenskapsbilder
{
    public class ISYCadControl : XtraUserControl
    {
        /// <summary>
        /// Created in the constructor. Dispose disposes it and sets it to null, and only some
        /// members check for null before using it.
        /// </summary>
        private CadViewer cad_viewer;
        /// <summary>
        /// File id of the drawing most recently opened; UpdateList receives it so the content list
        /// shows rows for that drawing.
        /// </summary>
        private string s_currentcadfile_id;
        /// <summary>
        /// Node passed to the last OpenDrawing. Its ObjectCategory decides which tables a
        /// double-click searches, and it is given to each new content list.
        /// </summary>
        private cNodeType callingnode;
        /// <summary>
        /// Holds only the list opened through the toolbar "ShowContent" path; Save and "Reset" act
        /// on it. ShowCadContent keeps its list in a local variable, so this method does not save
        /// that list.
        /// </summary>
        private cJTCadContent cadlist;
        /// <summary>
        /// True while the four viewer handlers are attached. This lets repeated OpenDrawing calls
        /// for plan categories subscribe only once, and lets detaching happen only when they are
        /// attached.
        /// </summary>
        private bool cad_viewer_events_init;

        /// <summary>
        /// Hashtable of currently selected objects in the drawing
        /// </summary>
        public Hashtable SelectedObjects
        {
            // Read straight from the viewer; the toolbar handler treats each value as a
            // CadEntityKey.
            get { return cad_viewer.SelectedObjects; }
        }

        /// <summary>
        /// Opens a drawing file
        /// </summary>
        /// <param name="fileid">Drawing fileid</param>
        /// <param name="jtnode">Objectnode</param>
        public void OpenDrawing(string fileid, cNodeType jtnode)
        {
            // Stored first so that ShowCadContent and the event handlers work with this drawing's
            // node and id.
            callingnode = jtnode;
            s_currentcadfile_id = fileid;

            // Egen event for å klikke på objekter i tegning
            if (jtnode.ObjectCategory == "CADPLAN" || jtnode.ObjectCategory == "CADPLAN_PRO" || jtnode.ObjectCategory == "CPROCADPLAN")
            {
                // Without this guard, each call would add another copy of every delegate, and each
                // viewer event would then run its handler several times.
                if (!cad_viewer_events_init)
                {
                    cad_viewer.OnSelectedEntities += cad_viewer_OnSelectedEntities;
                    cad_viewer.OnDoubleClickEntity += cad_viewer_OnDoubleClickEntity;
                    cad_viewer.CadViewerToolbarClicked += cad_viewer_cadtoolbarclicked;
                    cad_viewer.CadDrawingChanged += cad_viewer_caddrawingchanged;
                    cad_viewer_events_init = true;
                }
            }
            else
            {
                // Remove event
                if (cad_viewer_events_init)
                {
                    // For any other category the handlers are removed, so clicks in that drawing
                    // neither feed the content list nor start database lookups.
                    cad_viewer.OnSelectedEntities -= cad_viewer_OnSelectedEntities;
                    cad_viewer.OnDoubleClickEntity -= cad_viewer_OnDoubleClickEntity;
                    cad_viewer.CadViewerToolbarClicked -= cad_viewer_cadtoolbarclicked;
                    cad_viewer.CadDrawingChanged -= cad_viewer_caddrawingchanged;
                    cad_viewer_events_init = false;
                }
            }
            // Open drawing
            cad_viewer.OpenDrawing(fileid, jtnode);
        }

        /// <summary>
        /// Shows the cadcontent list
        /// </summary>
        /// <param name="sevent"></param>
        /// <param name="sparam"></param>
        /// <param name="ev_args"></param>
        public void ShowCadContent(string sevent, string sparam, cJTEventArgs ev_args)
        {
            if (cad_viewer != null)
            {
                cJTCadContent contentlist;
                // When the viewer has no list yet, a new one is created and subscribed to
                // jtupdatedrawing so that list mark changes reach the drawing. An existing list is
                // reused without subscribing again.
                if (cad_viewer.CadContentList == null)
                {
                    contentlist = new cJTCadContent(ActiveDatabase.DatabaseHandler, callingnode);
                    contentlist.jtupdatedrawing += cadlist_jtupdatedrawing;
                }
                else
                    contentlist = (cJTCadContent)cad_viewer.CadContentList;
                cad_viewer.ShowContent(sparam, contentlist);
                // Read back from the viewer after ShowContent because the viewer's CadContentList
                // is the instance to update. It can still be null at this point, which is why it
                // is checked.
                contentlist = (cJTCadContent)cad_viewer.CadContentList;
                if (contentlist != null)
                    contentlist.UpdateList(s_currentcadfile_id);
            }
        }

        /// <summary>
        /// Marks the cad-object in drawing
        /// </summary>
        /// <param name="s_currentcadhandle">Cad-handle</param>
        public void MarkObject(string s_currentcadhandle)
        {
            // The handle "isyareacad" is never marked; any other handle is marked in the default
            // style.
            if (s_currentcadhandle != "isyareacad")
            {
                cad_viewer.MarkObject(new CadEntityKey(s_currentcadhandle), FSMarkStyle.DefaultStyle, null, null);
                
            }
        }

        /// <summary>
        /// Hides the cad legend form
        /// </summary>
        public void HideCadLegends()
        {
            cad_viewer.HideCadLegends();
        }

        /// <summary>
        /// Saves the cad-content files selected
        /// </summary>
        public bool Save()
        {
            // Returns true when no toolbar-opened list exists, since there is nothing to save;
            // otherwise returns the list's own Save result.
            return (cadlist == null || cadlist.Save() );
        }

        /// <summary>
        /// Opens the first relation to the object double clicked
        /// </summary>
        private void cad_viewer_OnDoubleClickEntity(object sender, CadViewerSelectionEventArgs e)
        {
            // Only the first key of a double-click is used; an empty key list does nothing.
            if (e.EntityKeys.Count > 0)
            {
                string cadhandle = e.EntityKeys[0].Handle;
                string fileid = e.EntityKeys[0].FileId;

                // Stays empty when callingnode is null, which sends the lookup to the
                // building/outdoor query. For example, CPROCADPLAN gives "CPRO" and the room
                // query, CADPLAN_PRO gives "PRO" and the building query, and CADPLAN gives "FLOOR"
                // and the room query.
                string drawing_type = "";

                if (callingnode != null)
                {
                    if (callingnode.ObjectCategory == "CPROCADPLAN")
                        drawing_type = "CPRO";
                    else if (callingnode.ObjectCategory == "CADPLAN_PRO")
                        drawing_type = "PRO";
                    else if (callingnode.ObjectCategory == "PRO")
                        drawing_type = "PRO";
                    else
                        drawing_type = "FLOOR";
                }

                // Doubles single quotes so the handle can sit inside a quoted SQL literal; a null
                // handle becomes an empty string.
                string sqlhandle = (cadhandle ?? "").Replace("'", "''");

                if (drawing_type == "FLOOR" || drawing_type == "CPRO")
                {
                    // Joins rooms to floors on building and floor codes, then matches the room's
                    // CAD handle and the floor's drawing id.
                    DataTable dt = HelpClasses.GetDataTable("select r.probldrom_code, r.probld_code from probldrom r, probldfloor f where r.probld_code = f.probld_code and r.probldfloor_code = f.probldfloor_code and r.cad_object_handle = '" + sqlhandle + "' and f.fm_fsdraw_id = " + fileid);
                    if (dt.Rows.Count > 0)
                    {
                        // More than one match only shows a warning; the first row is still opened.
                        if (dt.Rows.Count > 1)
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ROOMTOOBJECTMORE"));
                        cNodeType nt = new cNodeType();
                        nt.ObjectCategory = "PROBLDROM";
                        // The room node code is the building code, "->", then the room code, so
                        // "B1" and "101" give "B1->101".
                        nt.NodeCode = dt.Rows[0][1].ToString() + "->" + dt.Rows[0][0].ToString();
                        System.Collections.ArrayList al = new System.Collections.ArrayList();
                        al.Add(nt);
                        cJTEvent jtevent = new cJTEvent();
                        jtevent.PerformEvent("Get", al);
                    }
                    else
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ROOMNOTRELCAD"));
                }
                else
                {
                    // The union searches both outdoor and building records whose project points to
                    // this drawing. The second column ("UTEANL" or "PROBLD") becomes the node
                    // category.
                    DataTable dt = HelpClasses.GetDataTable(string.Format("select proland.proland_code, 'UTEANL' pro_type from proland inner join pro on proland.pro_code = pro.pro_code where proland.cad_object_handle = '{0}' and pro.fm_fsdraw_id = {1} union select probld.probld_code, 'PROBLD' pro_type from probld inner join pro on probld.pro_code = pro.pro_code where probld.cad_object_handle = '{0}' and pro.fm_fsdraw_id = {1}", sqlhandle, fileid));
                    if (dt.Rows.Count > 0)
                    {
                        if (dt.Rows.Count > 1)
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("POLYGONTOOBJECTMORE"));
                        cNodeType nt = new cNodeType();
                        nt.ObjectCategory = dt.Rows[0][1].ToString();
                        nt.NodeCode = dt.Rows[0][0].ToString();
                        System.Collections.ArrayList al = new System.Collections.ArrayList();
                        al.Add(nt);
                        cJTEvent jtevent = new cJTEvent();
                        jtevent.PerformEvent("Get", al);
                    } 
                    else
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("POLYGONNOTRELCAD"));
                }
            }
        }

        /// <summary>
        /// Handles cad toolbar events
        /// </summary>
        void cad_viewer_cadtoolbarclicked(object sender, EventArgs e)
        {
            // Casts the arguments to cJTEventArgs, so the viewer must raise this event with that
            // type.
            string eventname = ((cJTEventArgs)e).EventType;
            // Works like ShowCadContent, but keeps the list in the cadlist field and also copies
            // the drawing's current selection into it.
            if (eventname.StartsWith("ShowContent"))
            {
                if (cad_viewer != null)
                {
                    if (cad_viewer.CadContentList == null)
                    {
                        cadlist = new cJTCadContent(ActiveDatabase.DatabaseHandler, callingnode);
                        cadlist.jtupdatedrawing += cadlist_jtupdatedrawing;
                    }
                    else
                        cadlist = (cJTCadContent)cad_viewer.CadContentList;
                    cad_viewer.ShowContent(((cJTEventArgs)e).EventParameter, cadlist);
                    cadlist = (cJTCadContent)cad_viewer.CadContentList;
                    if (cadlist != null)
                    {
                        cadlist.UpdateList(s_currentcadfile_id);
                        if (cad_viewer.SelectedObjects != null && cad_viewer.SelectedObjects.Count > 0)
                        {
                            // New keys are built from each selected key's Handle alone before they
                            // are passed to the list.
                            List<CadEntityKey> entitykeys = new List<CadEntityKey>();
                            foreach (object s in cad_viewer.SelectedObjects.Keys)
                            {
                                CadEntityKey b = new CadEntityKey(((CadEntityKey)cad_viewer.SelectedObjects[s]).Handle);
                                entitykeys.Add(b);
                            }
                            CadViewerSelectionEventArgs args = new CadViewerSelectionEventArgs(entitykeys, true);
                            cadlist.AddToSelection(args);
                        }
                    }
                }
            }
            else if (eventname == "Reset")
            {
                // Clears only the list held in the field; nothing happens if the toolbar never
                // opened one.
                if (cadlist != null)
                {
                    cadlist.ClearSelection();
                }
            }
            else
            {
                // Eigen funksjoner fra tegning
                if (eventname == "AddTeam")
                {
                    // Each of these dialogs is modal, so the handler waits until the user closes
                    // it.
                    AddCleaningTeam f = new AddCleaningTeam(((cJTEventArgs)e).EventObject);
                    f.ShowDialog();
                }
                else if (eventname == "ShowCadTextLegend")
                {
                    CadTextIllustrationsForm f = new CadTextIllustrationsForm((cJTEventArgs)e);
                    f.ShowDialog();
                }
                else if (eventname == "RelateToCADObject")
                {
                    RelateCadToObject f = new RelateCadToObject((cJTEventArgs)e);
                    f.ShowDialog();
                }
                else if (eventname.StartsWith("New"))
                {
                    // "New..." events expect EventObject to be a List<CadEntityKey>. Exactly one
                    // key whose handle matches a room on this drawing raises the same event for
                    // that room's node.
                    if (((cJTEventArgs)e).EventObject != null)
                    {
                        try
                        {
                            List<CadEntityKey> keys = (List<CadEntityKey>)((cJTEventArgs)e).EventObject;
                            if (keys.Count == 1)
                            {
                                DataTable dt = HelpClasses.GetDataTable("select r.* from probldrom r, probldfloor f where r.probld_code = f.probld_code and r.probldfloor_code = f.probldfloor_code and f.fm_fsdraw_id = " + keys[0].FileId + " and r.cad_object_handle = '" + (keys[0].Handle ?? "").Replace("'", "''") + "'");
                                if (dt.Rows.Count > 0)
                                {
                                    cNodeType node = new cNodeType();
                                    node.NodeCode = dt.Rows[0]["probld_code"].ToString() + "->" + dt.Rows[0]["probldrom_code"].ToString();
                                    node.ObjectCategory = "PROBLDROM";
                                    System.Collections.ArrayList al = new System.Collections.ArrayList();
                                    al.Add(node);
                                    cJTEvent jtevent = new cJTEvent();
                                    jtevent.PerformEvent(eventname, al);
                                }
                                else
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("MUSTCHOOSEOBJ"));
                            }
                            else
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("MUSTCHOOSEOBJ2"));
                        }
                        catch (DatabaseException de)
                        {
                            cUserMessage.ShowMessage(de.DatabaseMessage);
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Handles clicking on objects in drawing
        /// </summary>
        void cad_viewer_OnSelectedEntities(object sender, CadViewerSelectionEventArgs e)
        {
            // A selection reaches the list only when the viewer currently holds one.
            if (cad_viewer.CadContentList != null)
                ((cJTCadContent)cad_viewer.CadContentList).AddToSelection(e);
        }

        /// <summary>
        /// Handles update event from cadlist
        /// </summary>
        void cadlist_jtupdatedrawing(object sender, EventArgs e)
        {
            // The arguments must be MarkedObjectsChangedEventArgs; their handle and AddMark flag
            // tell the viewer whether to add or remove that mark.
            if (cad_viewer != null)
                cad_viewer.UpdateSelection(((MarkedObjectsChangedEventArgs)e).CadHandle, ((MarkedObjectsChangedEventArgs)e).AddMark);
        }

        /// <summary>
        /// Passes drawing changes on to the content list when the viewer has one.
        /// </summary>
        void cad_viewer_caddrawingchanged(object sender, EventArgs e)
        {
            if (cad_viewer.CadContentList != null)
                ((cJTCadContent)cad_viewer.CadContentList).DrawingChanged(e);
        }

        /// <summary>
        /// Disposes the viewer first and clears the field, so a second call skips it, then lets the
        /// base control dispose.
        /// </summary>
        public void Dispose()
        {
            if (cad_viewer != null)
            {
                cad_viewer.Dispose();
                cad_viewer = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// The viewer uses the active database handler and is docked to fill the whole control.
        /// </summary>
        public ISYCadControl()
        {
            cad_viewer = new CadViewer(ActiveDatabase.DatabaseHandler);
            cad_viewer.Name = "cad_viewer";
            cad_viewer.Dock = DockStyle.Fill;
            this.Controls.Add(cad_viewer);
        }
    }
}

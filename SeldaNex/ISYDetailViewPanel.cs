/*
 * Hosts one property form in a scrolling panel and adjusts it after each tree selection according
 * to a status string. UpdateFromTree sets the status, then removes the form, makes it read-only or
 * restores editing. It stores the status in s_prevuserpriv so the next call knows whether
 * read-only must be undone. Close forwards to the hosted form through IISYPropertyForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using SeldaNex.ISYControls; 
using WELDEBEX; 
using JTDBConn;
using System.Collections;
using System.Security.AccessControl;
using System.Security.Principal;
using QuadaNix;

namespace SeldaNex
{
    public class ISYDetailViewPanel : cJTPanelControl
    {
        DevExpress.XtraEditors.XtraUserControl propfrm;
        cDBConn activeconn;
        /// <summary>
        /// Holds the status from the last UpdateFromTree; starting as "Slett" means the first call
        /// never clears read-only.
        /// </summary>
        String s_prevuserpriv = "Slett";
        cNodeType nodeLast;
        private String s_lastForm;
        private Boolean b_userht = true;
        private Boolean b_newuser;
        public event EventHandler jtadminpanelchanged;
        private Hashtable ht_forms;

        public ISYDetailViewPanel(cDBConn conn )
        {




            activeconn = conn;
            this.AutoScroll = true;
           
            // b_userht starts true, so the form table is created here.
            if(b_userht)
            {
            ht_forms = new Hashtable();
            }
            

        }

     

     public string SaveChanges()
        {
                  return "OK"; 
        }

     public Boolean Save()
     {
         return true;

     }


     public void UpdateFromTree(cNodeType node)
     {
         // Layout is suspended for the whole update so that removing or changing the form triggers
         // one relayout at the end.
         this.SuspendLayout();
         String s_status;

         s_status = "OK";
     
         if (node != null)
         {
             if (node.ObjectCategory == "PRO")
             {
                 
                                
              }
             else if (node.ObjectCategory == "LEALEASE")
             {
             }
             else if (node.ObjectCategory == "LEASTATUS")
             {
             }
         }

         if (s_status == "Ingen")
         {

             if (propfrm != null && this.Controls.Contains(propfrm))
             {

                 this.Controls.Remove(propfrm);
                 // With b_userht set, the removed form is detached but not disposed.
                 if (!b_userht)
                     propfrm.Dispose();
                 propfrm = null;
             }
         }
         else if (s_status == "Les")
         {
             ((IISYPropertyForm)propfrm).SetReadOnly(true);
         }
         else if (s_prevuserpriv == "Les")
             ((IISYPropertyForm)propfrm).SetReadOnly(false);

         // Saving the status lets a later call that leaves "Les" switch the form back to editable.
         s_prevuserpriv = s_status;
         this.ResumeLayout();
     }

   public void PerformEvent(string s_event)
        {
                
        }
public void Close()
{

    if(propfrm != null)
    {

        ((IISYPropertyForm)propfrm).Close();
    
    
    }




}
    }
}

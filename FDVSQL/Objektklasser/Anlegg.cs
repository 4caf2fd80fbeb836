/*
 * Builds the first two levels of a tree: one root node per object group, each holding a list of
 * its object-group-type child nodes. A configuration flag decides whether groups and types with no
 * rows in utstyr are left out. The same filter is applied to the rows loaded here and to the SQL
 * text stored on each root node. Each child node stores SQL that lists the equipment of its group
 * and type, taken from a shared equipment view query.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

using FDVSQL;

namespace FDVSQL.Objektklasser
{
	public class Anlegg
	{
        /// <summary>
        /// Returns a list of valid root nodes
        /// </summary>
        /// <returns></returns>
        public static ArrayList RootNodes()
        {

            // When the flag AnleggsGruppeVisBareMedUtstyr is true, l_showall is false, and only
            // groups and types referenced by at least one utstyr row are listed.
            bool l_showall = !(cStartData.GetJTParameterBool("AnleggsGruppeVisBareMedUtstyr"));
            
            ArrayList l_retlist = new ArrayList() ;
			DataTable dt_objgrp = new DataTable() ;
			
			if (l_showall)
			  ActiveDatabase.DatabaseHandler.GetDataTable( dt_objgrp, "select * from objgrp order by objgrp_code" ) ;
			else
				ActiveDatabase.DatabaseHandler.GetDataTable( dt_objgrp, "select * from objgrp where exists (select 1 from utstyr where objgrp_code = objgrp.objgrp_code) order by objgrp_code" ) ;

			if (dt_objgrp.Rows.Count > 0)
				{
				foreach (DataRow dr in dt_objgrp.Rows)
					{
					cNodeType objgrp_node = new cNodeType() ;
					// Single quotes are doubled so the code can be embedded in the literal SQL
					// strings below; for example O'K becomes O''K.
					string s_objgrp_code_sql = dr["objgrp_code"].ToString().Replace("'", "''") ;

					string s_descr = "" ;
					// The language-specific description is used when it is non-empty, otherwise
					// the plain description; both columns must exist in objgrp and objgrptype, or
					// the DataRow indexer throws.
					if (dr["description_" + cStartData.LangSuffix].ToString().Length > 0)
						s_descr = dr["description_" + cStartData.LangSuffix].ToString() ;
					else
						s_descr = dr["description"].ToString() ;
					objgrp_node.NodeName = s_descr ;
					objgrp_node.ObjectCategory = "OBJGRP" ;
					objgrp_node.ObjectCatType = "Node" ;
					objgrp_node.NodeType = "OBJGRP" ;
					objgrp_node.NodeLevel = 1 ;
					objgrp_node.NodeCode = dr["objgrp_code"].ToString() ;
					objgrp_node.ShowList = true ;
					objgrp_node.DspName = s_descr ;
					objgrp_node.NodeIconName = "ProceduralTextureSmall" ;
	
					objgrp_node.UseSQLInTree = true ;
					// The stored text is the same query used below to load the child rows, so both
					// follow the same filter.
					if (l_showall)
					  objgrp_node.SQLText = "select * from objgrptype where objgrp_code = '" + s_objgrp_code_sql + "' order by objgrp_type" ;
					else
						objgrp_node.SQLText = "select * from objgrptype where objgrp_code = '" + s_objgrp_code_sql + "' and exists (select 1 from utstyr where objgrp_code = objgrptype.objgrp_code and objgrp_type = objgrptype.objgrp_type) order by objgrp_type" ;

					objgrp_node.ObjTable = "objgrp" ;
					objgrp_node.IsRoot = true ;
					objgrp_node.CanExpand = true ;

					// Stays null when the group has no matching types, so Det is null rather than
					// an empty list for such groups.
					ArrayList l_objgrptype_nodelist = null ;
			
					DataTable dt_objgrptype = new DataTable() ;
			
					if (l_showall)
					  ActiveDatabase.DatabaseHandler.GetDataTable( dt_objgrptype, "select * from objgrptype where objgrp_code = '" + s_objgrp_code_sql + "' order by objgrp_type" ) ;
					else
						ActiveDatabase.DatabaseHandler.GetDataTable( dt_objgrptype, "select * from objgrptype where objgrp_code = '" + s_objgrp_code_sql + "' and exists (select 1 from utstyr where objgrp_code = objgrptype.objgrp_code and objgrp_type = objgrptype.objgrp_type) order by objgrp_type" ) ;

					if (dt_objgrptype.Rows.Count > 0)
						{
						l_objgrptype_nodelist = new ArrayList() ;
						foreach (DataRow dr_objgrptype in dt_objgrptype.Rows)
							{
							cNodeType objgrptype_node = new cNodeType() ;
					
							string s_descr_objgrptype = "" ;
							if (dr_objgrptype["description_" + cStartData.LangSuffix].ToString().Length > 0)
								s_descr_objgrptype = dr_objgrptype["description_" + cStartData.LangSuffix].ToString() ;
							else
								s_descr_objgrptype = dr_objgrptype["description"].ToString() ;
							objgrptype_node.NodeName = s_descr_objgrptype ;
							objgrptype_node.ObjectCategory = "OBJGRPTYPE" ;
							objgrptype_node.ObjectCatType = "Node" ;
							objgrptype_node.NodeType = "OBJGRPTYPE" ;
							objgrptype_node.NodeLevel = 1 ;
							objgrptype_node.NodeCode = dr_objgrptype["objgrp_type"].ToString() ;
							objgrptype_node.ParentCategory = "OBJGRP" ;
							objgrptype_node.ParentNodeCode = dr["objgrp_code"].ToString() ;
							objgrptype_node.ShowList = true ;
							objgrptype_node.DspName = s_descr_objgrptype ;
							objgrptype_node.NodeIconName = "LegoPieceSmall" ;
					
							// The equipment view text is narrowed by replacing its placeholder
							// condition with a group and type match; string.Replace leaves the
							// text unchanged if that exact placeholder is absent.
							objgrptype_node.SQLText = WELDEBEX.cEquipment.s_viewequip.Replace( "u.objid = 'ISYPARENTCODES'", " u.objgrp_code = '" + s_objgrp_code_sql + "' and u.objgrp_type = '" + dr_objgrptype["objgrp_type"].ToString().Replace("'", "''") + "'" ) ;

							objgrptype_node.ObjTable = "view_equip" ;
							objgrptype_node.CanExpand = false ;

							objgrptype_node.NodeRow = dr_objgrptype ;

							l_objgrptype_nodelist.Add( objgrptype_node ) ;
							}
						}
					objgrp_node.Det =  l_objgrptype_nodelist;
					l_retlist.Add( objgrp_node ) ;
					}
				}

            return l_retlist ;
        }
	}
}

/*
 * Copies, moves and links items between tree nodes. cClipBoard keeps static clipboard state
 * (nodes, cut flag, cut item) that callers set before calling Paste. Paste checks each node with
 * PasteAllowed and runs PasteNode for it inside one transaction, then refreshes the cut item after
 * the commit. cDragDrop keeps static drag state (source nodes, target node, start and drop items).
 * Its DragAndDrop asks the user to confirm, then calls cClipBoard.PasteNode for each source node
 * in one transaction. PasteNode maps both nodes to a table family and runs the matching routine;
 * it reports through its return string ("OK" or message text) instead of throwing.
 */
using System;
using System.Data;
using System.Collections;

using JTLib;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// Every member is static, so all callers in the process share one clipboard.
	/// </summary>
	public class cClipBoard
	{
		/// <summary>
		/// Paste casts each element to cNodeType; an element of another type throws
		/// InvalidCastException, which Paste catches, rolls back and shows.
		/// </summary>
		private static ArrayList clipboardnodes;
		/// <summary>
		/// When true, Paste runs "Move" instead of "Copy"; nothing in this class resets it after a
		/// paste.
		/// </summary>
		private static bool bcut;
		/// <summary>
		/// Paste passes this to PasteNode as the start item. After a commit where at least one node
		/// was handled, Paste refreshes it through ICutCopyPaste.
		/// </summary>
		private static object cut_object;
		private static object paste_object;

		public static object CutItem
		{
			set{cut_object = value;}
			get{return cut_object;}
		}

		public static object PasteItem
		{
			set{paste_object = value;}
			get{return paste_object;}
		}

		public static bool Cut
		{
			set{bcut = value;}
			get{return bcut;}
		}

		public static ArrayList ClipBoardNodes
		{
			set{clipboardnodes = value;}
			get{return clipboardnodes;}
		}

		/// <summary>
		/// Resolves a table name for the source and target nodes and reduces each to a family
		/// ("utstyr", "objekter" or an analysis table). It then takes the first branch that matches
		/// the (target family, source table) pair and acts on the event. For example, an utstyr
		/// source copied onto an utstyr target goes to cEquipment.CopyEquipment. An unmatched pair
		/// gives the MOVENOTVALID2, COPYNOTVALID or RELNOTVALID text; any other event with no match
		/// returns "OK".
		/// </summary>
		public static string PasteNode(cDBConn conn, object startitem, cNodeType fromnode, cNodeType tonode, string s_event)
		{
			string sEncode = "OK";
			bool handled = false;
			try
			{
				// kontrollere for move / GTDragTarget
				if(s_event == "Move")
				{
					// A null startitem skips this check. A non-null item that lacks IDragDropAble
					// makes the cast throw, and the final catch returns that exception's message.
					if(((IDragDropAble)startitem) != null)
					{
						if(!((IDragDropAble)startitem).CheckDragTarget(tonode))
						{
							throw new cDBException(cJTApplicationText.GetUserMessage("MOVENOTVALID"));
						}
					}
				}

				// Only the relation branches further down use tonode_dbtable; the other branches
				// still pass tonode.NodeCode.
				string tonode_dbtable = tonode.NodeCode;
				string objecttable = cObject.GetObjectTable(conn, tonode.NodeCode);

				// When the target resolves to t110dok_dokument and has a parent, the parent's code
				// and table stand in for the target, so the drop acts on the parent.
				if(objecttable == "t110dok_dokument" && tonode.ParentNodeCode != null)
				{
					tonode_dbtable = tonode.ParentNodeCode;
					objecttable = cObject.GetObjectTable(conn, tonode.ParentNodeCode);
				}

				// This match is case-sensitive; the comparisons below lower-case the name first to
				// catch the listed root-node tables.
				if(objecttable.IndexOf("utstyr") > -1)
				{
					objecttable = "utstyr";
				}

				if(objecttable.ToLower() == "jtrotnoder_m_objekter" || objecttable.ToLower() == "jtrotnoder_md_objekter")
				{
					objecttable = "objekter";
				}
				else if(objecttable.ToLower() == "jtrotnoder_r_utstyr" || objecttable.ToLower() == "jtrotnoder_u_utstyr")
				{
					objecttable = "utstyr";
				}

				// The source gets the same utstyr reduction but no objekter mapping. An ANALYSE
				// node type overrides the looked-up table with t163rcm_analyse.
				string fromnode_dbtable = cObject.GetObjectTable(conn, fromnode.NodeCode);

				if(fromnode_dbtable.IndexOf("utstyr") > -1)
				{
					fromnode_dbtable = "utstyr";
				}

				if(fromnode.NodeType == "ANALYSE")
				{
					fromnode_dbtable = "t163rcm_analyse";
				}

				// Within a matched pair, only the listed events set handled. For example, a Link
				// of t160tilstander onto utstyr enters the branch but leaves handled false, so the
				// method returns the RELNOTVALID text.
				if(objecttable == "utstyr" && fromnode_dbtable == "t29jobb_spesifikasjon")
				{
					if(s_event == "Copy")
					{
						handled = true;
						sEncode = cJobSpes.CopyJobSpesToEquipment(conn, fromnode.NodeCode, tonode.NodeCode, true, false);

						// Each called routine reports through a string; a non-"OK" value is thrown
						// here so that the catch below returns it unchanged.
						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
					else if(s_event == "Move")
					{
						handled = true;
						sEncode = cJobSpes.MoveJobSpesFromToEquipment(conn, fromnode.NodeCode, tonode.NodeCode);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
				}
				else if(objecttable == "utstyr" && fromnode_dbtable == "t160tilstander")
				{
					if(s_event == "Copy")
					{
						handled = true;

						sEncode = cCondition.CopyConditionToEquipment(conn, fromnode.NodeCode, tonode.NodeCode);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
				}
				else if(objecttable == "utstyr" && fromnode_dbtable == "utstyr")
				{
					if(s_event == "Move")
					{
						handled = true;
						// Unlike the job-specification calls above, this call passes the target
						// code first and the source code second.
						sEncode = cEquipment.MoveEquipment(conn, tonode.NodeCode, fromnode.NodeCode);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
					else if(s_event == "Copy")
					{
						handled = true;
						sEncode = cEquipment.CopyEquipment(conn, tonode.NodeCode, fromnode.NodeCode);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
				}
				else if(objecttable == "objekter" && (fromnode_dbtable == "t110dok_dokument" || fromnode_dbtable == "t29jobb_spesifikasjon"))
				{
					if(s_event == "Move" || s_event == "Copy" || s_event == "Link")
					{
						handled = true;
						// Receives the possibly substituted target key, the source's parent code
						// and the event, so the relation routine itself separates Move, Copy and
						// Link.
						sEncode = cRelTables.UpdateRelation(conn, fromnode.NodeCode, tonode_dbtable, fromnode.ParentNodeCode, s_event, fromnode.NodeType.ToString());

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
				}
				else if(objecttable == "utstyr" && fromnode_dbtable == "t110dok_dokument")
				{
					if(s_event == "Move" || s_event == "Copy" || s_event == "Link")
					{
						handled = true;

						sEncode = cRelTables.UpdateDocEquipRelation(conn, fromnode.NodeCode, tonode_dbtable, fromnode.ParentNodeCode, s_event, fromnode.NodeType.ToString());

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
				}
				else if(objecttable == "objekter" && fromnode_dbtable == "objekter")
				{
					if(s_event == "Move")
					{
						handled = true;
						cObject clsobject = new cObject(conn);
						sEncode = clsobject.UpdateParent(fromnode.NodeCode, tonode.NodeCode);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
					else if(s_event == "Copy")
					{
						handled = true;
					}
				}
				else if(objecttable == "utstyr" && fromnode_dbtable == "t163rcm_analyse")
				{
					if(s_event == "Copy")
					{
						handled = true;

						cAnalysis clsanalysis = new cAnalysis(conn, fromnode.NodeCode);

						sEncode = clsanalysis.CopyAnalysis(tonode.NodeCode, null);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
					else if(s_event == "Move")
					{
						handled = true;

						cAnalysis clsanalysis = new cAnalysis(conn, fromnode.NodeCode);

						// Move re-points the analysis and saves it. Save returns no result here,
						// so a failure reaches the caller only as an exception, which the catches
						// below turn into the return text.
						clsanalysis.RCMEquipID = tonode.NodeCode;

						clsanalysis.Save();
					}
				}
				else if(objecttable == "objekter" && fromnode_dbtable == "t163rcm_analyse")
				{
					if(s_event == "Copy")
					{
						handled = true;

						cAnalysis clsanalysis = new cAnalysis(conn, fromnode.NodeCode);

						sEncode = clsanalysis.CopyAnalysis(null, tonode.NodeCode);

						if(sEncode != "OK")
						{
							throw new cDBException(sEncode);
						}
					}
					else if(s_event == "Move")
					{
						handled = true;

						cAnalysis clsanalysis = new cAnalysis(conn, fromnode.NodeCode);

						clsanalysis.RCMParentID = tonode.NodeCode;

						clsanalysis.Save();
					}
				}
				// Also reached when a pair matched but its branch does not list the event.
				if(!handled)
				{
					if(s_event == "Move")
					{
						throw new cDBException(cJTApplicationText.GetUserMessage("MOVENOTVALID2"));
					}
					else if(s_event == "Copy")
					{
						throw new cDBException(cJTApplicationText.GetUserMessage("COPYNOTVALID"));
					}
					else if(s_event == "Link")
					{
						throw new cDBException(cJTApplicationText.GetUserMessage("RELNOTVALID"));
					}
				}
			}
			catch(cDBException e)
			{
				// JTMessage carries the text of a cDBException; all other exceptions fall to
				// err.Message.
				sEncode = e.JTMessage;
			}
			catch(Exception err)
			{
				sEncode = err.Message;
			}
			return sEncode;
		}

		/// <summary>
		/// The event is "Copy", or "Move" when Cut is set. A node refused by PasteAllowed is
		/// skipped with a message while the remaining nodes continue, but a failing PasteNode rolls
		/// back the whole batch. The method returns the last PasteNode result: "OK" if nothing ran
		/// (including when pastenode or ClipBoardNodes is null), otherwise the failure text.
		/// </summary>
		public static string Paste(cDBConn conn, cNodeType pastenode)
		{
			string sEncode = "OK";
			try
			{
				if(pastenode != null && ClipBoardNodes != null)
				{
					string s_event = "Copy";
					if(Cut)
					{
						s_event = "Move";
					}

					bool handled = false;
					// All nodes share one transaction, so one failed node undoes the nodes already
					// pasted.
					conn.BeginTransaction();
					try
					{
						for(int i = 0; i < ClipBoardNodes.Count; i++)
						{
							cNodeType fromnode = (cNodeType)ClipBoardNodes[i];

							string s_userMessage = "";

							if(PasteAllowed(fromnode, pastenode, s_event, ref s_userMessage))
							{
								// The clipboard's cut item acts as the start item, so PasteNode's
								// Move check runs against it.
								sEncode = PasteNode(conn, cut_object, fromnode, pastenode, s_event);

								if(sEncode != "OK")
								{
									throw new cDBException(sEncode);
								}
								handled = true;
							}
							else
							{
								// PasteAllowed fills the message only for some refusals; an empty
								// one gets the generic PASTENOTALLOWED text.
								if(s_userMessage.Length > 0)
								{
									cUserMessage.ShowMessage(s_userMessage);
								}
								else
								{
									cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PASTENOTALLOWED"));
								}
							}
						}
						// The commit also runs when every node was refused; handled then stays
						// false and the cut item is not refreshed.
						conn.Commit();
						if(handled)
						{
							// The cast throws if cut_object does not implement ICutCopyPaste; the
							// catch below then shows the message (its rollback does nothing after
							// the commit).
							if(cut_object != null)
							{
								((ICutCopyPaste)cut_object).UpdateCutItem();
							}
						}
					}
					catch(cDBException err)
					{
						conn.Rollback();
						cUserMessage.ShowMessage(err.JTMessage);
					}
					catch(Exception err)
					{
						conn.Rollback();
						cUserMessage.ShowMessage(err.Message);
					}
				}
			}
			catch(Exception err)
			{
				// Catches failures outside the inner try, such as from BeginTransaction.
				cUserMessage.ShowMessage(err.Message);
			}

			return sEncode;
		}

		/// <summary>
		/// Same check as the overload below, but the explanation text is discarded.
		/// </summary>
		public static bool PasteAllowed(cNodeType fromnode, cNodeType pastenode, string s_event)
		{
			string s_userMessage = "";
			return(PasteAllowed(fromnode, pastenode, s_event, ref s_userMessage));
		}

		/// <summary>
		/// Starts at false, and only explicit branches grant permission. For DragOver, Copy and
		/// Move it compares source and target by NodeType, ObjectCategory and NodeLevel. For Drag
		/// it looks only at the source. Any other event, such as "Link", returns false.
		/// s_userMessage is set only on some refusals.
		/// </summary>
		public static bool PasteAllowed(cNodeType fromnode, cNodeType pastenode, string s_event, ref string s_userMessage)
		{
			bool allowed = false;

			if(fromnode == null)
			{
				allowed = false;
			}
			else if((s_event == "DragOver" || s_event == "Copy" || s_event == "Move") && pastenode == null)
			{
				allowed = false;
			}
			else
			{
				if(s_event == "DragOver" || s_event == "Copy" || s_event == "Move")
				{
					// Pasting a node onto itself is refused.
					if(pastenode.NodeCode == fromnode.NodeCode)
					{
						s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALID2");
						allowed = false;
					}
					else
					{
						// For UTSTYR onto UTSTYR: a target deeper than level 9 is refused, and
						// otherwise the user must be the database owner (compared
						// case-insensitively) or have role routines "J". UTSTYR onto any other
						// node type returns false with no message.
						if(fromnode.NodeType == "UTSTYR")
						{
							if(pastenode.NodeType == "UTSTYR")
							{
								if(pastenode.NodeLevel > 9)
								{
									s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTVALIDLEVEL");
									allowed = false;
								}
								else
								{
									if(cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower() || cStartData.RoleRoutines() == "J")
									{
										// An R or K target is checked before any source-category
										// rule. Such a target accepts sources only at levels 0 to
										// 2. Example: a target R at level 0 and a source at level
										// 3 are refused with RETTIGHET1; the same source onto a
										// level-2 target is allowed.
										if(pastenode.ObjectCategory == "R" || pastenode.ObjectCategory == "K")
										{
											if(pastenode.NodeLevel > 2)
											{
												s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTVALID");
												allowed = false;
											}
											else
											{
												if(pastenode.NodeLevel < 1 && fromnode.NodeLevel > 2)
												{
													if(pastenode.ObjectCategory == "R")
													{
														s_userMessage = cJTApplicationText.GetUserMessage("RETTIGHET1");
													}
													else if(pastenode.ObjectCategory == "K")
													{
														s_userMessage = cJTApplicationText.GetUserMessage("AVTALE1");
													}
													else
													{
														s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTVALID");
													}
													allowed = false;
												}
												else
												{
													allowed = true;
												}
											}
										}
										else if(fromnode.ObjectCategory == "DP")
										{
											if(pastenode.ObjectCategory == "DP")
											{
												s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
												allowed = false;
											}
											else if(fromnode.ParentNodeCode == pastenode.NodeCode)
											{
												s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
												allowed = false;
											}
											else if(pastenode.NodeLevel == -99)
											{
												s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
												allowed = false;
											}
											else if(pastenode.IsPhysicalEquipment.ToUpper() == "J")
											{
												allowed = true;
											}
											else
											{
												s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
												allowed = false;
											}
										}
										else if(fromnode.ObjectCategory == "U" && pastenode.ObjectCategory == "U")
										{
											// Only Move onto the current parent is refused; Copy
											// there goes on to the plan checks.
											if((s_event == "Move") && (fromnode.ParentNodeCode == pastenode.NodeCode))
											{
												s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALID3");
												allowed = false;
											}
											else if(cStartData.CodePlanName == "EBL")
											{
												// Levels are measured from NoOfEquipLevels - 5.
												// Example: with 10 levels the base is 5, so level 5
												// is "utstyr", 6 is "gruppe", 7 and deeper are
												// "under gruppe", and levels below 5 match no flag.
												// The flags are mutually exclusive per node, so at
												// most one of the three blocks below runs.
												int parent_utstyr_level = cStartData.NoOfEquipLevels - 5;

												bool move_node_is_utstyr = (fromnode.NodeLevel == parent_utstyr_level);
												bool move_node_is_gruppe = (fromnode.NodeLevel - 1 == parent_utstyr_level);
												bool move_node_is_under_gruppe = (fromnode.NodeLevel - 1 > parent_utstyr_level);
												
												bool past_node_is_utstyr = (pastenode.NodeLevel == parent_utstyr_level);
												bool past_node_is_gruppe = (pastenode.NodeLevel- 1 == parent_utstyr_level);
												bool past_node_is_under_gruppe = (pastenode.NodeLevel - 1 > parent_utstyr_level);
												
												// A node at the base level may go only onto a node
												// above it. Example with base 5: target level 4 is
												// allowed, target level 6 gives MOVENOTVALIDGRP.
												if(move_node_is_utstyr)
												{
													if(!(past_node_is_under_gruppe || past_node_is_gruppe || past_node_is_utstyr))
													{
														allowed = true;
													}
													else
													{
														if(past_node_is_utstyr)
														{
															s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDAREA");
														}
														else if(past_node_is_gruppe)
														{
															s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDGRP");
														}
														else
														{
															s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDUTS");
														}
														allowed = false;
													}
												}

												// A group node (base + 1) may go only onto a
												// base-level node.
												if(move_node_is_gruppe)
												{
													if(past_node_is_utstyr)
													{
														allowed = true;
													}
													else
													{
														s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDGRP2");
														allowed = false;
													}
												}

												if(move_node_is_under_gruppe)
												{
													// If the source is deeper than the target, the move
													// is allowed directly. Otherwise the deepest
													// descendant must still fit after the shift.
													// Example: 10 levels, source 7, target 8, lowest
													// child 9 gives 9 + 1 + 8 - 7 = 11 > 10, so
													// MAXLEVELEXCEEDED and allowed stays false.
													if(past_node_is_under_gruppe || past_node_is_gruppe)
													{
														if(fromnode.NodeLevel > pastenode.NodeLevel)
														{
															allowed = true;
														}
														else
														{
															// Uses the shared cActiveConn.ActiveConn connection,
															// since this method takes no connection argument.
															int lowest_child_level = cCommonSQL.GetLowestChildLevel(cActiveConn.ActiveConn, fromnode.NodeCode);

															if((lowest_child_level + (1 + pastenode.NodeLevel - fromnode.NodeLevel)) > cStartData.NoOfEquipLevels)
															{
																s_userMessage = cJTApplicationText.GetUserMessage("MAXLEVELEXCEEDED");
															}
															else
															{
																allowed = true;
															}
														}
													}
													else
													{
														s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDGRP3");
														allowed = false;
													}
												}

												// When both nodes are above the base level, the
												// source must sit exactly one level below the target
												// (e.g. source 3 onto target 2); any other case here
												// returns false with no message.
												if(!(move_node_is_utstyr || move_node_is_gruppe || move_node_is_under_gruppe || past_node_is_utstyr || past_node_is_gruppe || past_node_is_under_gruppe))
												{
													if(fromnode.NodeLevel == (pastenode.NodeLevel + 1))
													{
														allowed = true;
													}
												}
											}
											else
											{
												s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTALLOWED");
												allowed = false;
											}
										}
										else if(fromnode.ObjectCategory == "EIENDOM")
										{
											allowed = false;
										}
										else
										{
											allowed = true;
										}
									}
									else
									{
										// Unlike the Drag check further down, this message is
										// formatted with the owner name in upper case.
										s_userMessage = cJTApplicationText.GetUserMessage("ONLYOWNER", cStartData.DBOwner.ToUpper());
										allowed = false;
									}
								}
							}
						}
						else if(fromnode.NodeType == "OBJEKTER")
						{
							// OBJEKTER nodes move only between nodes of the same category among M,
							// MD, MDM, AVDM and AVDMD.
							if(pastenode.NodeType == "OBJEKTER")
							{
								if(pastenode.ObjectCategory == "M" && fromnode.ObjectCategory == "M")
								{
									allowed = true;
								}
								else if(pastenode.ObjectCategory == "MD" && fromnode.ObjectCategory == "MD")
								{
									allowed = true;
								}
								else if(pastenode.ObjectCategory == "MDM" && fromnode.ObjectCategory == "MDM")
								{
									allowed = true;
								}
								else if(pastenode.ObjectCategory == "AVDM" && fromnode.ObjectCategory == "AVDM")
								{
									allowed = true;
								}							
								else if(pastenode.ObjectCategory == "AVDMD" && fromnode.ObjectCategory == "AVDMD")
								{
									allowed = true;
								}
							}
						}
						else if(fromnode.NodeType == "DOC")
						{
							if(pastenode.NodeType == "OBJEKTER")
							{
								if(pastenode.ObjectCategory == "M" || pastenode.ObjectCategory == "MD" || pastenode.ObjectCategory == "MDM"
									|| pastenode.ObjectCategory == "AVDM" || pastenode.ObjectCategory == "AVDMD")
								{
									allowed = true;
								}
							}
							else if(pastenode.ObjectCatType2 == "BILDESERIE" && fromnode.ObjectCatType2 == "BILDE")
							{
								allowed = true;
							}
							else if(pastenode.NodeType == "ListView")
							{
								allowed = true;
							}
							else if(pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "BOK")
							{
								allowed = true;
							}
						}
						else if(fromnode.NodeType == "JOBBSPES")
						{
							// Without NORLALIXAgresso, any U target is accepted.
							if(cStartData.NORLALIXAgresso)
							{
								if(pastenode.ObjectCategory == "U")
								{
									if(cStartData.CodePlanName == "EBL")
									{
										// With NORLALIXAgresso and the EBL plan, job specifications go
										// only below the equipment level (NoOfEquipLevels - 5).
										int equip_level = cStartData.NoOfEquipLevels - 5;

										if(pastenode.NodeLevel > equip_level)
											allowed = true;
										else
											allowed = false;
									}
									else
										allowed = true;
								}
							}
							else
							{
								if(pastenode.ObjectCategory == "U")
								{
									allowed = true;
								}
							}
						}
						else if(fromnode.NodeType == "RAPPORTER" && fromnode.ObjectCatType != "FOLDER")
						{
							if(pastenode.ObjectCatType == "FOLDER")
							{
								allowed = true;
							}
						}
						else if(fromnode.NodeType == "TILSTAND")
						{
							if(pastenode.ObjectCategory == "U")
							{
								allowed = true;
							}
						}
						else if(fromnode.NodeType == "ANALYSE")
						{
							// RCM types are handled here; "ROS..." types use the separate ROS
							// branch below.
							if(fromnode.ObjectCatType == "RCM")
							{
								// Each analysis kind accepts a U target, its own object category,
								// or an UTSTYR target in category RCM. The RCM and ROS kinds also
								// accept ROS-prefixed categories.
								if(pastenode.ObjectCategory == "U" ||
									pastenode.ObjectCategory == "RCMOBJ" ||
									(pastenode.NodeType == "UTSTYR" &&
									(pastenode.ObjectCategory == "RCM" || pastenode.ObjectCategory.StartsWith("ROS"))))
								{
									allowed = true;
								}
							}
							else if(fromnode.ObjectCatType.StartsWith("ROS"))
							{
								if(pastenode.ObjectCategory == "U" ||
									pastenode.ObjectCategory == "ROSOBJ" ||
									(pastenode.NodeType == "UTSTYR" &&
									(pastenode.ObjectCategory == "RCM" || pastenode.ObjectCategory.StartsWith("ROS"))))
								{
									allowed = true;
								}
							}
							else if(fromnode.ObjectCatType == "FMEA")
							{
								if(pastenode.ObjectCategory == "U" ||
									pastenode.ObjectCategory == "FMEOBJ" ||
									(pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM"))
								{
									allowed = true;									
								}
							}
							else if(fromnode.ObjectCatType == "FMECA")
							{
								if(pastenode.ObjectCategory == "U" ||
									pastenode.ObjectCategory == "FMCOBJ" ||
									(pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM"))
								{
									allowed = true;
								}
							}
							else if(fromnode.ObjectCatType == "HAZOP")
							{
								if(pastenode.ObjectCategory == "U" ||
									pastenode.ObjectCategory == "HAZOBJ" ||
									(pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM"))
								{
									allowed = true;
								}
							}
						}
					}
				}
				else if(s_event == "Drag")
				{
					// Dok
					if(fromnode.NodeType == "DOC")
					{
						allowed = true;
					}
					else if(fromnode.NodeType == "JOBBSPES")
					{

						allowed = true;
					}
					// Utstyr
					else if(fromnode.NodeType == "UTSTYR")
					{
						// Unlike paste, dragging UTSTYR needs role routines "J"; database
						// ownership is not enough.
						if(cStartData.RoleRoutines() == "J")
						{
							allowed = true;
						}
					}
					// Objekter
					else if(fromnode.NodeType == "OBJEKTER")
					{
						// AVDM and AVDMD sources need the owner or role "J"; other OBJEKTER
						// categories drag freely.
						if((fromnode.ObjectCategory == "AVDM") || (fromnode.ObjectCategory == "AVDMD"))
						{
							if(cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower() || cStartData.RoleRoutines() == "J")
							{
								allowed = true;
							}
							else
							{
								s_userMessage = cJTApplicationText.GetUserMessage("ONLYOWNER");
							}
						}
						else
						{
							allowed = true;
						}
					}
					else if((fromnode.NodeType == "RAPPORTER") && (cFunctions.ObjectIdToInt(fromnode.NodeCode) > 2000000000))
					{
						allowed = true;
					}
				}
			}

			return allowed;
		}
	}

	/// <summary>
	/// Callers set FromNodes, ToNode, StartItem and DropItem before calling DragAndDrop. The state
	/// is static, so it persists between calls until it is overwritten.
	/// </summary>
	public class cDragDrop
	{
		private static ArrayList fromnodes;
		private static cNodeType tonode;
		private static object startitem;
		private static object dropitem;
		/// <summary>
		/// Set to "Start" when DragAndDrop begins and to its final result when it ends; it has no
		/// setter.
		/// </summary>
		private static string sdragdropresult;
		private static string sevent;

		public static string DragDropEvent
		{
			set{sevent = value;}
			get{return sevent;}
		}

		public static object StartItem
		{
			set{startitem = value;}
			get{return startitem;}
		}

		public static object DropItem
		{
			set{dropitem = value;}
			get{return dropitem;}
		}

		public static string DragDropResult
		{
			get{return sdragdropresult;}
		}

		public static ArrayList FromNodes
		{
			set{fromnodes = value;}
			get{return fromnodes;}
		}

		public static cNodeType ToNode
		{
			set{tonode = value;}
			get{return tonode;}
		}

		#region Kalkulasjoner
		/// <summary>
		/// Handles the Create and CreateEdit events by building a cJob from one source node and
		/// ToNode. FromNodes must be set and must not be empty. More than one source is refused
		/// with ONLYONEJOB. Only CreateEdit passes the job's DataSet back; Create and every other
		/// event return an empty DataSet.
		/// </summary>
		public static void DragAndDrop(cDBConn conn, string s_event, out DataSet ds_newjob)
		{
			ds_newjob = new DataSet();

			if(s_event == "Create" || s_event == "CreateEdit")
			{
				if(fromnodes.Count > 1)
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ONLYONEJOB"));
				}
				else
				{
					DataSet ds_r80;
					cNodeType fromnode;

					cJob cls_job;

					if(s_event == "Create")
					{
						fromnode = (cNodeType)fromnodes[0];
						cls_job = new cJob(conn, fromnode, tonode, out ds_r80, true, "A");
					}
					else
					{
						fromnode = (cNodeType)fromnodes[0];
						cls_job = new cJob(conn, fromnode, tonode, out ds_r80, false, "A");
						ds_newjob = ds_r80;
					}
				}
			}
		}

		/// <summary>
		/// Records the event, asks for confirmation, and on "Yes" pastes each source node through
		/// cClipBoard.PasteNode in one transaction. The first failure rolls back everything and
		/// shows the message. Events other than Copy, Move and Link skip the question, so nothing
		/// changes and the result is "OK".
		/// </summary>
		public static void DragAndDrop(cDBConn conn, string s_event)
		{
			string sEncode = "OK";
			sdragdropresult = "Start";
			bool handled = false;

			sevent = s_event;

			try
			{
				// Antall: Hent antall som skal flyttes / kopieres 
				// Denne ligger som tilstand i fromnodes og ikke tonode.
				int antall = 1;

				antall = fromnodes.Count;

				// Spørsmål om kopi / flytt / evt hvilket node
				string s_spm = "No";

				// spørsmål om det skal lages link / kopi / flytt
				if(antall > 1)
				{
					if(s_event == "Copy") 
					{
						s_spm = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCOPYPICTURES", tonode.NodeName), cStartData.JTFormTitle);
					}
					else if(s_event == "Move")
					{
						s_spm = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKMOVEPICTURES", tonode.NodeName), cStartData.JTFormTitle);
					}
					else if(s_event == "Link")
					{
						s_spm = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCOPYPICTURES", tonode.NodeName), cStartData.JTFormTitle);
					}
				}
				else
				{
					if(s_event == "Copy") 
					{
						s_spm = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCOPYOBJECT", ((cNodeType)fromnodes[0]).NodeName, tonode.NodeName), cStartData.JTFormTitle);
					}
					else if(s_event == "Move")
					{
						s_spm = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKMOVEOBJECT", ((cNodeType)fromnodes[0]).NodeName, tonode.NodeName), cStartData.JTFormTitle);
					}
					else if(s_event == "Link")
					{
						s_spm = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKLINKOBJECT", ((cNodeType)fromnodes[0]).NodeName, tonode.NodeName), cStartData.JTFormTitle);
					}
				}

				if(s_spm == "Yes")
				{
					try
					{		
						conn.BeginTransaction();
						for(int i = 0; i < antall; i++)
						{
							cNodeType fromnode = (cNodeType)fromnodes[i];

							// StartItem is passed through so that PasteNode can run its Move
							// target check.
							sEncode = cClipBoard.PasteNode(conn, startitem, fromnode, tonode, s_event);

							if(sEncode != "OK")
							{
								throw new cDBException(sEncode);
							}

							if(sEncode == "OK")
							{
								handled = true;
							}
						}
						conn.Commit();
						// Runs only after the commit. If a cast here throws, the outer handler
						// shows its message; the committed changes remain.
						if(handled)
						{
							((IDragDropAble)startitem).UpdateDragItem();
							((IDragDropAble)dropitem).UpdateDropItem();
						}
					}
					catch(cDBException e)
					{
						cUserMessage.ShowMessage(e.JTMessage);
						conn.Rollback();
					}
				}
			}
			catch(Exception err)
			{
				cUserMessage.ShowMessage(err.Message);
			}
			// Set in every case, including after an error, to the last PasteNode result.
			sdragdropresult = sEncode;
		}
		#endregion
	}
}

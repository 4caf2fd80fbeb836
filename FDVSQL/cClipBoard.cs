/*
 * Implements clipboard paste and drag-and-drop for tree nodes. cClipBoard holds the copied or cut
 * nodes and the cut item in static fields. PasteAllowed decides from node type, category, level,
 * code plan and user role whether an event may proceed, and PasteNode maps source and target to
 * table groups and calls the matching copy, move or link routine. Paste checks each clipboard node
 * with PasteAllowed and runs PasteNode for it inside one transaction; cDragDrop.DragAndDrop runs
 * PasteNode for each dragged node in one transaction after the user confirms. All state is static
 * and shared by every caller, so the UI must set FromNodes, ToNode, StartItem and DropItem, or
 * ClipBoardNodes, Cut and CutItem, before calling.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Static clipboard state plus the paste rules; nothing here clears the fields, so they keep
    /// their values between paste operations until a caller overwrites them.
    /// </summary>
    public class cClipBoard
    {
        /// <summary>
        /// Holds cNodeType elements; Paste casts each element to cNodeType, so any other element
        /// type throws InvalidCastException, which Paste's inner handler catches and rolls back.
        /// </summary>
        private static System.Collections.ArrayList clipboardnodes;
        /// <summary>
        /// When true, Paste runs every node as "Move"; when false, as "Copy".
        /// </summary>
        private static Boolean bcut;
        /// <summary>
        /// Paste passes this to PasteNode as startitem, which casts it to IDragDropAble for Move
        /// checks; after a successful paste it is cast to ICutCopyPaste.
        /// </summary>
        private static object cut_object; // Clipboard JTImage objekt ved utklipping
        private static object paste_object; // Clipboard JTImage objekt


        /// <summary>
        /// The stored object must implement IDragDropAble when a Move is pasted and ICutCopyPaste
        /// after any successful paste; a null value skips both casts.
        /// </summary>
        public static object CutItem
        {
            get { return cut_object; }
            set { cut_object = value; }
        }

        public static object PasteItem
        {
            get { return paste_object; }
            set { paste_object = value; }
        }


        /// <summary>
        /// Read by Paste on each call to choose between "Copy" and "Move".
        /// </summary>
        public static Boolean Cut
        {
            get { return bcut; }
            set { bcut = value; }
        }

        /// <summary>
        /// The setter stores the reference as given; Paste does nothing while it is null.
        /// </summary>
        public static System.Collections.ArrayList ClipBoardNodes
        {
            get { return clipboardnodes; } 
            set
            {
                clipboardnodes = value; 
            }
        }

        // Lim inn (copy, move, link)
        public static String PasteNode(DatabaseHandler conn, object startitem, cNodeType fromnode, cNodeType tonode, String s_event)
        {
            // Returns "OK" or an error text and never throws: every exception, including the ones
            // raised here on purpose, is caught below and turned into the return value. Target and
            // source table names are first normalised into groups such as "utstyr" and "objekter",
            // then the first matching (target, source) pair in the if-else chain decides which
            // routine runs.
            String sresult = "OK";
            // Set to true by any branch that recognises the table pair and the event; left false
            // it selects the "not valid" message at the end.
            Boolean bpaste = false;
            try
            {
                // Ved dra og slipp (Move) sjekkes om det er tillatt å plassere
                if (s_event == "Move" && startitem != null  &&  !((IDragDropAble)startitem).CheckDragTarget(tonode))
                {
                    // The drag source decides through CheckDragTarget whether tonode is
                    // acceptable; this check runs only for Move with a non-null startitem, so
                    // Copy, Link and pastes without a cut item skip it.
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("MOVENOTVALID"));
                }

                // if utstyr under Docreg folder => lim inn i docreg
                String stonodecode = tonode.NodeCode;
                // When the target row lives in t110dok_dokument and has a parent, the parent
                // becomes the effective target: stonodecode and stotable both switch to it. Only
                // the two cRelTables branches use stonodecode; the other branches still pass
                // tonode.NodeCode.
                String stotable = cObject.GetObjectTable(conn, tonode.NodeCode);
                if (stotable == "t110dok_dokument" && tonode.ParentNodeCode != null)
                {
                    stonodecode = tonode.ParentNodeCode;
                    stotable = cObject.GetObjectTable(conn, tonode.ParentNodeCode);
                }

                // The substring test is case-sensitive, so a name such as "JTROTNODER_R_UTSTYR" is
                // not caught here but by the lower-cased comparison in the else-if below.
                if ( stotable.IndexOf("utstyr") > -1 )
                {
                    stotable = "utstyr";
                }
                // Root-node table names collapse to the group names; a lower-case name containing
                // "utstyr" has already become "utstyr" above, so the second test only fires for
                // other casings.
                if (stotable.ToLower() == "jtrotnoder_m_objekter" || stotable.ToLower() == "jtrotnoder_md_objekter")
                {
                    stotable = "objekter";
                }
                else if (stotable.ToLower() == "jtrotnoder_r_utstyr" ||
                    stotable.ToLower() == "jtrotnoder_u_utstyr")
                {
                    stotable = "utstyr";
                }

                // The source table is normalised only by the case-sensitive "utstyr" substring
                // test; root-node tables are not mapped on this side.
                String sfromtable = cObject.GetObjectTable(conn, fromnode.NodeCode);
                if (sfromtable.IndexOf("utstyr") > -1)
                {
                    sfromtable = "utstyr";
                }
                // For ANALYSE nodes the table lookup result is replaced outright, so the analysis
                // branches below match regardless of what GetObjectTable returned.
                if (fromnode.NodeType == "ANALYSE") // rcm analyse
                {
                    sfromtable = "t163rcm_analyse";
                }

                // utstyr i utstyr
                if (stotable == "utstyr" && sfromtable == "t29jobb_spesifikasjon")
                {
                    // utstyrsjobb kopieres eller flyttes til utstyr
                    if (s_event == "Copy")
                    {
                        bpaste = true;
                        // Copies the job specification from the source node into the target
                        // equipment; unlike MoveEquipment further down, cJobSpes routines take the
                        // source code first and the target second.
                        sresult = cJobSpes.CopyJobSpesToEquipment(conn, fromnode.NodeCode, tonode.NodeCode, true, false); // Er kopiert med scripting
                        if (sresult != "OK")
                        {
                            // Throwing a non-"OK" result jumps to the catch at the end, which
                            // hands the same text back as the return value; it does not reach the
                            // caller as an exception.
                            throw new DatabaseException(sresult); 
                        }
                    }
                    else if (s_event == "Move")
                    {
                        bpaste = true;
                        // Move reassigns the job specification from its current equipment to the
                        // target; the Copy and Move cases are exclusive because s_event holds one
                        // value.
                        sresult = cJobSpes.MoveJobSpesFromToEquipment(conn, fromnode.NodeCode, tonode.NodeCode);
                        if (sresult != "OK")
                        {
                           throw new DatabaseException(sresult); 
                        }
                    }
                }
                else if (stotable == "utstyr" && sfromtable == "t160tilstander")
                {
                    // copy condition til utstyr
                    if (s_event == "Copy")
                    {
                        bpaste = true;
                        // Only Copy is handled for conditions; a Move or Link of a condition
                        // leaves bpaste false and ends in the matching "not valid" message.
                        sresult = cCondition.CopyConditionToEquipment(conn, fromnode.NodeCode, tonode.NodeCode); // Er kopiert med scripting
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult);
                        }
                    }
                }
                // Utstyr til utstyr
                else if (stotable == "utstyr" && sfromtable == "utstyr")
                {
                    // Move equipment
                    if (s_event == "Move")
                    {
                        bpaste = true;
                        // Argument order here is target first, then source.
                        sresult = WELDEBEX.cEquipment.MoveEquipment(conn, tonode.NodeCode, fromnode.NodeCode);
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult); 
                        }
                    }
                    else if (s_event == "Copy")
                    {
                        bpaste = true;
                        // Copy uses the same target-then-source order as MoveEquipment; Link of
                        // equipment is not handled and ends in RELNOTVALID.
                        sresult = WELDEBEX.cEquipment.CopyEquipment(conn, tonode.NodeCode, fromnode.NodeCode);
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult); 
                        }
                    }
                }

                // Dokument til utstyr eller objekt
                else if ((stotable == "objekter") && (sfromtable == "t110dok_dokument" || sfromtable == "t29jobb_spesifikasjon"))
                {
                    // All three events go through one call, which receives the event name and
                    // decides itself how to treat it.
                    if (s_event == "Move" || s_event == "Copy" || s_event == "Link")
                    {
                        bpaste = true;
                        // Receives the source, the effective target stonodecode (the document's
                        // parent when the drop went onto a document), the source's old parent, the
                        // event and the source node type.
                        sresult = cRelTables.UpdateRelation(conn, fromnode.NodeCode, stonodecode, fromnode.ParentNodeCode, s_event, fromnode.NodeType.ToString());
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult); 
                        }
                    }
                }
                else if ((stotable == "utstyr") && (sfromtable == "t110dok_dokument"))
                {
                    if (s_event == "Move" || s_event == "Copy" || s_event == "Link")
                    {
                        bpaste = true;
                        // Same arguments as UpdateRelation, but for documents placed under
                        // equipment; job specifications into equipment were already taken by the
                        // first branch.
                        sresult = cRelTables.UpdateDocEquipRelation(conn, fromnode.NodeCode, stonodecode, fromnode.ParentNodeCode, s_event, fromnode.NodeType.ToString());
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult); 
                        }
                    }
                }

                // Objekt i objekt
                else if (stotable == "objekter" && sfromtable == "objekter")
                {
                    if (s_event == "Move")
                    {
                        bpaste = true;
                        // Only Move touches the database for objects: the source object is
                        // reattached under the target object.
                        cObject objektflytt = new cObject(conn);
                        sresult = objektflytt.UpdateParent(fromnode.NodeCode, tonode.NodeCode); // Er kopiert med scripting
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult); 
                        }
                    }
                    else if (s_event == "Copy")
                    {
                        bpaste = true;
                    }
                }

                // Utstyrsanalyser til utstyr
                else if (stotable == "utstyr"  &&  (sfromtable == "t163rcm_analyse"))
                {
                    if (s_event == "Copy")
                    {
                        bpaste = true;
                        // The analysis is loaded by the source node code before it is copied.
                        cAnalysis rcmAnalyse = new cAnalysis(conn, fromnode.NodeCode);
                        // The equipment target goes in the first argument with a null parent; the
                        // object branch below passes the two the other way round.
                        sresult = rcmAnalyse.CopyAnalysis(tonode.NodeCode, null);
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult);
                        }
                    }
                    // A plain if rather than else-if, but only one of the two blocks can run since
                    // s_event holds one value; Move rewrites the analysis's equipment reference
                    // and saves instead of copying.
                    if(s_event == "Move")
                    {
                        bpaste = true;
                        cAnalysis rcmAnalyse = new cAnalysis(conn, fromnode.NodeCode);
                        rcmAnalyse.RCMEquipID = tonode.NodeCode;
                        rcmAnalyse.Save();
                    }
                }

                // Utstyrsanalyser til objekt
                else if (stotable == "objekter" && (sfromtable == "t163rcm_analyse"))
                {
                    if (s_event == "Copy")
                    {
                        bpaste = true;
                        cAnalysis rcmAnalyse = new cAnalysis(conn, fromnode.NodeCode);
                        // Copy into an object passes null for equipment and the target as parent.
                        sresult = rcmAnalyse.CopyAnalysis(null, tonode.NodeCode);
                        if (sresult != "OK")
                        {
                            throw new DatabaseException(sresult);
                        }
                    }               
                    if (s_event == "Move")
                    {
                        bpaste = true;
                        // Move into an object changes RCMParentID rather than RCMEquipID.
                        cAnalysis rcmAnalyse = new cAnalysis(conn, fromnode.NodeCode);
                        rcmAnalyse.RCMParentID = tonode.NodeCode; // Registrering i avdelingen
                        rcmAnalyse.Save();
                    }
                }

                // Reached when no branch claimed the pair; Move, Copy and Link get distinct
                // messages, while any other event string falls through and the method returns "OK"
                // with nothing done.
                if (!bpaste)
                {
                    if (s_event == "Move")
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("MOVENOTVALID2"));
                    }
                    else if (s_event == "Copy")
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("COPYNOTVALID"));
                    }
                    else if (s_event == "Link")
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("RELNOTVALID"));
                    }
                }
            }
            catch (DatabaseException E)
            {
                // DatabaseException carries its text in DatabaseMessage; other exceptions return
                // Message, so callers always receive a string.
                sresult = E.DatabaseMessage;
            }
            catch (Exception E)
            {
                sresult = E.Message;
            }
            return sresult;
        }


        public static String Paste(DatabaseHandler conn, cNodeType pastenode)
        {
            // Returns "OK" when all allowed nodes were pasted or none were allowed, otherwise the
            // error text of the failing node; errors are also shown to the user.
            String sresult = "OK";
            try
            {
                // A null target or null clipboard returns "OK" with no transaction opened; an
                // empty list opens and commits an empty transaction.
                if (pastenode != null && ClipBoardNodes != null)
                {
                    // Pasting after Cut is a "Move", otherwise a "Copy"; Link is never produced
                    // here.
                    String svent = "Copy";
                    if (Cut)
                    {
                        svent = "Move"; // flytter
                    }   
                    // Becomes true only after at least one node was pasted without error.
                    Boolean bUpdateCut = false;

                    // Execute paste operation within a transaction
                    conn.BeginTransaction();
                    try
                    {
                        for (int i = 0; i < ClipBoardNodes.Count; i++)
                        {
                            cNodeType fromnode = ((cNodeType)ClipBoardNodes[i]);
                            String s_userMessage = "";
                            // Each node is checked on its own; a refused node shows its specific
                            // message, or PASTENOTALLOWED when PasteAllowed gave none, and the
                            // loop goes on with the next node.
                            if (PasteAllowed(fromnode, pastenode, svent, ref s_userMessage))
                            {
                                // cut_object goes in as startitem, so a Move is also checked by
                                // the cut item's CheckDragTarget when one is set.
                                sresult = PasteNode(conn, cut_object, fromnode, pastenode, svent);
                                if (sresult != "OK")
                                {
                                    // The first failing node ends the loop; nodes already pasted
                                    // in this transaction are undone by the rollback in the
                                    // handler.
                                    throw new DatabaseException(sresult);
                                }
                                bUpdateCut = true;
                            }
                            else 
                            {
                                if (s_userMessage.Length > 0)
                                {
                                    cUserMessage.ShowMessage(s_userMessage);
                                }
                                else
                                {
                                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PASTENOTALLOWED"));
                                }
                            }
                        }
                        // The commit is reached when at least one node was refused, too. Only an
                        // exception rolls back.
                        conn.Commit();
                        // Runs only after the commit and only if something was pasted; Cut,
                        // CutItem and ClipBoardNodes are left as they are, so a later Paste call
                        // repeats the same operation.
                        if (bUpdateCut && cut_object != null ) 
                        {
                            ((ICutCopyPaste)cut_object).UpdateCutItem(); // oppdaterer cut item
                        }
                    }
                    catch (DatabaseException E)
                    {
                        // Any other exception type is rolled back by the handler below.
                        conn.Rollback();
                        // The message is shown after the rollback has been issued.
                        cUserMessage.ShowMessage(E.DatabaseMessage);
                    }
                    catch (Exception E)
                    {
                        conn.Rollback();
                        cUserMessage.ShowMessage(E.Message);
                    }
                }
            }
            catch (Exception E)
            {
                // Catches failures outside the inner try, such as one from BeginTransaction, and
                // only shows the message.
                cUserMessage.ShowMessage(E.Message);
            }
            return sresult;
        }


        // Kontroll av tillatte paste operasjoner (strukturen skal ikke brekkes)
        public static Boolean PasteAllowed(cNodeType fromnode, cNodeType pastenode, String s_event)
        {
            // For callers that need only the yes/no answer; the message is discarded.
            String s_userMessage = "";
            return PasteAllowed(fromnode, pastenode, s_event, ref s_userMessage);
        }

        // Kontroll av tillatte paste operasjoner (strukturen skal ikke brekkes)
        public static Boolean PasteAllowed(cNodeType fromnode, cNodeType pastenode, String s_event, ref String s_userMessage)
        {
            // Starts at false and each branch sets true only for the combinations it lists, so
            // anything unmatched is refused. s_userMessage is written only on some refusals and
            // otherwise keeps the caller's value. "DragOver", "Copy" and "Move" check the target;
            // "Drag" checks only the source; every other event, "Link" included, returns false.
            Boolean bAllowed = false;
            if (fromnode == null)
            {
                bAllowed = false;
            }

            // Ikke tillatt å flytte/kopiere grupper hør produksjonsplanen
            else if (fromnode.ObjectCatType == "PROGROUP"
                || fromnode.ObjectCatType == "PRO"
                || fromnode.ObjectCatType == "PROGROUND"
                || fromnode.ObjectCatType == "PROLAND"
                || fromnode.ObjectCatType == "PROBLD"
                || fromnode.ObjectCatType == "PROBLDFLOOR"
                || fromnode.ObjectCatType == "PROBLDFLAT"
                || fromnode.ObjectCatType == "PROBLDZONE"
                || fromnode.ObjectCatType == "PROBLDROM")
            {
                // These category types are refused for every event, without a message.
                bAllowed = false;
            }

            else
            {
                if ((s_event == "DragOver" || s_event == "Copy" || s_event == "Move") &&
                        pastenode == null)
                {
                    // A null target refuses the target-checking events silently; the "Drag" branch
                    // below never reads pastenode.
                    bAllowed = false;
                }
                else if (s_event == "DragOver" || s_event == "Copy" || s_event == "Move")
                {
                    if (pastenode.NodeCode == fromnode.NodeCode)
                    {
                        // A node cannot be pasted onto itself, compared by node code.
                        s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALID2");
                        bAllowed = false;
                    }
                    else if (fromnode.NodeType == "UTSTYR")
                    {
                        // paste into utstyr
                        if (pastenode.NodeType == "UTSTYR")
                        {
                            // Equipment can only go into equipment; any other target type leaves
                            // bAllowed false without a message. A target level above 9 is refused
                            // before the role check.
                            if( pastenode.NodeLevel > 9 )
                            {
                                s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTVALIDLEVEL");
                                bAllowed = false;
                            }
                            else if ((cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower()) ||
                                (cStartData.RoleRoutines() == "J")) // Owner kan alltid flytte eller kopiere
                            {
                                // This target check runs before the source categories below, so a
                                // DP or U source pasted into R or K follows these rules.
                                if (pastenode.ObjectCategory == "R" || 
                                    pastenode.ObjectCategory == "K")
                                {
                                    // Target levels 1 and 2 are always accepted; levels above 2
                                    // are refused.
                                    if (pastenode.NodeLevel > 2)
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTVALID");
                                        bAllowed = false;
                                    }

                                    else if (pastenode.NodeLevel < 1 && fromnode.NodeLevel > 2)
                                    {
                                        if (pastenode.ObjectCategory == "R")
                                        {
                                            s_userMessage = cJTApplicationText.GetUserMessage("RETTIGHET1");
                                        }
                                        else if (pastenode.ObjectCategory == "K")
                                        {
                                            s_userMessage = cJTApplicationText.GetUserMessage("AVTALE1");
                                        }
                                        else
                                        {
                                            s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTVALID");
                                        }
                                        bAllowed = false;
                                    }
                                    else
                                    {
                                        bAllowed = true;
                                    }
                                }
                                else if (fromnode.ObjectCategory == "DP") // Delanlegg har egne regler
                                {
                                    // A DP source cannot go into another DP node, back into its
                                    // own parent, into a level -99 node, or into a node whose
                                    // IsPhysicalEquipment is not "J" in any casing; all four
                                    // refusals use DAMPARTNOPASTE.
                                    if (pastenode.ObjectCategory == "DP")
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
                                        bAllowed = false;
                                    }
                                    else if (fromnode.ParentNodeCode == pastenode.NodeCode)
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
                                        bAllowed = false;
                                    }
                                    else if (pastenode.NodeLevel == -99)
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
                                        bAllowed = false;
                                    }
                                    else if (pastenode.IsPhysicalEquipment.ToUpper() == "J")
                                    {
                                        bAllowed = true;
                                    }
                                    else
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("DAMPARTNOPASTE");
                                        bAllowed = false;
                                    }
                                }
                                else if (fromnode.ObjectCategory == "U" && pastenode.ObjectCategory == "U")
                                {
                                    //Cannot move equipment within a subfolder
                                    //Must move the parent folder to above level
                                    if (s_event == "Move" && fromnode.ParentNodeCode == pastenode.NodeCode)
                                    {
                                        // Only Move into the current direct parent is refused
                                        // here; Copy into the parent continues to the code-plan
                                        // checks.
                                        s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALID3");
                                        bAllowed = false;
                                    }
                                    // EBL struktur 
                                    else if (cStartData.CodePlanName == "EBL")
                                    {
                                        // Levels are classified against this value L: a source at
                                        // L is area level, at L+1 group level, above L+1 subgroup
                                        // level, and the target is classified the same way. With
                                        // NoOfEquipLevels 8, L is 3, so levels 3, 4 and 5 or more
                                        // are area, group and subgroup.
                                        int ilowestlevel = cStartData.NoOfEquipLevels - 5; // 5 utstyr i hierarkiet
                                        Boolean bFromAreaLevel = false;
                                        Boolean bFromGroupLevel = false;
                                        Boolean bFromSubGroupLevel = false;
                                        Boolean bToAreaLevel = false;
                                        Boolean bToGroupLevel = false;
                                        Boolean bToSubGroupLevel = false;

                                        if (fromnode.NodeLevel == ilowestlevel)
                                        {
                                            bFromAreaLevel = true;
                                        }
                                        else if (fromnode.NodeLevel - 1 == ilowestlevel)
                                        {
                                            bFromGroupLevel = true;
                                        }
                                        else if (fromnode.NodeLevel - 1 > ilowestlevel)
                                        {
                                            bFromSubGroupLevel = true;
                                        }
                                        if (pastenode.NodeLevel == ilowestlevel)
                                        {
                                            bToAreaLevel = true;
                                        }
                                        if (pastenode.NodeLevel - 1 == ilowestlevel)
                                        {
                                            bToGroupLevel = true;
                                        }
                                        if (pastenode.NodeLevel - 1 > ilowestlevel)
                                        {
                                            bToSubGroupLevel = true;
                                        }
                                        // An area-level source is refused onto any target at level
                                        // L or deeper, with a message naming the target's level,
                                        // and allowed only onto targets above L.
                                        if (bFromAreaLevel)
                                        {
                                            if (bToGroupLevel || bToSubGroupLevel || bToAreaLevel)
                                            {
                                                if (bToAreaLevel)
                                                {
                                                    s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDAREA");
                                                }
                                                else if (bToGroupLevel)
                                                {
                                                    s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDGRP");
                                                }
                                                else
                                                {
                                                    s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDUTS");
                                                }
                                                bAllowed = false;
                                            }
                                            else
                                            {
                                                bAllowed = true;
                                            }
                                        }
                                        // A group-level source may only go onto an area-level
                                        // target.
                                        if (bFromGroupLevel)
                                        {
                                            if (bToAreaLevel)
                                            {
                                                bAllowed = true;
                                            }
                                            else
                                            {
                                                s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDGRP2");
                                                bAllowed = false;
                                            }
                                        }
                                        // A subgroup-level source may go onto group or subgroup
                                        // targets only, subject to the depth check below.
                                        if (bFromSubGroupLevel)
                                        {
                                            if (bToSubGroupLevel || bToGroupLevel)
                                            {
                                                // sjekker om utstyret får for mange undernivåer
                                                if (fromnode.NodeLevel <= pastenode.NodeLevel )
                                                {
                                                    // Queries through ActiveDatabase.DatabaseHandler,
                                                    // since this method has no connection parameter.
                                                    // With NoOfEquipLevels 8, source level 5, target
                                                    // level 6 and a returned child level of 7: 7 + 1 + 1
                                                    // = 9 > 8, so MAXLEVELEXCEEDED is set and bAllowed
                                                    // stays false.
                                                    if (cCommonSQL.GetLowestChildLevel(ActiveDatabase.DatabaseHandler, fromnode.NodeCode) +
                                                        1 + (pastenode.NodeLevel - fromnode.NodeLevel) > cStartData.NoOfEquipLevels)
                                                    {
                                                        s_userMessage = cJTApplicationText.GetUserMessage("MAXLEVELEXCEEDED");
                                                    }
                                                    else
                                                    {
                                                        bAllowed = true;
                                                    }
                                                }
                                                else
                                                {
                                                    bAllowed = true;
                                                }
                                            }
                                            else
                                            {
                                                s_userMessage = cJTApplicationText.GetUserMessage("MOVENOTVALIDGRP3");
                                                bAllowed = false;
                                            }
                                        }

                                        // utstyr som er på riktig nivå
                                        if (!bFromAreaLevel &&
                                            !bFromGroupLevel &&
                                            !bFromSubGroupLevel &&
                                            !bToAreaLevel &&
                                            !bToGroupLevel &&
                                            !bToSubGroupLevel)
                                        {
                                            // moving onto same level
                                            if (fromnode.NodeLevel == pastenode.NodeLevel + 1) // trenger et ekstra nivå som er direkte parent for slutt noden
                                            {
                                                bAllowed = true;
                                            }
                                        }
                                    }

                                    
                                    // EBA struktur 
                                    else if (cStartData.CodePlanName == "EBA")
                                    {
                                        // EBA, TFM and every other plan refuse equipment into
                                        // equipment of category "U" outright.
                                        s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTALLOWED");
                                        bAllowed = false;
                                    }

                                    // TFM struktur
                                    else if (cStartData.CodePlanName == "TFM")
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTALLOWED");
                                        bAllowed = false;
                                    }
                                    else
                                    {
                                        s_userMessage = cJTApplicationText.GetUserMessage("PASTENOTALLOWED");
                                        bAllowed = false;
                                    }
                                }
                                else if (fromnode.ObjectCategory == "EIENDOM")
                                {
                                    // EIENDOM sources are refused without a message; any category
                                    // not matched above is allowed for the owner or role holder.
                                    bAllowed = false;
                                }
                                else
                                {
                                    bAllowed = true;
                                }
                            }
                            else
                            {
                                s_userMessage = cJTApplicationText.GetUserMessage("ONLYOWNER", cStartData.DBOwner.ToUpper());
                                bAllowed = false;
                            }
                        } // pastenode.NodeType == "UTSTYR"
                    } //fromnode.NodeType == "UTSTYR"


                    // Copy, move or link from EquipObject
                    // ===================================
                    //
                    else if (fromnode.NodeType == "OBJEKTER")
                    {
                        // paste into equipObject
                        if (pastenode.NodeType == "OBJEKTER")
                        {
                            // Pasting an 'Objektgruppe' into some other place but an other 'Objektgruppe'
                            // is not allowed
                            if (pastenode.ObjectCategory == "M" && fromnode.ObjectCategory == "M")
                            {
                                // Objects may only be pasted into objects of the same category
                                // among the five listed; any other pair, or a non-object target,
                                // is refused without a message and without an owner check.
                                bAllowed = true;
                            }
                            // Pasting an 'Objektannen beh.gruppe' into some other place but an other 'Objektannen beh.gruppe'
                            // is not allowed
                            else if (pastenode.ObjectCategory == "MD" && fromnode.ObjectCategory == "MD")
                            {
                                bAllowed = true;
                            }

                            // Pasting an 'Objektannen avd.gruppe' into some other place but an other 'Objektannen avd.gruppe'
                            // is not allowed
                            else if (pastenode.ObjectCategory == "MDM" && fromnode.ObjectCategory == "MDM")
                            {
                                bAllowed = true;
                            }

                            // Pasting an 'Objekt avdeling' into some other place but an other 'Objekt avdelinger'
                            // is not allowed
                            else if (pastenode.ObjectCategory == "AVDM" && fromnode.ObjectCategory == "AVDM")
                            {
                                bAllowed = true;
                            }

                            // Pasting an 'Objekt avdeling' into some other place but an other 'Objekt avdelinger'
                            // is not allowed
                            else if (pastenode.ObjectCategory == "AVDMD" && fromnode.ObjectCategory == "AVDMD")
                            {
                                bAllowed = true;
                            }
                        } // pastenode.NodeType == "OBJEKTER"
                    }



                    // Copy, move or link pictures/documents
                    // =====================================
                    //
                    else if (fromnode.NodeType == "DOC")
                    {
                        // paste into equipObject
                        if( pastenode.NodeType == "OBJEKTER")
                        {
                            // An object target with a category outside the five listed is refused;
                            // the later target tests are not tried for it.
                            if (pastenode.ObjectCategory == "M" || 
                                pastenode.ObjectCategory == "MD" || 
                                pastenode.ObjectCategory == "MDM" || 
                                pastenode.ObjectCategory == "AVDM" || 
                                pastenode.ObjectCategory == "AVDMD")
                            {
                                bAllowed = true;
                            }
                        }
                        // Paste into DocumentSeries
                        else if(pastenode.ObjectCatType2 == "BILDESERIE" && fromnode.ObjectCatType2 == "BILDE")
                        {
                            // A picture goes into a picture series, judged by ObjectCatType2 on
                            // both nodes.
                            bAllowed = true;
                        }
                        // List view
                        else if (pastenode.NodeType == "ListView")
                        {
                            // A list view accepts any document.
                            bAllowed = true;
                        }
                        // paste into OMkategorier - where document is storaged
                        else if (pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "BOK")
                        {
                            // Equipment-type targets accept documents only when their category is
                            // "BOK".
                            bAllowed = true;
                        }
                    } // fromnode.NodeType == "DOC"



                    //  copy work specification
                    //  =======================
                    else if (fromnode.NodeType == "JOBBSPES")
                    {
                        // With the NORLALIXAgresso setting on, a job specification may go into
                        // equipment only below the plan's top levels: EBL uses its computed area
                        // level, EBA uses 1, TFM uses 3, and any other plan allows all levels.
                        // With the setting off, any "U" target is allowed.
                        if( cStartData.NORLALIXAgresso )
                        {
                            if (pastenode.ObjectCategory == "U")
                            {
                                if (cStartData.CodePlanName == "EBL")
                                {
                                    // With NoOfEquipLevels 8 this gives 3, so only targets at
                                    // level 4 or deeper qualify.
                                    int iLowestLevel = cStartData.NoOfEquipLevels - 5; // 5 utstyr i hierarkiet
                                    if (pastenode.NodeLevel > iLowestLevel)
                                    {
                                        bAllowed = true;
                                    }
                                    else
                                    {
                                        bAllowed = false;
                                    }
                                }
                                else if (cStartData.CodePlanName == "EBA")
                                {
                                    int iLowestLevel = 1;
                                    if (pastenode.NodeLevel > iLowestLevel)
                                    {
                                        bAllowed = true;
                                    }
                                    else
                                    {
                                        bAllowed = false;
                                    }
                                }
                                else if (cStartData.CodePlanName == "TFM")
                                {
                                    int iLowestLevel = 3;
                                    if (pastenode.NodeLevel > iLowestLevel)
                                    {
                                        bAllowed = true;
                                    }
                                    else
                                    {
                                        bAllowed = false;
                                    }
                                }
                                else
                                {
                                    bAllowed = true;
                                }
                            }
                        }
                        else if (pastenode.ObjectCategory == "U")
                        {
                            // With the setting off, only the target's category counts, not its
                            // level or node type.
                            bAllowed = true;
                        }

                    } // fromnode.NodeType == "JOBBSPES"




                    // copy reports eller move reports from folder to folder
                    // =====================================================
                    //
                    else if (fromnode.NodeType == "RAPPORTER" && fromnode.ObjectCatType != "FOLDER")
                    {
                        // Only non-folder reports may move, and only into a folder; a report
                        // folder as source falls through every branch and is refused.
                        if (pastenode.ObjectCatType == "FOLDER")
                        {
                            bAllowed = true;
                        }
                    }


                    // condition
                    // ===========
                    else if (fromnode.NodeType == "TILSTAND")
                    {
                        // Conditions go only into targets of category "U".
                        if (pastenode.ObjectCategory == "U")
                        {
                            bAllowed = true;
                        }
                    }

                    // Analyse
                    // ==================
                    else if (fromnode.NodeType == "ANALYSE")
                    {
                        if (fromnode.ObjectCatType == "RCM")
                        {
                            // && binds tighter than ||, so the target qualifies by category "U",
                            // by its own analysis object category, or as equipment with category
                            // "RCM"; each analysis type below repeats this with its own object
                            // category.
                            if (pastenode.ObjectCategory == "U" ||
                                pastenode.ObjectCategory == "RCMOBJ" ||
                                pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM")
                            {
                                bAllowed = true;
                            }
                        }
                        else if (fromnode.ObjectCatType.StartsWith("ROS"))
                        {
                            if (pastenode.ObjectCategory == "U" ||
                                pastenode.ObjectCategory == "ROSOBJ" ||
                                pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM")
                            {
                                bAllowed = true;
                            }
                        }
                        else if (fromnode.ObjectCatType == "FMEA")
                        {
                            if (pastenode.ObjectCategory == "U" ||
                                pastenode.ObjectCategory == "FMEOBJ" ||
                                pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM")
                            {
                                bAllowed = true;
                            }
                        }
                        else if (fromnode.ObjectCatType == "FMECA")
                        {
                            if (pastenode.ObjectCategory == "U" ||
                                pastenode.ObjectCategory == "FMCOBJ" ||
                                pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM")
                            {
                                bAllowed = true;
                            }
                        }
                        else if (fromnode.ObjectCatType == "HAZOP")
                        {
                            if (pastenode.ObjectCategory == "U" ||
                                pastenode.ObjectCategory == "HAZOBJ" ||
                                pastenode.NodeType == "UTSTYR" && pastenode.ObjectCategory == "RCM")
                            {
                                bAllowed = true;
                            }
                        }
                    } // fromnode.NodeType == "ANALYSE"
                }

                // Start av dra og slipp
                // =====================
                else if (s_event == "Drag")
                {
                    // Drag start checks only the source; documents and job specifications may
                    // always be dragged.
                    if (fromnode.NodeType == "DOC")
                    {
                        bAllowed = true;
                    }
                    else if (fromnode.NodeType == "JOBBSPES")
                    {
                        bAllowed = true;
                    }
                    else if (fromnode.NodeType == "UTSTYR")
                    {
                        // Equipment drags need RoleRoutines "J"; being the owner is not enough
                        // here, unlike the paste rules above.
                        if (cStartData.RoleRoutines() == "J")
                        {
                            bAllowed = true;
                        }
                    }
                    else if (fromnode.NodeType == "OBJEKTER")
                    {
                        if (fromnode.ObjectCategory == "AVDM" || fromnode.ObjectCategory == "AVDMD")
                        {
                            // AVDM and AVDMD objects need owner or role; the refusal message
                            // carries no owner name here. Other objects may always be dragged.
                            if ((cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower()) ||
                                (cStartData.RoleRoutines() == "J"))
                            {
                                bAllowed = true;
                            }
                            else
                            {
                                s_userMessage = cJTApplicationText.GetUserMessage("ONLYOWNER");
                            }
                        }
                        else
                        {
                            bAllowed = true;
                        }
                    }
                    else if (fromnode.NodeType == "RAPPORTER" && cFunctions.ObjectIdToInt(fromnode.NodeCode) > 2000000000)
                    {
                        // Reports may be dragged only when their converted node code exceeds
                        // 2000000000; all other node types cannot be dragged.
                        bAllowed = true;
                    }
                }
            }
            return bAllowed;
        }
    }


    /// <summary>
    /// Static drag-and-drop state; the caller sets FromNodes, ToNode, StartItem and DropItem and
    /// then calls one of the DragAndDrop overloads, which read them directly.
    /// </summary>
    public class cDragDrop
    {
        /// <summary>
        /// Cast element by element to cNodeType by both DragAndDrop overloads.
        /// </summary>
        private static System.Collections.ArrayList fromnodes;
        private static cNodeType tonode;
        private static object startitem;
        private static object dropitem; 
        /// <summary>
        /// "Start" while the multi-node DragAndDrop runs, then its final result.
        /// </summary>
        private static string sdragdropresult;
        /// <summary>
        /// Records the event of the last multi-node DragAndDrop call.
        /// </summary>
        private static string sevent;


        public static String DragDropEvent
        {
            get { return sevent; }
            set { sevent = value; }
        }


        public static object StartItem
        {
            get { return startitem; }
            set { startitem = value; }
        }

        public static object DropItem
        {
            get { return dropitem; }
            set { dropitem = value; }
        }




        /// <summary>
        /// Read-only from outside: "OK" after success or when the user declines, otherwise the
        /// error text of the failed node.
        /// </summary>
        public static String DragDropResult
        {
            get { return sdragdropresult; }
        }

        // Super nodene
        public static System.Collections.ArrayList FromNodes
        {
            get { return fromnodes; }
            set
            {
                fromnodes = value;
            }
        }

        // Sub nodene
        public static cNodeType ToNode
        {
            get { return tonode; }
            set
            {
                tonode = value;
            }
        }

        // Drag & Drop av eller opprettelse av nye jobber med fomndene som vedlegg
        // Kan være: Create (Ny jobbordre) eller CreateEdit (Ny og rediger)
        public static void DragAndDrop(DatabaseHandler conn, String s_event, out DataSet ds_newjob)
        {
            // The out parameter is assigned first so every return, including the early ones,
            // leaves it set to at least an empty DataSet. Events other than Create and CreateEdit
            // do nothing.
            ds_newjob = new DataSet();
            if (s_event == "Create" || s_event == "CreateEdit")
            {
                // Vedlegg i maksimalt 1 node er tillatt
                if (fromnodes.Count > 1)
                {
                    // More than one dragged node is refused with a message, and the empty DataSet
                    // is returned.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ONLYONEJOB"));
                    return;
                }

                DataSet ds_active;
                DataSet ds_altnewjob;
                if (s_event == "Create")
                {
                    cNodeType fromnode = (cNodeType)fromnodes[0];
                    // The DataSet produced by the constructor is not passed back, so for Create
                    // the caller receives the empty DataSet.
                    cJob JTJobNew = new cJob(conn, fromnode, tonode, out ds_altnewjob, true, "A"); // Jobb eposet og interaktiv
                }
                else
                {
                    cNodeType fromnode = (cNodeType)fromnodes[0];
                    // For CreateEdit the constructor's DataSet replaces the empty one and reaches
                    // the caller.
                    cJob JTJobNew = new cJob(conn, fromnode, tonode, out ds_active, false, "A"); // Jobb eposet og interaktiv egen form
                    ds_newjob = ds_active;
                }
            }
            return;
        }


        // Drag & Drop av eller dra & slipp av flere noder med kopier, flytt eller releasjon
        public static void DragAndDrop(DatabaseHandler conn, String s_event)
        {
            String sresult = "OK";
            // sresult stays "OK" unless a node fails; DragDropResult reads "Start" until the end
            // of this method.
            sdragdropresult = "Start";
            Boolean bupdate = false;
            sevent = s_event;

            try
            {
                int idx;
                int icount = 1; // Antall noder det dras og slippes på i fomnodes listen
                // The initial 1 is overwritten at once by the real node count.
                icount = fromnodes.Count;

                // Verifikasjon før handling utføres
                string scopy = "No";
                // Several nodes get a prompt naming only the target; Link reuses ASKCOPYPICTURES.
                // A single node gets a prompt naming both source and target. Any other event
                // leaves scopy "No", so nothing runs and the result stays "OK".
                if (icount > 1)
                {
                    if (s_event == "Copy")
                    {
                        scopy = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCOPYPICTURES", tonode.NodeName),cStartData.JTFormTitle);// copy pictures/documents
                    }
                    else if (s_event == "Move")
                    {
                        scopy = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKMOVEPICTURES", tonode.NodeName),cStartData.JTFormTitle);// move pictures/documents
                    }
                    else if (s_event == "Link")
                    {
                        scopy = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCOPYPICTURES", tonode.NodeName), cStartData.JTFormTitle);// link pictures/documents
                    }
                }
                else
                {
                    if (s_event == "Copy")
                    {
                        cNodeType node = (cNodeType)fromnodes[0];
                        scopy = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCOPYOBJECT", node.NodeName, tonode.NodeName), cStartData.JTFormTitle);
                    }
                    else if (s_event == "Move")
                    {
                        cNodeType node = (cNodeType)fromnodes[0];
                        scopy = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKMOVEOBJECT", node.NodeName, tonode.NodeName), cStartData.JTFormTitle);
                    }
                    else if (s_event == "Link")
                    {
                        cNodeType node = (cNodeType)fromnodes[0];
                        scopy = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKLINKOBJECT", node.NodeName, tonode.NodeName), cStartData.JTFormTitle);// link
                    }
                }

                // Only an explicit "Yes" from the dialog starts the paste.
                if (scopy == "Yes")
                {
                    // Paste operation within transaction
                    try
                    {
                        // All nodes share one transaction, so the first failure undoes every node
                        // already handled.
                        conn.BeginTransaction();
                        for (idx = 0; idx < icount; idx++)
                        {
                            cNodeType node = (cNodeType)fromnodes[idx];
                            // PasteAllowed is not called here; each node is judged only by
                            // PasteNode's table pairs and, for Move, by startitem's
                            // CheckDragTarget.
                            sresult = cClipBoard.PasteNode(conn, startitem, node, tonode, s_event); //  s_event = copy, move, link
                            if (sresult != "OK")
                            {
                                throw new DatabaseException(sresult); 
                            }
                            if (sresult == "OK")
                            {
                                bupdate = true;
                            }
                        }
                        conn.Commit();
                        // After the commit both the drag source and the drop target are told to
                        // refresh; both must implement IDragDropAble.
                        if (bupdate)
                        {
                            ((IDragDropAble)startitem).UpdateDragItem();
                            ((IDragDropAble)dropitem).UpdateDropItem();
                        }
                    }
                    catch (DatabaseException E)
                    {
                        // The message is shown before the rollback is issued.
                        cUserMessage.ShowMessage(E.DatabaseMessage);
                        conn.Rollback();
                    }
                }
            }
            catch (Exception E)
            {
                // Catches every other exception in the method, including the casts and the dialog
                // calls; sresult keeps whatever value it had.
                cUserMessage.ShowMessage(E.Message);
            }
            // Published last so DragDropResult shows "OK" or the failing node's error text once
            // the method returns.
            sdragdropresult = sresult;
        }
    }
}

/*
 * Shows a chart for one data object in a form. The constructor checks the user's privilege, then
 * either creates new data or loads an existing record, and then builds the detail panel. When the
 * base panel exists, SetDetPanel creates a chart control on the form's active connection and gives
 * it a right-click menu. drawGraphics then asks the form's data object to fill the form's dataset
 * and return axis, limit, profile, zoom and time-axis settings, hands these to the chart, builds
 * it and docks it in the panel. Drawing errors come back as a message string that callers show
 * rather than throw. Menu handlers act on the chart only once it exists, and resetGraphicForm
 * reruns the draw and restores the fixed 1000 by 600 size.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using JTDBConn;
using WELDEBEX;
using JTWin32;
using JTLib;
using JTUserMessage;
using JTCharts;
using DevExpress.XtraPrinting;

namespace SeldaNex
{
	/// <summary>
	/// Form whose fate is settled in its constructor: failed loads, missing records and most errors
	/// end in Dispose, so a caller can receive an instance that is already disposed.
	/// </summary>
	public class cMaleDChartForm : cForm
	{
		/// <summary>
		/// Created in SetDetPanel only when the base panel setup succeeds and otherwise left null,
		/// which is why drawGraphics and each menu handler test it before use.
		/// </summary>
		private JTCharts.cJTMaledataChart maledatachart;

		/// <summary>
		/// Fixed form size of 600 by 1000 pixels. SetDetPanel applies it once and resetGraphicForm
		/// applies it again after every redraw.
		/// </summary>
		private int i_heigth = 600;
		private int i_width=1000;

		#region INIT
		/// <summary>
		/// Picks a mode from the first three characters of s_event. "New" needs update privilege
		/// and calls NewData. "Get" needs select privilege and a loadable object id. Any other
		/// prefix skips loading and goes straight to SetDetPanel. An event shorter than three
		/// characters makes Substring throw, and the general catch then shows that message and
		/// disposes the form.
		/// </summary>
		public cMaleDChartForm(cDBConn conn, cNodeType jtnode,string s_cat,string s_event):base(conn,jtnode,s_cat,s_event)
		{
			try
			{
				s_db_event=s_event;
				if (s_db_event.Substring(0,3)=="New") 
				{
					// Creating data is gated on update privilege for maledata; NewData receives
					// the form's category and object id as set up by the base constructor.
					if (cStartData.CheckUpdatePriv("maledata"))
					{
						NewData(FormCategory,FormObjectID);
					}
					else
					{
						// This text comes from the application text table by key, so the catch
						// below shows it and disposes the form unless it happens to equal one of
						// the fixed strings compared there.
						throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
					}	
				}
				else if (s_db_event.Substring(0,3)=="Get") 
				{
					// Loading is gated on select privilege for maledata, a separate check from the
					// update privilege used when creating.
					if (cStartData.CheckSelectPriv("maledata"))
					{
						// A null or empty object id is treated the same as a record that is not
						// found: it ends in a silent dispose.
						if (FormObjectID!=null && FormObjectID.Length>0)
						{
							// GetData returning false means no record matched; the DataNotFound
							// text makes the catch dispose the form without showing anything.
							if (!GetData(FormObjectID))
							{
								throw new Exception("DataNotFound");
							}
						}
						else
						{
							throw new Exception("DataNotFound");
						}
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
					}					
				}
				
				// Reached in every mode that got past the checks. A false result closes the form,
				// and this line adds no message of its own.
				if (!SetDetPanel()) this.Dispose();
			}
			catch(cDBException e)
			{
				// Database errors are only shown. Unlike the general catch, nothing here disposes
				// the form, so it stays open with whatever setup had finished before the failure.
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception e)
			{
				// Routing is by exact message text. FileNotFound rolls back the form's active
				// connection before disposing, so the work done on that connection is undone. The
				// other fixed texts below only dispose.
				if (e.Message=="FileNotFound") 
				{
					formactiveconn.Rollback();
					this.Dispose();
				}
				else if (e.Message=="DataNotFound")
				{
					this.Dispose();
				}
				else if (e.Message=="NoPrivilegies")
				{
					this.Dispose();
				}
				else if (e.Message=="NotValidEvent")
				{
					this.Dispose();
				}
				else
				{
					// Any unmatched message is shown first and the form is then disposed. This
					// includes a NOTPRIV text that does not match one of the strings above.
					cUserMessage.ShowMessage(e.Message);
					this.Dispose();
				}
			}
		}



		/// <summary>
		/// Builds the chart and its context menu only when the base panel was set up. The size is
		/// applied either way. The return value is the base result, so a failed chart build does
		/// not make this return false; that error is shown to the user from s_MessageGraphics.
		/// </summary>
		protected override bool SetDetPanel()
		{
			// The base call decides whether a panel exists. Its result is returned unchanged at
			// the end, even if an exception is caught further down.
			bool set = base.SetDetPanel();

			// Starts at OK, so when the panel was not built there is no chart error to report.
			string s_MessageGraphics="OK";
			try
			{
				if (set==true)
				{
					// The panel joins the form here; drawGraphics later adds the chart into this
					// same panel, so this step must come first.
					this.Controls.Add(pan_detpanel);
					// Each special combo box is told the form's object id. The cast expects
					// cJTPopupContainerEdit; any other element type throws, landing in the general
					// catch before the chart and menu are created.
					for (int i=0; i < pan_detpanel.SpecialComboBoxes.Count;i ++ )
					{
						((cJTPopupContainerEdit)pan_detpanel.SpecialComboBoxes[i]).SetObjId(FormObjectID);
					}
	
					// The chart is given the same active connection the form uses, so its reads go
					// through that connection.
					maledatachart=new JTCharts.cJTMaledataChart(formactiveconn);
					//Define contextmenû
					System.Windows.Forms.ContextMenu popup_symbol=new ContextMenu();
					// Define menu
					System.Windows.Forms.MenuItem mnui_marker=new MenuItem(cJTApplicationText.GetUserMessage("MNUMARKERONOFF"));
					System.Windows.Forms.MenuItem mnui_legend=new MenuItem(cJTApplicationText.GetUserMessage("MNULEGENDONOFF"));
					System.Windows.Forms.MenuItem mnui_label=new MenuItem(cJTApplicationText.GetUserMessage("MNULABELONOFF"));
					// Top-level captions are looked up by key in the application text table.
					// labelview, file and colorpalette only open submenus and get no Click
					// handler.
					System.Windows.Forms.MenuItem mnui_labelview=new MenuItem(cJTApplicationText.GetUserMessage("MNULABELVIEW"));
					System.Windows.Forms.MenuItem mnui_clipboard=new MenuItem(cJTApplicationText.GetUserMessage("MNUCOPYTOCLIPBOARD"));
					System.Windows.Forms.MenuItem mnui_file=new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPTOFILE"));
					System.Windows.Forms.MenuItem mnui_colorpalette=new MenuItem(cJTApplicationText.GetUserMessage("MNUCOLORPALETTE"));
					// Labelview submenues
					System.Windows.Forms.MenuItem mnui_labelviewboth=new MenuItem(cJTApplicationText.GetUserMessage("MNUARGANDVAL"));
					// Label-view choices map one to one onto LabelArgumentAndValues,
					// LabelArgument, LabelValues and LabelSerieName in the handlers below.
					System.Windows.Forms.MenuItem mnui_labelargument=new MenuItem(cJTApplicationText.GetUserMessage("MNUARG"));
					System.Windows.Forms.MenuItem mnui_labelvalue=new MenuItem(cJTApplicationText.GetUserMessage("MNUVALUE"));
					System.Windows.Forms.MenuItem mnui_labelserienavn=new MenuItem(cJTApplicationText.GetUserMessage("MNUSERIENAME"));
					//File submenues
					System.Windows.Forms.MenuItem mnui_expToPDF=new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPPDF"));
					// Export choices: PDF, Excel, HTML and MHT are leaf items, while mnui_expToImg
					// only opens the image-format submenu.
					System.Windows.Forms.MenuItem mnui_expToExcel=new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPEXCEL"));
					System.Windows.Forms.MenuItem mnui_expToHTML=new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPHTML"));
					System.Windows.Forms.MenuItem mnui_expToMHT=new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPMHT"));
					System.Windows.Forms.MenuItem mnui_expToImg=new MenuItem(cJTApplicationText.GetUserMessage("MNUEXPIMG"));
					//Imgsubmenues
					System.Windows.Forms.MenuItem mnui_img_bmp=new MenuItem("BMP");
					// Image-format and palette captions are fixed literals rather than text-table
					// keys.
					System.Windows.Forms.MenuItem mnui_img_gif=new MenuItem("GIF");
					System.Windows.Forms.MenuItem mnui_img_jpeg=new MenuItem("JPEG");
					System.Windows.Forms.MenuItem mnui_img_png=new MenuItem("PNG");
					System.Windows.Forms.MenuItem mnui_img_tiff=new MenuItem("TIFF");
					//Color submenues
					System.Windows.Forms.MenuItem mnui_colp_apex=new MenuItem("Apex");
					// Each palette caption is matched by hand to the literal its handler passes to
					// ChangePalette, for example the "Black and White" caption and
					// ChangePalette("Black and White"). A new palette needs the item, its Click
					// wiring, a handler and an Add under mnui_colorpalette.
					System.Windows.Forms.MenuItem mnui_colp_aspect=new MenuItem("Aspect");
					System.Windows.Forms.MenuItem mnui_colp_bandw=new MenuItem("Black and White");
					System.Windows.Forms.MenuItem mnui_colp_cham=new MenuItem("Chameleon");
					System.Windows.Forms.MenuItem mnui_colp_civic=new MenuItem("Civic");
					System.Windows.Forms.MenuItem mnui_colp_conc=new MenuItem("Concourse");
					System.Windows.Forms.MenuItem mnui_colp_equity=new MenuItem("Equity");
					System.Windows.Forms.MenuItem mnui_colp_flow=new MenuItem("Flow");
					System.Windows.Forms.MenuItem mnui_colp_foundry=new MenuItem("Foundry");
					System.Windows.Forms.MenuItem mnui_colp_grayscale=new MenuItem("Grayscale");
					System.Windows.Forms.MenuItem mnui_colp_inafog=new MenuItem("In A Fog");
					System.Windows.Forms.MenuItem mnui_colp_median=new MenuItem("Median");
					System.Windows.Forms.MenuItem mnui_colp_metro=new MenuItem("Metro");
					System.Windows.Forms.MenuItem mnui_colp_mixed=new MenuItem("Mixed");
					System.Windows.Forms.MenuItem mnui_colp_module=new MenuItem("Module");
					System.Windows.Forms.MenuItem mnui_colp_nature=new MenuItem("Nature Colors");
					System.Windows.Forms.MenuItem mnui_colp_north=new MenuItem("Northern Lights");
					System.Windows.Forms.MenuItem mnui_colp_office=new MenuItem("Office");
					System.Windows.Forms.MenuItem mnui_colp_opulent=new MenuItem("Opulent");
					System.Windows.Forms.MenuItem mnui_colp_oriel=new MenuItem("Oriel");
					System.Windows.Forms.MenuItem mnui_colp_origin=new MenuItem("Origin");
					System.Windows.Forms.MenuItem mnui_colp_paper=new MenuItem("Paper");
					System.Windows.Forms.MenuItem mnui_colp_pastel=new MenuItem("Pastel Kit");
					System.Windows.Forms.MenuItem mnui_colp_solstice=new MenuItem("Solstice");
					System.Windows.Forms.MenuItem mnui_colp_technic=new MenuItem("Technic");
					System.Windows.Forms.MenuItem mnui_colp_terra=new MenuItem("Terracotta Pie");
					System.Windows.Forms.MenuItem mnui_colp_trees=new MenuItem("The Trees");
					System.Windows.Forms.MenuItem mnui_colp_trek=new MenuItem("Trek");
					System.Windows.Forms.MenuItem mnui_colp_urban=new MenuItem("Urban");
					System.Windows.Forms.MenuItem mnui_colp_verve=new MenuItem("Verve");

					// Lister til behandlingsrutiner
					mnui_clipboard.Click +=new EventHandler(mnui_clipboard_Click);				
					// Only items that do something get a Click handler; submenu parents are left
					// unwired.
					mnui_label.Click +=new EventHandler(mnui_label_Click);	
					mnui_marker.Click +=new EventHandler(mnui_marker_Click);	
					mnui_legend.Click +=new EventHandler(mnui_legend_Click);	
					mnui_expToPDF.Click+=new EventHandler(mnui_pdf_Click);
					mnui_expToExcel.Click+=new EventHandler(mnui_excel_Click);
					mnui_expToHTML.Click+=new EventHandler(mnui_html_Click);
					mnui_expToMHT.Click+=new EventHandler(mnui_mht_Click);
					mnui_img_bmp.Click+=new EventHandler(mnui_img_bmp_Click);
					mnui_img_gif.Click+=new EventHandler(mnui_img_gif_Click);
					mnui_img_jpeg.Click+=new EventHandler(mnui_img_jpeg_Click);
					mnui_img_png.Click+=new EventHandler(mnui_img_png_Click);
					mnui_img_tiff.Click+=new EventHandler(mnui_img_tiff_Click);
					mnui_labelviewboth.Click +=new EventHandler(mnui_labelviewboth_Click);	
					mnui_labelargument.Click +=new EventHandler(mnui_labelargument_Click);	
					mnui_labelvalue.Click +=new EventHandler(mnui_labelvalue_Click);	
					mnui_labelserienavn.Click +=new EventHandler(mnui_labelserienavn_Click);	
					mnui_colp_nature.Click+=new EventHandler(mnui_colp_nature_Click);	
					mnui_colp_inafog.Click+=new EventHandler(mnui_colp_inafog_Click);	
					mnui_colp_cham.Click+=new EventHandler(mnui_colp_cham_Click);	
					mnui_colp_aspect.Click+=new EventHandler(mnui_colp_aspect_Click);	
					mnui_colp_office.Click+=new EventHandler(mnui_colp_office_Click);	
					mnui_colp_metro.Click+=new EventHandler(mnui_colp_metro_Click);	
					mnui_colp_origin.Click+=new EventHandler(mnui_colp_origin_Click);	
					mnui_colp_civic.Click+=new EventHandler(mnui_colp_civic_Click);	
					mnui_colp_median.Click+=new EventHandler(mnui_colp_median_Click);	
					mnui_colp_grayscale.Click+=new EventHandler(mnui_colp_grayscale_Click);	
					mnui_colp_solstice.Click+=new EventHandler(mnui_colp_solstice_Click);	
					mnui_colp_apex.Click+=new EventHandler(mnui_colp_apex_Click);	
					mnui_colp_bandw.Click+=new EventHandler(mnui_colp_bandw_Click);	
					mnui_colp_equity.Click+=new EventHandler(mnui_colp_equity_Click);	
					mnui_colp_flow.Click+=new EventHandler(mnui_colp_flow_Click);	
					mnui_colp_terra.Click+=new EventHandler(mnui_colp_terra_Click);	
					mnui_colp_module.Click+=new EventHandler(mnui_colp_module_Click);	
					mnui_colp_urban.Click+=new EventHandler(mnui_colp_urban_Click);	
					mnui_colp_verve.Click+=new EventHandler(mnui_colp_verve_Click);	
					mnui_colp_mixed.Click+=new EventHandler(mnui_colp_mixed_Click);	
					mnui_colp_paper.Click+=new EventHandler(mnui_colp_paper_Click);	
					mnui_colp_foundry.Click+=new EventHandler(mnui_colp_foundry_Click);	
					mnui_colp_conc.Click+=new EventHandler(mnui_colp_conc_Click);	
					mnui_colp_opulent.Click+=new EventHandler(mnui_colp_opulent_Click);	
					mnui_colp_north.Click+=new EventHandler(mnui_colp_north_Click);	
					mnui_colp_trees.Click+=new EventHandler(mnui_colp_trees_Click);	
					mnui_colp_trek.Click+=new EventHandler(mnui_colp_trek_Click);	
					mnui_colp_oriel.Click+=new EventHandler(mnui_colp_oriel_Click);	
					mnui_colp_pastel.Click+=new EventHandler(mnui_colp_pastel_Click);	
					mnui_colp_technic.Click+=new EventHandler(mnui_colp_technic_Click);	



					// Clear menu
					popup_symbol.MenuItems.Clear();
					// Define menu
					popup_symbol.MenuItems.Add(mnui_marker);
					// Top-level order as the user sees it: marker, legend, label, label view,
					// file, colour palette, then copy to clipboard.
					popup_symbol.MenuItems.Add(mnui_legend);
 					popup_symbol.MenuItems.Add(mnui_label);
					popup_symbol.MenuItems.Add(mnui_labelview);
					popup_symbol.MenuItems.Add(mnui_file);
					popup_symbol.MenuItems.Add(mnui_colorpalette);
					popup_symbol.MenuItems.Add(mnui_clipboard);
					// Submenus are filled after their parents are added; the parents were already
					// placed in popup_symbol above.
					mnui_labelview.MenuItems.Add(mnui_labelviewboth);
					mnui_labelview.MenuItems.Add(mnui_labelargument);
					mnui_labelview.MenuItems.Add(mnui_labelvalue);
					mnui_labelview.MenuItems.Add(mnui_labelserienavn);
					mnui_file.MenuItems.Add(mnui_expToPDF);
					mnui_file.MenuItems.Add(mnui_expToExcel);
					mnui_file.MenuItems.Add(mnui_expToHTML);
					mnui_file.MenuItems.Add(mnui_expToMHT);
					mnui_file.MenuItems.Add(mnui_expToImg);
					// Image formats sit one level below the file menu, under the image item.
					mnui_expToImg.MenuItems.Add(mnui_img_bmp);
					mnui_expToImg.MenuItems.Add(mnui_img_gif);
					mnui_expToImg.MenuItems.Add(mnui_img_jpeg);
					mnui_expToImg.MenuItems.Add(mnui_img_png);
					mnui_expToImg.MenuItems.Add(mnui_img_tiff);
					// Palette entries appear in the order of these Add calls, which differs from
					// the order in which the items were declared and wired.
					mnui_colorpalette.MenuItems.Add(mnui_colp_cham);
					mnui_colorpalette.MenuItems.Add(mnui_colp_inafog);
					mnui_colorpalette.MenuItems.Add(mnui_colp_nature);
					mnui_colorpalette.MenuItems.Add(mnui_colp_north);
					mnui_colorpalette.MenuItems.Add(mnui_colp_pastel);
					mnui_colorpalette.MenuItems.Add(mnui_colp_terra);
					mnui_colorpalette.MenuItems.Add(mnui_colp_trees);
					mnui_colorpalette.MenuItems.Add(mnui_colp_apex);
					mnui_colorpalette.MenuItems.Add(mnui_colp_aspect);
					mnui_colorpalette.MenuItems.Add(mnui_colp_bandw);
					mnui_colorpalette.MenuItems.Add(mnui_colp_cham);
					mnui_colorpalette.MenuItems.Add(mnui_colp_civic);
					mnui_colorpalette.MenuItems.Add(mnui_colp_conc);
					mnui_colorpalette.MenuItems.Add(mnui_colp_equity);
					mnui_colorpalette.MenuItems.Add(mnui_colp_flow);
					mnui_colorpalette.MenuItems.Add(mnui_colp_foundry);
					mnui_colorpalette.MenuItems.Add(mnui_colp_grayscale);
					mnui_colorpalette.MenuItems.Add(mnui_colp_inafog);
					mnui_colorpalette.MenuItems.Add(mnui_colp_median);
					mnui_colorpalette.MenuItems.Add(mnui_colp_metro);
					mnui_colorpalette.MenuItems.Add(mnui_colp_mixed);
					mnui_colorpalette.MenuItems.Add(mnui_colp_module);
					mnui_colorpalette.MenuItems.Add(mnui_colp_nature);
					mnui_colorpalette.MenuItems.Add(mnui_colp_north);
					mnui_colorpalette.MenuItems.Add(mnui_colp_office);
					mnui_colorpalette.MenuItems.Add(mnui_colp_opulent);
					mnui_colorpalette.MenuItems.Add(mnui_colp_oriel);
					mnui_colorpalette.MenuItems.Add(mnui_colp_origin);
					mnui_colorpalette.MenuItems.Add(mnui_colp_paper);
					mnui_colorpalette.MenuItems.Add(mnui_colp_pastel);
					mnui_colorpalette.MenuItems.Add(mnui_colp_solstice);
					mnui_colorpalette.MenuItems.Add(mnui_colp_technic);
					mnui_colorpalette.MenuItems.Add(mnui_colp_terra);
					mnui_colorpalette.MenuItems.Add(mnui_colp_trees);
					mnui_colorpalette.MenuItems.Add(mnui_colp_trek);
					mnui_colorpalette.MenuItems.Add(mnui_colp_urban);
					mnui_colorpalette.MenuItems.Add(mnui_colp_verve);


					// The menu is attached to the chart. The MouseClick handler also shows it at
					// the pointer on a right click.
					maledatachart.ContextMenu=popup_symbol;
					maledatachart.MouseClick+=new MouseEventHandler(maledatachart_MouseClick);
					// drawGraphics returns OK or an error text. The error is shown, but the method
					// still returns the base result, so the form stays open without the chart in
					// the panel.
					s_MessageGraphics=drawGraphics();
					if (s_MessageGraphics!="OK") cUserMessage.ShowMessage(s_MessageGraphics);

				}
				// The size is applied whether or not the panel was built, and the same 600 by 1000
				// values are stored in the base fields iformheight and iformwidth.
				this.Height=i_heigth;
				this.Width=i_width;
				iformheight=this.Height;
				iformwidth=this.Width;
			}
			catch(cDBException e)
			{
				// Errors here are shown only; set still carries the base result back to the
				// constructor, so a failure after the base setup does not dispose the form.
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			return set;
		}

		#endregion
		#region Eventhandlers
		/// <summary>
		/// Copies through the chart's own CopyToClipboard. The null check covers a form whose panel
		/// setup failed, and ESC is sent either way.
		/// </summary>
		private void mnui_clipboard_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.CopyToClipboard();
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		/// <summary>
		/// The palette handlers below share one shape: the literal passed to ChangePalette is the
		/// palette name and matches the caption of the item wired to this handler in SetDetPanel.
		/// </summary>
		private void mnui_colp_verve_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Verve");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_urban_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Urban");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_trek_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Trek");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_technic_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Technic");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_solstice_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Solstice");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_paper_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Paper");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_origin_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Origin");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_oriel_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Oriel");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_opulent_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Opulent");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_office_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Office");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_module_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Module");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_mixed_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Mixed");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_metro_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Metro");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_median_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Median");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_grayscale_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Grayscale");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_foundry_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Foundry");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_flow_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Flow");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_equity_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Equity");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_conc_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Concourse");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_civic_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Civic");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_bandw_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				// Multi-word names such as this one are passed verbatim, spaces included, exactly
				// as in the menu caption.
				maledatachart.ChangePalette("Black and White");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_aspect_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Aspect");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_apex_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Apex");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_north_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				// Northern Lights, The Trees, Terracotta Pie, Pastel Kit, Nature Colors and In A
				// Fog likewise pass the full caption text, not the short field suffix.
				maledatachart.ChangePalette("Northern Lights");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_trees_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("The Trees");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_terra_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Terracotta Pie");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_pastel_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Pastel Kit");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_nature_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Nature Colors");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_inafog_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("In A Fog");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_colp_cham_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ChangePalette("Chameleon");
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		/// <summary>
		/// The label-view handlers switch what the point labels show. Each makes one chart call,
		/// and the menu closes afterwards whether or not the chart exists.
		/// </summary>
		private void mnui_labelserienavn_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.LabelSerieName();
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_labelvalue_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.LabelValues();
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_labelargument_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.LabelArgument();
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_labelviewboth_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.LabelArgumentAndValues();
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		/// <summary>
		/// Image exports pass a dialog title, a FileDialog filter in "description|patterns" form,
		/// the kind "IMAGE" and the System.Drawing ImageFormat to write.
		/// </summary>
		private void mnui_img_tiff_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("Tag Image File","Tag Image File (*.tif;*.tiff)|*.tif;*.tiff","IMAGE",System.Drawing.Imaging.ImageFormat.Tiff);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_img_png_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("Portable Network Graphics","Portable Network Graphics (*.png)|*.png","IMAGE",System.Drawing.Imaging.ImageFormat.Png);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_img_jpeg_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				// Several extensions share one pattern separated by semicolons, so *.jpg, *.jpeg,
				// *.jfif and *.jpe are all listed under the single JPEG entry.
				maledatachart.ExportTo("JPEG-format","JPEG-format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe","IMAGE",System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_img_gif_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("Graphics Interchange Format","Graphics Interchange Format (*.gif)|*.gif","IMAGE",System.Drawing.Imaging.ImageFormat.Gif);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_img_bmp_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("Windows Bitmap","Tag Image File (*.bmp;*.dib)|*.bmp;*.dib","IMAGE",System.Drawing.Imaging.ImageFormat.Bmp);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		/// <summary>
		/// Document exports use the kinds MHT, HTML, XLS and PDF and pass null in place of the
		/// image format.
		/// </summary>
		private void mnui_mht_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("MHT Document","MHT Documents (*.mht)|*.mht","MHT",null);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_html_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("HTML Document","HTML Documents (*.htm; *.html)|*.htm; *.html","HTML",null);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_excel_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("XLS Document","XLS Documents (*.xls)|*.xls","XLS",null);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}
		private void mnui_pdf_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null)
			{
				maledatachart.ExportTo("PDF Document","PDF Documents (*.pdf)|*.pdf","PDF",null);
			}
			// Close context menu window
			SendKeys.Send("{ESC}");
		}

		/// <summary>
		/// Loads chart data and settings and builds the chart. It returns OK or an error text and
		/// throws nothing itself, because both catches turn exceptions into the returned string.
		/// While the chart is null it does nothing and returns OK.
		/// </summary>
		private string drawGraphics()
		{
			// Each setting starts empty or zero and is filled through ref by
			// InsertDataIntoChartTable. Any value the callee leaves untouched reaches the chart as
			// this default.
			string s_MalenavnSpråk="";
			string s_Språk="";
			string s_LepeBokstav="";
			string s_Zmaksverdi="";
			string s_Zminverdi="";
			string s_VenstreAksetekst="";
			string s_Ymaksverdi="";
			string s_Yminverdi="";
			string s_Yaksetekst="";
			string s_Xaksemaksverdi="";
			string s_Xaksemin="";
			string s_Xaksetekst="";
			string s_HSAAksemaksverdi="";
			string s_HSAAkseminverdi="";
			string s_Yaksealternativtekst="";
			string s_DammaProfil="";
			string s_DammaProfilSammeRekkefolgeIPeriode="";
			string s_OrderBy="";
			int i_Sum_av_hele_profilet_fraaar=0;
			int i_Sum_av_hele_profilet_tilaar=0;
			int i_Profilintervall=0;
			string s_Stakk="";
			string s_Overgrense="";
			string s_Undergrense="";
			string s_Visgrense="";
			string s_Zoom_og_Scroll_horisontal="";
			string s_Zoom_og_Scroll_vertikal="";
			string s_Zoom_minimum_for_pan_i_xenhet="";
			string s_Zoom_minimum_for_pan_i_yenhet="";
			string s_EnhetTidsakse="";
			string s_FormatTidsakse="";
			// Defaults to 1, while the profile interval below defaults to 0. The two are used
			// separately: this one goes to the build call and the other to INTERVAL.
			int i_Intervall=1;
			// Doubles as the status carried through both chart calls and as the return value. OK
			// means carry on.
			string s_MalePriority="OK";
			try
			{
				// Get data
				if (maledatachart!=null)
				{
					// ds_chart holds the same DataSet reference as FormDataSet, so rows the callee
					// adds are visible through FormDataSet. If the callee assigns a new DataSet to
					// the ref parameter, only ds_chart changes.
					DataSet ds_chart=FormDataSet;

					// dbval_object must be a cMDCharts, or the cast throws and its message is
					// returned. The arguments are positional refs, so their order must match the
					// callee's; here the to-year sum comes before the from-year sum.
					s_MalePriority=((cMDCharts)dbval_object).InsertDataIntoChartTable(
						ref ds_chart,
						ref s_MalenavnSpråk,
						ref s_Språk,
						ref s_LepeBokstav,
						ref i_Intervall,
						ref s_Zmaksverdi,
						ref s_Zminverdi,
						ref s_VenstreAksetekst,
						ref s_Ymaksverdi,
						ref s_Yminverdi,
						ref s_Yaksetekst,
						ref s_Xaksemaksverdi,
						ref s_Xaksemin,
						ref s_Xaksetekst,
						ref s_HSAAksemaksverdi,
						ref s_HSAAkseminverdi,
						ref s_Yaksealternativtekst,
						ref s_DammaProfil,
						ref s_OrderBy,
						ref s_DammaProfilSammeRekkefolgeIPeriode,
						ref i_Profilintervall,
						ref i_Sum_av_hele_profilet_tilaar,
						ref i_Sum_av_hele_profilet_fraaar,
						ref s_Stakk,
						ref s_Overgrense,
						ref s_Undergrense,
						ref s_Visgrense,
						ref s_Zoom_og_Scroll_horisontal,
						ref s_Zoom_og_Scroll_vertikal,
						ref s_Zoom_minimum_for_pan_i_xenhet,
						ref s_Zoom_minimum_for_pan_i_yenhet,
						ref s_EnhetTidsakse,
						ref s_FormatTidsakse);
					// A non-OK result is thrown so the catch returns it. The chart properties
					// below are then not touched on this call.
					if (s_MalePriority!="OK")
					{
						throw new Exception(s_MalePriority);
					}
					
					// Xenhet
					maledatachart.X_AXENAME=s_Xaksetekst;
					// Max verdi X
					maledatachart.X_AXEMAX=s_Xaksemaksverdi;
					// Axis settings are passed through as the strings the data object returned; X,
					// Y and Z each receive a name, a maximum and a minimum.
					maledatachart.X_AXEMIN=s_Xaksemin;

					// Y-enhet
					maledatachart.Y_AXENAME=s_Yaksetekst;
					// Max verdi Y
					maledatachart.Y_AXEMAX=s_Ymaksverdi;
					maledatachart.Y_AXEMIN=s_Yminverdi;

					// Z_aksen tilsvarer HSA-aksen
					maledatachart.Z_AXENAME=s_VenstreAksetekst;
					// Max verdi Z
					maledatachart.Z_AXEMAX=s_Zmaksverdi;
					// The Z axis takes the left-axis text together with the Z minimum and maximum.
					maledatachart.Z_AXEMIN=s_Zminverdi;

					// Hjelpelinjer
					maledatachart.Y_SEKAXENAME=s_Yaksealternativtekst;
					maledatachart.Y_SEKAXEMAX=s_HSAAksemaksverdi;
					// The secondary Y axis takes the alternative Y text and the HSA maximum and
					// minimum.
					maledatachart.Y_SEKAXEMIN=s_HSAAkseminverdi;

					maledatachart.DAMPROFILE=s_DammaProfil;
					maledatachart.DAMPROFILEBETWEENDATES=s_DammaProfilSammeRekkefolgeIPeriode;
					maledatachart.ORDERPROFILEBY=s_OrderBy;
					// The chart's INTERVAL takes the profile interval, not i_Intervall.
					maledatachart.INTERVAL=i_Profilintervall;
	
					maledatachart.PROFILETOYEAR=i_Sum_av_hele_profilet_tilaar;
					// The to-year and from-year sums are assigned to the matching properties by
					// name, so the swapped order in the ref list above does not carry over here.
					maledatachart.PROFILEFROMYEAR=i_Sum_av_hele_profilet_fraaar;

					maledatachart.MALESTAKK=s_Stakk;
					maledatachart.UPPERLIMIT=s_Overgrense;
					maledatachart.LOWERLIMIT=s_Undergrense;
					// The upper and lower limits and the show-limit flag are passed on as strings.
					maledatachart.VISGRENSE=s_Visgrense;

					maledatachart.SCROLL_XAKSE=s_Zoom_og_Scroll_horisontal;
					maledatachart.SCROLL_YAKSE=s_Zoom_og_Scroll_vertikal;
					maledatachart.ZOOM_XAKSE=s_Zoom_minimum_for_pan_i_xenhet;
					maledatachart.ZOOM_YAKSE=s_Zoom_minimum_for_pan_i_yenhet;
					maledatachart.ENHET_TIDSAKSE=s_EnhetTidsakse;
					// Scroll, zoom and time-axis unit and format are also passed as strings. All
					// properties are assigned before BuildChartFromChartdata is called.
					maledatachart.FORMAT_TIDSAKSE=s_FormatTidsakse;
					// The first four values from InsertDataIntoChartTable go in as direct
					// arguments rather than properties, after the leading true.
					s_MalePriority=maledatachart.BuildChartFromChartdata(true,
						s_MalenavnSpråk,
						s_Språk,
						s_LepeBokstav,
						i_Intervall);

					

					if (s_MalePriority!="OK")
					{
						throw new Exception(s_MalePriority);
					}
					// Only a successful build docks the chart to fill the panel and adds it. On
					// failure the chart is left out of the panel and the error string is returned
					// instead.
					maledatachart.Dock=DockStyle.Fill;
					pan_detpanel.Controls.Add(maledatachart);
				}
			}
			catch(cDBException e)
			{
				// Database errors return their JTMessage rather than Message, matching how the
				// rest of the form reports them.
				s_MalePriority=e.JTMessage;
			}
			catch (Exception e)
			{
				s_MalePriority=e.Message;
			}
			return s_MalePriority;
		}
		/// <summary>
		/// Redraws the existing chart instance through drawGraphics and shows any error; the node
		/// code is not used here. It reapplies the 600 by 1000 size but, unlike SetDetPanel, leaves
		/// iformheight and iformwidth unchanged. If the chart was never created, only the size
		/// changes.
		/// </summary>
		public override void resetGraphicForm(string s_nodecode)
		{

			string s_MalePriority="OK";
			// Get data and start with chart
			try
			{
				s_MalePriority=drawGraphics();
				if (s_MalePriority!="OK") cUserMessage.ShowMessage(s_MalePriority);
				// Must reset size
				this.Height=i_heigth;
				this.Width=i_width;
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Legend, marker and label handlers each call a single chart toggle, so a second click
		/// flips the setting back.
		/// </summary>
		private void mnui_legend_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.LegendOnOff();
			}
			// LUKKER LISTEN
			SendKeys.Send("{ESC}");
		}

		/// <summary>
		/// The marker toggle depends only on the chart instance, not on which palette or label view
		/// is active.
		/// </summary>
		private void mnui_marker_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.MarkerOnOff();
			}
			// LUKKER LISTEN
			SendKeys.Send("{ESC}");
		}

		/// <summary>
		/// MarkerLabelOnOff turns point labels on or off; which text they show is picked separately
		/// in the label-view submenu.
		/// </summary>
		private void mnui_label_Click(object sender, EventArgs e)
		{
			if (maledatachart!=null) 
			{
				maledatachart.MarkerLabelOnOff();
			}
			// LUKKER LISTEN
			SendKeys.Send("{ESC}");
		}
		#region Rightclicked
		/// <summary>
		/// Prosedyren viser context menu når man høyreklikker i chart.
		/// </summary>
		private void maledatachart_MouseClick(object sender, MouseEventArgs e)
		{
			// Only the right button opens the menu; other buttons fall through and do nothing
			// here.
			if (e.Button==MouseButtons.Right )
			{
				// Sjekker om menyen eksisterer
				if (maledatachart!=null)
				{
					// Show takes the chart as the anchor control, so e.X and e.Y, which are
					// relative to the chart, place the menu at the pointer.
					if (maledatachart.ContextMenu!=null)
					maledatachart.ContextMenu.Show(maledatachart,new Point(e.X,e.Y));
				}
			}
		}
		#endregion
	}
	#endregion
}

/*
 * Shows one image or a series of images loaded from the database in a resizable window, with zoom,
 * rotate, copy, full-screen and previous/next stepping. Every public constructor first runs the
 * parameterless one to build the controls. It then loads either a single image id or the list in
 * `ali_images` with the position `cur_index`, and finishes with `FinishInit`. `GetImage` and
 * `GetOneImage` fetch an image, size the picture box to the window through `ShowJTImage` and
 * `SetPictureSize`, and set the window title. Zooming scales the picture box itself and is counted
 * in `i_zoomcount`, which each resize resets. Full screen saves the window state in `formstate`,
 * and the click and key handlers restore it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;


namespace QuadaNix
{
    public class cShowPicture : cJTRibbonFormWindow
    {
  /// <summary>
  /// Image height divided by width, set per image. `SetPictureSize` and full screen use it to keep
  /// the picture box in the image's proportions.
  /// </summary>
  private float image_ratio;
  private Image cur_image;
  /// <summary>
  /// Image ids as strings, stepped through by `cur_index` with wrap-around at both ends.
  /// </summary>
  private ArrayList ali_images;
  private int cur_index;
  private cJTPanelControl pan_picture;
  private PictureBox pic_show;
  /// <summary>
  /// Number of 2x zoom steps applied since the last resize, from 0 to 4.
  /// </summary>
  private int i_zoomcount;
  private bool bfullscreen;
  /// <summary>
  /// Window state saved on entering full screen and restored on leaving it.
  /// </summary>
  private FormWindowState formstate;
  private cJTDevExToolStrip tba_showpic;      
  private cJTPanelControl thispanel;
  private DatabaseHandler activeconn;
  private System.ComponentModel.Container components;
     
  /// <summary>
  /// The ratio must be set before `SetPictureSize`, which sizes the box from it. StretchImage then
  /// fills a box that already has the image's proportions, so the image is not distorted.
  /// </summary>
  private void ShowJTImage()
  {
    image_ratio = (float)cur_image.Height/(float)cur_image.Width;
    i_zoomcount = 0;
    SetPictureSize(true);
    pic_show.Image = cur_image;
    pic_show.SizeMode = PictureBoxSizeMode.StretchImage;
  }

  /// <summary>
  /// Sets the window title from the image's document title. If the first query yields the text
  /// "NOTVALID", it tries meta1 in doc_variant, and if that is also "NOTVALID" it uses "Unknown".
  /// If a query fails, the message is shown and the title keeps the value it had at that point,
  /// which starts as the form title from `cStartData`.
  /// </summary>
  private void SetImageTitle(string simageid)
  {
    string s_message = "OK";
    string s_title = cStartData.JTFormTitle;
    
    try
    {
      s_message = activeconn.GetText("select dok_tittel from t110dok_dokument" +
        " where image_id = " + simageid, ref s_title);
      if (s_message != "OK")
      {
        throw new DatabaseException(s_message);
      }
    
      if (s_title == "NOTVALID")
      {
        s_message = activeconn.GetText("select meta1 from doc_variant" +
          " where metatype = 'NULL' and image_id = " + simageid, ref s_title);
        if (s_message != "OK")
        {
          throw new DatabaseException(s_message);
        }
      
        if (s_title == "NOTVALID")
        {
          s_title = "Unknown";
        }
      }
    }
    catch (DatabaseException de)
    {
      cUserMessage.ShowMessage(de.DatabaseMessage);
    }
    catch (Exception ie)
    {
      cUserMessage.ShowMessage(ie.Message);
    }

    this.Text = s_title; 
  }


  /// <summary>
  /// Does nothing when `cur_index` is outside the list. This covers an empty list and the -1 or 0
  /// values left by previous/next stepping on an empty list.
  /// </summary>
  private void GetImage()
  {
    if ((cur_index > - 1) && (cur_index < ali_images.Count))
    {
      cur_image = cImages.GetImageFromDB(activeconn, ali_images[cur_index].ToString());
      ShowJTImage();
      SetImageTitle(ali_images[cur_index].ToString());
    }
  }


  /// <summary>
  /// A standard wheel notch is 120, so the delta becomes a count of zoom steps. For example, a
  /// delta of 240 zooms in twice and -120 zooms out once. Because of integer division, a delta
  /// smaller than 120 in size does nothing.
  /// </summary>
  private void pic_show_MouseWheel(object sender, MouseEventArgs e)
  {
    int i_value = e.Delta/120;
    if (i_value > 0)
    {
      for (int i = 1;i <= i_value;i ++)
      {
        tbb_zoomplus_Click();
      }
    }
    else if (i_value < 0)
    {
      for (int i = 1;i <= Math.Abs(i_value);i ++)
      {
        tbb_zoomminus_Click();
      }
    }  

  
  }

  /// <summary>
  /// Any key leaves full screen. Unlike a click on the picture, this does not show the toolbar
  /// again.
  /// </summary>
  private void cShowPicture_KeyDown(object sender, KeyEventArgs e)
  {
    if (bfullscreen)
    {
      FormBorderStyle = FormBorderStyle.Sizable;
      WindowState = formstate;
      SetPictureSize(false);
      bfullscreen = false;
    }
  }


  /// <summary>
  /// Leaves full screen and, unlike the form click and key handlers, also shows the toolbar hidden
  /// on entry.
  /// </summary>
  private void pic_show_Click(object sender, EventArgs e)
  {
    if (bfullscreen)
    {
      FormBorderStyle = FormBorderStyle.Sizable;
      WindowState = formstate;
      SetPictureSize(false);
      bfullscreen = false;
      tba_showpic.Visible = true ;
    }
  }

  private void cShowPicture_Click(object sender, EventArgs e)
  {
    if (bfullscreen)
    {
      FormBorderStyle = FormBorderStyle.Sizable;
      WindowState = formstate;
      SetPictureSize(false);
      bfullscreen = false;
    }
  }

  /// <summary>
  /// Fits the picture box to the window: full width if the height fits, otherwise full height with
  /// the width from the ratio, then centred horizontally. For example, a 1200x900 form and a 0.75
  /// ratio give a maximum of 1170x680. The width 1170 would need height 877, so the height becomes
  /// 680 and the width 906, and Left is 600-453=147. The picture box is inset by 3 pixels on each
  /// side.
  /// </summary>
  private void SetPictureSize(bool binit)
  {
    // Resizing replaces any zoom, so the count restarts at 0.
    i_zoomcount = 0;

    int i_maxheight = Height - 220;
    int i_maxwidth = Width - 30;

    int i_newheight = (int)(i_maxwidth * image_ratio);
    int i_newwidth = i_maxwidth;
    
    if (i_newheight > i_maxheight)
    {
      i_newheight = i_maxheight;
      i_newwidth = (int)(i_newheight/image_ratio);
    }

    pan_picture.Top = 0;
    pan_picture.Height = i_newheight;
    pan_picture.Width = i_newwidth;
    pan_picture.Left = Width/2-i_newwidth/2;
    pic_show.Left = 3;
    pic_show.Top = 3;
    pic_show.Height = i_newheight-6;
    pic_show.Width = i_newwidth-6;
    
  }

  /// <summary>
  /// The SizeChanged handler is attached only here, after the first sizing.
  /// </summary>
  private void FinishInit()
  {

    AddRibbon();
    SetPictureSize(true);
    SizeChanged+=new EventHandler(cShowPicture_SizeChanged);
  }

  /// <summary>
  /// Collects the image ids of documents whose objectid appears as objectid2 in objekt_rel rows
  /// with objectid1 equal to `sobject`. Ids equal to "0" are skipped. On a database error the
  /// message is shown and the list keeps whatever was collected, possibly nothing. Position 0 is
  /// then shown if it exists.
  /// </summary>
  private void GetImagesFromObject(string sobject)
  {
    ArrayList ali_pics = new ArrayList();
    string s_temp = null;

    string s_message = "OK";
    
    try
    {
      System.Data.DataSet ds_photo = new System.Data.DataSet();
      s_message = activeconn.GetDataSet(ds_photo, "t110dok_dokument", 
        "select image_id from t110dok_dokument " +
        "where objectid in " + 
        "(select objectid2 from objekt_rel where objectid1 = " + sobject + ")");
      if (s_message != "OK")
      {
        throw new DatabaseException(s_message);
      }


      foreach (System.Data.DataRow dr in ds_photo.Tables[0].Rows)
      {
        s_temp = dr["image_id"].ToString();
        if ((s_temp != null) && (s_temp != "0"))
        {
          ali_pics.Add(s_temp);
        }
      }
    }
    catch (DatabaseException de)
    {
      cUserMessage.ShowMessage(de.DatabaseMessage);
    }

    ali_images = ali_pics;
    cur_index = 0;
    GetImage();
  }

  private void GetOneImage(string s_image)
  {

    cur_image = cImages.GetImageFromDB(activeconn, s_image);
    ShowJTImage();
    SetImageTitle(s_image);
  }

  public cShowPicture(DatabaseHandler conn, ArrayList lvi_images,
    int i_index) : this()
  {
    activeconn = conn;
    ali_images = lvi_images;
    cur_index = i_index;
    GetImage();
    FinishInit();
  }

  /// <summary>
  /// Looks only at the first document row for the object. When reg_som is "BILDE", that row's
  /// single image is shown, otherwise the related series is loaded. With no rows, no image is
  /// loaded. Only DatabaseException is caught here.
  /// </summary>
  public cShowPicture(DatabaseHandler conn,
    string sobject) : this()
  { 
    string s_message = "OK";

    activeconn = conn;

    try
    {
      System.Data.DataSet ds_photo = new System.Data.DataSet();
      s_message = activeconn.GetDataSet(ds_photo, "t110dok_dokument", 
        "select reg_som, image_id from t110dok_dokument where objectid  = " + sobject);
      if (s_message != "OK")
      {
        throw new DatabaseException(s_message);
      }

      if (ds_photo.Tables[0].Rows.Count > 0)
      {
        string s_method = ds_photo.Tables[0].Rows[0]["reg_som"].ToString();
        string s_image = ds_photo.Tables[0].Rows[0]["image_id"].ToString();
        if ((s_method != null) && (s_method.Length > 0) && (s_method == "BILDE"))
        {
          GetOneImage(s_image);
        }
        else
        {
          GetImagesFromObject(sobject);
        }
      }
    }
    catch (DatabaseException de)
    {
      cUserMessage.ShowMessage(de.DatabaseMessage);
    }

    FinishInit();
    
  }

  /// <summary>
  /// A node of category "I" whose ObjectCatType2 is "BILDESERIE" and that has a NodeCode is shown
  /// as a series. Otherwise a non-zero NodeImage is shown as one image. Any exception is shown to
  /// the user, and the window still finishes initialising.
  /// </summary>
  public cShowPicture(DatabaseHandler conn, cNodeType chosennode) : this() 
  {
    try
    {
      activeconn = conn;
      //
      // Arkivdel på I-nivå inneholder bildeserien
      //
      if ((chosennode.ObjectCategory == "I") && 
         (chosennode.ObjectCatType2 != null) &&
         (chosennode.ObjectCatType2.Length > 0) &&
         (chosennode.ObjectCatType2 == "BILDESERIE") &&
         (chosennode.NodeCode.Length > 0))
      {
        GetImagesFromObject(chosennode.NodeCode);
      }
      else if (chosennode.NodeImage != 0)
      {
        GetOneImage(chosennode.NodeImage.ToString());
      }
      
    }
    catch (Exception iee)
    {
      cUserMessage.ShowMessage(iee.Message); 
    }

    FinishInit();
  }

  /// <summary>
  /// Sizes the window to two thirds of the primary working area using integer division. For
  /// example, a 1080-pixel height gives 360*2=720. It also attaches the exit-full-screen and wheel
  /// handlers and keeps the window on top.
  /// </summary>
  public cShowPicture()
  {
    InitializeRibbonForm("LOVSTD");
    InitializeComponent();
    Height = 2 * (Screen.PrimaryScreen.WorkingArea.Height / 3);
    Width = 2 * (Screen.PrimaryScreen.WorkingArea.Width / 3);
    StartPosition = FormStartPosition.CenterScreen;
    i_zoomcount = 0;
    this.Click+=new EventHandler(cShowPicture_Click);
    pic_show.Click+=new EventHandler(pic_show_Click);
    pic_show.KeyDown+=new KeyEventHandler(cShowPicture_KeyDown);
    this.MouseWheel+=new MouseEventHandler(pic_show_MouseWheel);

    TopMost = true;
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
   if( disposing )
   {
    if (components != null) 
    {
     components.Dispose();
    }
   }
   base.Dispose( disposing );
  }

  #region Windows Form Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
      this.thispanel = new QuadaNix.cJTPanelControl();
      this.thispanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pan_picture = new QuadaNix.cJTPanelControl();
      this.pic_show = new System.Windows.Forms.PictureBox();
      this.pan_picture.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pic_show)).BeginInit();
      this.SuspendLayout();
      // 
      // pan_picture
      // 
      this.pan_picture.AutoScroll = true;
      this.pan_picture.Controls.Add(this.pic_show);
      this.pan_picture.Location = new System.Drawing.Point(0, 0);
      this.pan_picture.Padding = new System.Windows.Forms.Padding(0);
      this.pan_picture.Name = "pan_picture";
      this.pan_picture.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pan_picture.TabIndex = 7;
      this.pan_picture.SizeChanged += new System.EventHandler(this.pan_picture_SizeChanged);
      // 
      // pic_show
      // 
      this.pic_show.Location = new System.Drawing.Point(175, 22);
      this.pic_show.Name = "pic_show";
      this.pic_show.Padding = new System.Windows.Forms.Padding(3);
      this.pic_show.Size = new System.Drawing.Size(667, 520);
      this.pic_show.TabIndex = 2;
      this.pic_show.TabStop = false;
      // 
      // cShowPicture
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.SystemColors.Menu;
      this.thispanel.Controls.Add(this.pan_picture);
      this.tba_showpic = new cJTDevExToolStrip(activeconn, "ShowPicture");
      this.tba_showpic.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.tba_showpic.ItemClicked += new System.EventHandler(this.tba_showpic_ItemClicked);
      this.thispanel.Controls.Add(this.tba_showpic);
      this.Controls.Add(this.thispanel);
      this.Name = "cShowPicture";
      this.Text = "cShowPicture";
      this.pan_picture.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pic_show)).EndInit();
      this.ResumeLayout(false);
      this.Icon = cJTIconLists.getFormIcon();

  }
  #endregion

  /// <summary>
  /// Centres the picture box in the panel. When zoomed wider than the panel, Left becomes negative.
  /// </summary>
  private void pan_picture_SizeChanged(object sender, EventArgs e)
  {
    pic_show.Left = (pan_picture.Width - pic_show.Width)/2;
  }

  /// <summary>
  /// Dispatches on the clicked item's Tag text. "Print" only shows a message, and unknown tags are
  /// ignored.
  /// </summary>
  private void tba_showpic_ItemClicked(object sender, EventArgs e)
  {
    switch (((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString())
    {
      case "Previous":
        tbb_prev_Click();
        break;
      case "RotateRight":
        tbb_rotate_Click();
        break;
      case "RotateLeft":
        tbb_rotateminus_Click();
        break;
      case "Print":
        cUserMessage.ShowMessage("PRINT");
        break;
      case "Copy":
        tbb_copy_Click();
        break;
      case "ZoomIn":
        tbb_zoomplus_Click();
        break;
      case "ZoomOut":
        tbb_zoomminus_Click();
        break;
      case "FullScreen":
        tbb_fullscreen_Click();
        break;
      case "Next":
        tbb_next_Click();
        break;
    }
  }
  
  private void btn_ok_Click(object sender, EventArgs e)
  {
    DialogResult = DialogResult.OK;
    Dispose();
  }

  private void cShowPicture_SizeChanged(object sender, EventArgs e)
  {
    SetPictureSize(false);
  }

  /// <summary>
  /// Wraps from the first image to the last. With an empty list the index becomes -1 and `GetImage`
  /// shows nothing.
  /// </summary>
  private void tbb_prev_Click()
  {
    if (ali_images != null)
    {
      //
      // find prev in list
      //
      cur_index--;
      if (cur_index < 0)
      {
        cur_index = ali_images.Count - 1;
      }
      
      GetImage();
    }
  
  }
    

  /// <summary>
  /// Wraps from the last image back to the first.
  /// </summary>
  private void tbb_next_Click()
  {
    if (ali_images != null)
    {
      //
      // find next in list
      //
      cur_index++;
      if (cur_index > ali_images.Count - 1)
      {
        cur_index = 0;
      }
      
      GetImage();
    }
  }


  /// <summary>
  /// RotateFlip changes `cur_image` in place. `ShowJTImage` then recomputes the ratio, because a
  /// quarter turn swaps width and height.
  /// </summary>
  private void tbb_rotate_Click()
  { 
    if (cur_image == null) return;
    cur_image.RotateFlip(RotateFlipType.Rotate90FlipNone);
    ShowJTImage();
  }

  private void tbb_rotateminus_Click()
  { 
    if (cur_image == null) return;
    cur_image.RotateFlip(RotateFlipType.Rotate270FlipNone);
    ShowJTImage();
  }

  private void tbb_copy_Click()
  {
    if (cur_image == null) return;
    Clipboard.SetDataObject(cur_image);
  }

  /// <summary>
  /// Doubles the picture box at most four times, and only while its width is below five times the
  /// primary monitor width. For example, a 674-wide box on a 1920 monitor, with a 9600 limit, goes
  /// to 1348, 2696, 5392 and 10784, and the count then stops further steps.
  /// </summary>
  private void tbb_zoomplus_Click()
  {
    if (i_zoomcount < 4)
    {
      if (pic_show.Width < SystemInformation.PrimaryMonitorSize.Width * 5)
      { 
        i_zoomcount++;
        pic_show.Scale(new SizeF(2,2));
      }
    }
  }
    

  /// <summary>
  /// The image is removed and the box repainted before halving, and then reassigned and repainted
  /// at the new size.
  /// </summary>
  private void tbb_zoomminus_Click()
  {
    if (i_zoomcount > 0)
    {
      i_zoomcount--;
      Image i_picold = pic_show.Image;
      pic_show.Image = null;
      pic_show.Refresh();
      pic_show.Scale(new SizeF(.5f,.5f));
      pic_show.Image = i_picold;
      pic_show.Refresh();
    }
  }

  /// <summary>
  /// Maximises the window without a border and fits the picture box to the window on the side that
  /// limits it. For example, on a 1920x1080 screen (ratio 1.78), a 906x674 box (ratio 1.34) is the
  /// taller one. It gets height 1080 and width (int)(1080*1.34)=1451. The width and height are read
  /// after maximising, so they are the full-screen size.
  /// </summary>
  private void tbb_fullscreen_Click()
  {
    bfullscreen = true;

    formstate = this.WindowState;
    this.FormBorderStyle = FormBorderStyle.None;
    this.WindowState = FormWindowState.Maximized;
    pan_picture.Location = new Point(0,0);
    
    pic_show.Location = new Point(0,0);

    float f_formratio = (float)Width/(float)Height;
    float f_picratio =(float)pic_show.Width/(float)pic_show.Height;

    if (f_picratio > f_formratio)
    {
      int i_height = (int)(Width/f_picratio);
      pan_picture.Width = Width;
      pic_show.Width = Width;
      pan_picture.Height = i_height;
      pic_show.Height = i_height;
    }
    else
    {
      int i_width = (int)(Height*f_picratio);
      pan_picture.Height = Height;
      pic_show.Height = Height;
      pan_picture.Width = i_width;
      pic_show.Width = i_width;
    }
    tba_showpic.Visible = false ;
 }

  private string getText()
  {
    string s_text = ".";
    int i_length = 0;
    i_length = Convert.ToInt32(Math.Round(Width/7.90,0));
    for (int i = 0; i < i_length; i++)
    {
      s_text = " " + s_text;
    }
    return s_text;
  }

    }
}

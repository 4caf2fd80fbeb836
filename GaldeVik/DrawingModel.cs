/*
 * Wraps one DWG drawing loaded into a Teigha Database. It answers geometry, layer and layout
 * questions about model-space entities, which are named by hexadecimal handle strings. It also
 * stores per-drawing plot settings and drawing-object settings as XML text in a registry table.
 * Open closes any earlier state, reads the file and makes it the working database, then loads the
 * stored settings. The settings can only be found once DrawingId is set, because each registry key
 * is DrawingId plus a settings id. Handle lookups go through a lazily built handle-to-ObjectId
 * index of model space, which Close discards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace GaldeVik
{
  /// <summary>
  /// Holds at most one open drawing at a time; Dispose and Close release it, and Open replaces it.
  /// </summary>
  public class DrawingModel : IDisposable
  {
    /// <summary>
    /// From object handle
    /// </summary>
    private Dictionary<Int64, ObjectId> _objectIndex = new Dictionary<long, ObjectId>() ;

    /// <summary>
    /// Leaves Database null, so Open must run before any query that reads the drawing.
    /// </summary>
    public DrawingModel()
    {
    }
    
    /// <summary>
    /// Draw object settings of cad objects part of drawings
    /// </summary>
    public List<CadDrawingSettings> DrawingSettingsList { get; set; }

    /// <summary>
    /// Gets and sets current layout name of CAD drawing
    /// </summary>
    public string CurrentLayoutName
    {
      get
      {
        // Makes this drawing the host's working database before reading LayoutManager.Current, so
        // the layout name reported belongs to this Database and not to another drawing.
        if (HostApplicationServices.WorkingDatabase != Database)
          HostApplicationServices.WorkingDatabase = Database;

        if (LayoutManager.Current != null)
          return LayoutManager.Current.CurrentLayout;

        // Returns null when the host has no current layout manager.
        return null;
      }

      set
      {
        // The setter needs the same working-database switch as the getter, so the new layout name
        // is applied to this drawing.
        if (HostApplicationServices.WorkingDatabase != Database)
          HostApplicationServices.WorkingDatabase = Database;

        // Without a layout manager the assignment is silently dropped.
        if (LayoutManager.Current != null)
          LayoutManager.Current.CurrentLayout = value;
      }
    }

    /// <summary>
    /// Handle to cad drawing teigha
    /// </summary>
    public Database Database { get; private set; }

    /// <summary>
    /// Path and file for open cad drawing
    /// </summary>
    public string DrawingName { get; private set; }


    /// <summary>
    /// Include cad title in next plot
    /// </summary>
    public bool IncludeCadTitleInPlot { get; private set; }

    /// <summary>
    /// Include cad legends in next plot
    /// </summary>
    public bool IncludeCadLegendsInPlot { get; private set; }

    /// <summary>
    /// Set in Open from DatabaseHelper.GetModelSpaceUnitAsMeters for the loaded drawing; Close does
    /// not reset it.
    /// </summary>
    public double Unit { get; private set; }

    /// <summary>
    /// Prefix of every registry key; while it is null or empty, SaveSettingsToDb and
    /// LoadSettingsFromDb return without touching the table.
    /// </summary>
    private string DrawingId { get; set; }

    /// <summary>
    /// Releases the drawing and clears the drawing id, name, settings list and handle index,
    /// swallowing any exception; Unit and the two plot-include flags keep their last values.
    /// </summary>
    public void Close()
    {
      try
      {
        if (Database != null)
        {
          Database.Dispose();
          // Nulling after Dispose makes a repeated Close skip the dispose step.
          Database = null;
        }

        // Stops the host from keeping the disposed database as its working database.
        HostApplicationServices.WorkingDatabase = null;

        DrawingId = null;
        DrawingName = null;
        DrawingSettingsList = null;
        // A null index makes the next GetObject rebuild it from the drawing opened later.
        _objectIndex = null;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The order matters: earlier state is closed first, the file is read, and only then are the id
    /// and settings assigned, because the settings loads need DrawingId.
    /// </summary>
    public void Open(string drawingId, string drawingName)
    {
      // Resets _objectIndex to null, so the first handle lookup after this Open indexes the new
      // drawing.
      Close();

      // Creates an empty database without a default drawing, to be filled by ReadDwgFile.
      Database = new Database(false, false);
      try
      {
        // Opens the file for reading while letting other readers share it; the empty string is the
        // password argument.
        Database.ReadDwgFile(drawingName, FileOpenMode.OpenForReadAndReadShare, false, "");
        HostApplicationServices.WorkingDatabase = Database;                

        Unit = DatabaseHelper.GetModelSpaceUnitAsMeters(Database);
        
        // Must be set before the two loads below, because LoadSettingsFromDb returns early while
        // DrawingId is empty.
        DrawingId            = drawingId;
        DrawingName          = drawingName;    
        // Defaults that apply when no stored model-layout plot settings exist;
        // LoadPlotSettingsFromDb may overwrite them.
        IncludeCadTitleInPlot      = true;
        IncludeCadLegendsInPlot    = true;    
        
        LoadPlotSettingsFromDb();
        LoadCadDrawingSettingsFromDb();
      }
      catch (Exception)
      {
        // Any failure while reading or loading leaves nothing half-open; the exception is then
        // passed on to the caller.
        Close();
        throw;
      }
    }

    /// <summary>
    /// Copies the fields of a Teigha PlotSettings into a CadPlotSettings, serializes it to XML and
    /// stores it in the CadPlotSettings section under the key DrawingId_layoutName. For example,
    /// drawing id 12 and layout Model give the key 12_Model.
    /// </summary>
    public void SavePlotSettingsToDb(string cadLayoutName, PlotSettings teighaPlotSettings, bool includeCadTitleInPlot, bool includeCadLegendsInPlot )
    {
      var plotSettings = new CadPlotSettings();

      plotSettings.PlotConfigurationName = teighaPlotSettings.PlotConfigurationName;
      plotSettings.CanonicalMediaName    = teighaPlotSettings.CanonicalMediaName;
      plotSettings.PlotRotation          = teighaPlotSettings.PlotRotation;
      plotSettings.PlotType              = teighaPlotSettings.PlotType;

      // The plot window is stored as four separate numbers, so the XML holds plain doubles and not
      // Teigha geometry types.
      plotSettings.PlotWindowAreaMinX     = teighaPlotSettings.PlotWindowArea.MinPoint.X;
      plotSettings.PlotWindowAreaMinY     = teighaPlotSettings.PlotWindowArea.MinPoint.Y;
      plotSettings.PlotWindowAreaMaxX     = teighaPlotSettings.PlotWindowArea.MaxPoint.X;
      plotSettings.PlotWindowAreaMaxY     = teighaPlotSettings.PlotWindowArea.MaxPoint.Y;
      plotSettings.PlotOriginX            = teighaPlotSettings.PlotOrigin.X;
      plotSettings.PlotOriginY            = teighaPlotSettings.PlotOrigin.Y;

      plotSettings.PlotCentered           = teighaPlotSettings.PlotCentered;
      plotSettings.UseStandardScale       = teighaPlotSettings.UseStandardScale;
      plotSettings.StdScaleType           = teighaPlotSettings.StdScaleType;

      // The custom scale is kept as numerator and denominator even when a standard scale is in
      // use, so a later switch back to a custom scale can restore it.
      plotSettings.CustomPrintScaleNumerator   = teighaPlotSettings.CustomPrintScale.Numerator;
      plotSettings.CustomPrintScaleDenominator = teighaPlotSettings.CustomPrintScale.Denominator;

      plotSettings.PlotPaperUnits         = teighaPlotSettings.PlotPaperUnits;

      // Title and legend inclusion are only kept for the model layout; every paper layout stores
      // false for both.
      if (teighaPlotSettings.ModelType)
      {
        plotSettings.IncludeCadTitleInPlot = includeCadTitleInPlot;
        plotSettings.IncludeCadLegendsInPlot = includeCadLegendsInPlot;
      }
      else
      {
        plotSettings.IncludeCadTitleInPlot = false;
        plotSettings.IncludeCadLegendsInPlot = false;
      }

      // XmlSerializer writes the whole object into a string, which becomes the registry value.
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(CadPlotSettings));
      StringWriter stringWriter = new StringWriter();
      xmlSerializer.Serialize(stringWriter, plotSettings);
      string settingsValue = stringWriter.ToString();

      SaveSettingsToDb("CadPlotSettings", cadLayoutName, settingsValue);

      // The in-memory flags change only for model-layout settings. Because SaveSettingsToDb
      // reports errors itself without throwing, they change even when the write failed.
      if (teighaPlotSettings.ModelType)
      {
        IncludeCadTitleInPlot = includeCadTitleInPlot;
        IncludeCadLegendsInPlot = includeCadLegendsInPlot;
      }
    }

    /// <summary>
    /// Replaces one registry row: inside one transaction it deletes any row for this application,
    /// section, key and current database user, then inserts the new value. Each user therefore
    /// keeps a separate copy. Failures are rolled back and never reach the caller; a
    /// DatabaseException is shown to the user as a message.
    /// </summary>
    public void  SaveSettingsToDb( string settingsType, string settingsId, string settingsValue )
    { 
      try
      {
        // No drawing is open, so nothing is written and no transaction is started.
        if ( string.IsNullOrEmpty(DrawingId)  )
          return;

        // The handler reports success with the string "OK"; any other text is turned into a
        // DatabaseException and handled by the catch below.
        string retStr = ActiveDatabase.DatabaseHandler.BeginTransaction() ;
        if ( retStr != "OK" ) 
          throw new DatabaseException(retStr); 

        int    retVal ;
        string settingsApplication;
        string settingsSection;
        string settingsKey;
        string strSQL;

        // The same fixed application name is used by LoadSettingsFromDb, so both methods address
        // the same rows.
        settingsApplication = "GARDETO FDV";
        settingsSection     = settingsType;
        settingsKey         = DrawingId + "_" + settingsId;

        // Quotes are doubled before the key is cut to 50 characters, and LoadSettingsFromDb
        // repeats both steps, so equal arguments give equal keys. For example, a 40-character id
        // plus "_" plus a 12-character layout name gives 53 characters, and the first 50 are kept.
        settingsKey = settingsKey.Replace("'", "''");
        if (settingsKey.Length > 50)
          settingsKey = settingsKey.Substring(0, 50);
      
        retVal    = -1 ;
        // USER in the SQL is the database session user, so the delete only touches the caller's
        // own rows.
        strSQL    = string.Format("delete from fsregistry where fsapplication = '{0}' and fssection = '{1}' and fskey = '{2}' and fsuser_code = USER", settingsApplication, settingsSection == null ? null : settingsSection.Replace("'", "''"), settingsKey);
        // The number of deleted rows is not checked, because finding no row is normal for a first
        // save.
        retVal    = FDVLib.HelpClasses.ExecuteNonQuery(ActiveDatabase.DatabaseHandler, strSQL);

        retVal = -1 ;
        string strVal = settingsValue;
        // Uses positional placeholders, so the four NewParameterValue calls below must stay in the
        // same order as the columns they fill.
        strSQL    = "insert into fsregistry (fsapplication, fssection, fskey, fsuser_code, fsvalue) values (?, ?, ?, USER, ?)";
        ActiveDatabase.DatabaseHandler.NewInsertCommand(strSQL);
        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "fsApplication", "varchar2",    0, settingsApplication);
        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "fsSection", "varchar2",        0, settingsSection );
        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "fsKey", "varchar2",            0, settingsKey);
        ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "fsValue", "varchar2",          0, strVal);
        // retVal receives the handler's insert count; only the returned status string is checked.
        retStr = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL( ref retVal ) ;

        if ( retStr != "OK" ) 
          throw new DatabaseException(retStr); 

        // The commit happens only after both the delete and the insert succeeded, so a failed
        // insert does not leave the old row deleted.
        retStr = ActiveDatabase.DatabaseHandler.Commit() ;
        if ( retStr != "OK" ) 
          throw new DatabaseException(retStr); 
      }
      catch (DatabaseException dbExc)
      {
        // The user sees this fixed prefix followed by the database's own message text.
        string msgStr = "Feil ved skriving av CAD settinger til databasen: " ;
        ActiveDatabase.DatabaseHandler.Rollback() ;
        cUserMessage.ShowMessage(msgStr + dbExc.DatabaseMessage);
      }
      catch (Exception )
      {
        // Any other exception is rolled back silently.
        ActiveDatabase.DatabaseHandler.Rollback() ;
      }
    }

    /// <summary>
    /// Reads the value of the first matching registry row into settingsValue. The value is left as
    /// passed in when no drawing is open, no row matches or any error occurs, so callers pass null
    /// and test the result with IsNullOrEmpty.
    /// </summary>
    public void LoadSettingsFromDb(string settingsType, string settingsId, ref string settingsValue)
    {
      try
      {
        if (string.IsNullOrEmpty(DrawingId))
          return;

        string settingsApplication;
        string settingsSection;
        string settingsKey;
        string strSQL;

        settingsApplication = "GARDETO FDV";
        settingsSection     = settingsType;
        settingsKey         = DrawingId + "_" + settingsId;

        // Builds the key exactly as SaveSettingsToDb does, so a saved value can be found again.
        settingsKey = settingsKey.Replace("'", "''");
        if (settingsKey.Length > 50)
          settingsKey = settingsKey.Substring(0, 50);

        DataTable dataTable = new DataTable();
        strSQL = string.Format("select fsvalue from fsregistry where fsapplication = '{0}' and fssection = '{1}' and fskey = '{2}' and fsuser_code = USER", settingsApplication, settingsSection == null ? null : settingsSection.Replace("'", "''"), settingsKey);
        string returnString = ActiveDatabase.DatabaseHandler.GetDataTable(dataTable, strSQL);
        if (returnString != "OK")
          throw new DatabaseException(returnString);

        // No row yet leaves the caller's value unchanged.
        if (dataTable.Rows.Count == 0)
          return;

        settingsValue = dataTable.Rows[0]["fsvalue"].ToString();
      }
      catch (DatabaseException dbExc)
      {
        // Read failures are only shown to the user; the caller continues with its unchanged value.
        cUserMessage.ShowMessage("Feil ved lesing av CAD settinger fra databasen: " + dbExc.DatabaseMessage);
      }
      catch (Exception )
      {
      }
    }

    /// <summary>
    /// Serializes the whole DrawingSettingsList as one XML value, so each save overwrites all
    /// stored drawing settings for the drawing. A null list is skipped; an empty list is stored.
    /// </summary>
    public void SaveCadDrawingSettingsToDb()
    {
      if (DrawingSettingsList == null)
        return;

      XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<CadDrawingSettings>));
      StringWriter stringWriter = new StringWriter();
      xmlSerializer.Serialize(stringWriter, DrawingSettingsList);
      string settingsValue = stringWriter.ToString();

      // All drawing settings for one drawing share the single settings id "FENRIVIO" under the
      // CadDrawingSettings section.
      string settingsId = "FENRIVIO";
      SaveSettingsToDb("CadDrawingSettings", settingsId, settingsValue);
    }

    /// <summary>
    /// Picks one model-space entity for a pick rectangle and returns its hex handle, or null when
    /// nothing qualifies. Area entities containing the rectangle's midpoint compete by smallest
    /// area. Composite entities whose extents contain the midpoint compete the same way. A linear
    /// entity touching the rectangle wins at once and ends the scan. With b_inimported set, only
    /// handles listed in imp_obj's cad_object_handle column are chosen.
    /// </summary>
    public string FindClosestEntity(double worldX1, double worldY1, double worldX2, double worldY2, System.Data.DataTable imp_obj, bool b_inimported)
    {
      string foundObjHandle = null;
      bool   foundClosedBlock = false;
      // Smallest area accepted so far; it starts at MaxValue so the first real candidate is always
      // smaller.
      double closestTextToSelect = double.MaxValue;

      // The midpoint of the rectangle, for example (5, 2, 0) for the corners (0, 0) and (10, 4),
      // is the test point for area and composite entities.
      Point3d midPoint  = new Point3d((worldX2 - worldX1) / 2.0 + worldX1, (worldY2 - worldY1) / 2.0 + worldY1, 0);
      Point3d minPoint  = new Point3d(worldX1, worldY1, 0);
      Point3d maxPoint  = new Point3d(worldX2, worldY2, 0);

      foreach (Entity xEntity in DatabaseHelper.ModelSpaceEntities(Database))
      {
        // Hidden entities are never candidates.
        if ( !EntityHelper.IsVisible(xEntity) )
          continue;

        GraphicType graphicType = EntityHelper.GetGraphicType(xEntity); 
        
        switch (graphicType)
        {
          case GraphicType.Areal:
            Point3d[] entityPoints = EntityHelper.GetPoints(xEntity);
            // Fewer than three points cannot enclose an area, so the entity is skipped.
            if (entityPoints == null || entityPoints.Length < 3)
              break;

            Point3d minExtent = xEntity.GeometricExtents.MinPoint;
            Point3d maxExtent = xEntity.GeometricExtents.MaxPoint;
            
            if ( GeometryHelper.IsInside(midPoint, entityPoints, minExtent, maxExtent) )
            {
              double closestTextToSelectNew = GeometryHelper.Area(entityPoints) ;
              if (foundObjHandle != null)
              {
                // Nested areas resolve to the innermost one. For example, if a 500-unit building
                // is accepted first and a 20-unit room also contains the midpoint, the room
                // replaces it.
                if (closestTextToSelectNew < closestTextToSelect)
                {
                  string objHandleToTest = HexConverter.ToHexString(xEntity.ObjectId.Handle.Value);
                  
                  if ( b_inimported )
                  {
                    // The filter compares hex text, which has no quote characters inside the
                    // literal.
                    if  ( imp_obj != null && (imp_obj.Select("cad_object_handle='" + objHandleToTest + "'")).Length > 0  ) 
                    {
                      closestTextToSelect = closestTextToSelectNew ;
                      foundObjHandle = HexConverter.ToHexString(xEntity.ObjectId.Handle.Value);
                    }
                  }
                  else
                  {
                    closestTextToSelect = closestTextToSelectNew ;
                    foundObjHandle = HexConverter.ToHexString(xEntity.ObjectId.Handle.Value);
                  }
                }
              }
              else
              {
                // For the first candidate the handle is set first and then cleared again when the
                // import filter rejects it, leaving closestTextToSelect at MaxValue.
                foundObjHandle = HexConverter.ToHexString(xEntity.ObjectId.Handle.Value);

                if (b_inimported)
                {
                  if (imp_obj != null && (imp_obj.Select("cad_object_handle='" + foundObjHandle + "'")).Length > 0)
                  {
                    closestTextToSelect = closestTextToSelectNew;
                  }
                  else
                  {
                    foundObjHandle = null;
                  }
                }
                else
                  closestTextToSelect = closestTextToSelectNew;
              }
            }
            break;

          case GraphicType.Composite:
            // An entity whose extents or points cannot be read is skipped, and the scan continues.
            try
            {
              if ( GeometryHelper.IsInsideExtents(midPoint, xEntity.GeometricExtents.MinPoint, xEntity.GeometricExtents.MaxPoint) )
              {
                double distance   = GeometryHelper.Area(EntityHelper.GetPoints(xEntity));
                // A zero area becomes MaxValue, so such a composite loses to any entity with a
                // real area but can still be chosen when nothing else has been found.
                if ( 0 == distance )
                  distance = double.MaxValue;

                if (foundObjHandle == null || (distance < closestTextToSelect ))
                {

                  string objHandleToTest = HexConverter.ToHexString(xEntity.ObjectId.Handle.Value);
                  
                  if ( b_inimported )
                  {
                    if ( imp_obj.Select("cad_object_handle='" + objHandleToTest + "'").Length > 0  ) 
                    {
                      foundObjHandle = objHandleToTest;
                    }
                  }
                  else
                  { 
                    foundObjHandle = objHandleToTest;
                  }

                  if (distance < closestTextToSelect)
                    closestTextToSelect = distance;
                }
              }
            }
            catch (Exception )
            {
            }
            break;

          case GraphicType.Linear:
            try
            {
              Point3d[] points = EntityHelper.GetPoints( xEntity );

              // Linear entities are tested against the whole rectangle, not just its midpoint, and
              // need at least two points.
              if ( points != null && points.Length >= 2 && GeometryHelper.TouchExtents(points, minPoint, maxPoint) )
              {
                string handleToTest = HexConverter.ToHexString(xEntity.ObjectId.Handle.Value);

                if ( b_inimported )
                {
                  if (imp_obj.Select("cad_object_handle='" + handleToTest + "'").Length  > 0)
                  {
                    // Marks a linear hit, which stops the foreach below and overrides any area or
                    // composite chosen earlier.
                    foundClosedBlock = true;
                    foundObjHandle  = handleToTest;
                  }
                }
                else
                {
                  foundClosedBlock = true;
                  foundObjHandle  = handleToTest;
                }
              }
            }
            catch (Exception )
            {
            }
            break;
          default:
            break;
        }

        // Entities after a linear hit are never examined, so the order in which model space is
        // enumerated decides between several touching lines.
        if ( foundClosedBlock )
          break;
      }

      return foundObjHandle;
    }

    /// <summary>
    /// Returns the hex handles of model-space entities whose points pass
    /// GeometryHelper.IsInsideExtents against the given rectangle. Entities without points are
    /// skipped, and hidden entities are not filtered out.
    /// </summary>
    public IList<string> FindEntitiesWithin(double worldX1, double worldY1, double worldX2, double worldY2)
    {
      
      List<string> foundObjects = new List<string>() ;
      
      foreach (Entity xEntity in DatabaseHelper.ModelSpaceEntities(Database))
      {
        Point3d[] points = EntityHelper.GetPoints(xEntity);
        if (points == null || points.Length == 0)
          continue;
      
        Point3d minPoint  = new Point3d(worldX1, worldY1, 0);
        Point3d maxPoint  = new Point3d(worldX2, worldY2, 0);

        if ( GeometryHelper.IsInsideExtents(points, minPoint, maxPoint))
          foundObjects.Add(HexConverter.ToHexString(xEntity.ObjectId.Handle.Value));
      }

      return foundObjects;
    }

    /// <summary>
    /// Lists the hex handle of every model-space entity whose graphic type is not None, in
    /// enumeration order.
    /// </summary>
    public IList<string> GetAllEntities()
    {

      List<string> foundObjects = new List<string>() ;
      
      foreach (Entity xEntity in DatabaseHelper.ModelSpaceEntities(Database))
      {
        if (EntityHelper.GetGraphicType(xEntity) != GraphicType.None)
          foundObjects.Add(HexConverter.ToHexString(xEntity.Handle.Value));
      }

      return foundObjects;
    }

    /// <summary>
    /// Returns the handle of the first model-space entity with a graphic type other than None, or
    /// an empty string (not null) when there is none.
    /// </summary>
    public string FindFirstEntity()
    {
      string firstEntity = "" ;
      
      GraphicType  graphicType;
      foreach (Entity xEntity in DatabaseHelper.ModelSpaceEntities(Database))
      {
        graphicType  = EntityHelper.GetGraphicType( xEntity );
        if (  graphicType != GraphicType.None)
        {
          firstEntity = HexConverter.ToHexString(xEntity.Handle.Value);
          break;
        }
      }

      return firstEntity;
    }

    public ObjectId GetActiveViewPortId()
    {      
      return Aux.active_viewport_id(Database) ;
    }

    /// <summary>
    /// Computes the paper-space layout's extents into bbox and returns false when they collapse to
    /// one point. With viewports, the first entry in the viewport list is skipped, the geometric
    /// extents of the rest are merged, and the result is transformed by the view's ViewingMatrix.
    /// Without viewports, the layout's own Extents are used untransformed.
    /// </summary>
    public bool GetLayoutExtents(Teigha.GraphicsSystem.View pView, ref BoundBlock3d bbox)
    {
      BlockTable blockTable = (BlockTable)Database.BlockTableId.GetObject(OpenMode.ForRead);

      try
      {
        ObjectId btrId;
        btrId = blockTable[BlockTableRecord.PaperSpace];
        BlockTableRecord btr = (BlockTableRecord)btrId.GetObject(OpenMode.ForRead);

        Layout layout;
        layout = (Layout)btr.LayoutId.GetObject(OpenMode.ForRead);
        Extents3d extents = new Extents3d();
        if (layout.GetViewports().Count > 0)
        {
          bool first = true;
          foreach (ObjectId viewId in layout.GetViewports())
          {
            // The first viewport returned is skipped, and only later viewports contribute to the
            // merged extents.
            if (!first)
            {
              Viewport vport = (Viewport)viewId.GetObject(OpenMode.ForRead);
              extents.AddExtents(vport.GeometricExtents);
            }
            else
              first = false;
          }
          extents.TransformBy(pView.ViewingMatrix);
          bbox.Set(extents.MinPoint, extents.MaxPoint);
        }
        else
        {
          extents = layout.Extents;
        }
        bbox.Set(extents.MinPoint, extents.MaxPoint);
        return extents.MinPoint != extents.MaxPoint;
      }
      finally
      {
        // The block table opened at the start is disposed here, even when a lookup in between
        // throws.
        if (blockTable != null)
        {
          blockTable.Dispose();
        }
      }
    }

    /// <summary>
    /// Returns the keys of the layout dictionary in dictionary order; unlike GetLayerNames, they
    /// are not sorted.
    /// </summary>
    public IList<string> GetLayoutNames()
    {
      IList<string> layoutNames = new List<string>();
      // The dictionary is opened outside the try, so the finally block only disposes it once it
      // was actually obtained.
      DBDictionary layDictId = (DBDictionary)Database.LayoutDictionaryId.GetObject(OpenMode.ForRead);
      try
      {
        
        foreach (DBDictionaryEntry entry in layDictId)
        {
          layoutNames.Add(entry.Key);
        }
      }
      finally
      {
        if (layDictId != null)
        {
          layDictId.Dispose();
        }
      }
      return layoutNames;
    }

    /// <summary>
    /// Returns None when the handle is not in the index.
    /// </summary>
    public GraphicType GetObjectGraphicType(string hexhandle)
    {
      using (DBObject obj = GetObject(hexhandle))
      {
        if (obj != null)
        {
          return EntityHelper.GetGraphicType(obj);
        }
      }
      return GraphicType.None;
    }

    /// <summary>
    /// Returns the object's points transformed by the matrix, or null when the handle is not found.
    /// </summary>
    public Point3d[] GetObjectPointsTransformedBy(string hexhandle, Matrix3d matrix)
    {
      Point3d[] graphics = null;
      using (DBObject obj = GetObject(hexhandle))
      {
        if (obj != null)
        {
          graphics = EntityHelper.GetPointsTransformedBy(obj, matrix);
        }
      }
      return graphics;
    }


    /// <summary>
    /// The handle must name an indexed entity, because the result of GetObject is cast and read
    /// directly.
    /// </summary>
    public void GetObjectExtents(string hexhandle, out Point3d minExtents, out Point3d maxExtents)
    {
      using (Entity e=(Entity)GetObject(hexhandle))
      {
        minExtents = e.GeometricExtents.MinPoint;
        maxExtents = e.GeometricExtents.MaxPoint;
      }
    }

    public Point3d[] GetObjectPoints(string hexhandle)
    {
      Point3d[] graphics = null;
      using (DBObject obj = GetObject(hexhandle))
      {
        if (obj != null)
        {
          graphics = EntityHelper.GetPoints(obj);
        }
      }
      return graphics;
    }

    /// <summary>
    /// The looked-up object, which is null for an unknown handle, is handed straight to
    /// EntityHelper; the same holds for GetObjectName and GetObjectAttributes.
    /// </summary>
    public IList<string> GetObjectTexts(string hexhandle)
    {
      using (DBObject obj = GetObject(hexhandle))
      {
        return EntityHelper.GetTexts(obj);
      }
    }

    public string GetObjectName(string hexhandle)
    {
      using (DBObject obj = GetObject(hexhandle))
      {
        return EntityHelper.GetName(obj);
      }
    }

    /// <summary>
    /// Returns the extended data as an array, or null when the object carries none.
    /// </summary>
    public TypedValue[] GetObjectXData(string hexhandle)
    {
      using (DBObject obj = GetObject(hexhandle))
      {
        return obj.XData != null ? obj.XData.AsArray() : null;
      }
    }

    public IDictionary<string, string> GetObjectAttributes(string hexhandle)
    {
      using (DBObject obj = GetObject(hexhandle))
      {
        return EntityHelper.GetAttributes(obj);
      }
    }

    /// <summary>
    /// Returns the block transform of a block reference or multi-insert, and null for any other
    /// object or an unknown handle.
    /// </summary>
    public Matrix3d? GetObjectTransformation(string hexhandle)
    {
      using (DBObject obj = GetObject(hexhandle))
      {
        if (obj != null)
        {
          if (obj is BlockReference)
            return ((BlockReference)obj).BlockTransform;
          else if (obj is MInsertBlock)
            return ((MInsertBlock)obj).BlockTransform;
        }
      }
      return null;
    }

    /// <summary>
    /// Lists the hex handles of the entities inside the block definition used by a block reference
    /// or multi-insert. Member entities are not in model space, so the BlockReference branch also
    /// adds them to _objectIndex, which lets later handle lookups open them.
    /// </summary>
    public IList<string> GetObjectComponents(string hexhandle)
    {
      IList<string> components = new List<string>();
      using (DBObject obj = GetObject(hexhandle))
      {
        if (obj != null)
        {
          if (obj is BlockReference)
          {
            ObjectId blockTableRecordId = ((BlockReference)obj).BlockTableRecord;
            using (BlockTableRecord blockTableRecord = (BlockTableRecord)blockTableRecordId.GetObject(OpenMode.ForRead))
            {
              foreach (ObjectId id in blockTableRecord)
              {
                // The check keeps Dictionary.Add from throwing when the same block is expanded
                // twice.
                if (!_objectIndex.ContainsKey(id.Handle.Value))
                  _objectIndex.Add(id.Handle.Value, id);
                components.Add(HexConverter.ToHexString(id.Handle.Value));
              }
            }
          }
          else if (obj is MInsertBlock)
          {
            ObjectId blockTableRecordId = ((MInsertBlock)obj).BlockId;
            using (BlockTableRecord blockTableRecord = (BlockTableRecord)blockTableRecordId.GetObject(OpenMode.ForRead))
            {
              foreach (ObjectId id in blockTableRecord)
              {
                components.Add(HexConverter.ToHexString(id.Handle.Value));
              }
            }
          }
        }
      }
      return components;
    }

    /// <summary>
    /// Reads every layer record inside one transaction and returns the names sorted with the
    /// default string comparison.
    /// </summary>
    public IList<string> GetLayerNames()
    {
      List<string> layerNames = new List<string>();
      using (Transaction tr = Database.TransactionManager.StartTransaction())
      {
        using (LayerTable lyrTbl = (LayerTable)tr.GetObject(Database.LayerTableId, OpenMode.ForRead))
        {
          foreach (ObjectId id in lyrTbl)
          {
            using (LayerTableRecord ltr = (LayerTableRecord)tr.GetObject(id, OpenMode.ForRead))
            {
              layerNames.Add(ltr.Name);
            }
          }
        }
        tr.Commit();
      }
      layerNames.Sort();
      return layerNames;
    }

    public string GetObjectLayerName(string hexhandle)
    {
      string layerName = null;
      using (Entity xEntity = GetObject(hexhandle) as Entity)
      {
        if (xEntity != null)
        {
          layerName = xEntity.Layer;
        }
      }
      return layerName;
    }

    /// <summary>
    /// Matches the layer name exactly and case-sensitively. Only the layer's Off state is
    /// considered, and an unknown name returns false.
    /// </summary>
    public bool IsLayerVisible(string layerName)
    {
      bool visible = false;
      using (Transaction tr = Database.TransactionManager.StartTransaction())
      {
        using (LayerTable lyrTbl = (LayerTable)tr.GetObject(Database.LayerTableId, OpenMode.ForRead))
        {
          foreach (ObjectId id in lyrTbl)
          {
            using (LayerTableRecord ltr = (LayerTableRecord)tr.GetObject(id, OpenMode.ForRead))
            {
              if (ltr.Name == layerName)
              {
                visible = !ltr.IsOff;
                break;
              }
            }
          }
        }
        tr.Commit();
      }
      return visible;
    }

    /// <summary>
    /// Flips the Off state of the named layer, commits the change and returns the new visibility.
    /// An unknown name changes nothing and returns false.
    /// </summary>
    public bool ToggleLayerVisibility(string layerName)
    {
      bool visible = false;
      using (Transaction tr = Database.TransactionManager.StartTransaction())
      {
        using (LayerTable lyrTbl = (LayerTable)tr.GetObject(Database.LayerTableId, OpenMode.ForRead))
        {
          foreach (ObjectId id in lyrTbl)
          {
            using (LayerTableRecord ltr = (LayerTableRecord)tr.GetObject(id, OpenMode.ForWrite))
            {
              if (ltr.Name == layerName)
              {
                ltr.IsOff = !ltr.IsOff;
                visible = !ltr.IsOff;
                break;
              }
            }
          }
        }
        tr.Commit();
      }
      return visible;
    }

    /// <summary>
    /// Applies stored plot settings to every layout of the drawing. Each layout is opened for write
    /// because PlotSettingsValidator changes it in place. An exception outside the per-layout load
    /// ends the loop silently.
    /// </summary>
    private void LoadPlotSettingsFromDb()
    {
      try
      {
        if (Database == null)
          return;

        using (DBDictionary pDBDictionary = (DBDictionary)Database.LayoutDictionaryId.GetObject(OpenMode.ForRead))
        {
          foreach (DBDictionaryEntry entry in pDBDictionary)
          {
            string cadLayoutName = entry.Key;
            // A Layout is a PlotSettings, so it can be passed directly to the per-layout overload.
            PlotSettings teighaPlotSettings = (Layout)entry.Value.GetObject(OpenMode.ForWrite);

            LoadPlotSettingsFromDb(cadLayoutName, teighaPlotSettings);
          }
        }
      }
      catch (Exception )
      {
      }
    }

    /// <summary>
    /// Reads the XML stored for one layout and pushes its values through PlotSettingsValidator in a
    /// fixed order: device and media, rotation, plot type, window, origin, centering, scale and
    /// paper units. Missing, unreadable or rejected values end the load silently, leaving the
    /// remaining settings unchanged.
    /// </summary>
    private void LoadPlotSettingsFromDb(string cadLayoutName, PlotSettings teighaPlotSettings)
    {
      try
      {
        string settingsValue = null;
        LoadSettingsFromDb("CadPlotSettings", cadLayoutName, ref settingsValue);
        if (string.IsNullOrEmpty(settingsValue))
         return;

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(CadPlotSettings));
        StringReader stringReader = new StringReader(settingsValue);
        CadPlotSettings plotSettings = (CadPlotSettings)xmlSerializer.Deserialize(stringReader);

        PlotSettingsValidator teighaPlotValidator = PlotSettingsValidator.Current;

        teighaPlotValidator.SetPlotConfigurationName(teighaPlotSettings, plotSettings.PlotConfigurationName, plotSettings.CanonicalMediaName);
        teighaPlotValidator.SetPlotRotation(teighaPlotSettings, plotSettings.PlotRotation);

        Extents2d window = new Teigha.DatabaseServices.Extents2d(0.0, 0.0, 0.0, 0.0);
        // When switching to Window type and the layout's current window is all zeros, a 1x1 window
        // is set first so the type change does not meet a zero-size window; the stored window
        // replaces it just below.
        if (plotSettings.PlotType == PlotType.Window)
        {
          if (teighaPlotSettings.PlotWindowArea.IsEqualTo(window))
          {
            Extents2d extents = new Extents2d(0.0, 0.0, 1.0, 1.0);
            teighaPlotValidator.SetPlotWindowArea(teighaPlotSettings, extents);
          }
        }
        teighaPlotValidator.SetPlotType(teighaPlotSettings, plotSettings.PlotType);

        Extents2d extents2 = new Extents2d(plotSettings.PlotWindowAreaMinX, plotSettings.PlotWindowAreaMinY, plotSettings.PlotWindowAreaMaxX, plotSettings.PlotWindowAreaMaxY);
        teighaPlotValidator.SetPlotWindowArea(teighaPlotSettings, extents2);

        Point2d origin = new Teigha.Geometry.Point2d(plotSettings.PlotOriginX, plotSettings.PlotOriginY);
        teighaPlotValidator.SetPlotOrigin(teighaPlotSettings, origin);

        teighaPlotValidator.SetPlotCentered(teighaPlotSettings, plotSettings.PlotCentered);

        // Applies either the stored standard scale or the custom ratio. For example, numerator 1
        // and denominator 100 apply one paper unit per hundred drawing units.
        if (plotSettings.UseStandardScale)
        {
          teighaPlotValidator.SetStdScaleType(teighaPlotSettings, plotSettings.StdScaleType);
        }
        else
        {
          CustomScale customScale = new CustomScale(plotSettings.CustomPrintScaleNumerator, plotSettings.CustomPrintScaleDenominator);
          teighaPlotValidator.SetCustomPrintScale(teighaPlotSettings, customScale);
        }

        teighaPlotValidator.SetPlotPaperUnits(teighaPlotSettings, plotSettings.PlotPaperUnits);

        // Only the model layout supplies the title and legend flags, matching
        // SavePlotSettingsToDb, which stores false for paper layouts.
        if (teighaPlotSettings.ModelType)
        {
          IncludeCadTitleInPlot = plotSettings.IncludeCadTitleInPlot;
          IncludeCadLegendsInPlot = plotSettings.IncludeCadLegendsInPlot;
        }
      }
      catch (Exception )
      {
      }
    }

    /// <summary>
    /// Replaces DrawingSettingsList with the stored list. The list is reset to empty first, so a
    /// missing row or unreadable XML leaves an empty, non-null list, which
    /// SaveCadDrawingSettingsToDb would then store.
    /// </summary>
    private void LoadCadDrawingSettingsFromDb()
    {
      try
      {
        DrawingSettingsList = new List<CadDrawingSettings>();

        string settingsId = "FENRIVIO";
        string settingsValue = null;
        LoadSettingsFromDb("CadDrawingSettings", settingsId, ref settingsValue);
        if (string.IsNullOrEmpty(settingsValue))
          return;

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<CadDrawingSettings>));
        StringReader stringReader = new StringReader(settingsValue);
        List<CadDrawingSettings> drawingSettingsList = (List<CadDrawingSettings>)xmlSerializer.Deserialize(stringReader);

        DrawingSettingsList = drawingSettingsList;
      }
      catch (Exception )
      {
      }
    }

    /// <summary>
    /// Resolves a hex handle through the index, building the index first when it is null. Returns
    /// null for handles that are not indexed. The object is opened for read, excluding erased
    /// objects and forcing the open on locked layers; the caller owns the result and disposes it.
    /// </summary>
    private DBObject GetObject(string hexhandle)
    {
      if (_objectIndex == null)
        BuildIndex();

      Int64 handle = HexConverter.FromHexString(hexhandle);
      ObjectId id;
      if (_objectIndex.TryGetValue(handle, out id))
      {
        return id.GetObject(OpenMode.ForRead, false, true);
      }

      return null;
    }

    /// <summary>
    /// Maps each model-space entity's handle value to its ObjectId; indexer assignment means a
    /// repeated handle overwrites instead of throwing.
    /// </summary>
    private void BuildIndex()
    {
      _objectIndex = new Dictionary<long, ObjectId>();
      using (Transaction tr = Database.TransactionManager.StartTransaction())
      {
        using (BlockTable bt = (BlockTable)Database.BlockTableId.GetObject(OpenMode.ForRead))
        {
          using (BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead))
          { 
            foreach (ObjectId id in btr)
              _objectIndex[id.Handle.Value] = id;
          }
        }
      }
    }

    #region System.IDisposable implementation

    /// <summary>
    /// Dispose 
    /// </summary>
    public void Dispose()
    {
      // Disposing is the same as Close, so a using block releases the drawing.
      Close();
    }


    #endregion
  }
}

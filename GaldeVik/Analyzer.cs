using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace GaldeVik
{
  /// <summary>
  /// Analyserer en AutoCad-skisse og returnerer en liste med objekter som inneholder nøkkeldata for skissen.
  /// </summary>
  public class Analyzer
  {
    /// <summary>
    /// Oppretter en ny forekomst.
    /// </summary>
    /// <param name="model"></param>
    public Analyzer(DrawingModel model)
    {
      this.Model = model;
    }

    /// <summary>
    /// Henter modellen det hentes informasjon fra.
    /// </summary>
    public DrawingModel Model { get; private set; }

    /// <summary>
    /// Henter alle analyserte entiteter i gitt modell.
    /// </summary>
    public IList<CadEntityInfo> Results { get; private set; }

    /// <summary>
    /// Henter alle analyserte entiteter i gitt modell.
    /// </summary>
    public void Analyze()
    {
      // Results is replaced on every call. One handle can give several rows: one per vertex, text
      // line or block attribute.
      this.Results = new List<CadEntityInfo>();

      foreach (var handle in this.Model.GetAllEntities())
      {
        // Unknown graphic types, and handles that the matching method cannot read, go to the
        // non-valid table instead of Results.
        switch (this.Model.GetObjectGraphicType(handle))
        {
          case GraphicType.Areal:
            AnalyzeAreal(handle);
            break;
          case GraphicType.Composite:
            AnalyzeComposite(handle);
            break;
          case GraphicType.Linear:
            this.AnalyzeLine(handle);
            break;
          case GraphicType.Text:
            this.AnalyzeText(handle);
            break;
          default:
            AddNonValidHandle(handle);
            break;
        }
      }
    }

    /// <summary>
    /// Created on the first non-valid handle, so it stays null when every handle is read.
    /// </summary>
    DataTable dt;
    /// <summary>
    /// XData group codes: 1001 starts an application's data, 1000 is a string, and 1002 is a
    /// control string "{" or "}".
    /// </summary>
    private const Int16 _xdataAppObjHandle = 1001;
    /// <summary>
    /// Only XData stored under one of these application names yields a legacy key. Matching is
    /// exact and case-sensitive.
    /// </summary>
    private readonly List<string> _legacyAppNames = new List<String> { "ITS_DB_ROOMS", "FMP_FS_OBJECT", "FMT_FS_BUILDING", "FMT_FS_LAND" };
    private const Int16 _xdataString = 1000;
    private const Int16 _xdataControl = 1002;

    private void AddNonValidHandle(string handle)
    {
      if (this.dt == null)
      {
        this.dt = new DataTable();
        this.dt.Columns.Add(new DataColumn("layer", typeof(String)));
        this.dt.Columns.Add(new DataColumn("CadObjectType", typeof(String)));
        this.dt.Columns.Add(new DataColumn("CadHandle", typeof(String)));
        this.dt.Columns.Add(new DataColumn("DrawingName", typeof(String)));
      }

      DataRow row = this.dt.NewRow();
      var layer = this.Model.GetObjectLayerName(handle);
      if (layer != null)
        row["Layer"] = layer;

      var cadObjType = this.Model.GetObjectGraphicType(handle).ToString();
      if (cadObjType != null)
        row["CadObjectType"] = cadObjType;

      if (handle != null)
        row["CadHandle"] = handle;


      var drwName = this.Model.DrawingName;
      if (drwName != null)
        row["DrawingName"] = drwName;

      this.dt.Rows.Add(row);
    }

    private void AnalyzeAreal(string handle)
    {
      var pts = this.Model.GetObjectPoints(handle);

      if (pts != null)
      {
        var area = GeometryHelper.Area(pts);
        var perimeter = GeometryHelper.Perimeter(pts);

        // Sequence numbers start at 1. For 4 points this gives 4 rows numbered 1 to 4, each with
        // the same area and perimeter.
        for (int i = 1; i <= pts.Length; i++)
        {
          CadEntityInfo info = new CadEntityInfo(handle, area, perimeter, i, pts[i - 1].X, pts[i - 1].Y, this.Model.Unit);
          AddCommonProperties(info, handle);
          this.Results.Add(info);
        }
      }
      else
      {
        AddNonValidHandle(handle);
      }
    }

    private void AnalyzeLine(string handle)
    {
      var pts = this.Model.GetObjectPoints(handle);

      if (pts != null)
      {
        var length = GeometryHelper.Length(pts);

        for (int i = 1; i <= pts.Length; i++)
        {
          CadEntityInfo info = new CadEntityInfo(handle, length, i, pts[i - 1].X, pts[i - 1].Y, this.Model.Unit);
          AddCommonProperties(info, handle);
          this.Results.Add(info);
        }
      }
      else
      {
        AddNonValidHandle(handle);
      }
    }

    private void AnalyzeText(string handle)
    {
      var pts = this.Model.GetObjectPoints(handle);
      var text = this.Model.GetObjectTexts(handle);

      // All text rows use the first point as their position.
      if (pts != null && pts.Length > 0 && text != null && text.Count > 0)
      {
        // A single text becomes TEXT_SLINE with no sequence number. Several lines become
        // TEXT_MLINE rows numbered from 1.
        if (text.Count == 1)
        {
          CadEntityInfo info = new CadEntityInfo(handle, "TEXT_SLINE", text[0], pts[0].X, pts[0].Y, this.Model.Unit);
          AddCommonProperties(info, handle);
          this.Results.Add(info);
        }
        else
        {
          for (int i = 0; i < text.Count; i++)
          {
            CadEntityInfo info = new CadEntityInfo(handle, (i + 1), text[i], pts[0].X, pts[0].Y, this.Model.Unit);
            AddCommonProperties(info, handle);
            this.Results.Add(info);
          }
        }
      }
      else
      {
        AddNonValidHandle(handle);
      }
    }

    private void AnalyzeComposite(string handle)
    {
      var pts = this.Model.GetObjectPoints(handle);
      var attrs = this.Model.GetObjectAttributes(handle);

      if (pts != null && pts.Length > 0)
      {
        var name = this.Model.GetObjectName(handle);
        CadEntityInfo info = new CadEntityInfo(handle, "BLOCK", name, pts[0].X, pts[0].Y, this.Model.Unit);
        AddCommonProperties(info, handle);
        this.Results.Add(info);

        // Attribute rows get no coordinates, unit, layer or legacy key, because
        // AddCommonProperties is not called for them.
        int seq = 1;
        foreach (var attr in attrs)
        {
          CadEntityInfo entityInfo = new CadEntityInfo(handle, seq, attr.Key, attr.Value);
          this.Results.Add(entityInfo);
          seq++;
        }
      }
      else
      {
        AddNonValidHandle(handle);
      }
    }

    /// <summary>
    /// Layer and drawing name are always set. LegacyKey stays null unless the XData yields a key.
    /// </summary>
    private void AddCommonProperties(CadEntityInfo info, string handle)
    {
      info.Layer = this.Model.GetObjectLayerName(handle);
      info.DrawingName = this.Model.DrawingName;

      var xdatas = this.Model.GetObjectXData(handle);

      if (xdatas != null && xdatas.Length > 0)
      {
        var xdatakeys = GetLegacyXDataKeys(xdatas);
        if (xdatakeys != null && xdatakeys.Count > 0)
        {
          // Her tas bare den første XDaten stilling i betraktning. Det er vanlig, men ikke sikkert at det er riktig.
          info.LegacyKey = xdatakeys[0];
        }
      }
    }

    /// <summary>
    /// Returns null, not an empty list, when no key is found. After a matching application name,
    /// strings are skipped up to the first "Key" (case-insensitive). The strings after it are
    /// joined with '-'. Example: "Key", "12", "A" gives "12-A". The scan ends when the brace depth
    /// falls to zero or below, or at the next application's data.
    /// </summary>
    private List<CadEntityKey> GetLegacyXDataKeys(Teigha.DatabaseServices.TypedValue[] xdatas)
    {
      List<CadEntityKey> retVal = null;

      for (int i = 0, j = xdatas.Length; i < j; i++)
      {
        if (xdatas[i].TypeCode == _xdataAppObjHandle)
        {
          // Henter ut navn for hver lagret applikasjon.
          var appName = string.Format("{0}", xdatas[i].Value);
          if (this._legacyAppNames.Contains(appName))
          {
            // Applikasjonen er funnet, med andre ord inngår den i kriteriene.
            var key = new StringBuilder();
            bool keyflag = false;
            int cbrace = 0;

            // The inner scan moves the shared index forward, so the outer loop resumes past the
            // consumed entries.
            i++;
            for (; i < j; i++)
            {
              if (xdatas[i].TypeCode == _xdataAppObjHandle)
              {
                // Next application's data starts here; let the outer loop read it.
                i--;
                break;
              }

              if (xdatas[i].TypeCode == _xdataString)
              {
                // Hver tekststrengtype i XDATA vil bestå av en nøkkel og en verdi.
                if (!keyflag)
                {
                  // Hvis nøkkelen enda ikke er funnet (keyflag=false, vil neste streng inneholde nøkkelen.
                  // Sjekker med andre ord ikke om neste verdi er "Key" her, - den kan være semantisk korrekt
                  // men ha en annen verdi.
                  keyflag = string.Compare((string)xdatas[i].Value, "Key", true) == 0;
                }
                else
                {
                  if (key.Length > 0) key.Append('-');
                  key.Append(xdatas[i].Value);
                }
              }
              else if (xdatas[i].TypeCode == _xdataControl)
              {
                if ((xdatas[i].Value as string) == "{")
                {
                  cbrace++;
                }
                else if ((xdatas[i].Value as string) == "}")
                {
                  cbrace--;

                  if (cbrace <= 0) break;
                }
              }
            }

            // An application group without a "Key" string adds nothing. If "Key" is the last
            // string, the key is empty.
            if (keyflag)
            {
              if (retVal == null) retVal = new List<CadEntityKey>();
              var entityKey = new CadEntityKey(null, null, appName, key.ToString());
              retVal.Add(entityKey);
            }
          }
        }
      }

      return retVal;
    }
  }
}

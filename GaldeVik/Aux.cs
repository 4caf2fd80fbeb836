/*
 * Provides two helpers over a Teigha drawing database. One finds the viewport that is currently
 * active. The other loads the layout's plot style table into a drawing context when plot styles
 * apply. Both read the layout of the current space, open objects read-only and dispose them
 * through using blocks.
 */
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.GraphicsInterface;
using Teigha.Geometry;

namespace GaldeVik
{
  class Aux
  {
    public static ObjectId active_viewport_id(Database database)
    {
      // With TileMode set, the viewport table record is used; otherwise the current layout's
      // viewport is used.
      if (database.TileMode)
        return database.CurrentViewportTableRecordId;
      using (BlockTableRecord bTableRecord =
       (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForRead))
      {
        ObjectId layoutId = bTableRecord.LayoutId;
        using (Layout layout =
          (Layout)layoutId.GetObject(OpenMode.ForRead))
          return layout.CurrentViewportId;
      }
    }

    public static void preparePlotstyles(Database database, ContextForDbDatabase ctx)
    {
      using (BlockTableRecord bTableRecord =
      (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForRead))
      {
        using (Layout layout =
        (Layout)bTableRecord.LayoutId.GetObject(OpenMode.ForRead))
        {
          // Plot generation checks PlotPlotStyles, while on-screen display checks ShowPlotStyles.
          if (
          ctx.IsPlotGeneration ? layout.PlotPlotStyles : layout.ShowPlotStyles)
          {
            string styleSheet = layout.CurrentStyleSheet;
            if (styleSheet.Length > 0)
            {
              string filename = ((HostAppServ)HostApplicationServices.Current).FindFile(styleSheet,
              database, FindFileHint.Default);
              // An empty file name from FindFile means nothing is loaded.
              if (filename.Length > 0)
              {
                using (FileStreamBuf buf = new FileStreamBuf(filename))
                  ctx.LoadPlotStyleTable(buf);
              }
            }
          }
        }
      }
    }
  }

}

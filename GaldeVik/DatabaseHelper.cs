/*
 * Static Teigha database helpers. One maps the database's Insunits through UnitConverter to a
 * meters value. The other is a lazy iterator that walks model space inside one transaction and
 * yields each entity opened for read; the transaction stays open until enumeration finishes or the
 * enumerator is disposed.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace GaldeVik
{
    internal class DatabaseHelper
    {
        public delegate void EnityHandler(Entity entity);

        public static double GetModelSpaceUnitAsMeters(Database db)
        {
            return UnitConverter.ToMeters(db.Insunits);
        }

        public static IEnumerable<Entity> ModelSpaceEntities(Database db)
        {
            var tm = db.TransactionManager;
            using var trans = tm.StartTransaction();

            using var btable = (BlockTable)db.BlockTableId.GetObject(OpenMode.ForRead);
            using var msbtr = (BlockTableRecord)trans.GetObject(btable[BlockTableRecord.ModelSpace], OpenMode.ForRead);
            using var msbtrEnumerator = msbtr.GetEnumerator();

            while (msbtrEnumerator.MoveNext()) {
                var objecttId = msbtrEnumerator.Current;
                // Erased objects are not opened, but entities on locked layers are. Each entity is
                // disposed when the loop resumes, so callers must finish with it before requesting
                // the next one.
                using var entity = (Entity)tm.GetObject(objecttId, OpenMode.ForRead, false, true);

                yield return entity;
            }
        }
    }
}

/*
 * Reads per-table sequence counters from the table-sequence table and looks them up by object
 * name, with ALL_TABLES naming the global counter. A Sequence holds one query. When built on a
 * caller's DatabaseManager, that query stays deferred and runs against that connection on every
 * lookup, while the parameterless path copies all rows into memory.
 */
using System;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Xml.Serialization;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class Sequence
    {
        #region Fields
        private TSequence tSequence = new TSequence();
        private IQueryable<TSequence> tableQuery = null;
        #endregion
        #region CTORS
        public Sequence(DatabaseManager dbm) { Reload(dbm); }
        /// <summary>
        /// Opens and disposes its own DatabaseManager, so Reload loads the rows into memory before
        /// that connection is disposed.
        /// </summary>
        public Sequence() { Reload(); }
        #endregion
        #region Reload
        public void Reload()
        {
            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                Reload(dbm);
                tableQuery = tableQuery.ToList().AsQueryable();
            }
            finally { dbm.Dispose(); }
        }

        public void Reload(DatabaseManager dbm)
        {
            // Deferred query: the caller's dbm must stay open for as long as GetSequence is used.
            tableQuery = from ttable in dbm.db.SequenceTable select ttable;
        }
        #endregion
        #region Populate
        public long GetGlobalSequence()
        {
            return GetSequence("ALL_TABLES");
        }

        public long GetSequence(string objectName)
        {
            long ret = -1;
            IQueryable<TSequence> tt;

            // Any other name gets the tbl prefix, so "VehicleChecklist" is looked up as
            // "tblVehicleChecklist". The result is the last matching row's TableSeq, or -1 when no
            // row matches.
            if (objectName != "ALL_TABLES")
                objectName = String.Format("tbl{0}", objectName);

            tt = from t in tableQuery where t.TableName == objectName select t;
            foreach (TSequence tSeq in tt)
                ret = tSeq.TableSeq;
            return ret;
        }

        public long GetSequence(MobileAppObject mao)
        {
            // Uses the runtime type name, so a VehicleChecklist instance maps to
            // tblVehicleChecklist.
            return GetSequence(mao.GetType().Name);
        }
        #endregion
    }
}

/*
 * Maps one plant defect checklist defect row, held in a TPlantDefectChecklistDefect entity, to a
 * mobile app object, together with an optional parent PlantDefectChecklist that is rebuilt from
 * the row's PlantDefectChecklistFK. Each Load overload funnels into Load(db, tmao), which swaps in
 * the row and resolves the parent. Save inserts when Token is not yet positive and otherwise
 * updates the stored row, writing the parent's Token back as the foreign key. The GetList
 * overloads wrap every matching row, whether all rows, rows from a given key, or rows modified
 * since a date, in a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class PlantDefectChecklistCheckDefect : MobileAppObject
    {
        /// <summary>
        /// Sets the direction field to EMobileAppDirection.MobileToClient.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        /// <summary>
        /// Read-only primary key of the held row; a value of zero or less tells Save to insert
        /// instead of update, and it is only assigned after an insert.
        /// </summary>
        public int Token
        {
            get { return tPlantDefectChecklistDefect.PlantDefectChecklistDefectPK; }
        }

        /// <summary>
        /// Exposed as a string through FromGuid and ToGuid; together with TSequence it forms the
        /// lookup key used by Load(db, tGuid, tSequence).
        /// </summary>
        public string PlantDefectChecklistDefectGUID
        {
            get { return FromGuid(tPlantDefectChecklistDefect.PlantDefectChecklistDefectGUID); }
            set { tPlantDefectChecklistDefect.PlantDefectChecklistDefectGUID = ToGuid(value); }
        }

        public int TSequence
        {
            get { return tPlantDefectChecklistDefect.TSequence; }
            set { tPlantDefectChecklistDefect.TSequence = value; }
        }

        internal int PlantDefectChecklistCheckFK
        {
            get { return tPlantDefectChecklistDefect.PlantDefectChecklistCheckFK; }
            set { tPlantDefectChecklistDefect.PlantDefectChecklistCheckFK = value; }
        }

        /// <summary>
        /// The parent is held outside the row; only its Token reaches the row's
        /// PlantDefectChecklistFK, and that happens inside Save.
        /// </summary>
        public PlantDefectChecklist PlantDefectChecklist
        {
            get { return _PlantDefectChecklist; }
            set { _PlantDefectChecklist = value; }
        }

        public string PlantDefectOther
        {
            get { return tPlantDefectChecklistDefect.PlantDefectOther; }
            set { tPlantDefectChecklistDefect.PlantDefectOther = value; }
        }

        /// <summary>
        /// Read-only here; Save stamps DateTime.Now on the stored row.
        /// </summary>
        public DateTime DateModified
        {
            get { return tPlantDefectChecklistDefect.DateModified; }
        }

        /// <summary>
        /// Starts as an empty entity so the property getters work before any Load replaces it.
        /// </summary>
        private TPlantDefectChecklistDefect tPlantDefectChecklistDefect = new TPlantDefectChecklistDefect();
        private PlantDefectChecklist _PlantDefectChecklist = null;

        public PlantDefectChecklistCheckDefect() { }

        public PlantDefectChecklistCheckDefect(int token) : base(token) { }

        public PlantDefectChecklistCheckDefect(int token, DatabaseManager dbm) : base(token, dbm) { }

        internal PlantDefectChecklistCheckDefect(Database db, TPlantDefectChecklistDefect tmao) : base(db, tmao) { }

        internal PlantDefectChecklistCheckDefect(Database db, int token) : base(db, token) { }

        public PlantDefectChecklistCheckDefect(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }

        public PlantDefectChecklistCheckDefect(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        public override string ToString()
        {
            // For Token 5 and TSequence 2 this gives "5 - <guid>/2".
            return string.Format("{0} - {1}/{2}", Token, PlantDefectChecklistDefectGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast fails with InvalidCastException if the base passes any other entity type.
            tPlantDefectChecklistDefect = (TPlantDefectChecklistDefect)tmao;
            // Cleared first so a parent from an earlier load does not survive when the new row has
            // no foreign key.
            _PlantDefectChecklist = null;
            // The foreign key is nullable; null or a value of zero or less leaves the parent null.
            if (tPlantDefectChecklistDefect.PlantDefectChecklistFK != null
                && tPlantDefectChecklistDefect.PlantDefectChecklistFK > 0)
                _PlantDefectChecklist = new PlantDefectChecklist(db, (int)tPlantDefectChecklistDefect.PlantDefectChecklistFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TPlantDefectChecklistDefect> q = null;
            // Each matching row is passed to Load; if no row matches, the object keeps its current
            // state.
            q = from ttable in db.PlantDefectChecklistCheckDefectTable
                where ttable.PlantDefectChecklistDefectPK == token
                select ttable;
            if (q != null)
            {
                foreach (TPlantDefectChecklistDefect tmao in q)
                    Load(db, tmao);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TPlantDefectChecklistDefect> q = null;
            // If several rows share the GUID and sequence, the last one enumerated wins.
            q = from ttable in db.PlantDefectChecklistCheckDefectTable
                where ttable.PlantDefectChecklistDefectGUID == tGuid
                    && ttable.TSequence == tSequence
                select ttable;
            if (q != null)
            {
                foreach (TPlantDefectChecklistDefect tmao in q)
                    Load(db, tmao);
            }
        }

        internal override int Save(Database db)
        {
            // An unsaved object is inserted as a new entity built from the held row, so the held
            // entity is not the one tracked for insert.
            if (Token <= 0)
            {
                TPlantDefectChecklistDefect ttable = new TPlantDefectChecklistDefect(tPlantDefectChecklistDefect);
                ttable.DateModified = DateTime.Now;
                // An unset parent, or a parent that has no positive Token yet, stores a null
                // foreign key.
                if (_PlantDefectChecklist != null
                    && _PlantDefectChecklist.Token > 0)
                    ttable.PlantDefectChecklistFK = _PlantDefectChecklist.Token;
                else
                    ttable.PlantDefectChecklistFK = null;
                db.PlantDefectChecklistCheckDefectTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();
                // The key generated by the database on submit is copied back, so Token becomes
                // positive and later saves take the update path.
                tPlantDefectChecklistDefect.PlantDefectChecklistDefectPK = ttable.PlantDefectChecklistDefectPK;
            }
            else
            {
                // Update path: look up the stored row by Token, keeping the last match.
                TPlantDefectChecklistDefect db_ttable = null;
                IQueryable<TPlantDefectChecklistDefect> q = null;
                q = from ttable in db.PlantDefectChecklistCheckDefectTable
                    where ttable.PlantDefectChecklistDefectPK == Token
                    select ttable;
                if (q != null)
                {
                    foreach (TPlantDefectChecklistDefect ttable in q)
                        db_ttable = ttable;
                }
                // If no stored row is found, nothing is changed, although SubmitChanges still
                // runs.
                if (db_ttable != null)
                {
                    // Copy overwrites the stored fields first, so the foreign key and DateModified
                    // set after it take precedence over the copied values.
                    db_ttable.Copy(tPlantDefectChecklistDefect);
                    if (_PlantDefectChecklist != null
                        && _PlantDefectChecklist.Token > 0)
                        db_ttable.PlantDefectChecklistFK = _PlantDefectChecklist.Token;
                    else
                        db_ttable.PlantDefectChecklistFK = null;
                    db_ttable.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
            }

            // After an insert this is the newly generated key.
            return Token;
        }

        internal override void Remove(Database db)
        {
            // Marks the held entity for deletion and submits at once.
            db.PlantDefectChecklistCheckDefectTable.DeleteOnSubmit(tPlantDefectChecklistDefect);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            // Every row in the table is wrapped through the internal (db, tmao) constructor.
            IList<MobileAppObject> tmao_list = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklistDefect> q = null;
            q = from ttable in db.PlantDefectChecklistCheckDefectTable
                select ttable;
            if (q != null)
            {
                foreach (TPlantDefectChecklistDefect tmao in q)
                    tmao_list.Add(new PlantDefectChecklistCheckDefect(db, tmao));
            }

            return tmao_list;
        }
        /// <summary>
        /// Inclusive: sinceToken 10 returns the row with key 10 and every higher key.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tmao_list = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklistDefect> q = null;
            q = from ttable in db.PlantDefectChecklistCheckDefectTable
                where ttable.PlantDefectChecklistDefectPK >= sinceToken
                select ttable;
            if (q != null)
            {
                foreach (TPlantDefectChecklistDefect tmao in q)
                    tmao_list.Add(new PlantDefectChecklistCheckDefect(db, tmao));
            }

            return tmao_list;
        }

        /// <summary>
        /// Inclusive: a row modified exactly at sinceModifiedDate is included.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tmao_list = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklistDefect> q = null;
            q = from ttable in db.PlantDefectChecklistCheckDefectTable
                where ttable.DateModified >= sinceModifiedDate
                select ttable;
            if (q != null)
            {
                foreach (TPlantDefectChecklistDefect tmao in q)
                    tmao_list.Add(new PlantDefectChecklistCheckDefect(db, tmao));
            }

            return tmao_list;
        }
    }
}

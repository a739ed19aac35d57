/*
 * Wraps one stored defect-checklist row (a TPlantDefectChecklist) together with an optional linked
 * Plant, and implements the base class's load, save, remove and list hooks for it. Loading either
 * takes a row directly or looks one up by primary key, then rebuilds the Plant from the row's
 * foreign key. Saving inserts when Token is not positive and otherwise copies the held values onto
 * the matching stored row; both paths write the Plant's token into the foreign key and stamp
 * DateModified. The list methods pick rows for deletion (archived and old) or for sending
 * (filtered by token, modification date or sequence number), wrapping each row in a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class PlantDefectChecklist : MobileAppObject
    {
        override internal void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// The row's primary key. A value of 0 or less is what Save treats as "not yet stored", so
        /// it inserts instead of updating.
        /// </summary>
        public int Token
        {
            get { return tPlantDefectChecklist.PlantDefectChecklistPK; }
        }

        /// <summary>
        /// Held apart from the row: only its Token reaches the row's PlantFK, and only when Save
        /// runs.
        /// </summary>
        public Plant Plant
        {
            get { return _Plant; }
            set { _Plant = value; }
        }

        public string Defect
        {
            get { return tPlantDefectChecklist.Defect; }
            set { tPlantDefectChecklist.Defect = value; }
        }

        public string DefectDescription
        {
            get { return tPlantDefectChecklist.DefectDescription; }
            set { tPlantDefectChecklist.DefectDescription = value; }
        }

        public bool IsArchived
        {
            get { return tPlantDefectChecklist.IsArchived; }
            set { tPlantDefectChecklist.IsArchived = value; }
        }

        public Int64 SequenceNumber
        {
            get { return tPlantDefectChecklist.SequenceNumber; }
            set { tPlantDefectChecklist.SequenceNumber = value; }
        }

        /// <summary>
        /// There is no setter here; Save overwrites it with DateTime.Now on both insert and update.
        /// </summary>
        public DateTime DateModified
        {
            get { return tPlantDefectChecklist.DateModified; }
        }

        public byte[] TStamp
        {
            get { return tPlantDefectChecklist.TStamp; }
        }

        /// <summary>
        /// Backs every row-field property, and is replaced by Load and by the row that Save wrote.
        /// </summary>
        private TPlantDefectChecklist tPlantDefectChecklist = new TPlantDefectChecklist();
        /// <summary>
        /// A null value makes Save write 0 as the foreign key.
        /// </summary>
        private Plant _Plant = null;

        public PlantDefectChecklist()
            : base()
        {
            /* Nothing Further to Do */
        }

        public PlantDefectChecklist(int token)
            : base(token)
        {
            /* Nothing Further to Do */
        }

        public PlantDefectChecklist(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
            /* Nothing Further to Do */
        }

        internal PlantDefectChecklist(Database db, TPlantDefectChecklist tmao)
            : base(db, tmao)
        {
            /* Nothing Further to Do */
        }

        internal PlantDefectChecklist(Database db, int token)
            : base(db, token)
        {
            /* Nothing Further to Do */
        }

        /// <summary>
        /// For example, Token 12 with description "Cracked" gives "12 - Cracked".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, DefectDescription);
        }

        /// <summary>
        /// The cast throws InvalidCastException if tmao is another row type. Plant is reset first
        /// so a reused instance keeps no stale plant, and it is rebuilt only for a foreign key
        /// above 0.
        /// </summary>
        override internal void Load(Database db, TMobileAppObject tmao)
        {
            tPlantDefectChecklist = (TPlantDefectChecklist)tmao;
            _Plant = null;
            if (tPlantDefectChecklist.PlantFK > 0) _Plant = new Plant(db, tPlantDefectChecklist.PlantFK);
        }

        /// <summary>
        /// Each row matching the key is passed to the row-taking Load. If none matches, the held
        /// row and Plant stay as they were.
        /// </summary>
        override internal void Load(Database db, int token)
        {
            IQueryable<TPlantDefectChecklist> t = null;
            t = from ttable in db.PlantDefectChecklistTable
                where ttable.PlantDefectChecklistPK == token
                select ttable;

            if (t != null)
            {
                foreach (TPlantDefectChecklist tpdc in t)
                    Load(db, tpdc);
            }
        }

        override internal int Save(Database db)
        {
            if (Token <= 0)
            {
                // Insert path: a new row is built from the held one, so the held row is not itself
                // attached for insert.
                TPlantDefectChecklist tSave = new TPlantDefectChecklist(tPlantDefectChecklist);
                tSave.DateModified = DateTime.Now;
                tSave.PlantFK = _Plant != null ? _Plant.Token : 0;
                db.PlantDefectChecklistTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                // Swapping in the inserted row makes the Token returned below come from the row
                // just submitted.
                tPlantDefectChecklist = tSave;
            }
            else
            {
                // Update path: the last row matching Token becomes the one edited.
                TPlantDefectChecklist tSave = null;
                IQueryable<TPlantDefectChecklist> t = null;
                t = from ttable in db.PlantDefectChecklistTable
                    where ttable.PlantDefectChecklistPK == Token
                    select ttable;

                if (t != null)
                {
                    foreach (TPlantDefectChecklist tt in t)
                        tSave = tt;
                }
                if (tSave != null)
                {
                    // Copy also brings over the held PlantFK and DateModified, so both are written
                    // again afterwards from _Plant and the current time.
                    tSave.Copy(tPlantDefectChecklist);
                    tSave.PlantFK = _Plant != null ? _Plant.Token : 0;
                    tSave.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                // If no stored row matched, the held row is kept.
                if (tSave != null)
                    tPlantDefectChecklist = tSave;
            }
            // For example, an update of token 12 returns 12.
            return Token;
        }

        /// <summary>
        /// Deletes the held row itself; Plant and the in-memory field values are left as they were.
        /// </summary>
        override internal void Remove(Database db)
        {
            db.PlantDefectChecklistTable.DeleteOnSubmit(tPlantDefectChecklist);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Both bounds must hold: the row is archived and modified at or before the cutoff, which
        /// counts as included.
        /// </summary>
        override internal IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> t = null;
            t = from ttable in db.PlantDefectChecklistTable
                where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                select ttable;
            if (t != null)
            {
                foreach (TPlantDefectChecklist tmao in t)
                    tmaoList.Add(new PlantDefectChecklist(db, tmao));
            }
            return tmaoList;
        }

        override internal IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> t = null;
            t = from ttable in db.PlantDefectChecklistTable
                where ttable.IsArchived == false
                select ttable;
            if (t != null)
            {
                foreach (TPlantDefectChecklist tmao in t)
                    tmaoList.Add(new PlantDefectChecklist(db, tmao));
            }
            return tmaoList;
        }

        /// <summary>
        /// The bound is inclusive: sinceToken 5 returns non-archived rows with key 5 and above.
        /// </summary>
        override internal IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> t = null;
            t = from ttable in db.PlantDefectChecklistTable
                where ttable.PlantDefectChecklistPK >= sinceToken && ttable.IsArchived == false
                select ttable;
            if (t != null)
            {
                foreach (TPlantDefectChecklist tmao in t)
                    tmaoList.Add(new PlantDefectChecklist(db, tmao));
            }
            return tmaoList;
        }

        /// <summary>
        /// The bound is inclusive: rows modified exactly at sinceModifiedDate are returned.
        /// </summary>
        override internal IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> t = null;
            t = from ttable in db.PlantDefectChecklistTable
                where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                select ttable;
            if (t != null)
            {
                foreach (TPlantDefectChecklist tmao in t)
                    tmaoList.Add(new PlantDefectChecklist(db, tmao));
            }
            return tmaoList;
        }

        /// <summary>
        /// A positive value returns rows strictly after it, archived ones included. Zero or less
        /// returns only non-archived rows with a sequence number at or above it. For example, since
        /// 100 yields 101 onward whatever their archive state.
        /// </summary>
        override internal IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> t = null;
            if (sinceSequenceNumber > 0)
            {
                t = from ttable in db.PlantDefectChecklistTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    select ttable;
            }
            else
            {
                t = from ttable in db.PlantDefectChecklistTable
                    where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                    select ttable;
            }
            if (t != null)
            {
                foreach (TPlantDefectChecklist tmao in t)
                    tmaoList.Add(new PlantDefectChecklist(db, tmao));
            }
            return tmaoList;
        }

        /// <summary>
        /// This is the paged form of GetCMListSinceSequenceNumber. Rows are ordered by sequence
        /// number and capped at maxResultCount, which is cast to int. For example, since 100 with
        /// max 3 and stored numbers 101, 102 and 105 returns those three and sets the out value to
        /// 105, ready for the next call. An empty result leaves it at 100.
        /// </summary>
        override internal IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> t = null;
            if (sinceSequenceNumber > 0)
            {
                t = (from ttable in db.PlantDefectChecklistTable
                     where ttable.SequenceNumber > sinceSequenceNumber
                     orderby ttable.SequenceNumber
                     select ttable).Take((int)maxResultCount);
            }
            else
            {
                t = (from ttable in db.PlantDefectChecklistTable
                     where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                     orderby ttable.SequenceNumber
                     select ttable).Take((int)maxResultCount);
            }
            if (t != null)
            {
                foreach (TPlantDefectChecklist tmao in t)
                    tmaoList.Add(new PlantDefectChecklist(db, tmao));

                // Because of the orderby, the last entry holds the highest sequence number in the
                // page.
                if (tmaoList.Count > 0) topReturnedSequenceNumber = ((PlantDefectChecklist)tmaoList[tmaoList.Count - 1]).SequenceNumber;
            }
            return tmaoList;
        }
    }
}

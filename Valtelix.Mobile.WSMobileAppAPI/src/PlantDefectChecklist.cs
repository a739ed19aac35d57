/*
 * Wraps one plant defect checklist record and links it to a Plant object through the PlantFK
 * column. Load builds the Plant from PlantFK when that key is positive. Save writes the Plant's
 * Token back into PlantFK, inserting a new row when Token is 0 or below and otherwise updating the
 * tracked row, all through the WS_DRS context. The list methods return new wrappers for
 * non-archived rows, for archived rows past a cutoff date due for deletion, or for rows after a
 * sequence number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class PlantDefectChecklist : MobileAppObject
    {
        /// <summary>
        /// Mapped record; its PlantDefectChecklistPK is the Token.
        /// </summary>
        private TPlantDefectChecklist tPlantDefectChecklist = new TPlantDefectChecklist();
        /// <summary>
        /// The linked plant is kept apart from the record. Save turns it into PlantFK, and Load
        /// rebuilds it from PlantFK.
        /// </summary>
        private Plant _Plant = null;

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        public int Token
        {
            get
            {
                // This is 0 until the first save; Save inserts whenever it is 0 or below.
                return tPlantDefectChecklist.PlantDefectChecklistPK;
            }
        }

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

        public long SequenceNumber
        {
            get { return tPlantDefectChecklist.SequenceNumber; }
            set { tPlantDefectChecklist.SequenceNumber = value; }
        }

        public DateTime DateModified
        {
            get { return tPlantDefectChecklist.DateModified; }
        }

        public byte[] TStamp
        {
            get
            {
                return tPlantDefectChecklist.TStamp;
            }
        }

        public PlantDefectChecklist()
            : base()
        {
            
        }

		public PlantDefectChecklist(int token)
			: base(token)
		{
        
		}

        public PlantDefectChecklist(int token, DatabaseManager dbm)
            : base(token, dbm)
        {

        }

        internal PlantDefectChecklist(Database db, TPlantDefectChecklist tmao)
            : base(db, tmao)
        {

        }

        internal PlantDefectChecklist(Database db, int token)
            : base(db, token)
        {

        }

        public override string ToString()
        {
            // Produces the token and description, for example "3 - Cracked mirror".
            return string.Format("{0} - {1}", this.Token, DefectDescription);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast throws InvalidCastException if a different record type is passed in.
            tPlantDefectChecklist = (TPlantDefectChecklist)tmao;

            // The reset comes first so a record with PlantFK of 0 or below never keeps a Plant
            // from an earlier load. A positive key builds a new Plant, so PlantFK 12 gives new
            // Plant(db, 12).
            _Plant = null;
            if (tPlantDefectChecklist.PlantFK > 0) _Plant = new Plant(db, tPlantDefectChecklist.PlantFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TPlantDefectChecklist> table;

            table = (from ttable in db.PlantDefectChecklistTable where ttable.PlantDefectChecklistPK == token select ttable);
            if (table != null)
            {
                foreach (TPlantDefectChecklist tl in table)
                {
                    // Each matching row is loaded in turn. When none matches, the object is left
                    // unchanged.
                    Load(db, tl);
                }
            }
        }

        internal override int Save(Database db)
        {
            TPlantDefectChecklist tobj;
            IQueryable<TPlantDefectChecklist> table;

            if (this.Token <= 0)
            {
                //Add new tobj
                tobj = new TPlantDefectChecklist(tPlantDefectChecklist);
                tobj.DateModified = DateTime.Now;
                // The foreign key comes from the linked Plant's Token at save time, or 0 when no
                // Plant is set, so the Plant needs its own key before this save.
                tobj.PlantFK = _Plant == null ? 0 : _Plant.Token;

                db.PlantDefectChecklistTable.InsertOnSubmit(tobj);
                // Submitting fills the generated key into tobj. tobj then becomes the held record,
                // so Token returns the new key.
                db.WS_DRS.SubmitChanges();

                tPlantDefectChecklist = tobj;
            }
            else
            {
                tobj = null;

                //Try and get the existing object from the token
                table = (from ttable in db.PlantDefectChecklistTable where ttable.PlantDefectChecklistPK == this.Token select ttable);
                if (table != null)
                {
                    foreach (TPlantDefectChecklist ot in table)
                        tobj = ot;
                }

                //Now update.
                if (tobj != null)
                {
                    // Copy brings the in-memory fields across. PlantFK and DateModified are then
                    // set explicitly from the linked Plant and the current time.
                    tobj.Copy(tPlantDefectChecklist);
                    tobj.PlantFK = _Plant == null ? 0 : _Plant.Token;
                    tobj.DateModified = DateTime.Now;
                }

                // This runs even if no row matched the token; in that case there is no change for
                // this record to submit.
                db.WS_DRS.SubmitChanges();

                if (tobj != null)
                    tPlantDefectChecklist = tobj;
            }

            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the held record and submits at once.
            db.PlantDefectChecklistTable.DeleteOnSubmit(tPlantDefectChecklist);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> table;

            // Returns archived rows whose DateModified is at or before the cutoff. Non-archived
            // rows are never returned, however old.
            table = (from ttable in db.PlantDefectChecklistTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable);
            if (table != null)
            {
                foreach (TPlantDefectChecklist tp in table)
                    tlist.Add(new PlantDefectChecklist(db, tp));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> table = null;

            // Returns only non-archived rows, in no explicit order.
            table = (from ttable in db.PlantDefectChecklistTable where ttable.IsArchived == false select ttable);
            if (table != null)
            {
                foreach (TPlantDefectChecklist tp in table)
                    tlist.Add(new PlantDefectChecklist(db, tp));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> table;

            // The filter is inclusive: a sinceToken of 5 returns key 5 and above, non-archived
            // only.
            table = (from ttable in db.PlantDefectChecklistTable where ttable.PlantDefectChecklistPK >= sinceToken && ttable.IsArchived == false select ttable);
            if (table != null)
            {
                foreach (TPlantDefectChecklist tp in table)
                    tlist.Add(new PlantDefectChecklist(db, tp));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> table;

            // Inclusive on DateModified, so a row modified exactly at the cutoff is returned.
            table = (from ttable in db.PlantDefectChecklistTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable);
            if (table != null)
            {
                foreach (TPlantDefectChecklist tp in table)
                    tlist.Add(new PlantDefectChecklist(db, tp));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> table;

            table = null;
            // A positive value returns every row strictly above it, archived rows included. A
            // value of 0 or less returns only non-archived rows at or above it. No order or limit
            // is applied.
            if (sinceSequenceNumber > 0)
            {
                table = (from ttable in db.PlantDefectChecklistTable
                            where ttable.SequenceNumber > sinceSequenceNumber
                            select ttable);
            }
            else
            {
                table = (from ttable in db.PlantDefectChecklistTable
                            where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                            select ttable);
            }

            if (table != null)
            {
                foreach (TPlantDefectChecklist tp in table)
                    tlist.Add(new PlantDefectChecklist(db, tp));
            }

            return tlist;
        }

        /// <summary>
        /// Uses the same filters as GetCMListSinceSequenceNumber, but orders rows by SequenceNumber
        /// and keeps at most maxResultCount, then passes out the last number returned.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TPlantDefectChecklist> table;

            // The out value stays at the input when nothing is returned.
            topReturnedSequenceNumber = sinceSequenceNumber;

            table = null;
            if (sinceSequenceNumber > 0)
            {
                table = ((from ttable in db.PlantDefectChecklistTable
                            where ttable.SequenceNumber > sinceSequenceNumber
                            orderby ttable.SequenceNumber
                            select ttable)
                            .Take((int)maxResultCount));
            }
            else
            {
                table = ((from ttable in db.PlantDefectChecklistTable
                            where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                            orderby ttable.SequenceNumber
                            select ttable)
                            .Take((int)maxResultCount));
            }

            if (table != null)
            {
                foreach (TPlantDefectChecklist tp in table)
                    tlist.Add(new PlantDefectChecklist(db, tp));

                // Rows are ordered, so the last item has the highest number. For example, since 0
                // with a limit of 3 over live rows 4 and 9 returns both and sets the top to 9.
                if (tlist.Count > 0) topReturnedSequenceNumber = ((PlantDefectChecklist)tlist[tlist.Count - 1]).SequenceNumber;
            }

            return tlist;
        }
    }
}

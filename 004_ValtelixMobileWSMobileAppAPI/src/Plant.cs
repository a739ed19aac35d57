/*
 * Wraps one tblPlant row and loads, inserts, updates, deletes and lists plants through a Database
 * passed in. The row is held in tPlant, and the public properties read and write its columns
 * directly. Unlike Operative, it has no linked object, so loading a row only adopts it and list
 * building costs no extra queries. Save picks insert or update by whether Token is 0 or less. The
 * sequence-number lists return rows changed after a client's last known number, optionally in
 * ordered pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelix.Mobile.DB;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class Plant : MobileAppObject
    {
        /// <summary>
        /// Called by each base constructor before any Load.
        /// </summary>
        internal override void SetDirection()
        {
            this.mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// Initialized before the base constructor runs Load. An unloaded Plant keeps this blank
        /// row, so Token is 0.
        /// </summary>
        private TPlant tPlant = new TPlant();

        /// <summary>
        /// Is 0 until a row is loaded or inserted.
        /// </summary>
        public int Token
        {
            get { return this.tPlant.PlantPK; }
        }

        public string PlantName
        {
            get { return this.tPlant.PlantName; }
            set { this.tPlant.PlantName = value; }
        }

        public string PlantDescription
        {
            get { return this.tPlant.PlantDescription; }
            set { this.tPlant.PlantDescription = value; }
        }

        public bool IsUsageRequired
        {
            get { return this.tPlant.IsUsageRequired; }
            set { this.tPlant.IsUsageRequired = value; }
        }

        public bool IsArchived
        {
            get { return this.tPlant.IsArchived; }
            set { this.tPlant.IsArchived = value; }
        }

        public Int64 SequenceNumber
        {
            get { return this.tPlant.SequenceNumber; }
            set { this.tPlant.SequenceNumber = value; }
        }

        /// <summary>
        /// Set by Save from the local clock, so it has no setter.
        /// </summary>
        public DateTime DateModified
        {
            get { return this.tPlant.DateModified; }
        }

        public byte[] TStamp
        {
            get { return this.tPlant.TStamp; }
        }

        public Plant() : base()
        {}

        public Plant(int token) : base(token)
        {}

        public Plant(int token, DatabaseManager dbm): base(token, dbm)
        {}


        /// <summary>
        /// Internal because TPlant is not public.
        /// </summary>
        internal Plant(Database db, TPlant tmao) : base(db, tmao)
        {}

        internal Plant(Database db, int token) : base(db, token)
        { }


        public override string ToString()
        {
            return string.Format("{0} - {1}", this.Token, this.PlantName);
        }

        /// <summary>
        /// Adopts the given row as is; a row of another type makes the cast throw.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tPlant = (TPlant)tmao;
        }

        /// <summary>
        /// When no row has this key, the blank row stays and Token reads 0; no exception is raised.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            System.Linq.IQueryable<TPlant> query = null;
            query =
                from TPlant ttable in db.PlantTable
                where ttable.PlantPK == token
                select ttable;
            if (query != null)
            {
                foreach (TPlant tto in query)
                {
                    this.Load(db, tto);
                }
            }
        }

        /// <summary>
        /// Returns Token after the write, which on insert is the key the database generated.
        /// </summary>
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // A new object is built from the held row, stamped with the time and inserted; the
                // held row is replaced only after the submit.
                TPlant tplant = new TPlant(this.tPlant);

                tplant.DateModified = System.DateTime.Now;

                db.PlantTable.InsertOnSubmit(tplant);
                // LINQ to SQL fills the generated PlantPK on the inserted object during
                // SubmitChanges.
                db.WS_DRS.SubmitChanges();

                this.tPlant = tplant;
            }
            else
            {
                TPlant tplant = null;
                var query =
                    from TPlant ttable in db.PlantTable
                    where ttable.PlantPK == this.Token
                    select ttable;
                if (query != null)
                {
                    foreach (TPlant ttableItem in query)
                    {
                        // Takes the tracked row from this context, so the edits below are written
                        // by the following SubmitChanges.
                        tplant = ttableItem;
                    }
                }

                if (tplant != null)
                {
                    // Copy brings every column but TStamp across; DateModified is then overwritten
                    // with the current time.
                    tplant.Copy(this.tPlant);
                    tplant.DateModified = System.DateTime.Now;
                }
                // Called even when the key was not found, in which case nothing for this plant is
                // written.
                db.WS_DRS.SubmitChanges();

                // If the row was not found, the held row is kept.
                if (tplant != null)
                    this.tPlant = tplant;
            }

            return this.Token;
        }

        /// <summary>
        /// Deletes the row held now, so the object should have been loaded or saved first; a fresh
        /// Plant holds only its blank row.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.PlantTable.DeleteOnSubmit(this.tPlant);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Selects only archived plants last changed on or before the given date.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TPlant> query = null;
            query =
                from TPlant ttable in db.PlantTable
                where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                select ttable;
            if (query != null)
            {
                foreach (TPlant tplant in query)
                {
                    list.Add(new Plant(db, tplant));
                }
            }

            return list;
        }

        /// <summary>
        /// Lists only plants that are not archived.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TPlant> query = null;
            query =
                from TPlant ttable in db.PlantTable
                where ttable.IsArchived == false
                select ttable;
            if (query != null)
            {
                foreach (TPlant tplant in query)
                {
                    list.Add(new Plant(db, tplant));
                }
            }

            return list;
        }

        /// <summary>
        /// Inclusive lower bound on the key, combined with the not-archived filter.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TPlant> query = null;
            query =
                from TPlant ttable in db.PlantTable
                where ttable.PlantPK >= sinceToken && ttable.IsArchived == false
                select ttable;
            if (query != null)
            {
                foreach (TPlant tplant in query)
                {
                    list.Add(new Plant(db, tplant));
                }
            }

            return list;
        }

        /// <summary>
        /// A row changed exactly at sinceModifiedDate is included because the comparison is &gt;=.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TPlant> query = null;
            query =
                from TPlant ttable in db.PlantTable
                where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                select ttable;
            if (query != null)
            {
                foreach (TPlant ttableItem in query)
                {
                    list.Add(new Plant(db, ttableItem));
                }
            }

            return list;
        }

        /// <summary>
        /// A start above 0 returns changed rows, archived or not; a start of 0 or less returns only
        /// rows that are not archived.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TPlant> query = null;
            if (sinceSequenceNumber > 0)
            {
                query =
                    from TPlant ttable in db.PlantTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    select ttable;
            }
            else
            {
                query =
                    from TPlant ttable in db.PlantTable
                    where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                    select ttable;
            }
            if (query != null)
            {
                foreach (TPlant ttableItem in query)
                {
                    list.Add(new Plant(db, ttableItem));
                }
            }

            return list;
        }

        /// <summary>
        /// Same paging as the unlimited overload, but ordered by SequenceNumber and cut to
        /// maxResultCount rows.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // An empty page leaves the reported top equal to the start the caller gave.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TPlant> query = null;
            if (sinceSequenceNumber > 0)
            {
                query =
                    (from TPlant ttable in db.PlantTable
                     where ttable.SequenceNumber > sinceSequenceNumber
                     orderby ttable.SequenceNumber
                     select ttable).Take((int)maxResultCount);
            }
            else
            {
                query =
                    (from TPlant ttable in db.PlantTable
                     where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                     orderby ttable.SequenceNumber
                     select ttable).Take((int)maxResultCount);
            }

            if (query != null)
            {
                foreach (TPlant ttableItem in query)
                {
                    list.Add(new Plant(db, ttableItem));
                }

                // Because the rows are ascending, the last one has the highest number; a caller
                // passes it back as the next start.
                if (list.Count > 0)
                    topReturnedSequenceNumber = ((Plant)list[list.Count - 1]).SequenceNumber;
            }

            return list;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Valtelix.Mobile.WSMobileAppAPI;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Description of The ScheduleOfRates class
    /// </summary>
    public class ScheduleOfRates : MobileAppObject

    {
        // set mobileAppDirection
        override internal void SetDirection()

        {
            // Direction is fixed as ClientToMobile, so these links flow from the desktop client
            // out to mobile devices.
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }


        /// <summary>
        /// Description of The ScheduleOfRatesToken property
        /// </summary>
        public int Token
        {
            get
            {
                // Reads the key of the current row, which is 0 until the first Save replaces the
                // row with the inserted one.
                return (this.tScheduleOfRates.SORPK);
            }
        }

        /// <summary>
        /// Description of Property RoadliningItem:  This property holds the RoadliningItem.
        /// </summary>
        public RoadliningItem RoadliningItem
        {
            get
            {
                // Held as a separate object and only turned into RoadliningItemFK during Save, so
                // setting it has no effect on the row until then.
                return (_RoadliningItem);
            }
            set
            {
                _RoadliningItem = value;
            }
        }

        /// <summary>
        /// Description of The JobFK property
        /// </summary>
        internal int JobFK
        {
            get
            {
                return (this.tScheduleOfRates.JobFK);
            }
            set
            {
                // JobFK is written straight into the row and, unlike the lining item link, is not
                // recomputed by Save.
                this.tScheduleOfRates.JobFK = value;
            }
        }

        /// <summary>
        /// Description of The IsArchived property
        /// </summary>
        public bool IsArchived
        {
            get
            {
                return (this.tScheduleOfRates.IsArchived);
            }
            set
            {
                this.tScheduleOfRates.IsArchived = value;
            }
        }

        /// <summary>
        /// Description of The SequenceNumber property
        /// </summary>
        public long SequenceNumber
        {
            get
            {
                return (this.tScheduleOfRates.SequenceNumber);
            }
            set
            {
                this.tScheduleOfRates.SequenceNumber = value;
            }
        }

        /// <summary>
        /// Description of The DateModified property
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                // Read only because Save always overwrites it with the server's local time on
                // insert and update.
                return (this.tScheduleOfRates.DateModified);
            }
        }

        /// <summary>
        /// Description of The TStamp property
        /// </summary>
        public byte[] TStamp
        {
            get
            {
                return (this.tScheduleOfRates.TStamp);
            }
        }


        // GENERATED CODE START

        // Members
        private TScheduleOfRates tScheduleOfRates = new TScheduleOfRates();
        private RoadliningItem _RoadliningItem = null;

        // Constructors
        public ScheduleOfRates()
        {
        }

        public ScheduleOfRates(int token)
            : base(token)
        {
        }
        public ScheduleOfRates(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal ScheduleOfRates(Database db, TScheduleOfRates tmao)
            : base(db, tmao)
        {
        }

        internal ScheduleOfRates(Database db, int token)
            : base(db, token)
        {
        }

        // ToString    
        public override string ToString()
        {
            // Example output "12 - null" when no lining item is linked; the null check keeps
            // ToString from throwing.
            return String.Format("{0} - {1}", this.Token, this.RoadliningItem != null ? this.RoadliningItem.RoadliningItemName : "null");
        }

        // Action Methods.
        // Load, Save, Remove, GetList
        // These should be protected.  They are internal to allow testing.

        internal override void Load(Database db, TMobileAppObject tmao)
        {

            // Use the database object to do the operation.
            tScheduleOfRates = (TScheduleOfRates)tmao;

            // Asociate properties
            _RoadliningItem = null;
            // A foreign key of 0 or below means no linked item, so the association stays null
            // instead of loading a missing row.
            if (tScheduleOfRates.RoadliningItemFK > 0)
                _RoadliningItem = new RoadliningItem(db, tScheduleOfRates.RoadliningItemFK);

        }

        /// <summary>
        /// Loads by key; if no row matches, the loop never runs and the current row is left
        /// unchanged. If several matched, the last one would win.
        /// </summary>
        internal override void Load(Database db, int token)
        {

            IQueryable<TScheduleOfRates> ttbls;

            // Open the file from the database passed.
            ttbls = from ttable in db.ScheduleOfRatesTable
                    where ttable.SORPK == token
                    select ttable;

            if (ttbls != null)
            {
                foreach (TScheduleOfRates ttable in ttbls)
                {
                    Load(db, ttable);
                }
            }
        }

        /// <summary>
        /// Token of 0 or below means insert, otherwise update; returns the token, which after an
        /// insert is the new database key.
        /// </summary>
        internal override int Save(Database db)
        {
            // When a Token is set, we are updating, otherwise, we are 
            // inserting a row.
            //
            if (Token <= 0)
            {
                // This is a new instance insert
                TScheduleOfRates tScheduleOfRates1 = new TScheduleOfRates(tScheduleOfRates);
                // Actual record / object may be created in the future, or changed in the past, so need to capture it now
                tScheduleOfRates1.DateModified = System.DateTime.Now;
                // Associate properties
                tScheduleOfRates1.RoadliningItemFK = (_RoadliningItem != null) ? _RoadliningItem.Token : 0;
                // The copy, not the current row, is inserted so the object is only replaced once
                // the insert has been submitted and received its key.
                db.ScheduleOfRatesTable.InsertOnSubmit(tScheduleOfRates1);
                db.WS_DRS.SubmitChanges();  // inserts the record into table and gives it a new unique identity
                tScheduleOfRates = tScheduleOfRates1;
            }
            else
            {
                // Find this instance and save it 
                TScheduleOfRates tScheduleOfRates1 = null;
                IQueryable<TScheduleOfRates> ttbls;

                // Open the record from the database
                ttbls = from ttable in db.ScheduleOfRatesTable
                        where ttable.SORPK == Token
                        select ttable;
                if (ttbls != null)
                {
                    // The key is unique, so this picks up at most one tracked row; if none is
                    // found the update quietly writes nothing.
                    foreach (TScheduleOfRates ttable in ttbls) tScheduleOfRates1 = ttable;
                }
                if (tScheduleOfRates1!=null)
                {
                    // Copy overwrites the tracked row with the in-memory values, then the FK and
                    // date are set again afterwards so they win over whatever Copy brought over.
                    tScheduleOfRates1.Copy(tScheduleOfRates);
                    // Actual record / object may be created in the future, or changed in the past, so need to capture it now
                    // Associate properties
                    tScheduleOfRates1.RoadliningItemFK = (_RoadliningItem != null) ? _RoadliningItem.Token : 0;
                    tScheduleOfRates1.DateModified = System.DateTime.Now;
                }

                // Save this object
                db.WS_DRS.SubmitChanges();
                // If the row was not found the current row is kept as it was.
                if (tScheduleOfRates1 != null) tScheduleOfRates = tScheduleOfRates1;
            }
            return (Token);
        }

        internal override void Remove(Database db)
        {
            // Deletes the row currently held, so the object must have been loaded or saved through
            // this same Database for the context to know it.
            db.ScheduleOfRatesTable.DeleteOnSubmit(this.tScheduleOfRates);
            db.WS_DRS.SubmitChanges();
        }
        
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();
            IQueryable<TScheduleOfRates> ttbls;

            ttbls = null;

            // Only archived rows modified at or before the cut-off are candidates for deletion;
            // live rows are never returned here.
            ttbls = from ttable in db.ScheduleOfRatesTable
                    where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                    select ttable;

            if (ttbls != null)
            {
                foreach (TScheduleOfRates ttbl in ttbls)
                {
                    retObjs.Add(new ScheduleOfRates(db, ttbl));
                }
            }

            return (retObjs);
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TScheduleOfRates> ttbls;

            ttbls = null;

            // Lists every row not archived, with no order applied.
            ttbls = from ttable in db.ScheduleOfRatesTable
                        where ttable.IsArchived == false
                        select ttable;
        

            if (ttbls != null)
            {
                foreach (TScheduleOfRates ttbl in ttbls)
                {
                    retObjs.Add(new ScheduleOfRates(db, ttbl));
                }
            }

            return (retObjs);
        }

        internal override IList<MobileAppObject> GetList(Database db, int  sinceToken)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TScheduleOfRates> ttbls;

            ttbls = null;

            // Inclusive bound: the row whose key equals sinceToken is returned again, so callers
            // paging by token will see it twice.
            ttbls = from ttable in db.ScheduleOfRatesTable
                        where ttable.SORPK >= sinceToken && ttable.IsArchived == false
                        select ttable;
        

            if (ttbls != null)
            {
                foreach (TScheduleOfRates ttbl in ttbls)
                {
                    retObjs.Add(new ScheduleOfRates(db, ttbl));
                }
            }

            return (retObjs);
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TScheduleOfRates> ttbls;

            ttbls = null;

            // Inclusive date bound, so a row modified exactly at sinceModifiedDate appears in both
            // this and the next call using that date.
            ttbls = from ttable in db.ScheduleOfRatesTable
                    where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                        select ttable;
        

            if (ttbls != null)
            {
                foreach (TScheduleOfRates ttbl in ttbls)
                {
                    retObjs.Add(new ScheduleOfRates(db, ttbl));
                }
            }

            return (retObjs);
        }
        // GENERATED CODE STOP
    }
}

/*
 * Wraps one road lining item row so callers can read and edit it through typed properties, and
 * loads, saves, deletes and lists such rows through the Database context passed in. Every property
 * reads or writes the single tRoadliningItem record the object holds. Load and Save replace that
 * record with a row taken from or written to RoadliningItemTable. The list methods each run one
 * query and wrap every matching row in a new RoadliningItem. The sequence-number lists let a
 * caller pull changes in batches, feeding each call's highest returned number into the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Valtelix.Mobile.WSMobileAppAPI;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Description of The RoadliningItem class
    /// </summary>
    public class RoadliningItem : MobileAppObject

    {
        // set mobileAppDirection
        override internal void SetDirection()

        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }


        /// <summary>
        /// Description of The RoadliningItemToken property
        /// </summary>
        public int Token
        {
            get
            {
                // Token is read-only and changes only when Load or Save replaces the held record;
                // Save treats 0 or less as a row not yet stored.
                return (this.tRoadliningItem.RoadliningItemPK);
            }
        }

        /// <summary>
        /// Description of The RoadliningItemName property
        /// </summary>
        public string RoadliningItemName
        {
            get
            {
                return (this.tRoadliningItem.RoadliningItemName);
            }
            set
            {
                this.tRoadliningItem.RoadliningItemName = value;
            }
        }

        /// <summary>
        /// Description of The BonusRate property
        /// </summary>
        public decimal BonusRate
        {
            get
            {
                return (this.tRoadliningItem.BonusRate);
            }
            set
            {
                this.tRoadliningItem.BonusRate = value;
            }
        }

        /// <summary>
        /// Description of The RoadliningItemCategory property
        /// </summary>
        public ERoadliningItemCategory RoadliningItemCategory
        {
            get
            {
                // The stored integer is cast with no range check, so a number the enum does not
                // list still comes back as that numeric enum value.
                return ((ERoadliningItemCategory)this.tRoadliningItem.RoadliningItemCategoryFK);
            }
            set
            {
                this.tRoadliningItem.RoadliningItemCategoryFK = (int)value;
            }
        }

        /// <summary>
        /// Description of The RoadliningItemColour property
        /// </summary>
        public ERoadLiningColour RoadliningItemColour
        {
            get
            {
                return ((ERoadLiningColour)this.tRoadliningItem.RoadliningItemColourFK);
            }
            set
            {
                this.tRoadliningItem.RoadliningItemColourFK = (int)value;
            }
        }

        /// <summary>
        /// Description of The RoadliningItemType property
        /// </summary>
        public ERoadLiningType RoadliningItemType
        {
            get
            {
                return ((ERoadLiningType)this.tRoadliningItem.RoadliningItemTypeFK);
            }
            set
            {
                this.tRoadliningItem.RoadliningItemTypeFK = (int)value;
            }
        }

        /// <summary>
        /// Description of The AreaM2 property: The area to be lined in square metres.

        /// </summary>
        public decimal AreaM2
        {
            get
            {
                return (this.tRoadliningItem.AreaM2);
            }
            set
            {
                this.tRoadliningItem.AreaM2 = value;
            }
        }

        /// <summary>
        /// Description of The IsArchived property
        /// </summary>
        public bool IsArchived
        {
            get
            {
                return (this.tRoadliningItem.IsArchived);
            }
            set
            {
                this.tRoadliningItem.IsArchived = value;
            }
        }

        /// <summary>
        /// Description of The SequenceNumber property
        /// </summary>
        public long SequenceNumber
        {
            get
            {
                return (this.tRoadliningItem.SequenceNumber);
            }
            set
            {
                this.tRoadliningItem.SequenceNumber = value;
            }
        }

        /// <summary>
        /// Description of The DateModified property

        /// </summary>
        public DateTime DateModified
        {
            get
            {
                // Save stamps this with the local time of the last insert or update; the property
                // has no setter.
                return (this.tRoadliningItem.DateModified);
            }
        }

        /// <summary>
        /// Description of The TStamp property
        /// </summary>
        public byte[] TStamp
        {
            get
            {
                // Copy does not carry TStamp, so after Save this shows the value on whichever
                // record the object holds at that point.
                return (this.tRoadliningItem.TStamp);
            }
        }


        // GENERATED CODE START

        // Members
        private TRoadliningItem tRoadliningItem = new TRoadliningItem();

        // Constructors
        public RoadliningItem()
            : base()
        {
        }

        public RoadliningItem(int token)
            : base(token)
        {
        }
        public RoadliningItem(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal RoadliningItem(Database db, TRoadliningItem tmao)
            : base(db, tmao)
        {
        }

        internal RoadliningItem(Database db, int token)
            : base(db, token)
        {
        }

        // ToString    
        public override string ToString()
        {
            // For a stored item with key 12 named "Arrow" this gives "12 - Arrow".
            return String.Format("{0} - {1}", this.Token, this.RoadliningItemName);
        }

        // Action Methods.
        // Load, Save, Remove, GetList
        // These should be protected.  They are internal to allow testing.

        internal override void Load(Database db, TMobileAppObject tmao)
        {

            // Use the database object to do the operation.
            tRoadliningItem = (TRoadliningItem)tmao;

        }

        /// <summary>
        /// The key is the primary key, so at most one row matches; if none does, the object keeps
        /// the record it already held.
        /// </summary>
        internal override void Load(Database db, int token)
        {

            // The query is deferred and only runs against the database when the foreach enumerates
            // it.
            IQueryable<TRoadliningItem> ttbls;

            // Open the file from the database passed.
            ttbls = from ttable in db.RoadliningItemTable
                    where ttable.RoadliningItemPK == token
                    select ttable;

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttable in ttbls)
                {
                    Load(db, ttable);
                }
            }
        }

        /// <summary>
        /// Returns the item's key after the write, which is the newly generated one for an insert.
        /// </summary>
        internal override int Save(Database db)
        {
            // When a Token is set, we are updating, otherwise, we are 
            // inserting a row.
            //
            if (Token <= 0)
            {
                // This is a new instance insert
                TRoadliningItem tRoadliningItem1 = new TRoadliningItem(tRoadliningItem);
                // Actual record / object may be created in the future, or changed in the past, so need to capture it now
                tRoadliningItem1.DateModified = System.DateTime.Now;
                // A fresh TRoadliningItem built from the held record is inserted, so the held
                // record itself is never attached to the context.
                db.RoadliningItemTable.InsertOnSubmit(tRoadliningItem1);
                // RoadliningItemPK is mapped as database-generated, so after this submit the
                // inserted row carries its new key.
                db.WS_DRS.SubmitChanges();  // inserts the record into table and gives it a new unique identity
                // Holding the inserted row from here on makes Token return the new key, and a
                // second Save on this object updates instead of inserting again.
                tRoadliningItem = tRoadliningItem1;
            }
            else
            {
                // Find this instance and save it 
                TRoadliningItem tRoadliningItem1 = null;
                // For an update the tracked row is fetched by key so that changes made to it are
                // what SubmitChanges writes back.
                IQueryable<TRoadliningItem> ttbls;

                // Open the record from the database
                ttbls = from ttable in db.RoadliningItemTable
                        where ttable.RoadliningItemPK == Token
                        select ttable;
                if (ttbls != null)
                {
                    // Keeps the last row enumerated, which is the only one since the key is
                    // unique.
                    foreach (TRoadliningItem ttable in ttbls) tRoadliningItem1 = ttable;
                }
                if (tRoadliningItem1!=null)
                {
                    // Copy overwrites the tracked row with every mapped field of the held record
                    // except TStamp, including the key, and DateModified is then set to now.
                    tRoadliningItem1.Copy(tRoadliningItem);
                    // Actual record / object may be created in the future, or changed in the past, so need to capture it now
                    tRoadliningItem1.DateModified = System.DateTime.Now;
                }

                // Save this object
                db.WS_DRS.SubmitChanges();
                // Kept as it was if the key was not found.
                if (tRoadliningItem1 != null)
                    tRoadliningItem = tRoadliningItem1;
            }
            // If no row had the key, nothing was changed and the old Token is returned unchanged.
            return (Token);
        }

        internal override void Remove(Database db)
        {
            // Deletes the row held by this object and submits straight away, so the delete is not
            // batched with other pending changes.
            db.RoadliningItemTable.DeleteOnSubmit(this.tRoadliningItem);
            db.WS_DRS.SubmitChanges();
        }
        
        /// <summary>
        /// Picks archived rows whose DateModified is on or before the given date, the bound being
        /// inclusive.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();
            IQueryable<TRoadliningItem> ttbls;

            ttbls = null;

            ttbls = from ttable in db.RoadliningItemTable
                    where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                    select ttable;

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttbl in ttbls)
                {
                    retObjs.Add(new RoadliningItem(db, ttbl));
                }
            }

            return (retObjs);
        }

        /// <summary>
        /// Returns every row not archived, each wrapped through the internal constructor that takes
        /// the row.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TRoadliningItem> ttbls;

            ttbls = null;

            ttbls = from ttable in db.RoadliningItemTable
                        where ttable.IsArchived == false
                        select ttable;
        

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttbl in ttbls)
                {
                    retObjs.Add(new RoadliningItem(db, ttbl));
                }
            }

            return (retObjs);
        }

        /// <summary>
        /// The lower bound is inclusive: with sinceToken 40, rows with keys 40 and up that are not
        /// archived are returned.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int  sinceToken)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TRoadliningItem> ttbls;

            ttbls = null;

            ttbls = from ttable in db.RoadliningItemTable
                        where ttable.RoadliningItemPK >= sinceToken && ttable.IsArchived == false
                        select ttable;
        

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttbl in ttbls)
                {
                    retObjs.Add(new RoadliningItem(db, ttbl));
                }
            }

            return (retObjs);
        }

        /// <summary>
        /// Inclusive on the date as well, so a row modified exactly at sinceModifiedDate is
        /// included.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TRoadliningItem> ttbls;

            ttbls = null;

            ttbls = from ttable in db.RoadliningItemTable
                    where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                        select ttable;
        

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttbl in ttbls)
                {
                    retObjs.Add(new RoadliningItem(db, ttbl));
                }
            }

            return (retObjs);
        }
        /// <summary>
        /// Rows come back in no set order here; GetCMListSinceSequenceNumberEx is the ordered,
        /// capped form.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TRoadliningItem> ttbls;

            ttbls = null;
            // A positive number means the caller already has rows up to it, so every later row is
            // returned including archived ones, which lets archiving reach the caller; for example
            // 500 returns rows numbered 501 and up.
            if (sinceSequenceNumber > 0)
            {
                ttbls = from ttable in db.RoadliningItemTable
                        where ttable.SequenceNumber >  sinceSequenceNumber 
                        select ttable;
            }
            else
            {
                // A number of 0 or less is treated as a first pull: only rows not archived are
                // returned, with the bound inclusive.
                ttbls = from ttable in db.RoadliningItemTable
                        where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                        select ttable;
            }

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttbl in ttbls)
                {
                    retObjs.Add(new RoadliningItem(db, ttbl));
                }
            }

            return (retObjs);
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // Starts at the caller's number so an empty result hands back the same value and the
            // next call asks for the same range again.
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> retObjs = new List<MobileAppObject>();

            IQueryable<TRoadliningItem> ttbls;

            ttbls = null;
            if (sinceSequenceNumber > 0)
            {
                // Ascending order before Take makes the batch the lowest sequence numbers after
                // the bound, so no row is skipped between batches.
                ttbls = (from ttable in db.RoadliningItemTable
                        where ttable.SequenceNumber >  sinceSequenceNumber  
                        orderby ttable.SequenceNumber
                        select ttable).Take((int)maxResultCount);
            }
            else
            {
                ttbls = (from ttable in db.RoadliningItemTable
                        where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                        orderby ttable.SequenceNumber
                        select ttable).Take((int)maxResultCount);
            }

            if (ttbls != null)
            {
                foreach (TRoadliningItem ttbl in ttbls)
                {
                    retObjs.Add(new RoadliningItem(db, ttbl));
                }

                // Because of the ordering the last item holds the highest number; with since 1000,
                // max 2 and rows 1001, 1003 and 1005, this returns 1001 and 1003 with top 1003,
                // and the next call with 1003 returns 1005.
                if (retObjs.Count > 0)
                    topReturnedSequenceNumber = ((RoadliningItem)retObjs[retObjs.Count - 1]).SequenceNumber;
            }
            return (retObjs);
        }
        // GENERATED CODE STOP
    }
}

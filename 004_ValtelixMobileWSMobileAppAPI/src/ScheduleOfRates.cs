/*
 * Wraps one row of the schedule-of-rates table as a MobileAppObject, holding the mapped
 * TScheduleOfRates row as its state and turning its RoadliningItemFK into a RoadliningItem object
 * on load. Load by token queries by primary key and passes each match to Load by row. Save inserts
 * when Token is not positive; otherwise it copies the held row onto the row the Database returns,
 * writing the item's token back as the foreign key and stamping DateModified before SubmitChanges.
 * The GetList overloads return non-archived rows, while GetListForDeletion returns archived rows
 * modified on or before a cutoff.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class ScheduleOfRates : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }
        /// <summary>
        /// Starts as an empty row, so Token reads 0 until a load or save replaces it, and that 0
        /// sends Save down the insert path.
        /// </summary>
        private TScheduleOfRates tScheduleOfRates = new TScheduleOfRates();

        /// <summary>
        /// Null means no linked item; Save then writes 0 as the foreign key.
        /// </summary>
        private RoadliningItem _RoadliningItem = null;

		public Int32 Token
        {
            // There is no setter; the key only changes when Save adopts the row that the insert
            // stored.
            get { return this.tScheduleOfRates.SORPK; }
        }

        public RoadliningItem RoadliningItem
        {
            get { return this._RoadliningItem; }
            set { this._RoadliningItem = value; }
        }

        internal Int32 JobFK
        {
            get { return this.tScheduleOfRates.JobFK; }
            set { this.tScheduleOfRates.JobFK = value; }
        }

        public Boolean IsArchived
        {
            get { return this.tScheduleOfRates.IsArchived; }
            set { this.tScheduleOfRates.IsArchived = value; }
        }

		public Int64 SequenceNumber
		{
			get { return this.tScheduleOfRates.SequenceNumber; }
			set { this.tScheduleOfRates.SequenceNumber = value; }
		}

		public DateTime DateModified
		{
			// Save overwrites this with DateTime.Now on each insert and update, so it is read-only
			// here.
			get { return this.tScheduleOfRates.DateModified; }
		}

		public byte[] TStamp
		{
			get
			{
				return this.tScheduleOfRates.TStamp;
			}
		}

		#region Constructors
		public ScheduleOfRates()
        {
        }

        public ScheduleOfRates(Int32 token)
            : base(token)
        {
        }

        public ScheduleOfRates(Int32 token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
        internal ScheduleOfRates(Database db, TScheduleOfRates tmao)
            : base(db, tmao as TMobileAppObject)
        {
        }

        internal ScheduleOfRates(Database db, Int32 token)
            : base(db, token)
        {
        }
        #endregion
        #region Additional Methods

        public override String ToString()
        {
            // Example: token 12 with no roadlining item gives "12 - null".
            return String.Format("{0} - {1}", this.Token, (this.RoadliningItem != null ? this.RoadliningItem.RoadliningItemName : "null"));
        }

        #endregion
        #region Unique Inherited Methods

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Unchecked cast: a row of another TMobileAppObject type throws InvalidCastException.
            this.tScheduleOfRates = (TScheduleOfRates)tmao;
            // Reset first so that reloading a row with no foreign key does not keep the previous
            // item.
            this._RoadliningItem = null;
            // A foreign key of 0 or less means no item; otherwise the item is loaded by its token
            // from the same Database.
            if (this.tScheduleOfRates.RoadliningItemFK > 0)
                this._RoadliningItem = new RoadliningItem(db, this.tScheduleOfRates.RoadliningItemFK);
        }

        internal override void Load(Database db, Int32 token)
        {
            IQueryable<TScheduleOfRates> tquery = null;
            tquery = from ttable in db.ScheduleOfRatesTable
                     where ttable.SORPK == token
                     select ttable;

            // If no row matches, Load(db, row) is never called and the object keeps whatever state
            // it had.
            if (tquery != null)
            {
                foreach (TScheduleOfRates titem in tquery)
                    this.Load(db, titem);
            }
        }

        internal override Int32 Save(Database db)
        {
            // A Token of 0 or less means the row was never stored, so it is inserted.
            if (this.Token <= 0)
            {
                TScheduleOfRates t = new TScheduleOfRates(this.tScheduleOfRates);

                t.DateModified = DateTime.Now;

                t.RoadliningItemFK = this._RoadliningItem != null ? this._RoadliningItem.Token : 0;

                //Perform the Insert into the DB
                db.ScheduleOfRatesTable.InsertOnSubmit(t);
                // LINQ to SQL fills the database-generated SORPK and TStamp into t during
                // SubmitChanges, so adopting t below makes Token return the new key.
                db.WS_DRS.SubmitChanges();

                this.tScheduleOfRates = t;
            }
            else
            {
                TScheduleOfRates t = null;

                IQueryable<TScheduleOfRates> tquery = null;
                tquery = from ttable in db.ScheduleOfRatesTable
                         where ttable.SORPK == this.Token
                         select ttable;

                // The last matching row wins; if none matches, t stays null and nothing is changed
                // before the submit.
                if (tquery != null)
                {
                    foreach (TScheduleOfRates titem in tquery)
                        t = titem;
                }

                if (t != null)
                {
                    // Copy overwrites every mapped column except TStamp, and then the foreign key
                    // and DateModified are set from this object, replacing the values Copy brought
                    // over.
                    t.Copy(this.tScheduleOfRates);
                    t.RoadliningItemFK = this._RoadliningItem != null ? this._RoadliningItem.Token : 0;
                    t.DateModified = DateTime.Now;
                }

                //Perform the Update
                db.WS_DRS.SubmitChanges();

                // t is null if the row was not found, and then the held row is kept so Token
                // stays readable.
                if (t != null)
                    this.tScheduleOfRates = t;
            }

            // The new key after an insert, or the unchanged key after an update.
            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the row held from the last Load or Save, identified by its SORPK.
            db.ScheduleOfRatesTable.DeleteOnSubmit(this.tScheduleOfRates);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> mylist = new List<MobileAppObject>();

            IQueryable<TScheduleOfRates> tquery = null;
            // The cutoff is inclusive, and only rows with IsArchived set qualify, whatever their
            // age.
            tquery = from ttable in db.ScheduleOfRatesTable
                     where ttable.DateModified <= olderThanModifiedDate
                        && ttable.IsArchived == true
                     select ttable;
            if (tquery != null)
            {
                foreach (TScheduleOfRates titem in tquery)
                    mylist.Add(new ScheduleOfRates(db, titem));
            }

            return mylist;
        }


		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> mylist = new List<MobileAppObject>();

			IQueryable<TScheduleOfRates> tquery = null;
			// Returns every non-archived row, across all JobFK values.
			tquery = from ttable in db.ScheduleOfRatesTable
					 where ttable.IsArchived == false
					 select ttable;
			if (tquery != null)
			{
				foreach (TScheduleOfRates titem in tquery)
					mylist.Add(new ScheduleOfRates(db, titem));
			}


			return mylist;
		}

		internal override IList<MobileAppObject> GetList(Database db, Int32 sinceToken)
		{
			IList<MobileAppObject> mylist = new List<MobileAppObject>();

			IQueryable<TScheduleOfRates> tquery = null;
			// sinceToken is inclusive: with sinceToken 5, keys 5, 6 and up are returned, so a
			// caller passing its last-seen key receives that row again.
			tquery = from ttable in db.ScheduleOfRatesTable
					 where ttable.SORPK >= sinceToken
						&& ttable.IsArchived == false
					 select ttable;
			if (tquery != null)
			{
				foreach (TScheduleOfRates titem in tquery)
					mylist.Add(new ScheduleOfRates(db, titem));
			}


			return mylist;
		}

		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> mylist = new List<MobileAppObject>();

			IQueryable<TScheduleOfRates> tquery = null;
			// Inclusive as well: a row modified exactly at sinceModifiedDate is returned.
			tquery = from ttable in db.ScheduleOfRatesTable
					 where ttable.DateModified >= sinceModifiedDate
						&& ttable.IsArchived == false
					 select ttable;
			if (tquery != null)
			{
				foreach (TScheduleOfRates titem in tquery)
					mylist.Add(new ScheduleOfRates(db, titem));
			}


			return mylist;
		}

		#endregion
	}
}

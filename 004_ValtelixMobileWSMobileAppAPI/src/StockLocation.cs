/*
 * Wraps one row of the stock location table so it can be loaded, saved, removed and listed through
 * the MobileAppObject overrides. Every public property reads or writes the row object held in the
 * private field, so when Load or Save replaces that field, every property reports the new row.
 * Save inserts when Token is zero or less and otherwise copies the held values onto the stored row
 * with the same key; both paths submit through db.WS_DRS at once. Each list method runs one query
 * and wraps every returned row with the internal (db, row) constructor.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	public class StockLocation : MobileAppObject
	{
		/// <summary>
		/// Stores ClientToMobile in the inherited mobileAppDirection field.
		/// </summary>
		internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }

		// properties
		public int Token { get { return tStockLocation.StockLocationPK; } }

		public string StockLocationName
		{
			get { return tStockLocation.StockLocationName; }
			set { tStockLocation.StockLocationName = value; }
		}

		public bool IsArchived
		{
			get { return tStockLocation.IsArchived; }
			set { tStockLocation.IsArchived = value; }
		}

		public long SequenceNumber
		{
			get { return tStockLocation.SequenceNumber; }
			set { tStockLocation.SequenceNumber = value; }
		}

		/// <summary>
		/// Has no setter; Save stamps DateModified with DateTime.Now on both insert and update.
		/// </summary>
		public DateTime DateModified { get { return tStockLocation.DateModified; } }
		public byte[] TStamp { get { return tStockLocation.TStamp; } }

		// fields
		private TStockLocation tStockLocation = new TStockLocation();

		// constructors
		#region --- constructors ---
		public StockLocation() : base()
		{
		}
		public StockLocation(int token)
			: base(token)
		{
		}
		public StockLocation(int token, DatabaseManager dbm)
			: base(token, dbm)
		{
		}
		#endregion

		// internal constructor
		internal StockLocation(Database db, TStockLocation tmao)
			: base(db, tmao)
		{
		}
		internal StockLocation(Database db, int token) : base(db, token) {}

        #region --- ToString() ---

		public override string ToString()
		{
			// For example, Token 7 with name "Dock" gives "7 - Dock".
			return string.Format("{0} - {1}", Token, StockLocationName);
		}
		#endregion

		#region --- Load ---
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			// Replaces the held row outright; the cast throws InvalidCastException when tmao is
			// some other row type.
			tStockLocation = (TStockLocation)tmao;
		}

		internal override void Load(Database db, int token)
		{
            IQueryable<TStockLocation> tStockLocationQuery = null;

            tStockLocationQuery = from ttable in db.StockLocationTable where ttable.StockLocationPK == token select ttable;
            if (tStockLocationQuery != null)
            {
                // Each matching row is passed to Load in turn, so with several matches the last
                // one wins, and with none the held row stays unchanged.
                foreach (TStockLocation tmao in tStockLocationQuery)
				{
					this.Load(db, tmao);
				}
			}
		}
		#endregion
		#region --- Save ---
		internal override int Save(Database db)
		{
			// A key of zero or less is taken to mean the row has not been stored yet, so it is
			// inserted instead of updated.
			if (this.Token <= 0)
			{
				TStockLocation tNewStockLocation = new TStockLocation(this.tStockLocation);
				tNewStockLocation.DateModified = DateTime.Now;
				db.StockLocationTable.InsertOnSubmit(tNewStockLocation);
				// InsertOnSubmit only queues the row and SubmitChanges writes it; the field then
				// points at the submitted object, so Token and TStamp are read from it afterwards.
				db.WS_DRS.SubmitChanges();
				this.tStockLocation = tNewStockLocation;
			}
			else
			{
				TStockLocation tOldStockLocation = null;
				IQueryable<TStockLocation> tStockLocationQuery = null;

				tStockLocationQuery = from ttable in db.StockLocationTable where ttable.StockLocationPK == this.Token select ttable;
                if (tStockLocationQuery != null)
                {
                    // Keeps the last row returned for this key; tOldStockLocation stays null when
                    // no row matches.
                    foreach (TStockLocation tRow in tStockLocationQuery)
					{
						tOldStockLocation = tRow;
					}
				}

				if (tOldStockLocation != null)
				{
					// The held values go onto the row the query returned, and DateModified is
					// stamped after the copy so the copy cannot overwrite it.
					tOldStockLocation.Copy(this.tStockLocation);
					tOldStockLocation.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();
				// If no row matched the token, the row object held so far is kept.
				if (tOldStockLocation != null)
					this.tStockLocation = tOldStockLocation;
			}
			return this.Token;
		}
		#endregion
		#region --- Remove ---
		internal override void Remove(Database db)
		{
			// Queues the held row object itself for deletion and submits at once; that object is
			// whichever one Load or Save last placed in the field.
			db.StockLocationTable.DeleteOnSubmit(this.tStockLocation);
			db.WS_DRS.SubmitChanges();
		}
		#endregion

		#region --- GetListForDeletion ---
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
		{
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TStockLocation> tQuery = null;

			// Takes archived rows only, with an inclusive cutoff, so a row stamped exactly at
			// olderThanModifiedDate is included.
			tQuery = from ttable in db.StockLocationTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
			if (tQuery != null) 
			{
				foreach (TStockLocation tItem in tQuery)
				{
					tList.Add(new StockLocation(db, tItem));
				}
			}

			return tList;
		}

		#endregion

		#region --- GetList ---
        internal override IList<MobileAppObject> GetList(Database db)
		{
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TStockLocation> tQuery = null;
				
			tQuery = from ttable in db.StockLocationTable where ttable.IsArchived == false select ttable;
			if (tQuery != null) 
			{
				foreach (TStockLocation tItem in tQuery)
				{
					tList.Add(new StockLocation(db, tItem));
				}
			}

			return tList;
		}
        #endregion

        #region --- GetList by Token ---
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TStockLocation> tQuery = null;

            // Inclusive bound on the key: sinceToken 5 returns non-archived rows with keys 5, 6
            // and up.
            tQuery = from ttable in db.StockLocationTable where ttable.StockLocationPK >= sinceToken && ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TStockLocation tItem in tQuery)
                {
                    tList.Add(new StockLocation(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList by SinceModifiedDate ---
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TStockLocation> tQuery = null;

            // Inclusive, so a row stamped exactly at sinceModifiedDate is returned again on the
            // next call with the same date.
            tQuery = from ttable in db.StockLocationTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TStockLocation tItem in tQuery)
                {
                    tList.Add(new StockLocation(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetCMListSinceSequenceNumber ---
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TStockLocation> tQuery = null;

            // A positive number returns rows strictly after it, archived ones included; zero or
            // less returns only non-archived rows. For example, 10 gives sequence 11 and up in any
            // archive state, while 0 gives all non-archived rows numbered 0 or more.
            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.StockLocationTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            }
            else
            {
                tQuery = from ttable in db.StockLocationTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable;
            }

            if (tQuery != null)
            {
                foreach (TStockLocation tItem in tQuery)
                {
                    tList.Add(new StockLocation(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetCMListSinceSequenceNumberEx ---
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // If no row comes back, the caller receives its own starting number.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TStockLocation> tQuery = null;

            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.StockLocationTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable;
                // Ordering before Take makes the page hold the lowest numbers past the start;
                // maxResultCount is narrowed to int.
                tQuery = tQuery.Take((int)maxResultCount);
            }
            else
            {
                tQuery = from ttable in db.StockLocationTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false orderby ttable.SequenceNumber select ttable;
                tQuery = tQuery.Take((int)maxResultCount);
            }

            if (tQuery != null)
            {
                foreach (TStockLocation tItem in tQuery)
                {
                    tList.Add(new StockLocation(db, tItem));
                }
                // Because of the ascending order, the last item carries the highest number: start
                // 100, max 3, rows 101, 104, 109, 120 give three items and report 109, and a next
                // call with 109 returns 120.
                if (tList.Count > 0)
                    topReturnedSequenceNumber = ((StockLocation)tList[tList.Count - 1]).SequenceNumber;
            }

            return tList;
        }
        #endregion
    }
}

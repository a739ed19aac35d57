/*
 * Maps one operative row to a mobile app object whose direction is set to client-to-mobile, with
 * the linked MobileUser kept as its own object and stored through MobileUserFK. Save inserts a new
 * row or updates the stored one and then swaps in the saved row, so Token and DateModified reflect
 * the database. The plain GetList overloads skip archived operatives, GetListForDeletion returns
 * only archived ones at or before a date, and the two sequence-number queries return rows past a
 * given sequence number, the Ex form in ordered, size-limited pages that report the highest
 * sequence number returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class Operative : MobileAppObject
    {
        /// <summary>
        /// The current row; Save replaces it with the stored row, and every property except
        /// MobileUser reads and writes it.
        /// </summary>
        private TOperative tOperative = new TOperative();
        /// <summary>
        /// Stored as MobileUserFK by Save, with 0 when no user is linked; Load rebuilds it only for
        /// a positive key.
        /// </summary>
        private MobileUser _MobileUser = null;

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        public int Token { get { return tOperative.OperativePK; } }
        public string Forename { get { return tOperative.Forename; } set { tOperative.Forename = value; } }
        public string Surname { get { return tOperative.Surname; } set { tOperative.Surname = value; } }
        public MobileUser MobileUser { get { return _MobileUser; } set { _MobileUser = value; } }
        public decimal BonusRate { get { return tOperative.BonusRate; } set { tOperative.BonusRate = value; } }
        public bool IsArchived { get { return tOperative.IsArchived; } set { tOperative.IsArchived = value; } }
        public Int64 SequenceNumber { get { return tOperative.SequenceNumber; } set { tOperative.SequenceNumber = value; } }
        public DateTime DateModified { get { return tOperative.DateModified; } }
        /// <summary>
        /// Read-only here because the column is generated by the database; TOperative.Copy does not
        /// carry it.
        /// </summary>
        public byte[] TStamp { get { return tOperative.TStamp; } }

        public Operative() 
			: base() 
		{ }

        public Operative(int token)
            : base(token)
        { }

        public Operative(int token, DatabaseManager dbm)
            : base(token, dbm)
        { }

        internal Operative(Database db, TOperative tmao)
            : base(db, tmao)
        { }

        internal Operative(Database db, int token)
            : base(db, token)
        { }

        public override string ToString()
        {
            return string.Format("{0} - {1} {2}", this.Token, this.Forename, this.Surname);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tOperative = (TOperative)tmao;

            // Reset first so a row with MobileUserFK 0 does not keep the user of a previously
            // loaded row.
            _MobileUser = null;
            if (tOperative.MobileUserFK > 0)
                _MobileUser = new MobileUser(db, tOperative.MobileUserFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TOperative> tResult = null;
            tResult = from ttable in db.OperativeTable where ttable.OperativePK == token select ttable;
            if (tResult != null)
                foreach (TOperative tOperative in tResult)
                    Load(db, tOperative);
        }

		internal override int Save(Database db)
		{
			// A key of zero or less marks an unsaved operative, which is inserted; otherwise the
			// stored row with this key is updated.
			if (Token <= 0)
			{
				TOperative ttheOperative = new TOperative(tOperative);
				ttheOperative.DateModified = DateTime.Now;
                ttheOperative.MobileUserFK = (this._MobileUser != null ? this._MobileUser.Token : 0);

				db.OperativeTable.InsertOnSubmit(ttheOperative);
				db.WS_DRS.SubmitChanges();
                // The inserted row now holds the generated OperativePK, so Token returns it after
                // this swap.
                tOperative = ttheOperative;
			}
			else
			{
				TOperative ttheOperative = null;
				IQueryable<TOperative> tResult = null;
				tResult = from ttable in db.OperativeTable where ttable.OperativePK == this.Token select ttable;
				if (tResult != null)
					foreach (TOperative t in tResult)
						ttheOperative = t;
				if (ttheOperative != null)
				{
					// Copy overwrites every mapped column except TStamp with the held values, so
					// the user key and date are set after it.
					ttheOperative.Copy(tOperative);
                    ttheOperative.MobileUserFK = (this._MobileUser != null ? this._MobileUser.Token : 0);
                    ttheOperative.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();
                // The tracked row is kept only when found; if no row has this key nothing changes
                // and the old Token is returned.
                if (ttheOperative != null)
                    tOperative = ttheOperative;
			}
			return this.Token;
		}

        internal override void Remove(Database db)
        {
            db.OperativeTable.DeleteOnSubmit(tOperative);
			db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tItems = new List<MobileAppObject>();
            IQueryable<TOperative> tResult = null;
            // Only archived operatives whose modification date is at or before the given date are
            // returned, the bound being inclusive.
            tResult = from ttable in db.OperativeTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (tResult != null)
                foreach (TOperative tOperative in tResult)
                    tItems.Add(new Operative(db, tOperative));
            return tItems;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tItems = new List<MobileAppObject>();
            IQueryable<TOperative> tResult = null;
            // Each plain GetList overload excludes archived operatives.
            tResult = from ttable in db.OperativeTable where ttable.IsArchived == false select ttable;
            if (tResult != null)
                foreach (TOperative tOperative in tResult)
                    tItems.Add(new Operative(db, tOperative));
            return tItems;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tItems = new List<MobileAppObject>();
            IQueryable<TOperative> tResult = null;
            tResult = from ttable in db.OperativeTable where ttable.OperativePK >= sinceToken && ttable.IsArchived == false select ttable;
            if (tResult != null)
                foreach (TOperative tOperative in tResult)
                    tItems.Add(new Operative(db, tOperative));
            return tItems;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tItems = new List<MobileAppObject>();
            IQueryable<TOperative> tResult = null;
            tResult = from ttable in db.OperativeTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (tResult != null)
                foreach (TOperative tOperative in tResult)
                    tItems.Add(new Operative(db, tOperative));
            return tItems;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> tItems = new List<MobileAppObject>();

            IQueryable<TOperative> tResult = null;

            // A positive sequence number returns rows strictly above it with archived ones
            // included; zero or less returns only unarchived rows at or above it.
            if (sinceSequenceNumber > 0)
            {
                tResult = from ttable in db.OperativeTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            }
            else
            {
                tResult = from ttable in db.OperativeTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable;
            }

            if (tResult != null)
                foreach (TOperative tOperative in tResult)
                    tItems.Add(new Operative(db, tOperative));

            return tItems;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // Starts as the input, so an empty page returns the input unchanged.
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> tItems = new List<MobileAppObject>();

            IQueryable<TOperative> tResult = null;

            if (sinceSequenceNumber > 0)
            {
                // Sorted ascending before Take, so the page holds the lowest sequence numbers past
                // the bound; maxResultCount is cast to int for Take.
                tResult = (from ttable in db.OperativeTable where ttable.SequenceNumber > sinceSequenceNumber select ttable).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                tResult = (from ttable in db.OperativeTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }

            if (tResult != null)
            {
                foreach (TOperative tOperative in tResult)
                    tItems.Add(new Operative(db, tOperative));
                // The last item carries the highest sequence number. With sinceSequenceNumber 100,
                // maxResultCount 50 and rows numbered 101 to 180, items 101 to 150 are returned
                // and topReturnedSequenceNumber becomes 150.
                if (tItems.Count > 0)
                    topReturnedSequenceNumber = ((Operative)tItems[tItems.Count - 1]).SequenceNumber;
            }

            return tItems;
        }
    }
}

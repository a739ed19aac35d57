/*
 * Wraps one tblOperative row and loads, inserts, updates, deletes and lists operatives, all
 * through the same Database passed in. The row lives in tOperative, and the public properties read
 * and write it directly. The linked MobileUser is held apart from the row: it is built from
 * MobileUserFK on load and written back to MobileUserFK on save. Every list method builds one
 * Operative per row through the internal constructor, which runs Load and may query that row's
 * MobileUser as well. Sequence-number lists let a client ask only for rows that changed after the
 * last sequence number it saw, in pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelix.Mobile.DB;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class Operative : MobileAppObject
    {
        /// <summary>
        /// Called from every base constructor before any Load.
        /// </summary>
        internal override void SetDirection()
        {
            this.mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// The initializer runs before the base constructor calls Load, so Load can replace the
        /// row. An object that is never loaded keeps this blank row, whose key is 0.
        /// </summary>
        private TOperative tOperative = new TOperative();
        /// <summary>
        /// Kept apart from the row; Save copies its Token into MobileUserFK, or 0 when it is null.
        /// </summary>
        private MobileUser _MobileUser = null;

        /// <summary>
        /// Is 0 for a new or not-found operative; Save uses a value of 0 or less to choose insert
        /// over update.
        /// </summary>
        public int Token
        {
            get { return this.tOperative.OperativePK; }
        }

        public string Forename
        {
            get { return this.tOperative.Forename; }
            set { this.tOperative.Forename = value; }
        }

        public string Surname
        {
            get { return this.tOperative.Surname; }
            set { this.tOperative.Surname = value; }
        }

        /// <summary>
        /// Changing this alters nothing in the database until Save writes the foreign key.
        /// </summary>
        public MobileUser MobileUser
        {
            get { return this._MobileUser; }
            set { this._MobileUser = value; }
        }

        public decimal BonusRate
        {
            get { return this.tOperative.BonusRate; }
            set { this.tOperative.BonusRate = value; }
        }

        public bool IsArchived
        {
            get { return this.tOperative.IsArchived; }
            set { this.tOperative.IsArchived = value; }
        }

        public Int64 SequenceNumber
        {
            get { return this.tOperative.SequenceNumber; }
            set { this.tOperative.SequenceNumber = value; }
        }

        /// <summary>
        /// Read-only here because Save stamps it with the local time on every insert and update.
        /// </summary>
        public DateTime DateModified
        {
            get { return this.tOperative.DateModified; }
        }

        public byte[] TStamp
        {
            get { return this.tOperative.TStamp; }
        }

        public Operative() : base()
        {}

        public Operative(int token) : base(token)
        {}

        public Operative(int token, DatabaseManager dbm): base(token, dbm)
        {}


        /// <summary>
        /// Internal because TOperative is internal, and C# does not let a public constructor take
        /// an internal type.
        /// </summary>
        internal Operative(Database db, TOperative tmao) : base(db, tmao)
        {}

        internal Operative(Database db, int token) : base(db, token)
        { }


        public override string ToString()
        {
            return string.Format("{0} - {1} {2}", this.Token, this.Forename, this.Surname);
        }

        /// <summary>
        /// The cast throws InvalidCastException if given any other row type. The user is reset to
        /// null first, so a reload onto a row without a user does not keep the old one.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tOperative = (TOperative)tmao;

            this._MobileUser = null;
            // A foreign key of 0 or less means no user. Otherwise one more database read follows,
            // so each row in a list can cost an extra query.
            if (tOperative.MobileUserFK > 0)
                this._MobileUser = new MobileUser(db, tOperative.MobileUserFK);
        }

        /// <summary>
        /// If several rows matched, the last would win. If none match, the blank row stays and
        /// Token remains 0, with no error.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            System.Linq.IQueryable<TOperative> query = null;
            query =
                from TOperative ttable in db.OperativeTable
                where ttable.OperativePK == token
                select ttable;
            if (query != null)
            {
                foreach (TOperative tto in query)
                {
                    this.Load(db, tto);
                }
            }
        }

        /// <summary>
        /// Returns the row's key after the write, so a caller can learn the key that the database
        /// generated on insert.
        /// </summary>
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // Inserts a new row object built from the held one, not the held object itself;
                // DateModified and the user key are set on it before it is submitted.
                TOperative toperative = new TOperative(this.tOperative);

                toperative.DateModified = System.DateTime.Now;

                toperative.MobileUserFK = this._MobileUser != null ? this._MobileUser.Token : 0;

                db.OperativeTable.InsertOnSubmit(toperative);
                // After SubmitChanges, LINQ to SQL fills the db-generated OperativePK on the
                // inserted object.
                db.WS_DRS.SubmitChanges();

                // Holding the inserted object makes Token return the new key, and a later Save
                // takes the update path.
                this.tOperative = toperative;
            }
            else
            {
                TOperative toperative = null;
                var query =
                    from TOperative ttable in db.OperativeTable
                    where ttable.OperativePK == this.Token
                    select ttable;
                if (query != null)
                {
                    foreach (TOperative ttableItem in query)
                    {
                        // Reads the stored row through this context so its changes are tracked and
                        // written by SubmitChanges.
                        toperative = ttableItem;
                    }
                }

                if (toperative != null)
                {
                    // Copy overwrites every mapped column except TStamp, then the user key and
                    // time stamp replace the copied values.
                    toperative.Copy(this.tOperative);
                    toperative.MobileUserFK = this._MobileUser != null ? this._MobileUser.Token : 0;
                    toperative.DateModified = System.DateTime.Now;
                }
                // Runs even when no row matched; nothing is then pending for this row, and Token
                // still returns the old key.
                db.WS_DRS.SubmitChanges();

                // If the row was not found, the held row is kept as it is.
                if (toperative != null)
                    this.tOperative = toperative;
            }

            return this.Token;
        }

        /// <summary>
        /// Deletes whatever row is held; the delete is sent right away by SubmitChanges.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.OperativeTable.DeleteOnSubmit(this.tOperative);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Returns only archived rows changed on or before the date; both bounds are inclusive.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TOperative> query = null;
            query =
                from TOperative ttable in db.OperativeTable
                where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                select ttable;
            if (query != null)
            {
                foreach (TOperative toperative in query)
                {
                    list.Add(new Operative(db, toperative));
                }
            }

            return list;
        }

        /// <summary>
        /// Returns every row that is not archived.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TOperative> query = null;
            query =
                from TOperative ttable in db.OperativeTable
                where ttable.IsArchived == false
                select ttable;
            if (query != null)
            {
                foreach (TOperative toperative in query)
                {
                    list.Add(new Operative(db, toperative));
                }
            }

            return list;
        }

        /// <summary>
        /// The bound is inclusive: with sinceToken 5, keys 5, 6 and up are returned if not
        /// archived.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TOperative> query = null;
            query =
                from TOperative ttable in db.OperativeTable
                where ttable.OperativePK >= sinceToken && ttable.IsArchived == false
                select ttable;
            if (query != null)
            {
                foreach (TOperative toperative in query)
                {
                    list.Add(new Operative(db, toperative));
                }
            }

            return list;
        }

        /// <summary>
        /// Inclusive on DateModified, so a row stamped exactly at sinceModifiedDate is returned
        /// again on the next call with that date.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TOperative> query = null;
            query =
                from TOperative ttable in db.OperativeTable
                where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                select ttable;
            if (query != null)
            {
                foreach (TOperative ttableItem in query)
                {
                    list.Add(new Operative(db, ttableItem));
                }
            }

            return list;
        }

        /// <summary>
        /// Not ordered and not limited; see the Ex overload for paging.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TOperative> query = null;
            // With a positive sequence number, archived rows are included, so a row that was
            // archived after that number is still returned. With 0 or less, only rows that are not
            // archived come back.
            if (sinceSequenceNumber > 0)
            {
                query =
                    from TOperative ttable in db.OperativeTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    select ttable;
            }
            else
            {
                query =
                    from TOperative ttable in db.OperativeTable
                    where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                    select ttable;
            }
            if (query != null)
            {
                foreach (TOperative ttableItem in query)
                {
                    list.Add(new Operative(db, ttableItem));
                }
            }

            return list;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // Set first so that an empty result reports the caller's own starting point.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TOperative> query = null;
            if (sinceSequenceNumber > 0)
            {
                // Ordering before Take makes each page the lowest sequence numbers above the
                // start. The cast keeps maxResultCount within int for Take.
                query =
                    (from TOperative ttable in db.OperativeTable
                     where ttable.SequenceNumber > sinceSequenceNumber
                     orderby ttable.SequenceNumber
                     select ttable).Take((int)maxResultCount);
            }
            else
            {
                query =
                    (from TOperative ttable in db.OperativeTable
                     where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                     orderby ttable.SequenceNumber
                     select ttable).Take((int)maxResultCount);
            }

            if (query != null)
            {
                foreach (TOperative ttableItem in query)
                {
                    list.Add(new Operative(db, ttableItem));
                }

                // Ordered ascending, so the last item holds the highest number. Example: since
                // 100, max 2, rows 101, 105 and 110 return 101 and 105 with top 105; the next call
                // from 105 returns 110.
                if (list.Count > 0)
                    topReturnedSequenceNumber = ((Operative)list[list.Count - 1]).SequenceNumber;
            }

            return list;
        }
    }
}

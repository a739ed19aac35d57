/*
 * Wraps one person-instructing row (TPersonInstructing) as a MobileAppObject, with properties over
 * the held row and overrides that load, save, delete and list rows from db.PersonInstructingTable.
 * Save inserts when Token is zero or less and otherwise updates the stored row with that key,
 * stamping DateModified either way. Besides key- and date-based lists of non-archived rows, it
 * offers sequence-number lists: a start of zero or less gives a snapshot of live rows, and a
 * positive start gives every later row, archived ones included. The paged variant orders by
 * SequenceNumber and reports the last number returned, so a caller can pass it back as the next
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class PersonInstructing : MobileAppObject
    {
        /// <summary>
        /// Held row behind every property. It starts as a fresh instance so the properties work
        /// before any load, and Load and Save replace it.
        /// </summary>
        TPersonInstructing tPersonInstructing = new TPersonInstructing();

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        public PersonInstructing()
        {
        }

        public PersonInstructing(int token)
            : base(token)
        {
        }

        public PersonInstructing(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal PersonInstructing(Database db, TPersonInstructing tmao)
            : base(db, tmao)
        {
        }

        internal PersonInstructing(Database db, int token)
            : base(db, token)
        {
        }

        #region AccessMethods

        /// <summary>
        /// Primary key of the held row. Save inserts when this is zero or less and updates
        /// otherwise.
        /// </summary>
        public int Token
        {
            get { return tPersonInstructing.PersonInstructingPK; }
        }

        public string PersonInstructingName
        {
            get { return tPersonInstructing.PersonInstructingName; }
            set { tPersonInstructing.PersonInstructingName = value; }
        }

        public bool IsArchived
        {
            get { return tPersonInstructing.IsArchived; }
            set{tPersonInstructing.IsArchived = value;}
        }

        public long SequenceNumber
        {
            get { return tPersonInstructing.SequenceNumber; }
            set { tPersonInstructing.SequenceNumber = value; }
        }

        /// <summary>
        /// Read-only here. Save sets it to DateTime.Now on both insert and update.
        /// </summary>
        public DateTime DateModified
        {
            get { return tPersonInstructing.DateModified; }
        }

        public byte[] TStamp
        {
            get { return tPersonInstructing.TStamp; }
        }
        #endregion

        /// <summary>
        /// Formats as key, a dash and the name. A null name gives an empty part after the dash.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, PersonInstructingName);
        }

        /// <summary>
        /// Takes the given row as the held row. A TMobileAppObject of another type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tPersonInstructing = (TPersonInstructing)tmao;
        }

        /// <summary>
        /// Every row with this key is passed to Load(db, row), so the last match wins. With no
        /// match, the held row keeps its previous values.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            var personInstructingQuery = from ttable in db.PersonInstructingTable
                                           where ttable.PersonInstructingPK == token
                                           select ttable;

            foreach (TPersonInstructing tPersonInstructingRow in personInstructingQuery)
                Load(db, tPersonInstructingRow);

        }

        internal override int Save(Database db)
        {
            // Insert path: a new row built from the held one is stamped, queued and submitted. It
            // then replaces the held row, so the returned Token is the key it carries after the
            // submit.
            if (Token <= 0)
            {
                // insert new table
                TPersonInstructing insertPersonInstructing = new TPersonInstructing(tPersonInstructing);
                insertPersonInstructing.DateModified = DateTime.Now;
                db.PersonInstructingTable.InsertOnSubmit(insertPersonInstructing);
                db.WS_DRS.SubmitChanges();
                tPersonInstructing = insertPersonInstructing;
            }
            else
            {
                // update
                TPersonInstructing updatePersonInstructing = null;
                // Update path: find the stored row with the same key and call Copy on it with the
                // held row before stamping DateModified. If no row matches, SubmitChanges still
                // runs but the held row and the returned Token stay unchanged.
                var personInstructingPKQuery = from ttable in db.PersonInstructingTable
                                             where ttable.PersonInstructingPK == this.Token
                                             select ttable;
                foreach (TPersonInstructing tPersonInstructingRow in personInstructingPKQuery)
                    updatePersonInstructing = tPersonInstructingRow;

                if (updatePersonInstructing != null)
                {
                    updatePersonInstructing.Copy(tPersonInstructing);
                    updatePersonInstructing.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                if (updatePersonInstructing != null)
                    tPersonInstructing = updatePersonInstructing;
            }
            return Token;
        }

        /// <summary>
        /// Queues the held row for deletion and submits straight away. The delete reaches the table
        /// only through that SubmitChanges.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.PersonInstructingTable.DeleteOnSubmit(this.tPersonInstructing);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Picks archived rows last modified at or before the cutoff. The comparison is inclusive,
        /// so a row stamped exactly at the cutoff qualifies.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tpersonList = new List<MobileAppObject>() ;
            var personInstructingStorageQuery = from ttable in db.PersonInstructingTable
                                            where ttable.DateModified <= olderThanModifiedDate
                                            && ttable.IsArchived == true
                                            select ttable;

            foreach (TPersonInstructing tPersonInstructingRow in personInstructingStorageQuery)
                tpersonList.Add(new PersonInstructing(db, tPersonInstructingRow));

            return tpersonList;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tpersonList = new List<MobileAppObject>();
            var personInstructingQuery = from ttable in db.PersonInstructingTable
                                         where ttable.IsArchived == false
                                       select ttable;

            foreach (TPersonInstructing tPersonInstructingRow in personInstructingQuery)
                tpersonList.Add(new PersonInstructing(db, tPersonInstructingRow));

            return tpersonList;
        }

        /// <summary>
        /// Inclusive on the key: sinceToken 5 returns non-archived rows with key 5 and above.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tpersonList = new List<MobileAppObject>() ;
            var personInstructingQuery = from ttable in db.PersonInstructingTable
                                         where ttable.PersonInstructingPK >= sinceToken
                                            && ttable.IsArchived == false
                                            select ttable;

            foreach (TPersonInstructing tPersonInstructingRow in personInstructingQuery)
                tpersonList.Add(new PersonInstructing(db, tPersonInstructingRow));

            return tpersonList;
        }

        /// <summary>
        /// Inclusive on DateModified, so a row stamped exactly at sinceModifiedDate is returned
        /// again. Archived rows are excluded.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tpersonList = new List<MobileAppObject>();
            var personInstructingQuery = from ttable in db.PersonInstructingTable
                                           where ttable.DateModified >= sinceModifiedDate
                                            && ttable.IsArchived == false
                                           select ttable;

            foreach (TPersonInstructing tPersonInstructingRow in personInstructingQuery)
                tpersonList.Add(new PersonInstructing(db, tPersonInstructingRow));

            return tpersonList;
        }

        /// <summary>
        /// With a positive start, returns rows with a strictly greater SequenceNumber, archived or
        /// not, so archivings reach the caller as changes. With zero or less, returns only
        /// non-archived rows at or above the start; for example, 0 gives every live row with a
        /// non-negative number. No ordering is applied here.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> tpersonList = new List<MobileAppObject>();
            IQueryable<TPersonInstructing> personInstructingQuery = null;
            if (sinceSequenceNumber > 0)
            {
                personInstructingQuery = from ttable in db.PersonInstructingTable
                               where ttable.SequenceNumber > sinceSequenceNumber
                               select ttable;
            }
            else
            {
                personInstructingQuery = from ttable in db.PersonInstructingTable
                                         where ttable.SequenceNumber >= sinceSequenceNumber
                                            && ttable.IsArchived == false
                                         select ttable;
            }

            foreach (TPersonInstructing tPersonInstructingRow in personInstructingQuery)
                tpersonList.Add(new PersonInstructing(db, tPersonInstructingRow));

            return tpersonList;
        }

        /// <summary>
        /// Same split as GetCMListSinceSequenceNumber, but ordered by SequenceNumber and capped at
        /// maxResultCount. Example: start 100, max 3, stored numbers 101, 105, 110, 120 gives 101,
        /// 105 and 110 with top 110, and the next call from 110 gets 120.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // Defaults to the start value so an empty page reports the same position.
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> tpersonList = new List<MobileAppObject>();
            IQueryable<TPersonInstructing> personInstructingQuery = null;
            if (sinceSequenceNumber > 0)
            {
                personInstructingQuery = (from ttable in db.PersonInstructingTable
                                          where ttable.SequenceNumber > sinceSequenceNumber
                                          orderby ttable.SequenceNumber
                                          select ttable).Take((int)maxResultCount);
            }
            else
            {
                personInstructingQuery = (from ttable in db.PersonInstructingTable
                                          where ttable.SequenceNumber >= sinceSequenceNumber
                                             && ttable.IsArchived == false
                                          orderby ttable.SequenceNumber
                                          select ttable).Take((int)maxResultCount);
            }

            if (personInstructingQuery != null)
                foreach (TPersonInstructing tPersonInstructingRow in personInstructingQuery)
                    tpersonList.Add(new PersonInstructing(db, tPersonInstructingRow));

            // Results are sorted ascending, so the last item carries the highest sequence number
            // on this page.
            if (tpersonList.Count > 0)
                topReturnedSequenceNumber = ((PersonInstructing)tpersonList[tpersonList.Count - 1]).SequenceNumber;

            return tpersonList;
        }
    }
}

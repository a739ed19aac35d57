/*
 * Exposes one risk-assessment table row as a mobile-app object that is sent from the client side
 * to the mobile side. Every property reads or writes a single held row. The Load overloads replace
 * that row, either with a row given by the caller or with one fetched by primary key. Save inserts
 * or updates through the same Database and then keeps the row it submitted. The list methods
 * return wrapped rows picked by archive flag, key, modified date or sequence number; one variant
 * pages by sequence number and reports the last sequence number it returned.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class POWRiskAssessment : MobileAppObject
    {
        /// <summary>
        /// Backing row for every property; Load replaces it, and Save swaps it for the row that was
        /// actually submitted.
        /// </summary>
        TPOWRiskAssessment tPOWRiskAssessment = new TPOWRiskAssessment();

        internal override void SetDirection() { this.mobileAppDirection = EMobileAppDirection.ClientToMobile; }

        public POWRiskAssessment() : base() { }
        public POWRiskAssessment(int token) : base(token) { }
        public POWRiskAssessment(int token, DatabaseManager dbm) : base(token, dbm) { }
        internal POWRiskAssessment(Database db, TPOWRiskAssessment tmao) : base(db, tmao) { }

        #region properties
        /// <summary>
        /// Save treats a token of zero or below as a record not yet stored and inserts it; any
        /// higher value is handled as an update of that key.
        /// </summary>
        public int Token { get { return this.tPOWRiskAssessment.POWRiskAssmentPK; } }
        public string RiskAssessment { get { return this.tPOWRiskAssessment.RiskAssessment; } set { this.tPOWRiskAssessment.RiskAssessment = value; } }
        public bool IsArchived { get { return this.tPOWRiskAssessment.IsArchived; } set { this.tPOWRiskAssessment.IsArchived = value; } }
        public Int64 SequenceNumber { get { return this.tPOWRiskAssessment.SequenceNumber; } set { this.tPOWRiskAssessment.SequenceNumber = value; } }
        public DateTime DateModified { get { return this.tPOWRiskAssessment.DateModified; } }
        public byte[] TStamp { get { return this.tPOWRiskAssessment.TStamp; } }
        #endregion properties

        /// <summary>
        /// Token and text joined by " - ", so token 5 gives "5 - " followed by the assessment text.
        /// </summary>
        public override string ToString() { return string.Format("{0} - {1}", this.Token, this.RiskAssessment); }

        #region Database interface methods
        internal POWRiskAssessment(Database db, int token) : base(db, token) { }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The given row object itself is kept, not a copy, so later property sets change that
            // same object.
            this.tPOWRiskAssessment = (TPOWRiskAssessment)tmao;
        }
        internal override void Load(Database db, int token)
        {
            var tQuery = from ttable in db.POWRiskAssessmentTable
                         where ttable.POWRiskAssmentPK == token
                         select ttable;
            // If no row has the key, the held record stays as it was; if several matched, the last
            // one enumerated would be kept.
            if (tQuery != null) foreach (TPOWRiskAssessment tmao in tQuery) this.Load(db, tmao);
        }
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // The insert goes through a new row built from the held record, and that row is
                // kept only after SubmitChanges, so Token is then read from the submitted row
                // rather than from the earlier one.
                TPOWRiskAssessment t1 = new TPOWRiskAssessment(this.tPOWRiskAssessment);
				t1.DateModified = DateTime.Now;
                db.POWRiskAssessmentTable.InsertOnSubmit(t1);
                db.WS_DRS.SubmitChanges();
                this.tPOWRiskAssessment = t1;
            }
            else
            {
                TPOWRiskAssessment t1 = null;
                // The stored row is fetched by key so that changes land on the object the data
                // context returned; Copy moves the held values onto it, and DateModified is
                // stamped after Copy so the copied value does not overwrite the new time.
                var tQuery = from ttable in db.POWRiskAssessmentTable
                             where ttable.POWRiskAssmentPK == this.Token
                             select ttable;
                // If no row matches, t1 stays null and the held record is kept as it is.
                if (tQuery != null) foreach (TPOWRiskAssessment t in tQuery) t1 = t;
                if (t1 != null)
                {
                    t1.Copy(this.tPOWRiskAssessment);
                    t1.DateModified = System.DateTime.Now;
                }
                // SubmitChanges runs whether or not a row was found.
                db.WS_DRS.SubmitChanges();
                // Keeping the fetched row makes the new DateModified visible through the property
                // after an update.
                if (t1 != null) this.tPOWRiskAssessment = t1;
            }
            return this.Token;
        }
        internal override void Remove(Database db)
        {
            // Deletes the held row and commits at once; nothing is changed on this object
            // afterwards.
            db.POWRiskAssessmentTable.DeleteOnSubmit(this.tPOWRiskAssessment);
            db.WS_DRS.SubmitChanges();
        }
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TPOWRiskAssessment> tQuery = null;
            // Only archived rows last modified at or before the cutoff are picked, so unarchived
            // rows are never returned, however old.
            tQuery = from ttable in db.POWRiskAssessmentTable
                     where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                     select ttable;
            if (tQuery != null) foreach (TPOWRiskAssessment t in tQuery) alMAO.Add(new POWRiskAssessment(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TPOWRiskAssessment> tQuery = null;
            // Returns every unarchived row, each wrapped through the internal row constructor.
            tQuery = from ttable in db.POWRiskAssessmentTable
                     where ttable.IsArchived == false
                     select ttable;
            if (tQuery != null) foreach (TPOWRiskAssessment t in tQuery) alMAO.Add(new POWRiskAssessment(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TPOWRiskAssessment> tQuery = null;
            // Both bounds are inclusive: sinceToken 10 returns unarchived rows with keys 10, 11
            // and above.
            tQuery = from ttable in db.POWRiskAssessmentTable
                     where ttable.POWRiskAssmentPK >= sinceToken && ttable.IsArchived == false
                     select ttable;
            if (tQuery != null) foreach (TPOWRiskAssessment t in tQuery) alMAO.Add(new POWRiskAssessment(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TPOWRiskAssessment> tQuery = null;
            // The date bound is inclusive, and archived rows are left out.
            tQuery = from ttable in db.POWRiskAssessmentTable
                     where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                     select ttable;
            if (tQuery != null) foreach (TPOWRiskAssessment t in tQuery) alMAO.Add(new POWRiskAssessment(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TPOWRiskAssessment> tQuery = null;
            // A positive sequence number returns every later row, archived ones included; zero or
            // below returns unarchived rows with a sequence number at or above the value given.
            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.POWRiskAssessmentTable
                         where ttable.SequenceNumber > sinceSequenceNumber
                         select ttable;
            }
            else
            {
                tQuery = from ttable in db.POWRiskAssessmentTable
                         where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                         select ttable;
            }
            if (tQuery != null) foreach (TPOWRiskAssessment t in tQuery) alMAO.Add(new POWRiskAssessment(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, long maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // Starts at the input value, so it is handed back unchanged when nothing newer is
            // found.
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TPOWRiskAssessment> tQuery = null;
            if (sinceSequenceNumber > 0)
            {
                // Ordering by SequenceNumber before Take makes each page hold the lowest sequence
                // numbers past the bound, so the pages can be chained.
                tQuery = ((from ttable in db.POWRiskAssessmentTable
                           where ttable.SequenceNumber > sinceSequenceNumber
                           orderby ttable.SequenceNumber
                           select ttable).Take((int)maxResultCount));
            }
            else
            {
                tQuery = ((from ttable in db.POWRiskAssessmentTable
                           where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                           orderby ttable.SequenceNumber
                           select ttable).Take((int)maxResultCount));
            }
            if (tQuery != null)
            {
                foreach (TPOWRiskAssessment t in tQuery) alMAO.Add(new POWRiskAssessment(db, t));
                // For example, with sinceSequenceNumber 100, maxResultCount 2 and stored rows 101,
                // 103 and 107, this returns 101 and 103 and sets the output to 103; passing 103
                // next returns 107.
                if (alMAO.Count > 0) topReturnedSequenceNumber = ((POWRiskAssessment)alMAO[alMAO.Count - 1]).SequenceNumber;
            }
            return alMAO;
        }
        #endregion Database interface methods
    }
}

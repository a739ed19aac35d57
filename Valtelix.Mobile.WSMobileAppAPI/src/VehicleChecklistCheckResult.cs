/*
 * Exposes one vehicle checklist check-result row as a mobile-app object that is sent from the
 * mobile side to the client side. The object can be found by primary key or by GUID plus
 * TSequence. Besides the row it holds two related objects: Load builds them from the row's foreign
 * keys, and Save writes their tokens back into those keys. Save inserts or updates through the
 * same Database, and the list methods return wrapped rows picked by key or modified date, with no
 * archive filter.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class VehicleChecklistCheckResult : MobileAppObject
    {
        /// <summary>
        /// Backing row for the plain properties; the two related-object fields below are kept apart
        /// from it and joined to it only in Load and Save.
        /// </summary>
        TVehicleChecklistCheckResult tVehicleChecklistCheckResult = new TVehicleChecklistCheckResult();
        VehicleChecklist _VehicleChecklist = null; 
        VehicleChecklistReasonFailed _VehicleChecklistReasonFailed = null;

        internal override void SetDirection() { this.mobileAppDirection = EMobileAppDirection.MobileToClient; }

        public VehicleChecklistCheckResult() { }
        public VehicleChecklistCheckResult(int token) : base(token) { }
        public VehicleChecklistCheckResult(int token, DatabaseManager dbm) : base(token, dbm) { }
        public VehicleChecklistCheckResult(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public VehicleChecklistCheckResult(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }
        internal VehicleChecklistCheckResult(Database db, TVehicleChecklistCheckResult tmao) : base(db, tmao) { }

        #region properties
        /// <summary>
        /// A token of zero or below makes Save insert instead of update.
        /// </summary>
        public int Token { get { return tVehicleChecklistCheckResult.VehicleChecklistCheckResultPK; } }
        public string VehicleChecklistCheckResultGUID { get { return FromGuid(tVehicleChecklistCheckResult.VehicleChecklistCheckResultGUID); } set { tVehicleChecklistCheckResult.VehicleChecklistCheckResultGUID = ToGuid(value); } }
        public int TSequence { get { return tVehicleChecklistCheckResult.TSequence; } set { tVehicleChecklistCheckResult.TSequence = value; } }
        internal int VehicleChecklistCheckFK { get { return tVehicleChecklistCheckResult.VehicleChecklistCheckFK; } set { tVehicleChecklistCheckResult.VehicleChecklistCheckFK = value; } }
        public VehicleChecklist VehicleChecklist { get { return _VehicleChecklist; } set { _VehicleChecklist = value; } }
        public bool IsPass { get { return tVehicleChecklistCheckResult.IsPass; } set { tVehicleChecklistCheckResult.IsPass = value; } }
        public VehicleChecklistReasonFailed VehicleChecklistReasonFailed { get { return _VehicleChecklistReasonFailed; } set { _VehicleChecklistReasonFailed = value; } }
        public string OtherReasonFailed { get { return tVehicleChecklistCheckResult.OtherReasonFailed; } set { tVehicleChecklistCheckResult.OtherReasonFailed = value; } }
        public DateTime DateModified { get { return tVehicleChecklistCheckResult.DateModified; } }
        #endregion properties

        /// <summary>
        /// Gives the token, then " - ", then the GUID text, a slash and TSequence.
        /// </summary>
        public override string ToString() { return string.Format("{0} - {1}/{2}", this.Token, this.VehicleChecklistCheckResultGUID, this.TSequence); }


        internal VehicleChecklistCheckResult(Database db, int token) : base(db, token) { }
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The given row object itself is kept, not a copy.
            this.tVehicleChecklistCheckResult = (TVehicleChecklistCheckResult)tmao;

            // Both related objects are cleared first, so a row without a foreign key does not keep
            // an object from an earlier load.
            this._VehicleChecklist = null; this._VehicleChecklistReasonFailed = null;
            if (tVehicleChecklistCheckResult.VehicleChecklistFK > 0) _VehicleChecklist = new VehicleChecklist(db, tVehicleChecklistCheckResult.VehicleChecklistFK);
            // The reason is loaded only when its nullable key has a value above zero; a null or
            // zero key leaves VehicleChecklistReasonFailed null.
            if (tVehicleChecklistCheckResult.VehicleChecklistReasonFailedFK.HasValue && tVehicleChecklistCheckResult.VehicleChecklistReasonFailedFK.Value > 0) _VehicleChecklistReasonFailed = new VehicleChecklistReasonFailed(db, tVehicleChecklistCheckResult.VehicleChecklistReasonFailedFK.Value);
        }
        internal override void Load(Database db, int token)
        {
            var tQuery = from ttable in db.VehicleChecklistCheckResultTable
                         where ttable.VehicleChecklistCheckResultPK == token
                         select ttable;
            // With no matching key the held record and related objects are left unchanged; with
            // several matches the last one wins.
            if (tQuery != null) foreach (TVehicleChecklistCheckResult tmao in tQuery) this.Load(db, tmao);
        }
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            // A row matches only when both the GUID and TSequence are equal.
            var tQuery = from ttable in db.VehicleChecklistCheckResultTable
                         where ttable.VehicleChecklistCheckResultGUID == tGuid &&
                         ttable.TSequence == tSequence
                         select ttable;
            if (tQuery != null) foreach (TVehicleChecklistCheckResult tmao in tQuery) this.Load(db, tmao);
        }
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                TVehicleChecklistCheckResult t1 = new TVehicleChecklistCheckResult(tVehicleChecklistCheckResult);
                t1.DateModified = DateTime.Now;
                // With no checklist set the foreign key becomes 0, while a missing reason, or one
                // whose token is zero or below, gives a null key.
                t1.VehicleChecklistFK = _VehicleChecklist != null ? _VehicleChecklist.Token : 0;
                t1.VehicleChecklistReasonFailedFK = (_VehicleChecklistReasonFailed != null && _VehicleChecklistReasonFailed.Token > 0) ? _VehicleChecklistReasonFailed.Token : (int?)null;
                db.VehicleChecklistCheckResultTable.InsertOnSubmit(t1);
                db.WS_DRS.SubmitChanges();
                // Only the new key is copied back onto the held record, so Token changes, but the
                // held record's DateModified and foreign keys keep their earlier values.
                this.tVehicleChecklistCheckResult.VehicleChecklistCheckResultPK = t1.VehicleChecklistCheckResultPK;
            }
            else
            {
                TVehicleChecklistCheckResult t1 = null;
                var tQuery = from ttable in db.VehicleChecklistCheckResultTable
                             where ttable.VehicleChecklistCheckResultPK == this.Token
                             select ttable;
                if (tQuery != null) foreach (TVehicleChecklistCheckResult t in tQuery) t1 = t;
                if (t1 != null)
                {
                    // Copy moves the held values across first, and the foreign keys are then set
                    // from the related objects, so those objects decide the stored keys.
                    t1.Copy(tVehicleChecklistCheckResult);
                    t1.VehicleChecklistFK = _VehicleChecklist != null ? _VehicleChecklist.Token : 0;
                    t1.VehicleChecklistReasonFailedFK = (_VehicleChecklistReasonFailed != null && _VehicleChecklistReasonFailed.Token > 0) ? _VehicleChecklistReasonFailed.Token : (int?)null;

                    t1.DateModified = DateTime.Now;
                };
                // Changes are committed even when no row matched; the held record is not replaced,
                // so DateModified still shows its earlier value.
                db.WS_DRS.SubmitChanges();
            }
            return this.Token;
        }
        internal override void Remove(Database db)
        {
            // Deletes the held row and commits at once.
            db.VehicleChecklistCheckResultTable.DeleteOnSubmit(this.tVehicleChecklistCheckResult);
            db.WS_DRS.SubmitChanges();
        }
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheckResult> tQuery = null;
            // Returns every row; this type has no archive filter.
            tQuery = from ttable in db.VehicleChecklistCheckResultTable
                     select ttable;
            if (tQuery != null) foreach (TVehicleChecklistCheckResult t in tQuery) alMAO.Add(new VehicleChecklistCheckResult(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheckResult> tQuery = null;
            // The key bound is inclusive: sinceToken 10 returns keys 10 and above.
            tQuery = from ttable in db.VehicleChecklistCheckResultTable
                     where ttable.VehicleChecklistCheckResultPK >= sinceToken
                     select ttable;
            if (tQuery != null) foreach (TVehicleChecklistCheckResult t in tQuery) alMAO.Add(new VehicleChecklistCheckResult(db, t));
            return alMAO;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> alMAO = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheckResult> tQuery = null;
            // The date bound is inclusive, so rows modified exactly at sinceModifiedDate are
            // returned.
            tQuery = from ttable in db.VehicleChecklistCheckResultTable
                     where ttable.DateModified >= sinceModifiedDate
                     select ttable;
            if (tQuery != null) foreach (TVehicleChecklistCheckResult t in tQuery) alMAO.Add(new VehicleChecklistCheckResult(db, t));
            return alMAO;
        }
    }
}

/*
 * Wraps a TVehicleChecklistCheckResult row as a MobileAppObject. The checklist item and failure
 * reason are held as loaded objects, while the pass flag, free-text reason and parent key live on
 * the row. Load resolves the two references from their keys, and the key and GUID overloads find
 * the row before handing it on. Save inserts or updates the row, turning references back into
 * keys; VehicleChecklistCheck calls it after setting VehicleChecklistCheckFK. Remove deletes only
 * this row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class VehicleChecklistCheckResult : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }
        /// <summary>
        /// Row key, 0 for a new result because the default row starts at 0; Save inserts while it
        /// is 0 or less.
        /// </summary>
        public int Token { get { return tVehicleChecklistCheckResult.VehicleChecklistCheckResultPK; } }

        public string VehicleChecklistCheckResultGUID
        {
            get { return FromGuid(tVehicleChecklistCheckResult.VehicleChecklistCheckResultGUID); }
            set { tVehicleChecklistCheckResult.VehicleChecklistCheckResultGUID = ToGuid(value); }
        }

        public int TSequence
        {
            get { return tVehicleChecklistCheckResult.TSequence; }
            set { tVehicleChecklistCheckResult.TSequence = value; }
        }

        /// <summary>
        /// Set by VehicleChecklistCheck before saving; a nonzero value that differs from the
        /// parent's key makes that save throw.
        /// </summary>
        internal int VehicleChecklistCheckFK
        {
            get { return tVehicleChecklistCheckResult.VehicleChecklistCheckFK; }
            set { tVehicleChecklistCheckResult.VehicleChecklistCheckFK = value; }
        }
 
       private TVehicleChecklistCheckResult tVehicleChecklistCheckResult = new TVehicleChecklistCheckResult();

        /// <summary>
        /// Stored as VehicleChecklistFK, 0 when null, and rebuilt by Load only for a key above 0.
        /// </summary>
        private VehicleChecklist _VehicleChecklist = null;
        public VehicleChecklist VehicleChecklist
        {
            get { return _VehicleChecklist; }
            set{_VehicleChecklist = value;}
        }

        public bool IsPass
        {
            get { return tVehicleChecklistCheckResult.IsPass; }
            set { tVehicleChecklistCheckResult.IsPass = value; }
        }

        /// <summary>
        /// Optional: Save stores null rather than 0 when this is unset or its Token is not
        /// positive, to suit the nullable column.
        /// </summary>
        private VehicleChecklistReasonFailed _VehicleChecklistReasonFailed = null;
        public VehicleChecklistReasonFailed VehicleChecklistReasonFailed
        {
            get { return _VehicleChecklistReasonFailed; }
            set { _VehicleChecklistReasonFailed = value; }
        }

        public string OtherReasonFailed
        {
            get { return tVehicleChecklistCheckResult.OtherReasonFailed; }
            set { tVehicleChecklistCheckResult.OtherReasonFailed = value; }
        }

        /// <summary>
        /// Read-only; Save writes DateTime.Now to the stored row, and after an insert that time is
        /// not copied back here.
        /// </summary>
        public DateTime DateModified
        {
            get { return tVehicleChecklistCheckResult.DateModified; }
        }

        public VehicleChecklistCheckResult() : base() { }
        public VehicleChecklistCheckResult(int token) : base(token) { }
        public VehicleChecklistCheckResult(int token, DatabaseManager dbm) : base(token, dbm) { }
         public VehicleChecklistCheckResult(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
         public VehicleChecklistCheckResult(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }
        internal VehicleChecklistCheckResult(Database db, TVehicleChecklistCheckResult tmao) : base(db, (TMobileAppObject)tmao) { }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, VehicleChecklistCheckResultGUID, TSequence);
        }


        internal VehicleChecklistCheckResult(Database db, int token) : base(db, token) { }

        /// <summary>
        /// Takes over the row and clears both references, then rebuilds only those whose keys are
        /// set.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tVehicleChecklistCheckResult = (TVehicleChecklistCheckResult)tmao;
	        _VehicleChecklist = null;
            _VehicleChecklistReasonFailed = null;

			if (tVehicleChecklistCheckResult.VehicleChecklistFK > 0)
				_VehicleChecklist = new VehicleChecklist(db, tVehicleChecklistCheckResult.VehicleChecklistFK);

			// Both tests are needed because the column is nullable, and the cast to int would
			// throw on null.
			if (tVehicleChecklistCheckResult.VehicleChecklistReasonFailedFK != null && tVehicleChecklistCheckResult.VehicleChecklistReasonFailedFK > 0)
				_VehicleChecklistReasonFailed = new VehicleChecklistReasonFailed(db, (int)tVehicleChecklistCheckResult.VehicleChecklistReasonFailedFK);

       }

        /// <summary>
        /// Each matching row goes to the row overload; with no match the object stays as it was.
        /// </summary>
        internal override void Load(Database db, int token) 
        {
 
            IQueryable<TVehicleChecklistCheckResult> tmos = null;
            tmos = db.VehicleChecklistCheckResultTable.Where(ttable => ttable.VehicleChecklistCheckResultPK == token);
            if (tmos != null) { foreach (TVehicleChecklistCheckResult tmo in tmos) Load(db, (TMobileAppObject)tmo); }

        }

        /// <summary>
        /// Same as the key overload, but matches GUID and TSequence together.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TVehicleChecklistCheckResult> tmos = null;
            tmos = db.VehicleChecklistCheckResultTable.Where(ttable => ttable.VehicleChecklistCheckResultGUID == tGuid && ttable.TSequence == tSequence);
            if (tmos != null) { foreach (TVehicleChecklistCheckResult tmo in tmos) Load(db, (TMobileAppObject)tmo); }
        }

        /// <summary>
        /// Zero or less Token inserts, otherwise the stored row is updated; unlike the parent,
        /// there are no children to save afterwards.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
			{
				// A new row built from the wrapped one is inserted, and the wrapped row receives
				// only the generated key back.
				TVehicleChecklistCheckResult tSave = new TVehicleChecklistCheckResult((TMobileAppObject)tVehicleChecklistCheckResult);
                tSave.DateModified = DateTime.Now;
				tSave.VehicleChecklistFK = _VehicleChecklist != null ? _VehicleChecklist.Token : 0;
                // A reason whose Token is 0 counts as none, so an unsaved reason is stored as null
                // rather than key 0.
                if (_VehicleChecklistReasonFailed != null && _VehicleChecklistReasonFailed.Token > 0)
                    tSave.VehicleChecklistReasonFailedFK = _VehicleChecklistReasonFailed.Token;
                else
                    tSave.VehicleChecklistReasonFailedFK = null;
                db.VehicleChecklistCheckResultTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                // Reads the key LINQ to SQL filled in during SubmitChanges; a first insert given
                // key 40 makes Token 40, so later saves take the update path.
                tVehicleChecklistCheckResult.VehicleChecklistCheckResultPK = tSave.VehicleChecklistCheckResultPK;
            }
            else
            {
                TVehicleChecklistCheckResult tSave = null;
                IQueryable<TVehicleChecklistCheckResult> tsaves = null;
                tsaves = db.VehicleChecklistCheckResultTable.Where(ttable => ttable.VehicleChecklistCheckResultPK == Token);
                // Keeps the last match; tSave stays null if the row is gone, and nothing is
                // changed for it.
                if (tsaves != null) { foreach (TVehicleChecklistCheckResult tsave in tsaves) tSave = tsave; }
                if (tSave != null)
                {
                    // Copy overwrites every column, including the key, both foreign keys and the
                    // date, which is why those are set again below.
                    tSave.Copy(tVehicleChecklistCheckResult);

                    tSave.VehicleChecklistFK = _VehicleChecklist != null ? _VehicleChecklist.Token : 0;
                    if (_VehicleChecklistReasonFailed != null && _VehicleChecklistReasonFailed.Token > 0)
                        tSave.VehicleChecklistReasonFailedFK = _VehicleChecklistReasonFailed.Token;
                    else
                        tSave.VehicleChecklistReasonFailedFK = null;

                    tSave.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();
            }

            return Token;
        }

        /// <summary>
        /// Deletes only this row; the checklist item and reason it references stay in their tables.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.VehicleChecklistCheckResultTable.DeleteOnSubmit(tVehicleChecklistCheckResult);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Wraps every result row, whichever check it belongs to.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheckResult> tmos = null;
            tmos = db.VehicleChecklistCheckResultTable.Select(ttable => ttable);
            if (tmos != null) { foreach (TVehicleChecklistCheckResult tmo in tmos) tmaoList.Add(new VehicleChecklistCheckResult(db, tmo)); }

            return tmaoList;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheckResult> tmos = null;
            // Inclusive: sinceToken 40 also returns key 40.
            tmos = db.VehicleChecklistCheckResultTable.Where(ttable => ttable.VehicleChecklistCheckResultPK >= sinceToken);
            if (tmos != null) { foreach (TVehicleChecklistCheckResult tmo in tmos) tmaoList.Add(new VehicleChecklistCheckResult(db, tmo)); }

            return tmaoList;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheckResult> tmos = null;
            // Inclusive on DateModified, so rows saved exactly at sinceModifiedDate are included.
            tmos = db.VehicleChecklistCheckResultTable.Where(ttable => ttable.DateModified >= sinceModifiedDate);
            if (tmos != null) { foreach (TVehicleChecklistCheckResult tmo in tmos) tmaoList.Add(new VehicleChecklistCheckResult(db, tmo)); }

            return tmaoList;
        }
   }
}

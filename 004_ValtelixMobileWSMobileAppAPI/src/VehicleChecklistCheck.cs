/*
 * Wraps a TVehicleChecklistCheck row as a MobileAppObject that holds its Vehicle and Operative as
 * loaded objects and owns a list of VehicleChecklistCheckResult children. The key and GUID Load
 * overloads find the row and pass it to the row overload, which resolves both references and
 * queries the results pointing at this check. Save writes the row, turns the references back into
 * keys, then stamps each child with the parent key and saves it. Remove deletes the children
 * before the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class VehicleChecklistCheck : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }
        /// <summary>
        /// Row primary key; Save treats zero or less as not yet stored and inserts.
        /// </summary>
        public int Token { get { return tVehicleChecklistCheck.VehicleChecklistCheckPK; } }

        /// <summary>
        /// Exposes the stored Guid as a string through FromGuid and ToGuid; together with TSequence
        /// it is the lookup used by Load(db, tGuid, tSequence).
        /// </summary>
        public string VehicleChecklistCheckGUID
        {
            get { return FromGuid(tVehicleChecklistCheck.VehicleChecklistCheckGUID); }
            set { tVehicleChecklistCheck.VehicleChecklistCheckGUID = ToGuid(value); }
        }

        public int TSequence
        {
            get { return tVehicleChecklistCheck.TSequence; }
            set { tVehicleChecklistCheck.TSequence = value; }
        }

        private TVehicleChecklistCheck tVehicleChecklistCheck = new TVehicleChecklistCheck();

        /// <summary>
        /// Held as an object, not a key: Save writes its Token into VehicleFK, or 0 when null, and
        /// Load rebuilds it only when VehicleFK is above 0.
        /// </summary>
        private Vehicle _Vehicle = null;
        public Vehicle Vehicle
        {
            get { return _Vehicle; }
            set{_Vehicle = value;}
        }

        /// <summary>
        /// Same pattern as Vehicle, stored through OperativeFK.
        /// </summary>
        private Operative _Operative = null;
        public Operative Operative
        {
            get { return _Operative; }
            set { _Operative = value; }
        }

        internal int EndOfDayFK
        {
            get { return tVehicleChecklistCheck.EndOfDayFK; }
            set { tVehicleChecklistCheck.EndOfDayFK = value; }
        }

        public DateTime VehicleChecklistDate
        {
            get { return tVehicleChecklistCheck.VehicleChecklistDate; }
            set { tVehicleChecklistCheck.VehicleChecklistDate = value; }
        }

        /// <summary>
        /// Read-only because Save stamps the stored row with DateTime.Now; after an insert only the
        /// key is copied back, so this keeps its earlier value.
        /// </summary>
        public DateTime DateModified
        {
            get { return tVehicleChecklistCheck.DateModified; }
        }

        /// <summary>
        /// Children owned by this check: Load replaces the list, while Save and Remove walk it.
        /// </summary>
        private IList<VehicleChecklistCheckResult> _VehicleChecklistCheckResults = new List<VehicleChecklistCheckResult>();

        public IList<VehicleChecklistCheckResult> VehicleChecklistCheckResults
        {
            get { return _VehicleChecklistCheckResults; }
            internal set { _VehicleChecklistCheckResults = value; }
        }

        public VehicleChecklistCheck()
            : base()
        {
        }

        public VehicleChecklistCheck(int token)
            : base(token)
        {
        }

        public VehicleChecklistCheck(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal VehicleChecklistCheck(Database db, TVehicleChecklistCheck tmao)
            : base(db, (TMobileAppObject)tmao)
        {
        }

        internal VehicleChecklistCheck(Database db, int token)
            : base(db, token)
        {
        }

        public VehicleChecklistCheck(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public VehicleChecklistCheck(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, VehicleChecklistCheckGUID, TSequence);
        }

        /// <summary>
        /// Replaces the wrapped row and clears both references first, so a reload drops objects
        /// left from a previous row.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tVehicleChecklistCheck = (TVehicleChecklistCheck)tmao;
            _Vehicle = null;
            _Operative = null;

            if (tVehicleChecklistCheck.VehicleFK > 0)
                _Vehicle = new Vehicle(db, tVehicleChecklistCheck.VehicleFK);

            if (tVehicleChecklistCheck.OperativeFK > 0)
                _Operative = new Operative(db, tVehicleChecklistCheck.OperativeFK);

            _VehicleChecklistCheckResults = new List<VehicleChecklistCheckResult>();
            IQueryable<TVehicleChecklistCheckResult> tmosChild = null;
            // Results are matched on VehicleChecklistCheckFK against this row's key; a check with
            // no results ends with an empty list, not null.
            tmosChild = db.VehicleChecklistCheckResultTable.Where(ttable => ttable.VehicleChecklistCheckFK == tVehicleChecklistCheck.VehicleChecklistCheckPK);
            if (tmosChild != null) { foreach (TVehicleChecklistCheckResult tmo in tmosChild) _VehicleChecklistCheckResults.Add(new VehicleChecklistCheckResult(db, tmo)); }

        }

        /// <summary>
        /// Each match is passed on in turn, so the last one wins; with no match the object keeps
        /// its current state.
        /// </summary>
        internal override void Load(Database db, int token)
        {

            IQueryable<TVehicleChecklistCheck> tmos = null;
            tmos = db.VehicleChecklistCheckTable.Where(ttable => ttable.VehicleChecklistCheckPK == token);
            if (tmos != null) { foreach (TVehicleChecklistCheck tmo in tmos) Load(db, (TMobileAppObject)tmo); }

        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TVehicleChecklistCheck> tmos = null;
            tmos = db.VehicleChecklistCheckTable.Where(ttable => ttable.VehicleChecklistCheckGUID == tGuid && ttable.TSequence == tSequence);
            if (tmos != null) { foreach (TVehicleChecklistCheck tmo in tmos) Load(db, (TMobileAppObject)tmo); }
        }

        /// <summary>
        /// Token picks the path: zero or less inserts, otherwise the stored row is fetched and
        /// updated. Both paths submit the parent before saving children, because children need the
        /// parent key.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // Inserts a new instance built from the wrapped row, not the wrapped row itself.
                TVehicleChecklistCheck tSave = new TVehicleChecklistCheck((TMobileAppObject)tVehicleChecklistCheck);
                tSave.DateModified = DateTime.Now;
                tSave.OperativeFK = _Operative != null ? _Operative.Token : 0;
                tSave.VehicleFK = _Vehicle != null ? _Vehicle.Token : 0;
                db.VehicleChecklistCheckTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                // Must follow SubmitChanges, since tSave.VehicleChecklistCheckPK is only filled
                // once the insert has run; a new check given key 12 stamps 12 into each child.
                SetListObjectsForSave(db, tSave);
                // Copies the generated key back so that Token, and so the return value, reflect
                // the insert.
                tVehicleChecklistCheck.VehicleChecklistCheckPK = tSave.VehicleChecklistCheckPK;
            }
            else
            {
                TVehicleChecklistCheck tSave = null;
                IQueryable<TVehicleChecklistCheck> tsaves = null;
                tsaves = db.VehicleChecklistCheckTable.Where(ttable => ttable.VehicleChecklistCheckPK == Token);
                // Keeps the last matching row; tSave stays null when the key is no longer in the
                // table.
                if (tsaves != null) { foreach (TVehicleChecklistCheck tsave in tsaves) tSave = tsave; }
                if (tSave != null)
                {
                    tSave.Copy(tVehicleChecklistCheck);
                    // Set after Copy so the current objects' keys and the current time override
                    // whatever Copy brought over.
                    tSave.OperativeFK = _Operative != null ? _Operative.Token : 0;
                    tSave.VehicleFK = _Vehicle != null ? _Vehicle.Token : 0;
                    tSave.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tSave);
            }

            return Token;
        }

        /// <summary>
        /// Gives every child this parent's key and saves it. With parent key 12, a child holding 0
        /// or 12 is saved, while one holding 7 throws, leaving the children before it already
        /// saved.
        /// </summary>
        private void SetListObjectsForSave(Database db, TVehicleChecklistCheck tSave)
        {
            foreach (VehicleChecklistCheckResult ediObj in _VehicleChecklistCheckResults)
            {
                if ((ediObj.VehicleChecklistCheckFK != 0) && (ediObj.VehicleChecklistCheckFK != tSave.VehicleChecklistCheckPK)) throw new Exception("object PlantDefectChecklistDefect already has a parent object");
                ediObj.VehicleChecklistCheckFK = tSave.VehicleChecklistCheckPK;
                ediObj.Save(db);
            }
        }

        /// <summary>
        /// Each child submits its own delete before the parent row goes, so no result is left
        /// pointing at a deleted check; a failure part way leaves the earlier deletes committed.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (VehicleChecklistCheckResult tldObj in _VehicleChecklistCheckResults) tldObj.Remove(db);
            db.VehicleChecklistCheckTable.DeleteOnSubmit(tVehicleChecklistCheck);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheck> tmos = null;
            tmos = db.VehicleChecklistCheckTable.Select(ttable => ttable);
            if (tmos != null) { foreach (TVehicleChecklistCheck tmo in tmos) tmaoList.Add(new VehicleChecklistCheck(db, tmo)); }

            return tmaoList;
        }

        /// <summary>
        /// Inclusive lower bound: sinceToken 5 returns key 5 and every key above it.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheck> tmos = null;
            tmos = db.VehicleChecklistCheckTable.Where(ttable => ttable.VehicleChecklistCheckPK >= sinceToken);
            if (tmos != null) { foreach (TVehicleChecklistCheck tmo in tmos) tmaoList.Add(new VehicleChecklistCheck(db, tmo)); }

            return tmaoList;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tmaoList = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheck> tmos = null;
            // Also inclusive, so rows modified exactly at sinceModifiedDate are returned.
            tmos = db.VehicleChecklistCheckTable.Where(ttable => ttable.DateModified >= sinceModifiedDate);
            if (tmos != null) { foreach (TVehicleChecklistCheck tmo in tmos) tmaoList.Add(new VehicleChecklistCheck(db, tmo)); }

            return tmaoList;
        }
    }
}

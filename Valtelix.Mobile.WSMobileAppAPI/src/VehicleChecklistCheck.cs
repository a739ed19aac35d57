/*
 * Wraps a vehicle checklist check row (TVehicleChecklistCheck) with its Vehicle, Operative and
 * child VehicleChecklistCheckResult objects, and marks its direction as mobile to client. Load
 * takes a row, resolves Vehicle and Operative from its foreign keys and collects every result row
 * whose VehicleChecklistCheckFK equals this check's key. Save inserts when Token is not positive
 * and otherwise updates the stored row, then saves each child under this check's key. Remove
 * deletes the children before the parent. The GetList overloads return all checks, or those whose
 * key or modification date is at or above a bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class VehicleChecklistCheck : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #region TVehicleChecklistCheck stuff

        /// <summary>
        /// Starts as an empty row so the properties work before any Load. Load replaces it with the
        /// row instance it is given.
        /// </summary>
        private TVehicleChecklistCheck tVehicleChecklistCheck = new TVehicleChecklistCheck();

        /// <summary>
        /// This is the database key. It stays 0 until Save inserts the row and copies the generated
        /// key back.
        /// </summary>
        public int Token { get { return tVehicleChecklistCheck.VehicleChecklistCheckPK; } }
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
        /// <summary>
        /// Vehicle and Operative are held as objects. Save writes only their Token into the row's
        /// foreign keys, and a null object gives a key of 0.
        /// </summary>
        private Vehicle _Vehicle = null;
        public Vehicle Vehicle
        {
            get { return _Vehicle; }
            set { _Vehicle = value; }
        }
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
        /// There is no setter because Save stamps DateModified with DateTime.Now on both insert and
        /// update.
        /// </summary>
        public DateTime DateModified { get { return tVehicleChecklistCheck.DateModified; } }



        #endregion

        /// <summary>
        /// Save sets each child's VehicleChecklistCheckFK to this check's key before saving it.
        /// </summary>
        private IList<VehicleChecklistCheckResult> _VehicleChecklistCheckResults = new List<VehicleChecklistCheckResult>();
        public IList<VehicleChecklistCheckResult> VehicleChecklistCheckResults
        {
            get { return _VehicleChecklistCheckResults; }
            internal set { _VehicleChecklistCheckResults = value; }
        }

        public VehicleChecklistCheck()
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
            : base(db, tmao)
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
        /// <summary>
        /// With Token 12 and TSequence 3, this gives "12 - ", then the GUID string, then "/3".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} - {1}/{2}", Token, VehicleChecklistCheckGUID, this.TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast throws if tmao is not a TVehicleChecklistCheck.
            tVehicleChecklistCheck = (TVehicleChecklistCheck)tmao;

            // Both are cleared first, so a foreign key of 0 or less leaves them null rather than
            // keeping objects from an earlier Load.
            _Vehicle = null;
            _Operative = null;
            if (tVehicleChecklistCheck.VehicleFK > 0) _Vehicle = new Vehicle(db, tVehicleChecklistCheck.VehicleFK);
            if (tVehicleChecklistCheck.OperativeFK > 0) _Operative = new Operative(db, tVehicleChecklistCheck.OperativeFK);

            // A fresh list is built on each Load, so reloading does not duplicate results.
            _VehicleChecklistCheckResults = new List<VehicleChecklistCheckResult>();
            IQueryable<TVehicleChecklistCheckResult> tvehiclechecklistcheckresult = null;
            tvehiclechecklistcheckresult = from ttable in db.VehicleChecklistCheckResultTable where ttable.VehicleChecklistCheckFK == tVehicleChecklistCheck.VehicleChecklistCheckPK select ttable;
            if (tvehiclechecklistcheckresult != null)
            {
                foreach (TVehicleChecklistCheckResult ttable in tvehiclechecklistcheckresult) _VehicleChecklistCheckResults.Add(new VehicleChecklistCheckResult(db, ttable));
            }
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TVehicleChecklistCheck> tvehiclechecklistcheck = null;
            tvehiclechecklistcheck = from ttable in db.VehicleChecklistCheckTable where ttable.VehicleChecklistCheckPK == token select ttable;
            if (tvehiclechecklistcheck != null)
            {
                // The key is the primary key, so at most one row matches. With no match, the
                // object keeps its previous state.
                foreach (TVehicleChecklistCheck ttable in tvehiclechecklistcheck) Load(db, ttable);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TVehicleChecklistCheck> tvehiclechecklistcheck = null;
            tvehiclechecklistcheck = from ttable in db.VehicleChecklistCheckTable where ttable.VehicleChecklistCheckGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (tvehiclechecklistcheck != null)
            {
                // If several rows share the GUID and sequence, the last one enumerated is the one
                // kept.
                foreach (TVehicleChecklistCheck ttable in tvehiclechecklistcheck) Load(db, ttable);
            }
        }

        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // A new row built from the wrapped one is inserted, and the wrapped row itself is
                // not added to the table.
                TVehicleChecklistCheck tVC = new TVehicleChecklistCheck(tVehicleChecklistCheck);
                tVC.DateModified = DateTime.Now;
                tVC.OperativeFK = _Operative != null ? _Operative.Token : 0;
                tVC.VehicleFK = _Vehicle != null ? _Vehicle.Token : 0;
                db.VehicleChecklistCheckTable.InsertOnSubmit(tVC);
                // Changes are submitted before the children are saved so that tVC carries its
                // generated key, which SetListObjectsForSave hands to each child.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tVC);
                // Copying the key back makes Token positive, so the next Save takes the update
                // path.
                tVehicleChecklistCheck.VehicleChecklistCheckPK = tVC.VehicleChecklistCheckPK;
            }
            else
            {
                TVehicleChecklistCheck tVC = null;
                IQueryable<TVehicleChecklistCheck> tvehiclechecklistcheck = null;
                // The stored row is fetched by Token so that the context tracks the instance being
                // changed.
                tvehiclechecklistcheck = from ttable in db.VehicleChecklistCheckTable where ttable.VehicleChecklistCheckPK == Token select ttable;
                if (tvehiclechecklistcheck != null)
                {
                    foreach (TVehicleChecklistCheck ttable in tvehiclechecklistcheck) tVC = ttable;
                }
                if (tVC != null)
                {
                    // Copy overwrites every column from the wrapped row. The foreign keys are set
                    // after it, so they follow the current Vehicle and Operative objects rather
                    // than the keys read at Load.
                    tVC.Copy(tVehicleChecklistCheck);
                    tVC.OperativeFK = _Operative != null ? _Operative.Token : 0;
                    tVC.VehicleFK = _Vehicle != null ? _Vehicle.Token : 0;
                    tVC.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tVC);
            }
            // On the insert path this is the key just generated.
            return Token;
        }

        /// <summary>
        /// A child whose foreign key is 0 or already equals the parent key is adopted and saved.
        /// With parent key 57, a child with key 0 is set to 57 and saved. A child already set to 40
        /// throws, and any children earlier in the list stay saved.
        /// </summary>
        private void SetListObjectsForSave(Database db, TVehicleChecklistCheck tSave)
        {
            foreach (VehicleChecklistCheckResult o in _VehicleChecklistCheckResults)
            {
                if (o.VehicleChecklistCheckFK != 0 && o.VehicleChecklistCheckFK != tSave.VehicleChecklistCheckPK)
                    throw new Exception("object PlantDefectChecklistDefect already has a parent object");

                o.VehicleChecklistCheckFK = tSave.VehicleChecklistCheckPK;
                o.Save(db);
            }
        }

        internal override void Remove(Database db)
        {
            // Children are removed before the parent row is deleted.
            foreach (VehicleChecklistCheckResult o in _VehicleChecklistCheckResults)
                o.Remove(db);
            db.VehicleChecklistCheckTable.DeleteOnSubmit(tVehicleChecklistCheck);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> os = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheck> tvehiclechecklistcheck = null;
            tvehiclechecklistcheck = from ttable in db.VehicleChecklistCheckTable select ttable;
            if (tvehiclechecklistcheck != null)
            {
                // Every row in the table is wrapped, with no filter.
                foreach (TVehicleChecklistCheck ttable in tvehiclechecklistcheck) os.Add(new VehicleChecklistCheck(db, ttable));
            }
            return os;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> os = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheck> tvehiclechecklistcheck = null;
            // The bound is inclusive, so a sinceToken of 100 also returns the check with key 100.
            tvehiclechecklistcheck = from ttable in db.VehicleChecklistCheckTable where ttable.VehicleChecklistCheckPK >= sinceToken select ttable;
            if (tvehiclechecklistcheck != null)
            {
                foreach (TVehicleChecklistCheck ttable in tvehiclechecklistcheck) os.Add(new VehicleChecklistCheck(db, ttable));
            }
            return os;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> os = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistCheck> tvehiclechecklistcheck = null;
            // The bound is inclusive: a check modified exactly at sinceModifiedDate is returned.
            tvehiclechecklistcheck = from ttable in db.VehicleChecklistCheckTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (tvehiclechecklistcheck != null)
            {
                foreach (TVehicleChecklistCheck ttable in tvehiclechecklistcheck) os.Add(new VehicleChecklistCheck(db, ttable));
            }
            return os;
        }
    }
}

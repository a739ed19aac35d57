/*
 * Maps one plant defect checklist check between the mobile app and the database. It wraps a
 * TPlantDefectChecklistCheck row and holds the related Plant, Operative and Vehicle objects and a
 * list of PlantDefectChecklistCheckDefect children. Load fills the wrapper from a row found by key
 * or by GUID and sequence. It builds each related object from a foreign key above zero and reads
 * child defects by this check's key. Save inserts when Token is zero or less and updates the
 * matching row otherwise, then saves each child under this check's key. Remove removes the
 * children before deleting the parent row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class PlantDefectChecklistCheck : MobileAppObject
    {
        /// <summary>
        /// Backing row: Token, the GUID, TSequence, EndOfDayFK and both dates read and write
        /// through it, and Load replaces it with the row it loads.
        /// </summary>
        private TPlantDefectChecklistCheck tPlantDefectChecklistCheck = new TPlantDefectChecklistCheck();
        private Plant   _Plant = null;
        private Operative _Operative = null;
        private Vehicle _Vehicle = null;
        /// <summary>
        /// Child defects: Save stamps each one with this check's key, and Remove removes each one
        /// before the parent row.
        /// </summary>
        private IList<PlantDefectChecklistCheckDefect> _PlantDefectChecklistCheckDefects = new List<PlantDefectChecklistCheckDefect>();

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        /// <summary>
        /// Key of the backing row. A value of zero or less means the row has not been saved yet,
        /// and Save uses that to choose an insert over an update.
        /// </summary>
        public int Token
        {
            get
            {
                return this.tPlantDefectChecklistCheck.PlantDefectChecklistCheckPK;
            }
        }

        /// <summary>
        /// String form of the row's GUID, converted by the base FromGuid/ToGuid. Together with
        /// TSequence it selects the row in the GUID/sequence Load.
        /// </summary>
        public String PlantDefectChecklistCheckGUID
        {
            get { return FromGuid(tPlantDefectChecklistCheck.PlantDefectChecklistCheckGUID); }
            set { tPlantDefectChecklistCheck.PlantDefectChecklistCheckGUID = ToGuid(value); }
        }

        public int TSequence
        {
            get { return this.tPlantDefectChecklistCheck.TSequence; }
            set { this.tPlantDefectChecklistCheck.TSequence = value; }
        }

        public Plant Plant
        {
            get { return this._Plant; }
            set { this._Plant = value; }
        }

        public Operative Operative
        {
            get { return this._Operative; }
            set { this._Operative = value; }
        }

        public Vehicle Vehicle
        {
            get { return this._Vehicle; }
            set { this._Vehicle = value; }
        }

        internal int EndOfDayFK
        {
            get { return this.tPlantDefectChecklistCheck.EndOfDayFK; }
            set { this.tPlantDefectChecklistCheck.EndOfDayFK = value; }
        }

        public DateTime PlantDefectChecklistDate
        {
            get { return this.tPlantDefectChecklistCheck.PlantDefectChecklistDate; }
            set { this.tPlantDefectChecklistCheck.PlantDefectChecklistDate = value; }
        }

        /// <summary>
        /// Read-only here, because Save overwrites it with DateTime.Now on every insert or update.
        /// </summary>
        public DateTime DateModified
        {
            get { return this.tPlantDefectChecklistCheck.DateModified; }
        }

        /// <summary>
        /// The property name differs from its field. The internal setter lets code in this assembly
        /// swap the whole list, which Save then persists.
        /// </summary>
        public IList<PlantDefectChecklistCheckDefect> PlantVehicleDefects
        {
            get { return this._PlantDefectChecklistCheckDefects; }
            internal set { this._PlantDefectChecklistCheckDefects = value; }
        }

        public PlantDefectChecklistCheck()
            : base()
        {

        }

        public PlantDefectChecklistCheck(int token)
            : base(token)
        {
        }

        public PlantDefectChecklistCheck(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        /// <summary>
        /// Wraps a row that has already been fetched; each GetList overload builds its results
        /// through this constructor.
        /// </summary>
        internal PlantDefectChecklistCheck(Database db, TPlantDefectChecklistCheck t)
                :   base(db, t)
        {
        }

        internal PlantDefectChecklistCheck(Database db, int token)
            : base(db, token)
        {
        }

        public PlantDefectChecklistCheck(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public PlantDefectChecklistCheck(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }

        public override String ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, PlantDefectChecklistCheckGUID, TSequence);
        }

        /// <summary>
        /// Adopts the given row as the backing row and rebuilds the relations. A foreign key above
        /// zero loads its object, and zero or less leaves it null. Child defects are re-read by
        /// this row's key into a fresh list, which drops any children added before.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tPlantDefectChecklistCheck = (TPlantDefectChecklistCheck)tmao;
            this._Plant = null;
            this._Operative = null;
            this._Vehicle = null;

            if (this.tPlantDefectChecklistCheck.PlantFK > 0) this._Plant = new Plant(db, this.tPlantDefectChecklistCheck.PlantFK);
            if (this.tPlantDefectChecklistCheck.OperativeFK > 0) this._Operative = new Operative(db, this.tPlantDefectChecklistCheck.OperativeFK);
            if (this.tPlantDefectChecklistCheck.VehicleFK > 0) this._Vehicle = new Vehicle(db, this.tPlantDefectChecklistCheck.VehicleFK);

            this._PlantDefectChecklistCheckDefects = new List<PlantDefectChecklistCheckDefect>();
            IQueryable<TPlantDefectChecklistDefect> tps = null;
            tps = (from ttable in db.PlantDefectChecklistCheckDefectTable
                   where ttable.PlantDefectChecklistCheckFK == this.tPlantDefectChecklistCheck.PlantDefectChecklistCheckPK
                   select ttable);

            if (tps != null)
            {
                foreach (TPlantDefectChecklistDefect pvd in tps)
                    this._PlantDefectChecklistCheckDefects.Add(new PlantDefectChecklistCheckDefect(db, pvd));
            }
        }

        /// <summary>
        /// Loads by primary key. At most one row can match; if none matches, the object keeps its
        /// current state.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TPlantDefectChecklistCheck> tps = null;

            tps = (from ttable in db.PlantDefectChecklistCheckTable
                           where ttable.PlantDefectChecklistCheckPK == token
                           select ttable);

            if (tps != null)
            {
                foreach (TPlantDefectChecklistCheck tp in tps)
                    Load(db, tp);
            }
        }

        /// <summary>
        /// Loads by GUID and sequence. If several rows match, each one is loaded in turn and the
        /// last one wins; if none matches, nothing changes.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TPlantDefectChecklistCheck> tps = null;

            tps = (from ttable in db.PlantDefectChecklistCheckTable
                           where ttable.PlantDefectChecklistCheckGUID == tGuid && ttable.TSequence == tSequence
                           select ttable);

            if (tps != null)
            {
                foreach (TPlantDefectChecklistCheck tp in tps)
                    Load(db, tp);
            }
        }

        /// <summary>
        /// Persists the row and its children and returns Token. Both paths submit the parent first
        /// and then save the children against the parent's key.
        /// </summary>
        internal override int Save(Database db)
        {
            TPlantDefectChecklistCheck tp;

            if (Token <= 0)
            {
                // The row inserted is a new object built from the backing row, not the backing row
                // itself.
                tp = new TPlantDefectChecklistCheck(this.tPlantDefectChecklistCheck);
                tp.DateModified = DateTime.Now;
                // Foreign keys come from the related objects' tokens. A null relation is stored as
                // 0, which Load reads back as no object.
                tp.PlantFK = this._Plant != null ? this._Plant.Token : 0;
                tp.OperativeFK = this._Operative != null ? this._Operative.Token : 0;
                tp.VehicleFK = this._Vehicle != null ? this._Vehicle.Token : 0;
                db.PlantDefectChecklistCheckTable.InsertOnSubmit(tp);
                // The submit must come before the children are saved, so that the
                // database-generated key is on tp and can be stamped on each child.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tp);
                // Copies the generated key back so Token becomes positive and the next Save
                // updates this row instead of inserting another.
                this.tPlantDefectChecklistCheck.PlantDefectChecklistCheckPK = tp.PlantDefectChecklistCheckPK;
            }
            else
            {
                tp = null;
                IQueryable<TPlantDefectChecklistCheck> tps = null;
                // Update path: finds the tracked row that has this key.
                tps = (from ttable in db.PlantDefectChecklistCheckTable
                       where ttable.PlantDefectChecklistCheckPK == Token
                       select ttable);

                if (tps != null)
                {
                    foreach (TPlantDefectChecklistCheck t in tps)
                        tp = t;
                }
                if (tp != null)
                {
                    // Copy overwrites every mapped column of the tracked row with the backing
                    // values. The relations and DateModified are then set the same way as on
                    // insert.
                    tp.Copy(this.tPlantDefectChecklistCheck);
                    tp.PlantFK = this._Plant != null ? this._Plant.Token : 0;
                    tp.OperativeFK = this._Operative != null ? this._Operative.Token : 0;
                    tp.VehicleFK = this._Vehicle != null ? this._Vehicle.Token : 0;
                    tp.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tp);
            }

            // For an insert this returns the newly generated key.
            return Token;

        }

        /// <summary>
        /// Links each child to the saved row and saves it. A child whose FK is 0 or already equals
        /// this key is accepted; any other nonzero FK throws. For example, with key 42, FKs 0 and
        /// 42 pass, and FK 17 throws.
        /// </summary>
        private void SetListObjectsForSave(Database db, TPlantDefectChecklistCheck tSave)
        {
            foreach (PlantDefectChecklistCheckDefect pcv in this._PlantDefectChecklistCheckDefects)
            {
                if (pcv.PlantDefectChecklistCheckFK != 0 && pcv.PlantDefectChecklistCheckFK != tSave.PlantDefectChecklistCheckPK)
                    throw new Exception("object PlantVehicleDefect already has a parent object");
                pcv.PlantDefectChecklistCheckFK = tSave.PlantDefectChecklistCheckPK;
                pcv.Save(db);
            }
        }

        /// <summary>
        /// Each child is removed before this row is marked for deletion and the change is
        /// submitted.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (PlantDefectChecklistCheckDefect pv in this._PlantDefectChecklistCheckDefects)
                pv.Remove(db);
            db.PlantDefectChecklistCheckTable.DeleteOnSubmit(this.tPlantDefectChecklistCheck);
            db.WS_DRS.SubmitChanges();

        }

       /// <summary>
       /// Wraps every row in the table; an empty table gives an empty list.
       /// </summary>
       internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tPlantDefectChecklistChecks = new List<MobileAppObject>();

            IQueryable<TPlantDefectChecklistCheck> tCollection = null;
            tCollection = (from ttable in db.PlantDefectChecklistCheckTable select ttable);
            if (tCollection != null)
            {
                foreach (TPlantDefectChecklistCheck t in tCollection)
                    tPlantDefectChecklistChecks.Add(new PlantDefectChecklistCheck(db, t));
            }
            return tPlantDefectChecklistChecks;

        }

        /// <summary>
        /// The comparison is inclusive. For sinceToken 10, rows with keys 10, 11 and up are
        /// returned.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tPlantDefectChecklistChecks = new List<MobileAppObject>();

            IQueryable<TPlantDefectChecklistCheck> tCollection = null;
            tCollection = (from ttable in db.PlantDefectChecklistCheckTable
                           where ttable.PlantDefectChecklistCheckPK >= sinceToken
                           select ttable);
            if (tCollection != null)
            {
                foreach (TPlantDefectChecklistCheck t in tCollection)
                    tPlantDefectChecklistChecks.Add(new PlantDefectChecklistCheck(db, t));
            }
            return tPlantDefectChecklistChecks;

        }

        /// <summary>
        /// Inclusive comparison against DateModified, which Save writes as DateTime.Now (local
        /// time).
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tPlantDefectChecklistChecks = new List<MobileAppObject>();

            IQueryable<TPlantDefectChecklistCheck> tCollection = null;
            tCollection = (from ttable in db.PlantDefectChecklistCheckTable
                           where ttable.DateModified >= sinceModifiedDate
                           select ttable);
            if (tCollection != null)
            {
                foreach (TPlantDefectChecklistCheck t in tCollection)
                    tPlantDefectChecklistChecks.Add(new PlantDefectChecklistCheck(db, t));
            }
            return tPlantDefectChecklistChecks;

        }
    }

}

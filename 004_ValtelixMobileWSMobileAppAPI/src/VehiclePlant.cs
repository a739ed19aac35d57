/*
 * Wraps one vehicle-to-plant row and carries it through loading, saving, removing and listing
 * against db.VehiclePlantTable, committing through db.WS_DRS.SubmitChanges. Besides the held row,
 * it keeps a Plant object. Load builds that object from the row's PlantFK, and Save writes its
 * Token back into PlantFK. Callers therefore change the linked plant through the Plant property,
 * not through the key. Token is the row's primary key, and a Token of 0 or less makes Save insert.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections;
    using System.Collections.Generic;

    public class VehiclePlant : MobileAppObject
    {
        #region TMobileAppObject definition
        /// <summary>
        /// This starts as a blank row so properties work before any load. Token then reads 0, so
        /// the first Save inserts.
        /// </summary>
        private TVehiclePlant tVehiclePlant = new TVehiclePlant();
        #endregion

        #region Class private variables
        /// <summary>
        /// During Save, this object decides PlantFK: null, or a Plant whose Token is 0, is stored
        /// as 0.
        /// </summary>
        private Plant _Plant = null;
        #endregion

        #region Initialization
        internal override void SetDirection()
        {
            // Marks this type as flowing from client to mobile.
            this.mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        public VehiclePlant()
            : base()
        {
        }

        public VehiclePlant(int token)
            : base(token)
        {
        }

        public VehiclePlant(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
        #endregion

        #region Constructors
        internal VehiclePlant(Database db, TVehiclePlant tmao)
            : base(db, tmao)
        {
        }

        internal VehiclePlant(Database db, int token)
            : base(db, token)
        {
        }
        #endregion

        #region base TMobileAppObject overrides
        public override string ToString()
        {
            // When no plant is linked, the name part is empty. For example, key 7 prints as "7 -
            // ".
            return string.Format("{0} - {1}", this.Token, this.Plant != null ? this.Plant.PlantName : "");
        }
        #endregion

        #region Abstract class implementations
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // _Plant is cleared first, so a row without a plant key (0 or less) does not keep a
            // plant from an earlier load.
            this.tVehiclePlant = (TVehiclePlant)tmao;
            this._Plant = null;
            if (this.tVehiclePlant.PlantFK > 0)
                this._Plant = new Plant(db, this.tVehiclePlant.PlantFK);
        }

        /// <summary>
        /// Each matching row goes through Load(db, row), which also refreshes Plant. With no match,
        /// both the row and Plant stay as they were.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TVehiclePlant> results = null;
            results = db.VehiclePlantTable.Where(ttable => ttable.VehiclePlantPK == token);
            if (results != null)
            {
                foreach (TVehiclePlant result in results)
                    this.Load(db, result);
            }
        }

        /// <summary>
        /// Returns Token after the submit. After an insert, this is the newly generated key.
        /// </summary>
        internal override int Save(Database db)
        {
            TVehiclePlant result = null;

            if (this.Token <= 0)
            {
                result = new TVehiclePlant(this.tVehiclePlant);
                result.DateModified = DateTime.Now;
                // PlantFK is taken from the Plant object, not from the held row. This is how a
                // plant assigned through the property reaches the database.
                result.PlantFK = this._Plant != null ? this._Plant.Token : 0;

                db.VehiclePlantTable.InsertOnSubmit(result);
                db.WS_DRS.SubmitChanges();
                this.tVehiclePlant = result;
            }
            else
            {
                result = null;
                IQueryable<TVehiclePlant> rs = null;

                rs = db.VehiclePlantTable.Where(ttable => ttable.VehiclePlantPK == this.Token);
                if (rs != null)
                {
                    // The filter is on the primary key, so at most one row is expected. The loop
                    // keeps the last one.
                    foreach (TVehiclePlant r in rs)
                        result = r;
                }

                // When no stored row matches, the held row is kept as it is.
                if (result != null)
                {
                    result.Copy(this.tVehiclePlant);
                    // Set after Copy, so the stored key always follows the current Plant object,
                    // whatever value Copy brought over.
                    result.PlantFK = this._Plant != null ? this._Plant.Token : 0;
                    result.DateModified = DateTime.Now;
                }
                // This runs even when no stored row matched. In that case this method has queued
                // no change.
                db.WS_DRS.SubmitChanges();
                if (result != null)
                    this.tVehiclePlant = result;
            }
            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the held row and commits at once. The linked Plant is left alone.
            db.VehiclePlantTable.DeleteOnSubmit(tVehiclePlant);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> rs = null;

            // Returns archived rows modified at or before the cutoff, inclusive.
            rs = db.VehiclePlantTable.Where(ttable => ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true);
            if (rs != null)
            {
                foreach (TVehiclePlant r in rs)
                    results.Add(new VehiclePlant(db, r));
            }
            return results;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> rs = null;

            // Returns every row that is not archived.
            rs = db.VehiclePlantTable.Where(ttable => ttable.IsArchived == false);
            if (rs != null)
            {
                foreach (TVehiclePlant r in rs)
                    results.Add(new VehiclePlant(db, r));
            }
            return results;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> rs = null;

            // The bound is inclusive. For example, sinceToken 5 includes the row with key 5.
            rs = db.VehiclePlantTable.Where(ttable => ttable.VehiclePlantPK >= sinceToken && ttable.IsArchived == false);
            if (rs != null)
            {
                foreach (TVehiclePlant r in rs)
                    results.Add(new VehiclePlant(db, r));
            }
            return results;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> rs = null;

            // Returns non-archived rows modified at or after the given time.
            rs = db.VehiclePlantTable.Where(ttable => ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false);
            if (rs != null)
            {
                foreach (TVehiclePlant r in rs)
                    results.Add(new VehiclePlant(db, r));
            }
            return results;
        }
        #endregion

        #region Class properties
        public int Token
        {
            get { return this.tVehiclePlant.VehiclePlantPK; }
        }

        /// <summary>
        /// Unlike Plant, this key is read and written straight on the held row, with no object
        /// lookup.
        /// </summary>
        internal int VehicleFK
        {
            get { return this.tVehiclePlant.VehicleFK; }
            set { this.tVehiclePlant.VehicleFK = value; }
        }

        /// <summary>
        /// The setter only replaces the object. The stored PlantFK changes on the next Save.
        /// </summary>
        public Plant Plant
        {
            get { return this._Plant; }
            set { this._Plant = value; }
        }

        public bool IsArchived
        {
            get { return tVehiclePlant.IsArchived; }
            set { tVehiclePlant.IsArchived = value; }
        }

        public Int64 SequenceNumber
        {
            get { return tVehiclePlant.SequenceNumber; }
            set { tVehiclePlant.SequenceNumber = value; }
        }

        public DateTime DateModified
        {
            get { return this.tVehiclePlant.DateModified; }
        }

        /// <summary>
        /// The database fills this value. It is refreshed after Save, when the stored row replaces
        /// the held one.
        /// </summary>
        public byte[] TStamp
        {
            get { return this.tVehiclePlant.TStamp; }
        }
        #endregion
    }
}

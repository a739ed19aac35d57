/*
 * Wraps one row of the DRS material table as a MobileAppObject, and its properties read and write
 * a single TDRSMaterial record. The related Material and StockLocation are kept as objects rather
 * than keys: Load rebuilds them from MaterialFK and StockLocationFK, and Save turns them back into
 * those keys. Save inserts when Token is zero or less. Otherwise it looks up the stored row by
 * Token and copies the current values onto it, and in both cases it stamps DateModified. The
 * GetList overloads return all rows, or the rows at or after a given key or modification time,
 * each wrapped in its own DRSMaterial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DRSMaterial : MobileAppObject
    {
        /// <summary>
        /// Token is the row's primary key, and Save tests it to choose its path: zero or less means
        /// the row has not been saved yet and is inserted.
        /// </summary>
        public int Token
        {
            get => tDRSMaterial.DRSMaterialPK;
            set => tDRSMaterial.DRSMaterialPK = value;
        }
        public string DRSMaterialGUID
        {
            get => FromGuid(tDRSMaterial.DRSMaterialGUID);
            set => tDRSMaterial.DRSMaterialGUID = ToGuid(value as string);
        }
        public int TSequence
        {
            get => tDRSMaterial.TSequence;
            set => tDRSMaterial.TSequence = value;
        }
        internal int DRSFK
        {
            get => tDRSMaterial.DRSFK;
            set => tDRSMaterial.DRSFK = value;
        }
        /// <summary>
        /// Material and StockLocation live in their own fields, not in tDRSMaterial, so setting
        /// them changes no key column until Save runs.
        /// </summary>
        public Material Material
        {
            get => _Material;
            set => _Material = value;
        }
        public string NonStockedMaterial
        {
            get => tDRSMaterial.NonStockedMaterial;
            set => tDRSMaterial.NonStockedMaterial = value;
        }
        public decimal Quantity
        {
            get => tDRSMaterial.Quantity;
            set => tDRSMaterial.Quantity = value;
        }
        public string BatchNo
        {
            get => tDRSMaterial.BatchNo;
            set => tDRSMaterial.BatchNo = value;
        }
        public StockLocation StockLocation
        {
            get => _StockLocation;
            set => _StockLocation = value;
        }
        public DateTime DateModified
        {
            get => tDRSMaterial.DateModified;
            set => tDRSMaterial.DateModified = value;
        }

        /// <summary>
        /// Starts as an empty record so the properties can be read and set before any Load, and
        /// Load replaces it with a row from the database.
        /// </summary>
        private TDRSMaterial tDRSMaterial = new TDRSMaterial();
        private Material _Material = null;
        private StockLocation _StockLocation = null;

        public DRSMaterial() : base()
        {
        }

        public DRSMaterial(int token) : base(token)
        {
        }

        public DRSMaterial(int token, DatabaseManager dbm) : base(token, dbm)
        {
        }

        internal DRSMaterial(Database db, TDRSMaterial tmao) : base(db, tmao)
        {
        }

        internal DRSMaterial(Database db, int token) : base(db, token)
        {
        }

        public DRSMaterial(System.Guid tGuid, int tSequence) : base(tGuid, tSequence)
        {
        }

        public DRSMaterial(System.Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm)
        {
        }

        public override string ToString()
        {
            return $"{Token} - {DRSMaterialGUID}/{TSequence}";
        }

        /// <summary>
        /// Sets the direction to MobileToClient, the opposite of what MobileDevice sets.
        /// </summary>
        internal override void SetDirection()
        {
            this.mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tDRSMaterial = (TDRSMaterial)tmao;

            // Both references are cleared first, so a row with a null or non-positive key leaves
            // no object behind from an earlier Load.
            this._Material = null;
            this._StockLocation = null;

            // A positive key loads the related Material through the same Database. For example,
            // MaterialFK 7 gives new Material(db, 7), while null or 0 leaves _Material null.
            // StockLocation below follows the same rule.
            if (this.tDRSMaterial.MaterialFK != null && this.tDRSMaterial.MaterialFK > 0)
                this._Material = new Material(db, (int)this.tDRSMaterial.MaterialFK);

            if (this.tDRSMaterial.StockLocationFK != null && this.tDRSMaterial.StockLocationFK > 0)
                this._StockLocation = new StockLocation(db, (int)this.tDRSMaterial.StockLocationFK);
        }

        internal override void Load(Database db, int token)
        {
            // Each matching row is passed to Load in turn. If none match, the object keeps its
            // current values, and if several match, the last one wins.
            var query = from ttable in db.DRSMaterialTable where ttable.DRSMaterialPK == token select ttable;
            if (query != null)
            {
                foreach (var item in query)
                    this.Load(db, item);
            }
        }

        internal override void Load(Database db, System.Guid tGuid, int tSequence)
        {
            // Works like the token lookup, but finds the row by the pair of GUID and TSequence.
            var query = from ttable in db.DRSMaterialTable where ttable.DRSMaterialGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (query != null)
            {
                foreach (var item in query)
                    this.Load(db, item);
            }
        }

        internal override int Save(Database db)
        {
            TDRSMaterial tmao;

            if (this.Token <= 0)
            {
                // The insert works on a copy of tDRSMaterial, so the object's own record gets only
                // the key back, through the assignment after SubmitChanges.
                tmao = new TDRSMaterial(this.tDRSMaterial);
                tmao.DateModified = DateTime.Now;

                // A Material that is missing or has Token 0 or less is stored as a null key. The
                // StockLocation check below uses the same rule.
                if (this._Material == null || this._Material.Token <= 0)
                    tmao.MaterialFK = null;
                else
                    tmao.MaterialFK = this.Material.Token;

                if (this._StockLocation == null || this._StockLocation.Token <= 0)
                    tmao.StockLocationFK = null;
                else
                    tmao.StockLocationFK = this._StockLocation.Token;

                db.DRSMaterialTable.InsertOnSubmit(tmao);
                // The row is queued on DRSMaterialTable but committed through db.WS_DRS.
                db.WS_DRS.SubmitChanges();

                // Copying the key back means a later Save on this object takes the update path.
                this.tDRSMaterial.DRSMaterialPK = tmao.DRSMaterialPK;
            }
            else
            {
                tmao = null;

                var query = from ttable in db.DRSMaterialTable where ttable.DRSMaterialPK == this.Token select ttable;
                if (query != null)
                {
                    foreach (var item in query)
                        tmao = item;
                }

                if (tmao != null)
                {
                    // Copy writes the scalar values onto the fetched row rather than onto
                    // tDRSMaterial. The keys and DateModified are then set again, since they come
                    // from the related objects and the clock. If no row has this Token, nothing is
                    // changed and Token is still returned.
                    tmao.Copy(this.tDRSMaterial);

                    if (this._Material == null || this._Material.Token <= 0)
                        tmao.MaterialFK = null;
                    else
                        tmao.MaterialFK = this.Material.Token;

                    if (this._StockLocation == null || this._StockLocation.Token <= 0)
                        tmao.StockLocationFK = null;
                    else
                        tmao.StockLocationFK = this._StockLocation.Token;

                    tmao.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();
            }

            // After an insert this is the key copied back from the new row; after an update it is
            // the unchanged key.
            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes whatever record tDRSMaterial currently holds and commits at once.
            db.DRSMaterialTable.DeleteOnSubmit(this.tDRSMaterial);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            // No rows are filtered out here, unlike the lists in MobileDevice, which skip archived
            // rows.
            var query = from ttable in db.DRSMaterialTable select ttable;

            if (query != null)
            {
                foreach (var item in query)
                    list.Add(new DRSMaterial(db, item));
            }

            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            // The bound is inclusive: sinceToken 10 returns the rows with keys 10, 11 and upward.
            var query = from ttable in db.DRSMaterialTable where ttable.DRSMaterialPK >= sinceToken select ttable;

            if (query != null)
            {
                foreach (var item in query)
                    list.Add(new DRSMaterial(db, item));
            }

            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            // Also inclusive, and it compares against the DateModified that Save stamps on every
            // insert and update.
            var query = from ttable in db.DRSMaterialTable where ttable.DateModified >= sinceModifiedDate select ttable;

            if (query != null)
            {
                foreach (var item in query)
                    list.Add(new DRSMaterial(db, item));
            }

            return list;
        }
    }
}

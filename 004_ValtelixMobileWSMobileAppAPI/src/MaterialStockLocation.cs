/*
 * Wraps one row of the material stock location table together with the StockLocation object it
 * points to, and provides load, save, remove and list operations against a Database. Load(db,
 * tmao) takes the row and rebuilds the StockLocation from its foreign key, and Load(db, token)
 * finds a row by primary key and passes it through that method. Save inserts when Token is zero or
 * negative and otherwise updates the tracked row. In both cases Save writes StockLocationFK from
 * the linked StockLocation's Token and sets DateModified to the current time. The list queries
 * leave out archived rows, except GetListForDeletion, which returns only archived rows.
 */
using System.Collections.Generic;
using System.Linq;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Defines a stock location for a material
    /// </summary>
    public class MaterialStockLocation : MobileAppObject
    {
        /// <summary>
        /// Marks these objects as flowing from client to mobile, the opposite direction to
        /// StockTakeLine.
        /// </summary>
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }


        /// <summary>
        /// Access property for Token
        /// </summary>
        /// <value>Token</value>
        public int Token { get { return tMaterialStockLocation.MaterialStockLocationPK; } }

        /// <summary>
        /// Save never sets this itself, so whatever value is assigned here is written to the row
        /// unchanged.
        /// </summary>
        internal int MaterialFK
        {
            get { return tMaterialStockLocation.MaterialFK; }
            set { tMaterialStockLocation.MaterialFK = value; }
        }

        /// <summary>
        /// Access property for StockLocation
        /// </summary>
        /// <value>StockLocation</value>
        public StockLocation StockLocation
        {
            // The link is kept apart from the row, so assigning it changes StockLocationFK only
            // when Save runs.
            get { return _StockLocation; }
            set { _StockLocation = value; }
        }

        /// <summary>
        /// Access property for IsArchived
        /// </summary>
        /// <value>IsArchived</value>
        public bool IsArchived
        {
            get { return tMaterialStockLocation.IsArchived; }
            set { tMaterialStockLocation.IsArchived = value; }
        }

        /// <summary>
        /// Access property for SequenceNumber
        /// </summary>
        /// <value>SequenceNumber</value>
        public long SequenceNumber
        {
            get { return tMaterialStockLocation.SequenceNumber; }
            set { tMaterialStockLocation.SequenceNumber = value; }
        }

        /// <summary>
        /// Access property for DateModified
        /// </summary>
        /// <value>DateModified</value>
        public System.DateTime DateModified { get { return tMaterialStockLocation.DateModified; } }

        /// <summary>
        /// Access property for TStamp
        /// </summary>
        /// <value>TStamp</value>
        public byte[] TStamp { get { return tMaterialStockLocation.TStamp; } }


        /// <summary>
        /// Starts as an empty row with primary key 0, so a new object reports Token 0 and Save
        /// takes the insert path.
        /// </summary>
        private TMaterialStockLocation tMaterialStockLocation = new TMaterialStockLocation();

        /// <summary>
        /// A null value means no stock location, and Save then writes 0 as the foreign key.
        /// </summary>
        private StockLocation _StockLocation = null;


        /// <summary>
        /// default constructor
        /// </summary>
        public MaterialStockLocation() : base() { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="token"></param>
        public MaterialStockLocation(int token) : base(token) { }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="token"></param>
        /// <param name="dbm"></param>
        public MaterialStockLocation(int token, DatabaseManager dbm) : base(token, dbm) { }



        /// <summary>
        /// Used by the list methods to wrap rows that have already been read from the table.
        /// </summary>
        internal MaterialStockLocation(Database db, TMaterialStockLocation tmao) : base(db, tmao) { }

        internal MaterialStockLocation(Database db, int token) : base(db, token) { }


        public override string ToString()
        {
            // For example, Token 12 with a location named Yard gives "12 - Yard", and with no
            // location it gives "12 - ".
            return string.Format("{0} - {1}", Token, StockLocation != null ? StockLocation.StockLocationName : "");
        }




        /// <summary>
        /// The StockLocation is cleared before the key is checked, so a key of 0 or less drops any
        /// link left over from an earlier load.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tMaterialStockLocation = (TMaterialStockLocation)tmao;

            _StockLocation = null;
            if (tMaterialStockLocation.StockLocationFK > 0)
                _StockLocation = new StockLocation(db, tMaterialStockLocation.StockLocationFK);
        }
        /// <summary>
        /// If no row matches, the object keeps its current state. If rows match, each one is passed
        /// to Load in turn and the last one is kept.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TMaterialStockLocation> ttable = null;

            ttable = from t in db.MaterialStockLocationTable where t.MaterialStockLocationPK == token select t;

            if (ttable != null)
                foreach (var t in ttable)
                    Load(db, t);
        }
        internal override int Save(Database db)
        {
            // A Token of zero or less means the row was never saved, so a new row is inserted.
            if (Token <= 0)
            {
                // A new row is built from the wrapped one and inserted. After SubmitChanges it
                // holds the generated key, and it then becomes the wrapped row, so Token returns
                // that key.
                var nt = new TMaterialStockLocation(tMaterialStockLocation);
                nt.DateModified = System.DateTime.Now;
                nt.StockLocationFK = _StockLocation != null ? _StockLocation.Token : 0;

                db.MaterialStockLocationTable.InsertOnSubmit(nt);
                db.WS_DRS.SubmitChanges();
                tMaterialStockLocation = nt;
            }
            else
            {
                // Update path: the row is read again by primary key so that the tracked instance
                // is the one changed and submitted.
                TMaterialStockLocation t = null;
                IQueryable<TMaterialStockLocation> ttable = null;

                ttable = from tt in db.MaterialStockLocationTable where tt.MaterialStockLocationPK == this.Token select tt;

                if (ttable != null)
                    foreach (var tt in ttable)
                        t = tt;

                if (t != null)
                {
                    // Copy brings over the key, MaterialFK, StockLocationFK, IsArchived,
                    // SequenceNumber and DateModified, but not TStamp. The next two lines then
                    // overwrite the foreign key and the date.
                    t.Copy(tMaterialStockLocation);
                    t.StockLocationFK = _StockLocation != null ? _StockLocation.Token : 0;
                    t.DateModified = System.DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();
                // The tracked row becomes the wrapped row. If no row matched, the wrapped row is
                // kept.
                if (t != null)
                    tMaterialStockLocation = t;
            }
            // Returns the newly generated key after an insert, or the unchanged key after an
            // update.
            return Token;
        }
        internal override void Remove(Database db)
        {
            db.MaterialStockLocationTable.DeleteOnSubmit(tMaterialStockLocation);
            db.WS_DRS.SubmitChanges();
        }
        /// <summary>
        /// Inclusive cutoff: with a cutoff of 1 March, an archived row modified on 1 March is
        /// returned, but one modified on 2 March or any unarchived row is not.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, System.DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> ttable = null;

            ttable = from t in db.MaterialStockLocationTable where t.DateModified <= olderThanModifiedDate && t.IsArchived == true select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new MaterialStockLocation(db, t));

            return l;
        }
        /// <summary>
        /// Returns every row that is not archived, with no other filter.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            var l = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> ttable = null;

            ttable = from t in db.MaterialStockLocationTable where t.IsArchived == false select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new MaterialStockLocation(db, t));

            return l;
        }
        /// <summary>
        /// sinceToken is inclusive, so 10 returns keys 10, 11 and upward, still leaving out
        /// archived rows.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> ttable = null;

            ttable = from t in db.MaterialStockLocationTable where t.MaterialStockLocationPK >= sinceToken && t.IsArchived == false select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new MaterialStockLocation(db, t));

            return l;
        }
        /// <summary>
        /// The date bound is inclusive, so a row modified exactly at sinceModifiedDate is returned.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, System.DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> ttable = null;

            ttable = from t in db.MaterialStockLocationTable where t.DateModified >= sinceModifiedDate && t.IsArchived == false select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new MaterialStockLocation(db, t));

            return l;
        }
    }
}

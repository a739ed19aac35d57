/*
 * Wraps one material stock location row so that its material key, archive flag and sequence number
 * read and write straight through to the held TMaterialStockLocation. The stock location is held
 * as an object that Load builds from StockLocationFK and Save writes back as that key. Save
 * inserts when Token is zero or less and otherwise updates the row with that key, stamping
 * DateModified with the current time. In both cases the stored row then becomes the held one. The
 * GetList overloads return only unarchived rows, while GetListForDeletion returns only archived
 * rows last modified on or before a cutoff.
 */
using System.Data.Linq.Mapping;
using System.Data.Linq;

using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class MaterialStockLocation : MobileAppObject
    {
        #region Private_Fields

        private TMaterialStockLocation tMaterialStockLocation = new TMaterialStockLocation();
        /// <summary>
        /// Resolved from StockLocationFK on Load; a null object is stored back as key 0.
        /// </summary>
        private StockLocation _StockLocation = null;

        #endregion

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        #region Public_Properties

        /// <summary>
        /// Has no setter; it changes only when Load or Save replaces the held row, so a new object
        /// reports 0 until its insert has been submitted.
        /// </summary>
        public int Token
        {
            get
            {
                return tMaterialStockLocation.MaterialStockLocationPK;
            }
        }

        internal int MaterialFK
        {
            get
            {
                return tMaterialStockLocation.MaterialFK;
            }

            set
            {
                tMaterialStockLocation.MaterialFK = value;
            }
        }

        public StockLocation StockLocation
        {
            get
            {
                return _StockLocation;
            }

            set
            {
                _StockLocation = value;
            }
        }

        public bool IsArchived
        {
            get
            {
                return tMaterialStockLocation.IsArchived;
            }

            set
            {
                tMaterialStockLocation.IsArchived = value;
            }
        }

        public long SequenceNumber
        {
            get
            {
                return tMaterialStockLocation.SequenceNumber;
            }

            set
            {
                tMaterialStockLocation.SequenceNumber = value;
            }
        }

        /// <summary>
        /// Has no setter; Save writes the current time on every insert and on an update that finds
        /// its row, and the held row picks it up when Save swaps it in.
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                return tMaterialStockLocation.DateModified;
            }
        }

        /// <summary>
        /// Readable only; the column is generated by the database and Copy leaves it untouched.
        /// </summary>
        public byte[] TStamp
        {
            get
            {
                return tMaterialStockLocation.TStamp;
            }
        }

        #endregion

        #region Constructors

        public MaterialStockLocation()
        {
        }

        public MaterialStockLocation(int token)
            : base(token)
        {
        }

        public MaterialStockLocation(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal MaterialStockLocation(Database db, TMaterialStockLocation tmao)
            : base(db, tmao)
        {
        }

        internal MaterialStockLocation(Database db, int token)
            : base(db, token)
        {
        }

        #endregion

        #region Public_Methods

        public override string ToString()
        {
            // With no stock location the name part is empty, so Token 7 prints as "7 - ".
            return string.Format("{0} - {1}", Token, (StockLocation != null ? StockLocation.StockLocationName : ""));
        }

        #endregion

        #region Internal_Methods

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // first, load from the tMaterialStockLocation directly
            tMaterialStockLocation = (TMaterialStockLocation)tmao;

            // now, load the stock location
            _StockLocation = null;
            // StockLocationFK is a plain int, so 0 stands for no stock location and no object is
            // built.
            if (tMaterialStockLocation.StockLocationFK > 0)
                _StockLocation = new StockLocation(db, tMaterialStockLocation.StockLocationFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TMaterialStockLocation> tMaterialStockLocations = null;

            // With no row for this key nothing is loaded and the object keeps its state; several
            // matches would leave the last one loaded.
            tMaterialStockLocations = from ttable in db.MaterialStockLocationTable
                        where ttable.MaterialStockLocationPK == token
                        select ttable;

            if (tMaterialStockLocations != null)
            {
                foreach (TMaterialStockLocation t in tMaterialStockLocations)
                    Load(db, t);
            }
        }

        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // Insert

                // create a new tMaterialStockLocation with all our values, and insert it into the tMaterialStockLocation table
                TMaterialStockLocation tmsl = new TMaterialStockLocation(tMaterialStockLocation);
                tmsl.DateModified = DateTime.Now;
                // The non-nullable key column gets 0 when no stock location is set, matching how
                // Load reads 0 as none.
                tmsl.StockLocationFK = (_StockLocation != null ? _StockLocation.Token : 0);

                db.MaterialStockLocationTable.InsertOnSubmit(tmsl);
                // After this submit tmsl carries the database-generated MaterialStockLocationPK,
                // which Token returns once tmsl becomes the held row.
                db.WS_DRS.SubmitChanges();

                // save and return our token
                tMaterialStockLocation = tmsl;   // in this one we don't need to copy our values back over, since they won't update
            }
            else
            {
                // Update
                TMaterialStockLocation tmasl = null;

                IQueryable<TMaterialStockLocation> ttmaterialstockloc = null;

                ttmaterialstockloc = from ttable in db.MaterialStockLocationTable
                            where ttable.MaterialStockLocationPK == Token
                            select ttable;

                if (ttmaterialstockloc != null)
                {
                    // Keeps the last matching row; tmasl stays null when no row has this key.
                    foreach (TMaterialStockLocation ttable in ttmaterialstockloc)
                        tmasl = ttable;
                }

                if (tmasl != null)
                {
                    // copy our values over to the tMaterialStockLocation and submit the changes
                    tmasl.Copy(tMaterialStockLocation);
                    // Set after Copy so the stock location object, not the key on the held row,
                    // decides what is stored.
                    tmasl.StockLocationFK = (_StockLocation != null ? _StockLocation.Token : 0);
                    tmasl.DateModified = DateTime.Now;
                }

                // Submits whether or not a row was found; with none, nothing from this object
                // reaches the table.
                db.WS_DRS.SubmitChanges();
                // When no row was found the held row is kept as it was.
                if (tmasl != null)
                    tMaterialStockLocation = tmasl;         // this will be a newly gathered tMaterialStockLocation, so we shouldn't copy the values back over
            }

            return Token;
        }

        internal override void Remove(Database db)
        {
            // Only this row is deleted; the referenced StockLocation is left in place.
            db.MaterialStockLocationTable.DeleteOnSubmit(tMaterialStockLocation);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tempTMaterialStockLocations = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> tMaterialStockLocations = null;

            // Both conditions must hold, and the date test is inclusive: with a noon cutoff, an
            // archived row modified at noon is returned, while an unarchived row is never
            // returned.
            tMaterialStockLocations = from ttable in db.MaterialStockLocationTable
                        where ttable.DateModified <= olderThanModifiedDate
                        && ttable.IsArchived == true
                        select ttable;

            if (tMaterialStockLocations != null)
            {
                foreach (TMaterialStockLocation t in tMaterialStockLocations)
                    tempTMaterialStockLocations.Add(new MaterialStockLocation(db, t));
            }

            return tempTMaterialStockLocations;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tMaterialStockLocations = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> tmaterialstockloc = null;

            // Archived rows are left out of every GetList overload, so they surface only through
            // GetListForDeletion.
            tmaterialstockloc = from ttable in db.MaterialStockLocationTable
                                where ttable.IsArchived == false
                                select ttable;

            if (tmaterialstockloc != null)
            {
                foreach (TMaterialStockLocation t in tmaterialstockloc)
                    tMaterialStockLocations.Add(new MaterialStockLocation(db, t));
            }

            return tMaterialStockLocations;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tMaterialStockLocations = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> tmaterialstockloc = null;

            // Inclusive on the key: sinceToken 10 returns unarchived rows with keys 10 and above.
            tmaterialstockloc = from ttable in db.MaterialStockLocationTable
                                where ttable.MaterialStockLocationPK >= sinceToken &&
                                ttable.IsArchived == false
                                select ttable;

            if (tmaterialstockloc != null)
            {
                foreach (TMaterialStockLocation t in tmaterialstockloc)
                    tMaterialStockLocations.Add(new MaterialStockLocation(db, t));
            }

            return tMaterialStockLocations;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tMaterialStockLocations = new List<MobileAppObject>();
            IQueryable<TMaterialStockLocation> tmaterialstockloc = null;

            // Inclusive on the date; because Save restamps DateModified, a row saved at or after
            // sinceModifiedDate appears here unless it is archived.
            tmaterialstockloc = from ttable in db.MaterialStockLocationTable
                                where ttable.DateModified >= sinceModifiedDate &&
                                ttable.IsArchived == false
                                select ttable;

            if (tmaterialstockloc != null)
            {
                foreach (TMaterialStockLocation t in tmaterialstockloc)
                    tMaterialStockLocations.Add(new MaterialStockLocation(db, t));
            }

            return tMaterialStockLocations;
        }

        #endregion
    }
}

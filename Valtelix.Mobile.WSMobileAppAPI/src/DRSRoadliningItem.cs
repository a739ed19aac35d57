/*
 * Wraps one TDRSRoadliningItem row as a mobile-app object that flows from mobile to client.
 * Properties read and write the held row, except RoadliningItem, which is kept apart and turned
 * into the row's RoadliningItemFK only on Save. Load either takes a row directly or finds one by
 * primary key or by GUID plus sequence, and it rebuilds RoadliningItem from the foreign key. Save
 * inserts when Token is 0 or less and updates otherwise. Remove and the GetList overloads act on
 * the DRSRoadliningItemTable of the Database passed in.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// For the time being, only WSMobileAPP will populate DRSRoadliningItem
    /// </summary>
    public class DRSRoadliningItem : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        //  [GET]
        public int Token
        {
            get
            {
                // Token is the row's primary key. It stays 0 or less until Save inserts the row,
                // and Save tests it to choose between insert and update.
                return tDRSRoadliningItem.DRSRoadliningItemPK;
            }
        }

        /// <summary>
        /// The DRSLocation hardware will provide the Global Unique Identifier
        /// </summary>
        public String DRSRoadliningItemGUID
        {
            get
            {
                return FromGuid(tDRSRoadliningItem.DRSRoadliningItemGUID);
            }
            set
            {
                tDRSRoadliningItem.DRSRoadliningItemGUID = ToGuid(value);
            }
        }

        /// <summary>
        /// The DRSLocation hardware will provide the Sequence Number
        /// </summary>
        public Int32 TSequence
        {
            get
            {
                return tDRSRoadliningItem.TSequence;
            }
            set
            {
                tDRSRoadliningItem.TSequence = value;
            }
        }
        internal int DRSLocationFK
        {
            get
            {
                return tDRSRoadliningItem.DRSLocationFK;
            }
            set
            {
                tDRSRoadliningItem.DRSLocationFK = value;
            }
        }

        /// <summary>
        /// Setting this does not touch the row until Save converts it to RoadliningItemFK. Load
        /// replaces it from that key.
        /// </summary>
        RoadliningItem _RoadliningItem = null;
        public RoadliningItem RoadliningItem
        {
            get
            {
                return _RoadliningItem;
            }
            set
            {
                _RoadliningItem = value;
            }
        }

        /// <summary>
        /// The RoadliningItemDescription will be supplied if RoadliningItemFK = null.
        /// Otherwise, if RoadliningItemFK is valid (e.g. not null or 0), RoadliningItemDescription is ignored.
        /// </summary>
        public String RoadliningItemDescription
        {
            get
            {
                return tDRSRoadliningItem.RoadliningItemDescription;
            }
            set
            {
                tDRSRoadliningItem.RoadliningItemDescription = value;
            }
        }

        public Decimal Quantity
        {
            get
            {
                return tDRSRoadliningItem.Quantity;
            }
            set
            {
                tDRSRoadliningItem.Quantity = value;
            }
        }

        /// <summary>
        /// ReadOnly property (i.e. do not assign a value)
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                return tDRSRoadliningItem.DateModified;
            }
        }

        /// <summary>
        /// Backing row for every property except RoadliningItem. Load swaps in a different instance
        /// rather than copying fields into this one.
        /// </summary>
        private TDRSRoadliningItem tDRSRoadliningItem = new TDRSRoadliningItem();

        #region Constructors
        public DRSRoadliningItem()
            : base()
        {
        }

        public DRSRoadliningItem(int token)
            : base(token)
        {
        }

        public DRSRoadliningItem(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal DRSRoadliningItem(Database db, TDRSRoadliningItem tmao)
            : base(db, tmao)
        {
        }

        internal DRSRoadliningItem(Database db, int token)
            : base(db, token)
        {
        }

        public DRSRoadliningItem(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public DRSRoadliningItem(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }
        #endregion

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSRoadliningItem = (TDRSRoadliningItem)tmao;

            // Resetting first means that reloading a row with a null or 0 RoadliningItemFK drops
            // any item held from before. A nullable null compares false with > 0, so null and 0
            // are handled alike.
            _RoadliningItem = null;
            if (tDRSRoadliningItem.RoadliningItemFK > 0)
            {
                _RoadliningItem = new RoadliningItem(db, tDRSRoadliningItem.RoadliningItemFK.Value);
            }
        }

        public override String ToString()
        {
            // For example, Token 5 and TSequence 3 give "5 - " followed by the GUID text, then
            // "/3".
            return String.Format("{0} - {1}/{2}", Token, DRSRoadliningItemGUID, TSequence);
        }

        internal override void Load(Database db, int token)
        {
            // Each matching row is passed to Load in turn, so the last one wins. With no match the
            // object keeps its current row.
            var tblTDRSRoadliningItem = from ttable in db.DRSRoadliningItemTable where ttable.DRSRoadliningItemPK == token select ttable;
            if (tblTDRSRoadliningItem != null)
            {
                foreach (var ttable in tblTDRSRoadliningItem)
                    Load(db, ttable);
            }
        }


        /// <summary>
        /// Load a particular record in Database using DRSRoadliningItemGUID and TSequence to return a TDRSRoadliningItem object.
        /// The retrieved TDRSRoadliningItem object will then be used to assign this DRSRoadliningItem instance.
        /// </summary>
        /// <param name="tGuid"></param>
        /// <param name="tSequence"></param>
        /// <param name="db"></param>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            // Same pattern as the token lookup: the object keeps the last row matching both the
            // GUID and the sequence, or is left unchanged when none match.
            var tblTDRSRoadliningItem = from ttable in db.DRSRoadliningItemTable where ttable.DRSRoadliningItemGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (tblTDRSRoadliningItem != null)
            {
                foreach (var ttable in tblTDRSRoadliningItem)
                    Load(db, ttable);
            }
        }

        internal override int Save(Database db)
        {
            // Insert path. A copy of the held row is inserted. Afterwards only the generated
            // primary key is written back to tDRSRoadliningItem, so this object's DateModified and
            // RoadliningItemFK keep their earlier values.
            if (Token <= 0) // not in db
            {
                TDRSRoadliningItem ttable = new TDRSRoadliningItem(tDRSRoadliningItem);
                ttable.DateModified = DateTime.Now;
                // A related item whose Token is 0 or less yields a null FK. For the link to be
                // stored, the RoadliningItem must already be saved.
                if (_RoadliningItem != null && _RoadliningItem.Token > 0)
                    ttable.RoadliningItemFK = _RoadliningItem.Token;
                else
                    ttable.RoadliningItemFK = null ;

                db.DRSRoadliningItemTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();
                tDRSRoadliningItem.DRSRoadliningItemPK = ttable.DRSRoadliningItemPK;
            }
            else    // already in db
            {
                TDRSRoadliningItem ttable = null;
                // Update path. The row is fetched by Token, overwritten with the held fields, and
                // then given its FK and a new DateModified. If no row is found, SubmitChanges
                // still runs but this record changes nothing.
                var tblTDRSRoadliningItem = from ttable2 in db.DRSRoadliningItemTable where ttable2.DRSRoadliningItemPK == Token select ttable2;
                if (tblTDRSRoadliningItem != null)
                {
                    foreach (var ttable2 in tblTDRSRoadliningItem)
                        ttable = ttable2;
                }
                if (ttable != null)
                {
                    ttable.Copy(tDRSRoadliningItem);
                    if (_RoadliningItem != null && _RoadliningItem.Token > 0)
                        ttable.RoadliningItemFK = _RoadliningItem.Token;
                    else
                        ttable.RoadliningItemFK = null;

                    ttable.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            // This acts on the held row object instead of querying by Token. The row deleted is
            // whichever one Load or a constructor put in tDRSRoadliningItem.
            db.DRSRoadliningItemTable.DeleteOnSubmit(tDRSRoadliningItem);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // No filter, so every row in the table is wrapped with the (Database, row)
            // constructor.
            var tblTDRSRoadliningItem = from ttable in db.DRSRoadliningItemTable select ttable;
            if (tblTDRSRoadliningItem != null)
            {
                foreach (var ttable in tblTDRSRoadliningItem)
                    tlist.Add(new DRSRoadliningItem(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // The comparison is inclusive. With sinceToken 10, rows with PK 10 and above are
            // returned, so the row at the caller's last token comes back again.
            var tblTDRSRoadliningItem = from ttable in db.DRSRoadliningItemTable where ttable.DRSRoadliningItemPK >= sinceToken select ttable;
            if (tblTDRSRoadliningItem != null)
            {
                foreach (var ttable in tblTDRSRoadliningItem)
                    tlist.Add(new DRSRoadliningItem(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // Also inclusive. A row modified exactly at sinceModifiedDate is included, and
            // DateModified is set from DateTime.Now on each Save.
            var tblTDRSRoadliningItem = from ttable in db.DRSRoadliningItemTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (tblTDRSRoadliningItem != null)
            {
                foreach (var ttable in tblTDRSRoadliningItem)
                    tlist.Add(new DRSRoadliningItem(db, ttable));
            }

            return tlist;
        }
    }
}

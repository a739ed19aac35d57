/*
 * Wraps one row of the DRSRoadliningItem table in a MobileAppObject. Its public properties read
 * and write a private TDRSRoadliningItem row object, and the linked RoadliningItem is kept as a
 * separate object. The Load overloads fetch a row by primary key, or by GUID plus TSequence, and
 * pass it to Load(Database, TMobileAppObject), which stores the row and resolves the link from
 * RoadliningItemFK. Save inserts the row when Token is not positive and updates it otherwise,
 * writing the link back as the foreign key and stamping DateModified. The GetList overloads build
 * wrappers for all rows, or for rows at or after a given key or modification time.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DRSRoadliningItem : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }

        /// <summary>
        /// Primary key of the held row. It stays 0 on a new object until Save inserts the row and
        /// copies the database-generated key back.
        /// </summary>
        public int Token { get { return tDRSRoadliningItem.DRSRoadliningItemPK; } }
        public string DRSRoadliningItemGUID { get { return FromGuid(tDRSRoadliningItem.DRSRoadliningItemGUID); } set { tDRSRoadliningItem.DRSRoadliningItemGUID = ToGuid(value); } }
        public int TSequence { get { return tDRSRoadliningItem.TSequence; } set { tDRSRoadliningItem.TSequence = value; } }
        internal int DRSLocationFK { get { return tDRSRoadliningItem.DRSLocationFK; } set { tDRSRoadliningItem.DRSLocationFK = value; } }
        /// <summary>
        /// The linked item lives only in this field while the object is in memory. Save turns it
        /// into RoadliningItemFK, and Load rebuilds it from that key.
        /// </summary>
        public RoadliningItem RoadliningItem { get { return _RoadliningItem; } set { _RoadliningItem = value; } }
        public string RoadliningItemDescription { get { return tDRSRoadliningItem.RoadliningItemDescription; } set { tDRSRoadliningItem.RoadliningItemDescription = value; } }
        public decimal Quantity { get { return tDRSRoadliningItem.Quantity; } set { tDRSRoadliningItem.Quantity = value; } }
        public DateTime DateModified { get { return tDRSRoadliningItem.DateModified; } }


        private TDRSRoadliningItem tDRSRoadliningItem = new TDRSRoadliningItem();

        private RoadliningItem _RoadliningItem = null;

        //
        // Object defined..
        //

        public DRSRoadliningItem() : base() { }
        public DRSRoadliningItem(int token) : base(token) { }
        public DRSRoadliningItem(int token, DatabaseManager dbm) : base(token, dbm) { }

        internal DRSRoadliningItem(Database db, TDRSRoadliningItem tmao) : base(db, tmao) { }
        internal DRSRoadliningItem(Database db, int token) : base(db, token) { }
        public DRSRoadliningItem(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public DRSRoadliningItem(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSRoadliningItem = (TDRSRoadliningItem)tmao;

            _RoadliningItem = null;
            // A null key becomes -1 through ??, so null, 0 and negative keys all leave the link
            // null, while a key of 7 loads RoadliningItem 7.
            if ((tDRSRoadliningItem.RoadliningItemFK ?? -1) > 0) _RoadliningItem = new RoadliningItem(db, tDRSRoadliningItem.RoadliningItemFK.Value);
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, DRSRoadliningItemGUID, TSequence);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSRoadliningItem> tt = null;

            tt = from ttable in db.DRSRoadliningItemTable where ttable.DRSRoadliningItemPK == token select ttable;

            if (tt != null)
            {
                // The query may yield no rows, which leaves the object as it was; if it yields
                // several, the last one loaded wins.
                foreach (TDRSRoadliningItem tmao in tt) Load(db, tmao);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSRoadliningItem> tt = null;

            tt = from ttable in db.DRSRoadliningItemTable where ttable.DRSRoadliningItemGUID == tGuid && ttable.TSequence == tSequence select ttable;

            if (tt != null)
            {
                foreach (TDRSRoadliningItem tmao in tt) Load(db, tmao);
            }
        }

        internal override int Save(Database db)
        {
            // A non-positive Token means the row has never been inserted, so this branch adds a
            // new row instead of updating one.
            if (Token <= 0)
            {
                TDRSRoadliningItem ttable = new TDRSRoadliningItem(tDRSRoadliningItem);     // Copy constructor
                ttable.DateModified = DateTime.Now;
                // A missing link, or one whose item has not been saved yet, is stored as a null
                // key rather than as a non-positive number.
                if ((_RoadliningItem == null) || (_RoadliningItem.Token <= 0)) ttable.RoadliningItemFK = null; else ttable.RoadliningItemFK = _RoadliningItem.Token;

                db.DRSRoadliningItemTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();

                // SubmitChanges fills the database-generated key into the inserted copy. Copying
                // it back makes Token positive, so the next Save takes the update path.
                tDRSRoadliningItem.DRSRoadliningItemPK = ttable.DRSRoadliningItemPK;
            }
            else
            {
                TDRSRoadliningItem ttable = null;

                // Get data table entry..

                IQueryable<TDRSRoadliningItem> tt = null;

                tt = from ttable1 in db.DRSRoadliningItemTable where ttable1.DRSRoadliningItemPK == Token select ttable1;

                if (tt != null)
                {
                    foreach (TDRSRoadliningItem ttable2 in tt) ttable = ttable2;
                }

                if (ttable != null)
                {
                    // The foreign key and DateModified are assigned after Copy, so the linked item
                    // and the current time take precedence over whatever Copy sets.
                    ttable.Copy(tDRSRoadliningItem);
                    if ((_RoadliningItem == null) || (_RoadliningItem.Token <= 0)) ttable.RoadliningItemFK = null; else ttable.RoadliningItemFK = _RoadliningItem.Token;
                    ttable.DateModified = DateTime.Now;
                }

                // If no row matched Token, ttable stays null, nothing is copied, and Token is
                // still returned.
                db.WS_DRS.SubmitChanges();
            }

            return Token;
        }

        internal override void Remove(Database db)
        {
            db.DRSRoadliningItemTable.DeleteOnSubmit(tDRSRoadliningItem);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSRoadliningItem> tt = null;

            tt = from ttable in db.DRSRoadliningItemTable select ttable;

            if (tt != null)
            {
                foreach (TDRSRoadliningItem ttable in tt) tl.Add(new DRSRoadliningItem(db, ttable));
            }

            return tl;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSRoadliningItem> tt = null;

            // The bound is inclusive: sinceToken 5 returns the row with key 5 and every later one.
            tt = from ttable in db.DRSRoadliningItemTable where ttable.DRSRoadliningItemPK >= sinceToken select ttable;

            if (tt != null)
            {
                foreach (TDRSRoadliningItem ttable in tt) tl.Add(new DRSRoadliningItem(db, ttable));
            }

            return tl;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSRoadliningItem> tt = null;

            // Also inclusive: a row stamped exactly at sinceModifiedDate is returned.
            tt = from ttable in db.DRSRoadliningItemTable where ttable.DateModified >= sinceModifiedDate select ttable;

            if (tt != null)
            {
                foreach (TDRSRoadliningItem ttable in tt) tl.Add(new DRSRoadliningItem(db, ttable));
            }

            return tl;
        }
    }
}

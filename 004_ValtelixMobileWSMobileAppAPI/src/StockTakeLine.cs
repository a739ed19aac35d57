/*
 * Wraps one stock-take line row together with the Material it names, and provides load, save,
 * remove and list operations against a Database. A line can be found by primary key or by its GUID
 * plus TSequence pair, and both lookups go through Load(db, tmao), which takes the row and
 * rebuilds the Material from MaterialFK. Save inserts when Token is zero or negative and otherwise
 * updates the tracked row. It writes MaterialFK from the linked Material, using -1 when there is
 * none, and sets DateModified. The list queries here have no archive filter.
 */
using System.Collections.Generic;
using System.Linq;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Defines a line on a stocktake, a line is defined by a material and a quantity
    /// </summary>
    public class StockTakeLine : MobileAppObject
    {
        /// <summary>
        /// Stock take lines flow from mobile to client.
        /// </summary>
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }


        /// <summary>
        /// Access property for Token
        /// </summary>
        /// <value>Token</value>
        public int Token { get { return tStockTakeLine.StockTakeLinePK; } }

        /// <summary>
        /// Access property for StockTakeLineGUID
        /// </summary>
        /// <value>StockTakeLineGUID</value>
        public string StockTakeLineGUID
        {
            // The column holds a System.Guid, which is shown as a string through the
            // MobileAppObject conversion helpers in both directions.
            get { return MobileAppObject.FromGuid(tStockTakeLine.StockTakeLineGUID); }
            set { tStockTakeLine.StockTakeLineGUID = MobileAppObject.ToGuid(value); }
        }

        /// <summary>
        /// Access property for TSequence
        /// </summary>
        /// <value>TSequence</value>
        public int TSequence
        {
            // Together with the GUID, this identifies a line in the Guid-based constructors and in
            // Load(db, tGuid, tSequence).
            get { return tStockTakeLine.TSequence; }
            set { tStockTakeLine.TSequence = value; }
        }

        /// <summary>
        /// Save writes this value through unchanged, so it must be set before saving to tie the
        /// line to its stock take.
        /// </summary>
        internal int StockTakeFK
        {
            get { return tStockTakeLine.StockTakeFK; }
            set { tStockTakeLine.StockTakeFK = value; }
        }

        /// <summary>
        /// Access property for Material
        /// </summary>
        /// <value>Material</value>
        public Material Material
        {
            get { return _Material; }
            set { _Material = value; }
        }

        /// <summary>
        /// Access property for Quantity
        /// </summary>
        /// <value>Quantity</value>
        public decimal Quantity
        {
            get { return tStockTakeLine.Quantity; }
            set { tStockTakeLine.Quantity = value; }
        }

        /// <summary>
        /// Access property for DateModified
        /// </summary>
        /// <value>DateModified</value>
        public System.DateTime DateModified { get { return tStockTakeLine.DateModified; } }


        /// <summary>
        /// Starts with primary key 0, so a new line is inserted on its first Save.
        /// </summary>
        private TStockTakeLine tStockTakeLine = new TStockTakeLine();

        /// <summary>
        /// A null value, or a Material whose Token is zero or less, makes Save write MaterialFK as
        /// -1.
        /// </summary>
        private Material _Material = null;

        /// <summary>
        /// default constructor
        /// </summary>
        public StockTakeLine() : base() { }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="token"></param>
        public StockTakeLine(int token) : base(token) { }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="token"></param>
        /// <param name="dbm"></param>
        public StockTakeLine(int token, DatabaseManager dbm) : base(token, dbm) { }

        /// <summary>
        /// Used by the list methods to wrap rows that have already been read from the table.
        /// </summary>
        internal StockTakeLine(Database db, TStockTakeLine tmao) : base(db, tmao) { }


        internal StockTakeLine(Database db, int token) : base(db, token) { }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="tGuid"></param>
        /// <param name="tSequence"></param>
        public StockTakeLine(System.Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="tGuid"></param>
        /// <param name="tSequence"></param>
        /// <param name="dbm"></param>
        public StockTakeLine(System.Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tStockTakeLine = (TStockTakeLine)tmao;

            _Material = null;
            // Both 0 and -1, the value Save writes when there is no material, leave Material null.
            if (tStockTakeLine.MaterialFK > 0)
                _Material = new Material(db, tStockTakeLine.MaterialFK);
        }
        /// <summary>
        /// For example, Token 5 with TSequence 2 gives "5 - " followed by the GUID text and "/2".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, StockTakeLineGUID, TSequence);
        }
        internal override void Load(Database db, int token)
        {
            IQueryable<TStockTakeLine> ttable = null;

            ttable = from t in db.StockTakeLineTable where t.StockTakeLinePK == token select t;

            if (ttable != null)
                foreach (var t in ttable)
                    Load(db, t);
        }
        /// <summary>
        /// Looks a line up by its GUID and sequence pair. If no row matches, the state is kept, and
        /// if several match, the last one read wins.
        /// </summary>
        internal override void Load(Database db, System.Guid tGuid, int tSequence)
        {
            IQueryable<TStockTakeLine> ttable = null;

            ttable = from t in db.StockTakeLineTable where t.StockTakeLineGUID == tGuid && t.TSequence == tSequence select t;

            if (ttable != null)
                foreach (var t in ttable)
                    Load(db, t);
        }
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                var nt = new TStockTakeLine(tStockTakeLine);
                nt.DateModified = System.DateTime.Now;
                // A Material that is linked but not yet saved still gives -1. The Material must be
                // saved first, or the link is lost.
                if (_Material == null || _Material.Token <= 0)
                    nt.MaterialFK = -1;
                else
                    nt.MaterialFK = _Material.Token;

                db.StockTakeLineTable.InsertOnSubmit(nt);
                db.WS_DRS.SubmitChanges();
                // Only the generated key is copied back. The wrapped row keeps its earlier
                // DateModified and MaterialFK until the line is loaded again.
                tStockTakeLine.StockTakeLinePK = nt.StockTakeLinePK;
            }
            else
            {
                // Update path: the tracked row is read again by primary key before its fields are
                // overwritten.
                TStockTakeLine t = null;
                IQueryable<TStockTakeLine> ttable = null;

                ttable = from tt in db.StockTakeLineTable where tt.StockTakeLinePK == this.Token select tt;

                if (ttable != null)
                    foreach (var tt in ttable)
                        t = tt;

                if (t != null)
                {
                    // Copy brings over all seven columns, including the GUID, sequence and
                    // StockTakeFK. MaterialFK and DateModified are then set again below.
                    t.Copy(tStockTakeLine);
                    if (_Material == null || _Material.Token <= 0)
                        t.MaterialFK = -1;
                    else
                        t.MaterialFK = _Material.Token;
                    t.DateModified = System.DateTime.Now;
                }

                // Submits even when no row matched. The wrapped row is not replaced afterwards, so
                // DateModified keeps its earlier value.
                db.WS_DRS.SubmitChanges();
            }
            return Token;
        }
        internal override void Remove(Database db)
        {
            db.StockTakeLineTable.DeleteOnSubmit(tStockTakeLine);
            db.WS_DRS.SubmitChanges();
        }
        /// <summary>
        /// Returns every line in the table, with no archive or date filter.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            var l = new List<MobileAppObject>();
            IQueryable<TStockTakeLine> ttable = null;

            ttable = from t in db.StockTakeLineTable select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new StockTakeLine(db, t));

            return l;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();
            IQueryable<TStockTakeLine> ttable = null;

            // sinceToken is inclusive, so 10 returns keys 10 and above.
            ttable = from t in db.StockTakeLineTable where t.StockTakeLinePK >= sinceToken select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new StockTakeLine(db, t));

            return l;
        }
        internal override IList<MobileAppObject> GetList(Database db, System.DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();
            IQueryable<TStockTakeLine> ttable = null;

            // The date bound is inclusive, so a line modified exactly at sinceModifiedDate is
            // returned.
            ttable = from t in db.StockTakeLineTable where t.DateModified >= sinceModifiedDate select t;

            if (ttable != null)
                foreach (var t in ttable)
                    l.Add(new StockTakeLine(db, t));

            return l;
        }
    }
}

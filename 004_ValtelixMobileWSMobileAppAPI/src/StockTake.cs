/*
 * Represents a stock take header with its lines. It holds a record from StockTakeTable, related
 * objects for stock location, vehicle, description and operative, and a list of StockTakeLine
 * children. Loading by key, by GUID and sequence, or from a passed record replaces the record,
 * rebuilds each related object from its foreign key and reloads every line that points back to
 * this header. Save both inserts and updates: it turns the related objects back into foreign keys,
 * submits the header, and only then saves each line under the header's key. Remove deletes the
 * lines before the header, and every GetList overload skips archived rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class StockTake : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        private TStockTake tStockTake = new TStockTake();
        public int Token { 
            get { return tStockTake.StockTakePK; }
            set { tStockTake.StockTakePK = value; }
        }
        public string StockTakeGUID { 
            get { return FromGuid(tStockTake.StockTakeGUID); }
            set { tStockTake.StockTakeGUID = ToGuid(value); }
        }
        public int TSequence {
            get { return tStockTake.TSequence; }
            set { tStockTake.TSequence = value; }
        }
        public DateTime StockTakeDate {
            get { return tStockTake.StockTakeDate; }
            set { tStockTake.StockTakeDate = value; }
        }
        /// <summary>
        /// Related objects are held here rather than as keys on the record; Save derives each
        /// foreign key from them and overwrites any key the record carried.
        /// </summary>
        private StockLocation _StockLocation = null;
        public StockLocation StockLocation {
            get { return _StockLocation; }
            set { _StockLocation = value; }
        }
        private Vehicle _Vehicle = null;
        public Vehicle Vehicle {
            get { return _Vehicle; }
            set { _Vehicle = value; }
        }
        private StockTakeDescription _StockTakeDescription = null;
        public StockTakeDescription StockTakeDescription {
            get { return _StockTakeDescription; }
            set { _StockTakeDescription = value; }
        }
        private Operative _Operative = null;
        public Operative Operative {
            get { return _Operative; }
            set { _Operative = value; }
        }
        public string Reference {
            get { return tStockTake.Reference; }
            set { tStockTake.Reference = value; }
        }
        public DateTime DateModified {
            get { return tStockTake.DateModified; }
            set { tStockTake.DateModified = value; }
        }
        public bool IsArchived {
            get { return tStockTake.IsArchived; }
            set { tStockTake.IsArchived = value; }
        }
        private IList<StockTakeLine> _StockTakeLine = new List<StockTakeLine>();
        public IList<StockTakeLine> StockTakeLine {
            get { return _StockTakeLine; }
            set { _StockTakeLine = value; }
        }

        public StockTake() : base() { }
        public StockTake(int token) : base(token) { }
        public StockTake(int token, DatabaseManager dbm) : base(token, dbm) { }
        internal StockTake(Database db, TStockTake tmao) : base(db, tmao) { }
        internal StockTake(Database db, int token) : base(db, token) { }
        public StockTake(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public StockTake(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, StockTakeGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tStockTake = (TStockTake)tmao;

            // Each reference is cleared first so an object reloaded from another row keeps no
            // stale relation; a key of zero or below means no relation, so VehicleFK -1 leaves
            // Vehicle null.
            _StockLocation = null;
            if (tStockTake.StockLocationFK > 0)
                _StockLocation = new StockLocation(db, tStockTake.StockLocationFK);
            
            _Vehicle = null;
            if (tStockTake.VehicleFK > 0)
                _Vehicle = new Vehicle(db, tStockTake.VehicleFK);

            _StockTakeDescription = null;
            if (tStockTake.StockTakeDescriptionFK > 0)
                _StockTakeDescription = new StockTakeDescription(db, tStockTake.StockTakeDescriptionFK);

            _Operative = null;
            if (tStockTake.UserFK > 0)
                _Operative = new Operative(db, tStockTake.UserFK);

            // A fresh list drops lines from any earlier load and holds exactly the stored lines
            // whose StockTakeFK equals this record's key.
            _StockTakeLine = new List<StockTakeLine>();
            IQueryable<TStockTakeLine> tqo = null;
            tqo = from ttable in db.StockTakeLineTable
                  where ttable.StockTakeFK ==  tStockTake.StockTakePK 
                  select ttable;
            if (tqo != null)
            {
                foreach (TStockTakeLine tn in tqo)
                    _StockTakeLine.Add(new StockTakeLine(db, tn));
            }
        }
        internal override void Load(Database db, int token)
        {
            IQueryable<TStockTake> tqo = null;
            tqo = from ttable in db.StockTakeTable
                  where ttable.StockTakePK == token
                  select ttable;
            if (tqo != null)
            {
                foreach (TStockTake to in tqo)
                    Load(db, to);
            }
        }
        /// <summary>
        /// Looks up by the GUID and sequence pair instead of the key; as with the key lookup, no
        /// match leaves the object as it was.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TStockTake> tqo = null;
            tqo = from ttable in db.StockTakeTable
                  where ttable.StockTakeGUID == tGuid
                  && ttable.TSequence == tSequence
                  select ttable;
            if (tqo != null)
            {
                foreach (TStockTake to in tqo)
                    Load(db, to);
            }
        }
        internal override int Save(Database db)
        {
            // A Token of zero or below means a new header, which is inserted; otherwise the stored
            // row with that key is updated in place.
            if (Token <= 0)
            {
                // The insert uses a copy, so the modified stamp and foreign keys are set on the
                // stored row; the held record later gets only the new key, and its DateModified
                // keeps its earlier value.
                TStockTake tSave = new TStockTake(tStockTake);
                tSave.DateModified = DateTime.Now;

                // Missing or unsaved relations are stored as -1: a vehicle with Token 7 gives
                // VehicleFK 7, while no vehicle, or one with Token 0, gives -1.
                if (_StockLocation == null || _StockLocation.Token <= 0)
                    tSave.StockLocationFK = -1;
                else
                    tSave.StockLocationFK = _StockLocation.Token;
                
                if (_Vehicle == null || _Vehicle.Token <= 0)
                    tSave.VehicleFK = -1;
                else
                    tSave.VehicleFK = _Vehicle.Token;

                if (_StockTakeDescription == null || _StockTakeDescription.Token <= 0)
                    tSave.StockTakeDescriptionFK = -1;
                else
                    tSave.StockTakeDescriptionFK = _StockTakeDescription.Token;

                if (_Operative == null || _Operative.Token <= 0)
                    tSave.UserFK = -1;
                else
                    tSave.UserFK = _Operative.Token;

                db.StockTakeTable.InsertOnSubmit(tSave);
                // The header is submitted before its lines so that the key assigned to tSave is
                // known when each line is given its parent.
                db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, tSave);

                // Token turns positive only after all lines are saved, so if a line throws, the
                // header row is already stored but this object still reads as new.
                tStockTake.StockTakePK = tSave.StockTakePK;
            }
            else
            {
                TStockTake tSave = null;
                IQueryable<TStockTake> tqo = null;
                tqo = from ttable in db.StockTakeTable
                      where ttable.StockTakePK == Token
                      select ttable;
                if (tqo != null)
                {
                    foreach (TStockTake to in tqo)
                        tSave = to;
                }

                // If no row matches Token, nothing is saved and an exception is thrown.
                if (tSave == null)
                    throw new Exception("Cannot save StockTake: no row matches its Token");
                if (tSave != null)
                {
                    // Copy runs first and the foreign keys and stamp are set after it, so the
                    // related objects and the current time replace whatever Copy brought over.
                    tSave.Copy(tStockTake);
                    if (_StockLocation == null || _StockLocation.Token <= 0)
                        tSave.StockLocationFK = -1;
                    else
                        tSave.StockLocationFK = _StockLocation.Token;

                    if (_Vehicle == null || _Vehicle.Token <= 0)
                        tSave.VehicleFK = -1;
                    else
                        tSave.VehicleFK = _Vehicle.Token;

                    if (_StockTakeDescription == null || _StockTakeDescription.Token <= 0)
                        tSave.StockTakeDescriptionFK = -1;
                    else
                        tSave.StockTakeDescriptionFK = _StockTakeDescription.Token;

                    if (_Operative == null || _Operative.Token <= 0)
                        tSave.UserFK = -1;
                    else
                        tSave.UserFK = _Operative.Token;

                    tSave.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, tSave);
            }

            return Token; 
        }
        /// <summary>
        /// Attaches each line to the header and saves it. A line whose StockTakeFK is 0, or already
        /// equals the header key, is accepted. One pointing elsewhere throws, for example FK 5
        /// while saving header 9, and any lines before it in the list have already been saved.
        /// </summary>
        private void SetListObjectsForSave(Database db, TStockTake tSave)
        {
            foreach (StockTakeLine t in _StockTakeLine)
            {
                if (t.StockTakeFK != 0 && t.StockTakeFK != tSave.StockTakePK)
                    throw new Exception("object StockTakeLine already has a parent object");
                t.StockTakeFK = tSave.StockTakePK;
                t.Save(db);
            }

        }
        internal override void Remove(Database db)
        {
            // Lines are removed first and the header deletion is submitted last, so a failure on a
            // line leaves the header row in place.
            foreach (StockTakeLine t in _StockTakeLine)
                t.Remove(db);

            db.StockTakeTable.DeleteOnSubmit(tStockTake);
            db.WS_DRS.SubmitChanges();
        }
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TStockTake> tqo = null;
            // Returns only unarchived headers, each loaded with its relations and lines, in no set
            // order.
            tqo = from ttable in db.StockTakeTable
                  where ttable.IsArchived == false
                  select ttable;
            if (tqo != null)
            {
                foreach (TStockTake to in tqo)
                    tList.Add(new StockTake(db, to));
            }

            return tList;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TStockTake> tqo = null;
            // The key bound is inclusive and archived rows are still excluded: sinceToken 3
            // returns unarchived headers with keys 3 and above.
            tqo = from ttable in db.StockTakeTable
                  where ttable.StockTakePK >= sinceToken
                  && ttable.IsArchived == false
                  select ttable;
            if (tqo != null)
            {
                foreach (TStockTake to in tqo)
                    tList.Add(new StockTake(db, to));
            }

            return tList;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TStockTake> tqo = null;
            // Save stamps DateModified with DateTime.Now on both insert and update, so this
            // returns headers stored or changed at or after the given time, still without archived
            // ones.
            tqo = from ttable in db.StockTakeTable
                  where ttable.DateModified >= sinceModifiedDate
                  && ttable.IsArchived == false
                  select ttable;
            if (tqo != null)
            {
                foreach (TStockTake to in tqo)
                    tList.Add(new StockTake(db, to));
            }

            return tList;
        }
    }
}

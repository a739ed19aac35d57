/*
 * Wraps one stock take row (TStockTake) for the mobile API. Scalar properties read and write that
 * row directly, while the stock location, vehicle, description and operative are held as separate
 * objects and the lines as a list. Load fills all of these from the database, turning each foreign
 * key above zero into an object and querying the lines by the row's primary key. Save writes the
 * row back, storing each missing reference as -1, then saves every line under this stock take's
 * key. Remove deletes the lines before the row.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System;
	using System.Linq;
    using System.Collections.Generic;

	public class StockTake : MobileAppObject 
	{		
        /// <summary>
        /// Sets this type's direction to mobile to client.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }
		
        /// <summary>
        /// Backing row for the scalar properties below; Load replaces it with the database row, so
        /// values set before a Load are lost.
        /// </summary>
        private TStockTake tStockTake = new TStockTake();

		/// <summary>
		/// Token is the row's primary key; zero or below means the row has not been inserted yet,
		/// which is how Save chooses between insert and update.
		/// </summary>
		public int	Token
		{
			get { return tStockTake.StockTakePK; }
			set	{ tStockTake.StockTakePK = value; }
		}

		public String	StockTakeGUID
		{
			// The row stores a Guid while callers see a string, converted through FromGuid and
			// ToGuid.
			get { return FromGuid(tStockTake.StockTakeGUID); }
			set	{ tStockTake.StockTakeGUID = ToGuid(value); }
		}

		public int TSequence
		{
			get { return tStockTake.TSequence; }
			set	{ tStockTake.TSequence = value; }
		}

		public DateTime	StockTakeDate
		{
			get { return tStockTake.StockTakeDate; }
			set	{ tStockTake.StockTakeDate = value; }
		}
		
        /// <summary>
        /// References are stored only as their Token: Save writes the Token when it is above zero
        /// and -1 otherwise, and Load rebuilds an object only for a key above zero, so a reference
        /// with Token 0 comes back null.
        /// </summary>
        private StockLocation _StockLocation = null;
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
		
        private Vehicle _Vehicle = null;
        public Vehicle Vehicle
        {
            get
            {
                return _Vehicle;
            }
            set
            {
                _Vehicle = value;
            }
        }
		
        private StockTakeDescription _StockTakeDescription = null;
        public StockTakeDescription StockTakeDescription
        {
            get
            {
                return _StockTakeDescription;
            }
            set
            {
                _StockTakeDescription = value;
            }
        }
		
        private Operative _Operative = null;
        public Operative Operative
        {
            get
            {
                return _Operative;
            }
            set
            {
                _Operative = value;
            }
        }
		
		public String	Reference
		{
			get { return tStockTake.Reference; }
			set	{ tStockTake.Reference = value; }
		}

		public DateTime	DateModified
		{
			get { return tStockTake.DateModified; }
			set	{ tStockTake.DateModified = value; }
		}

		public bool	IsArchived
		{
			get { return tStockTake.IsArchived; }
			set	{ tStockTake.IsArchived = value; }
		}
				
		
		/// <summary>
		/// Must not be null when Save or Remove runs, since both enumerate it.
		/// </summary>
		private IList<StockTakeLine> _StockTakeLine = new List<StockTakeLine>();
		public IList<StockTakeLine> StockTakeLine
		{
			get { return _StockTakeLine; }
			set	{ _StockTakeLine = value; }
		}		

		public StockTake()
		{
		}
		
		public StockTake(int token) : base(token)
		{		
		}
		public StockTake(int token, DatabaseManager dbm) : base(token, dbm)
		{		
		}
		internal StockTake(
            Database db, 
            TStockTake tmao
            )
            : base(
                db, 
                tmao
                    )
		{			
		}
		internal StockTake(
            Database db, 
            int token
            )
            : base(
                db, 
                token
                    )
		{			
		}
		
		public StockTake(Guid tGuid, int tSequence) : base(tGuid, tSequence)
		{
		}
		public StockTake(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm)
		{
		}

		/// <summary>
		/// Token 12 with TSequence 3 gives "12 - ", then the GUID text, then "/3".
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0} - {1}/{2}", Token, StockTakeGUID, TSequence);
		}
		
		internal override void Load(Database db, TMobileAppObject tmao)
		{			
	            // tmao must be a TStockTake; otherwise the cast gives null and the next line
	            // throws.
	            tStockTake = tmao as TStockTake;
		    // Each reference is reset first, so a key of zero or -1 leaves it null rather than
		    // keeping an object from an earlier load.
		    _StockLocation = null;
		    if (tStockTake.StockLocationFK > 0) _StockLocation = new StockLocation(db, tStockTake.StockLocationFK);
		    _Vehicle = null;
		    if (tStockTake.VehicleFK > 0) _Vehicle = new Vehicle(db, tStockTake.VehicleFK);
		    _StockTakeDescription = null;
		    if (tStockTake.StockTakeDescriptionFK > 0) _StockTakeDescription = new StockTakeDescription(db, tStockTake.StockTakeDescriptionFK);
		    _Operative = null;
		    if (tStockTake.UserFK > 0) _Operative = new Operative(db, tStockTake.UserFK);
			
			// The line list is rebuilt from rows whose StockTakeFK equals this primary key, which
			// discards any lines added only in memory.
			_StockTakeLine = new List<StockTakeLine>();
			IQueryable<TStockTakeLine> ss = null;
            ss = from ttable in db.StockTakeLineTable where ttable.StockTakeFK == tStockTake.StockTakePK select ttable;
            if (ss != null)
            {
                foreach (TStockTakeLine tso in ss)
                { 
                    _StockTakeLine.Add(new StockTakeLine(db, tso));
                }
			}
			
		}

		internal override void Load(Database db, int token)
		{
		    IQueryable<TStockTake> s;
            s = null;
            // If no row matches, the object keeps its current values; otherwise the loop hands the
            // matching row to the row overload.
            s = from ttable in db.StockTakeTable where ttable.StockTakePK == token select ttable;
            if (s != null)
            {
                foreach (TStockTake t in s)
                { 
		    Load(db, t);
                }
            }
		}

		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
		    IQueryable<TStockTake> s;
            s = null;
            // If several rows share the GUID and sequence, each one is loaded in turn and the last
            // one enumerated wins; if none match, nothing changes.
            s = from ttable in db.StockTakeTable where ttable.StockTakeGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (s != null)
            {
                foreach (TStockTake t in s)
                { 
		    Load(db, t);
                }
            }
		}
		
		internal override int Save(Database db)
		{
		    TStockTake tSave;
	            // Insert path: a new row is built from the current values and submitted to get its
	            // generated key, and then the lines are saved under that key.
	            if (Token <= 0)
            {
                tSave = new TStockTake(tStockTake);
                // DateModified is overwritten with local time on every save, whatever the caller
                // set.
                tSave.DateModified = DateTime.Now;
		        // Example: a Vehicle with Token 7 stores 7, while a null Vehicle or one with Token
		        // 0 stores -1.
		        if (_StockLocation == null || _StockLocation.Token <= 0) tSave.StockLocationFK = -1; else tSave.StockLocationFK = _StockLocation.Token;
		        if (_Vehicle == null || _Vehicle.Token <= 0) tSave.VehicleFK = -1; else tSave.VehicleFK = _Vehicle.Token;
		        if (_StockTakeDescription == null || _StockTakeDescription.Token <= 0) tSave.StockTakeDescriptionFK = -1; else tSave.StockTakeDescriptionFK = _StockTakeDescription.Token;
  		        if (_Operative == null || _Operative.Token <= 0) tSave.UserFK = -1; else tSave.UserFK = _Operative.Token;
                db.StockTakeTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                this.SetListObjectsForSave(db, tSave);
                // Copying the generated key back makes Token, and so the return value, the new
                // primary key, so a second Save updates the row instead of inserting again.
                tStockTake.StockTakePK = tSave.StockTakePK;
            }
            else
            { 
            	tSave = null;
                IQueryable<TStockTake> s = null;
				s = null;
            // Update path: fetch the row by Token so that the changes made to it are written by
            // SubmitChanges.
            s = from ttable in db.StockTakeTable where ttable.StockTakePK == Token select ttable;
            if (s != null)
            {
                foreach (TStockTake t in s)
                {
		   tSave = t;
                }
            }
                // If the row has been deleted meanwhile, nothing is saved and an exception is thrown.
                if (tSave == null)
                    throw new Exception("Cannot save StockTake: no row matches its Token");
                if (tSave != null)
                { 
	            // Copy takes the scalar values from the in-memory row; the foreign keys and
	            // DateModified are then set again from the current references and the clock.
	            tSave.Copy(tStockTake);
		    if (_StockLocation == null || _StockLocation.Token <= 0) tSave.StockLocationFK = -1; else tSave.StockLocationFK = _StockLocation.Token;
		    if (_Vehicle == null || _Vehicle.Token <= 0) tSave.VehicleFK = -1; else tSave.VehicleFK = _Vehicle.Token;
		    if (_StockTakeDescription == null || _StockTakeDescription.Token <= 0) tSave.StockTakeDescriptionFK = -1; else tSave.StockTakeDescriptionFK = _StockTakeDescription.Token;
  		    if (_Operative == null || _Operative.Token <= 0) tSave.UserFK = -1; else tSave.UserFK = _Operative.Token;
                    tSave.DateModified = DateTime.Now;
	        }
                // The parent row is submitted before its lines are saved.
                db.WS_DRS.SubmitChanges();
                this.SetListObjectsForSave(db, tSave);
            }
            return Token;
		}
		
		private void SetListObjectsForSave(Database db, TStockTake tSave)
		{		    
            foreach(StockTakeLine so in _StockTakeLine)
            {
                // A line that already belongs to another stock take is refused; zero means it has
                // no owner, and the current key means it already belongs here.
                if (so.StockTakeFK != 0 && so.StockTakeFK != tSave.StockTakePK) throw new Exception("object StockTakeLine already has a parent object");
                so.StockTakeFK = tSave.StockTakePK;
                // Each line is given this stock take's key before it is saved.
                so.Save(db);
            }
		}
		
		internal override void Remove(Database db)
		{
		    // Lines are removed before this stock take's own row is deleted and submitted.
		    foreach(StockTakeLine so in _StockTakeLine) so.Remove(db);
            db.StockTakeTable.DeleteOnSubmit(tStockTake);
		    db.WS_DRS.SubmitChanges();
		}
		
		internal override IList<MobileAppObject> GetList(Database db)
		{
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TStockTake> ss = null;
            // Archived stock takes are left out; each matching row is wrapped through the (db,
            // row) constructor.
            ss = from ttable in db.StockTakeTable where ttable.IsArchived == false select ttable;
            if (ss != null)
            {
                foreach (TStockTake t in ss)
                {			
			list.Add(new StockTake(db, t));
                }
			}
			return list;
		}

		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
		    IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TStockTake> ss = null;
            // sinceToken is inclusive: a value of 40 returns the row with key 40 and every higher
            // key that is not archived.
            ss = from ttable in db.StockTakeTable where ttable.StockTakePK >= sinceToken && ttable.IsArchived == false select ttable;
            if (ss != null)
            {
                foreach (TStockTake t in ss)
                {
                    list.Add(new StockTake(db, t));
                }
			}
			return list;
		}
		
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TStockTake> ss = null;
            // Also inclusive; DateModified is the local time that Save stamps on each row.
            ss = from ttable in db.StockTakeTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (ss != null)
            {
                foreach (TStockTake t in ss)
                {
                    list.Add(new StockTake(db, t));
                }
			}
			return list;
		}
	}
}

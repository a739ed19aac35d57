/*
 * Maps rows of the tblEndOfDayDRS table to objects and back through LINQ to SQL, for objects whose
 * direction is set to MobileToClient. TEndOfDayExpectedDRS is the mapped row, and
 * EndOfDayExpectedDRS wraps one instance of it, exposing its GUIDs as strings and its key as
 * Token. The Load overloads fill the wrapper from a row, a key or a GUID and sequence pair. Save
 * inserts when Token is zero or less and otherwise updates the stored row with that key. The
 * GetList overloads return every row, or the rows at or above a key or modified date.
 */
using System;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI {
	[Table(Name="tblEndOfDayDRS")]
	internal class TEndOfDayExpectedDRS : TMobileAppObject {
		int endOfDayDRSPK;
		/// <summary>
		/// The database assigns this key on insert, so it stays 0 until the row is saved; Save
		/// treats any value of 0 or less as a new row.
		/// </summary>
		[Column(IsPrimaryKey=true, Name="EndOfDayDRSPK", IsDbGenerated=true)]
		public int EndOfDayDRSPK {
			get { return endOfDayDRSPK; } 
			set { endOfDayDRSPK = value; }
		}
		
		Guid endOfDayDRSGUID;
		[Column(Name="EndOfDayDRSGUID")]
		public Guid EndOfDayDRSGUID {
			get { return endOfDayDRSGUID; } 
			set { endOfDayDRSGUID = value; }
		}
		
		int tSequence;
		[Column(Name="TSequence")]
		public int TSequence {
			get { return tSequence; } 
			set { tSequence = value; }
		}
		
		int endOfDayFK;
		[Column(Name="EndOfDayFK")]
		public int EndOfDayFK {
			get { return endOfDayFK; } 
			set { endOfDayFK = value; }
		}
		
		Guid eodGUID;
		[Column(Name="EODGUID")]
		public Guid EODGUID {
			get { return eodGUID; } 
			set { eodGUID = value; }
		}
		
		int eodTSequence;
		[Column(Name="EODTSequence")]
		public int EODTSequence {
			get { return eodTSequence; } 
			set { eodTSequence = value; }
		}
		
		Guid drsGUID;
		[Column(Name="DRSGUID")]
		public Guid DRSGUID {
			get { return drsGUID; } 
			set { drsGUID = value; }
		}
		
		int drsTSequence;
		[Column(Name="DRSTSequence")]
		public int DRSTSequence {
			get { return drsTSequence; } 
			set { drsTSequence = value; }
		}
		
		DateTime dateModified;
		[Column(Name="DateModified")]
		public DateTime DateModified {
			get { return dateModified; } 
			set { dateModified = value; }
		}
		

		public TEndOfDayExpectedDRS() {
		}
		
		public TEndOfDayExpectedDRS(TMobileAppObject mo) : base(mo) {}

		/// <summary>
		/// Casts mo to TEndOfDayExpectedDRS, so any other type throws InvalidCastException; every
		/// mapped column is copied, including the primary key and DateModified.
		/// </summary>
		public override void Copy(TMobileAppObject mo) {
			this.EndOfDayDRSPK = ((TEndOfDayExpectedDRS) mo).EndOfDayDRSPK;
			this.EndOfDayDRSGUID = ((TEndOfDayExpectedDRS) mo).EndOfDayDRSGUID;
			this.TSequence = ((TEndOfDayExpectedDRS) mo).TSequence;
			this.EODGUID = ((TEndOfDayExpectedDRS) mo).EODGUID;
			this.EODTSequence = ((TEndOfDayExpectedDRS) mo).EODTSequence;
			this.DRSGUID = ((TEndOfDayExpectedDRS) mo).DRSGUID;
			this.DRSTSequence = ((TEndOfDayExpectedDRS) mo).DRSTSequence;
			this.EndOfDayFK = ((TEndOfDayExpectedDRS) mo).EndOfDayFK;
			this.DateModified = ((TEndOfDayExpectedDRS) mo).DateModified;
		}
		
		/// <summary>
		/// Resets each column to its type default: 0 for ints, Guid.Empty for GUIDs and
		/// DateTime.MinValue for the date.
		/// </summary>
		public override void Clear() {
			this.EndOfDayDRSPK = 0;
					this.EndOfDayDRSGUID = Guid.Empty;
					this.TSequence = 0;
					this.EODGUID = Guid.Empty;
					this.EODTSequence = 0;
					this.DRSGUID = Guid.Empty;
					this.DRSTSequence = 0;
					this.EndOfDayFK = 0;
					this.DateModified = DateTime.MinValue;
		}
	}

	public class EndOfDayExpectedDRS : MobileAppObject {

		internal override void SetDirection() {
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		/// <summary>
		/// Read-only view of the primary key; it is positive only once the row has been stored or
		/// loaded.
		/// </summary>
		public int Token {
			get { return tEndOfDayDRS.EndOfDayDRSPK; }
		}

		/// <summary>
		/// The string form is converted through FromGuid and ToGuid, while the row itself stores a
		/// Guid.
		/// </summary>
		public string EndOfDayExpectedDRSGUID {
			get { return FromGuid(tEndOfDayDRS.EndOfDayDRSGUID); }
			set { tEndOfDayDRS.EndOfDayDRSGUID = ToGuid(value); }
		}

		public int TSequence {
			get { return tEndOfDayDRS.TSequence; }
			set { tEndOfDayDRS.TSequence = value; }
		}

		public string EODGUID {
			get { return FromGuid(tEndOfDayDRS.EODGUID); }
			set { tEndOfDayDRS.EODGUID = ToGuid(value); }
		}

		public int EODTSequence {
			get { return tEndOfDayDRS.EODTSequence; }
			set { tEndOfDayDRS.EODTSequence = value; }
		}

		public string DRSGUID {
			get { return FromGuid(tEndOfDayDRS.DRSGUID); }
			set { tEndOfDayDRS.DRSGUID = ToGuid(value); }
		}

		public int DRSTSequence {
			get { return tEndOfDayDRS.DRSTSequence; }
			set { tEndOfDayDRS.DRSTSequence = value; }
		}

		internal int EndOfDayFK {
			get { return tEndOfDayDRS.EndOfDayFK; }
			set { tEndOfDayDRS.EndOfDayFK = value; }
		}

		/// <summary>
		/// No setter here; Save stamps DateModified on the stored row with the local time.
		/// </summary>
		public DateTime DateModified {
			get { return tEndOfDayDRS.DateModified; }
		}

		/// <summary>
		/// Starts as an empty row, so properties can be set before anything is loaded; Load swaps
		/// in a different instance.
		/// </summary>
		TEndOfDayExpectedDRS tEndOfDayDRS = new TEndOfDayExpectedDRS();

		public EndOfDayExpectedDRS() { }

		public EndOfDayExpectedDRS(int token) : base(token) { }

		public EndOfDayExpectedDRS(int token, DatabaseManager dbm) :base(token, dbm) { }

		internal EndOfDayExpectedDRS(Database db, TEndOfDayExpectedDRS tmao) : base(db, tmao) { }

		internal EndOfDayExpectedDRS(Database db, int token) : base(db, token) { }

		public EndOfDayExpectedDRS(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }

		public EndOfDayExpectedDRS(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

		public override string ToString() {
			return String.Format("{0} - {1}/{2}", Token, EndOfDayExpectedDRSGUID,  TSequence);
		}

		/// <summary>
		/// Keeps the given row object itself rather than copying it, so later property sets change
		/// that same instance.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao) {
			tEndOfDayDRS = (TEndOfDayExpectedDRS) tmao;
		}

		/// <summary>
		/// Each matching row is passed to Load in turn, so with several matches the last one is
		/// kept; with none, the held row is left as it was.
		/// </summary>
		internal override void Load(Database db, int token) {
			IQueryable<TEndOfDayExpectedDRS> ttables = 
				from ttable in db.EndOfDayExpectedDRSTable where ttable.EndOfDayDRSPK == token
				select ttable;
			if(ttables != null) {
				foreach(TEndOfDayExpectedDRS ttable in ttables)
					Load(db, ttable);
			}
		}

		internal override void Load(Database db, Guid tGuid, int tSequence) {
			IQueryable<TEndOfDayExpectedDRS> ttables = 
				from ttable in db.EndOfDayExpectedDRSTable where ttable.EndOfDayDRSGUID == tGuid && ttable.TSequence == tSequence
				select ttable;
			if(ttables != null) {
				foreach(TEndOfDayExpectedDRS ttable in ttables)
					Load(db, ttable);
			}
		}

		/// <summary>
		/// Assumes the wrapped row has been loaded or filled in; the Token check picks insert or
		/// update.
		/// </summary>
		internal override int Save(Database db) {
			if(Token <= 0) {
				// A separate row object is inserted. After SubmitChanges, LINQ to SQL fills its
				// generated key, and only that key is copied back. For example, a new row given
				// key 17 makes Token 17, so the next Save updates it. DateModified on the held row
				// keeps its earlier value until it is reloaded.
				TEndOfDayExpectedDRS ttable = new TEndOfDayExpectedDRS(tEndOfDayDRS);
				ttable.DateModified = DateTime.Now;
				db.EndOfDayExpectedDRSTable.InsertOnSubmit(ttable);
				db.WS_DRS.SubmitChanges();
				tEndOfDayDRS.EndOfDayDRSPK = ttable.EndOfDayDRSPK;
			}
			else {
				// Update path: it looks up the stored row by Token and keeps the last match. If no
				// row matches, nothing is changed, but SubmitChanges still runs and Token is still
				// returned.
				TEndOfDayExpectedDRS ttable = null;
				IQueryable<TEndOfDayExpectedDRS> ttables = 
					from ttable_ in db.EndOfDayExpectedDRSTable where ttable_.EndOfDayDRSPK == Token
					select ttable_;
				if(ttables != null) {
					foreach(TEndOfDayExpectedDRS ttable_ in ttables)
						ttable = ttable_;
				}
				if(ttable != null) {
					// Copy also overwrites DateModified with the held value, so the timestamp has
					// to be set after it.
					ttable.Copy(tEndOfDayDRS);
					ttable.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();
			}
			return Token;
		}

		internal override void Remove(Database db) {
			// Deletes the held row object itself and submits at once; the wrapper keeps its values
			// afterwards.
			db.EndOfDayExpectedDRSTable.DeleteOnSubmit(tEndOfDayDRS);
			db.WS_DRS.SubmitChanges();
		}

		/// <summary>
		/// Each row is wrapped through the internal constructor that takes a row, with no further
		/// query per row.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db) {
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TEndOfDayExpectedDRS> ttables = 
				from ttable in db.EndOfDayExpectedDRSTable 
				select ttable;
			if(ttables != null) {
				foreach(TEndOfDayExpectedDRS ttable in ttables)
					list.Add(new EndOfDayExpectedDRS(db, ttable));
			}
			return list;
		}


		/// <summary>
		/// The bound is inclusive: a sinceToken of 5 returns the row with key 5 and every row with
		/// a higher key.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken) {
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TEndOfDayExpectedDRS> ttables = 
				from ttable in db.EndOfDayExpectedDRSTable where ttable.EndOfDayDRSPK >= sinceToken 
				select ttable;
			if(ttables != null) {
				foreach(TEndOfDayExpectedDRS ttable in ttables)
					list.Add(new EndOfDayExpectedDRS(db, ttable));
			}
			return list;
		}

		/// <summary>
		/// Inclusive as well: rows whose DateModified equals sinceModifiedDate are returned.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate) {
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TEndOfDayExpectedDRS> ttables = 
				from ttable in db.EndOfDayExpectedDRSTable where ttable.DateModified >= sinceModifiedDate 
				select ttable;
			if(ttables != null) {
				foreach(TEndOfDayExpectedDRS ttable in ttables)
					list.Add(new EndOfDayExpectedDRS(db, ttable));
			}
			return list;
		}
	}
}

/*
 * Maps tblTimesheetDRSOperative rows through LINQ to SQL and links each row to one DRSOperative
 * through DRSOperativeFK. TimesheetDRSOperative wraps the mapped row, and when it loads a row with
 * a positive foreign key it also builds the DRSOperative that key points to. On Save,
 * SetObjectsForSave first saves that DRSOperative and writes its Token into the foreign key, so
 * the row always refers to a stored operative. An insert happens when Token is zero or less, and
 * otherwise the stored row with that key is updated.
 */
using System;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI {
	[Table(Name="tblTimesheetDRSOperative")]
	internal class TTimesheetDRSOperative : TMobileAppObject {
		int timeSheetDRSOperativePK;
		/// <summary>
		/// Generated by the database on insert; 0 marks a row not yet stored, which is how Save
		/// chooses between insert and update.
		/// </summary>
		[Column(IsPrimaryKey=true, Name="TimeSheetDRSOperativePK", IsDbGenerated=true)]
		public int TimeSheetDRSOperativePK {
			get { return timeSheetDRSOperativePK; } 
			set { timeSheetDRSOperativePK = value; }
		}
		
		Guid timeSheetDRSOperativeGUID;
		[Column(Name="TimeSheetDRSOperativeGUID")]
		public Guid TimeSheetDRSOperativeGUID {
			get { return timeSheetDRSOperativeGUID; } 
			set { timeSheetDRSOperativeGUID = value; }
		}
		
		int tSequence;
		[Column(Name="TSequence")]
		public int TSequence {
			get { return tSequence; } 
			set { tSequence = value; }
		}
		
		int timesheetFK;
		[Column(Name="TimesheetFK")]
		public int TimesheetFK {
			get { return timesheetFK; } 
			set { timesheetFK = value; }
		}
		
		int drsOperativeFK;
		[Column(Name="DRSOperativeFK")]
		public int DRSOperativeFK {
			get { return drsOperativeFK; } 
			set { drsOperativeFK = value; }
		}

		bool isClaimSubstance;
		[Column(Name = "IsClaimSubstance")]
		public bool IsClaimSubstance {
			get { return isClaimSubstance; }
			set { isClaimSubstance = value; }
		}


		DateTime dateModified;
		[Column(Name="DateModified")]
		public DateTime DateModified {
			get { return dateModified; } 
			set { dateModified = value; }
		}
		

		public TTimesheetDRSOperative() {
		}
		
		public TTimesheetDRSOperative(TMobileAppObject mo) : base(mo) {}

		/// <summary>
		/// Casts mo to TTimesheetDRSOperative, so any other type throws InvalidCastException; it
		/// copies every column, including the key, the foreign keys and DateModified.
		/// </summary>
		public override void Copy(TMobileAppObject mo) {
			this.TimeSheetDRSOperativePK = ((TTimesheetDRSOperative) mo).TimeSheetDRSOperativePK;
			this.TimeSheetDRSOperativeGUID = ((TTimesheetDRSOperative) mo).TimeSheetDRSOperativeGUID;
			this.TSequence = ((TTimesheetDRSOperative) mo).TSequence;
			this.TimesheetFK = ((TTimesheetDRSOperative) mo).TimesheetFK;
			this.DRSOperativeFK = ((TTimesheetDRSOperative) mo).DRSOperativeFK;
			this.IsClaimSubstance = ((TTimesheetDRSOperative)mo).IsClaimSubstance;
			this.DateModified = ((TTimesheetDRSOperative) mo).DateModified;
		}
		
		/// <summary>
		/// Resets every column to its default: zero keys, Guid.Empty, false and DateTime.MinValue.
		/// </summary>
		public override void Clear() {
			this.TimeSheetDRSOperativePK = 0;
					this.TimeSheetDRSOperativeGUID = Guid.Empty;
					this.TSequence = 0;
					this.TimesheetFK = 0;
					this.DRSOperativeFK = 0;
					this.IsClaimSubstance = false;
					this.DateModified = DateTime.MinValue;
		}
	}
	public class TimesheetDRSOperative : MobileAppObject {

		internal override void SetDirection() {
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		/// <summary>
		/// The primary key of the wrapped row; it becomes positive only after an insert or a load.
		/// </summary>
		public int Token {
			get { return tTimesheetDRSOperative.TimeSheetDRSOperativePK; }
		}

		public string TimesheetDRSOperativeGUID {
			get { return FromGuid(tTimesheetDRSOperative.TimeSheetDRSOperativeGUID); }
			set { tTimesheetDRSOperative.TimeSheetDRSOperativeGUID = ToGuid(value); }
		}

		public int TSequence {
			get { return tTimesheetDRSOperative.TSequence; }
			set { tTimesheetDRSOperative.TSequence = value; }
		}

		/// <summary>
		/// Internal only; the timesheet key is set from inside this assembly rather than by API
		/// callers.
		/// </summary>
		internal int TimesheetFK {
			get { return tTimesheetDRSOperative.TimesheetFK; }
			set { tTimesheetDRSOperative.TimesheetFK = value; }
		}

		/// <summary>
		/// The linked operative object. DRSOperativeFK itself is not exposed, and this object is
		/// what Save uses to set it.
		/// </summary>
		DRSOperative _DRSOperative = null;
		public DRSOperative DRSOperative {
			get { return _DRSOperative; }
			set { _DRSOperative = value; }
		}

		public bool IsClaimSubstance
		{
			get { return tTimesheetDRSOperative.IsClaimSubstance; }
			set { tTimesheetDRSOperative.IsClaimSubstance = value; }
		}

		/// <summary>
		/// Read-only; Save stamps the stored row with the local time.
		/// </summary>
		public DateTime DateModified {
			get { return tTimesheetDRSOperative.DateModified; }
		}

		/// <summary>
		/// Starts as an empty row so that properties can be set on a new object; Load replaces it
		/// with the row it is given.
		/// </summary>
		TTimesheetDRSOperative tTimesheetDRSOperative = new TTimesheetDRSOperative();

		public TimesheetDRSOperative() { }

		public TimesheetDRSOperative(int token) : base(token) { }

		public TimesheetDRSOperative(int token, DatabaseManager dbm) :base(token, dbm) { }

		internal TimesheetDRSOperative(Database db, TTimesheetDRSOperative tmao) : base(db, tmao) { }

		internal TimesheetDRSOperative(Database db, int token) : base(db, token) { }

		public TimesheetDRSOperative(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }

		public TimesheetDRSOperative(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

		public override string ToString() {
			return String.Format("{0} - {1}/{2}", Token, TimesheetDRSOperativeGUID,  TSequence);
		}

		/// <summary>
		/// Keeps the row object itself. The linked DRSOperative is cleared first and rebuilt from
		/// the database only when the foreign key is positive, so a key of 0 leaves DRSOperative
		/// null.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao) {
			tTimesheetDRSOperative = (TTimesheetDRSOperative) tmao;
			_DRSOperative = null;
			if(tTimesheetDRSOperative.DRSOperativeFK > 0)
				_DRSOperative = new DRSOperative(db, tTimesheetDRSOperative.DRSOperativeFK);
		}

		/// <summary>
		/// Every matching row goes through Load, so the last match wins; with no match the current
		/// row and operative stay unchanged.
		/// </summary>
		internal override void Load(Database db, int token) {
			IQueryable<TTimesheetDRSOperative> ttables = 
				from ttable in db.TimesheetDRSOperativeTable where ttable.TimeSheetDRSOperativePK == token
				select ttable;
			if(ttables != null) {
				foreach(TTimesheetDRSOperative ttable in ttables)
					Load(db, ttable);
			}
		}

		internal override void Load(Database db, Guid tGuid, int tSequence) {
			IQueryable<TTimesheetDRSOperative> ttables = 
				from ttable in db.TimesheetDRSOperativeTable where ttable.TimeSheetDRSOperativeGUID == tGuid && ttable.TSequence == tSequence
				select ttable;
			if(ttables != null) {
				foreach(TTimesheetDRSOperative ttable in ttables)
					Load(db, ttable);
			}
		}

		/// <summary>
		/// The insert path runs SetObjectsForSave before building the new row, so the copy already
		/// carries the operative's key.
		/// </summary>
		internal override int Save(Database db) {
			if(Token <= 0) {
				SetObjectsForSave(db);
				// For example, if an unsaved operative gets key 42 in SetObjectsForSave, the
				// inserted row has DRSOperativeFK 42. After SubmitChanges its generated key is
				// copied back so that Token turns positive.
				TTimesheetDRSOperative ttable = new TTimesheetDRSOperative(tTimesheetDRSOperative);
				ttable.DateModified = DateTime.Now;
				db.TimesheetDRSOperativeTable.InsertOnSubmit(ttable);
				db.WS_DRS.SubmitChanges();
				tTimesheetDRSOperative.TimeSheetDRSOperativePK = ttable.TimeSheetDRSOperativePK;
			}
			else {
				// The update path keeps the last row found for Token. If none is found, only the
				// operative is saved, and SubmitChanges and the return of Token still happen.
				TTimesheetDRSOperative ttable = null;
				IQueryable<TTimesheetDRSOperative> ttables = 
					from ttable_ in db.TimesheetDRSOperativeTable where ttable_.TimeSheetDRSOperativePK == Token
					select ttable_;
				if(ttables != null) {
					foreach(TTimesheetDRSOperative ttable_ in ttables)
						ttable = ttable_;
				}
				if(ttable != null) {
					// This copies the foreign key as it stands before SetObjectsForSave runs, so
					// the refreshed DRSOperativeFK is set on the tracked row after it.
					ttable.Copy(tTimesheetDRSOperative);
					// Copy has overwritten DateModified with the held value, so it is stamped
					// afresh here.
					ttable.DateModified = DateTime.Now;
				}
				SetObjectsForSave(db);
				if(ttable != null) ttable.DRSOperativeFK = tTimesheetDRSOperative.DRSOperativeFK;
				db.WS_DRS.SubmitChanges();
			}
			return Token;
		}

		/// <summary>
		/// Saves the linked operative, whether by insert or update, and then takes its Token as the
		/// foreign key. When no operative is set, DRSOperativeFK keeps whatever value it already
		/// had.
		/// </summary>
		void SetObjectsForSave(Database db) {
			if(_DRSOperative != null) {
				_DRSOperative.Save(db);
				tTimesheetDRSOperative.DRSOperativeFK = _DRSOperative.Token;
			}
		}

		internal override void Remove(Database db) {
			// Deletes the held row object and submits at once; the linked operative is not
			// removed.
			db.TimesheetDRSOperativeTable.DeleteOnSubmit(tTimesheetDRSOperative);
			db.WS_DRS.SubmitChanges();
		}

		/// <summary>
		/// Every row is wrapped, and each one whose foreign key is positive loads its operative as
		/// well, which means one more lookup per such row.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db) {
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TTimesheetDRSOperative> ttables = 
				from ttable in db.TimesheetDRSOperativeTable 
				select ttable;
			if(ttables != null) {
				foreach(TTimesheetDRSOperative ttable in ttables)
					list.Add(new TimesheetDRSOperative(db, ttable));
			}
			return list;
		}


		/// <summary>
		/// Inclusive lower bound: a sinceToken of 10 returns the row with key 10 and those above
		/// it.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken) {
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TTimesheetDRSOperative> ttables = 
				from ttable in db.TimesheetDRSOperativeTable where ttable.TimeSheetDRSOperativePK >= sinceToken 
				select ttable;
			if(ttables != null) {
				foreach(TTimesheetDRSOperative ttable in ttables)
					list.Add(new TimesheetDRSOperative(db, ttable));
			}
			return list;
		}

		/// <summary>
		/// Inclusive: a row modified exactly at sinceModifiedDate is included.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate) {
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TTimesheetDRSOperative> ttables = 
				from ttable in db.TimesheetDRSOperativeTable where ttable.DateModified >= sinceModifiedDate 
				select ttable;
			if(ttables != null) {
				foreach(TTimesheetDRSOperative ttable in ttables)
					list.Add(new TimesheetDRSOperative(db, ttable));
			}
			return list;
		}
	}
}

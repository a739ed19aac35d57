/*
 * Maps one timesheet row to an object for the mobile app API. It holds the row (a TTimesheet) and
 * exposes its fields as properties, with GUID columns shown as strings. Loading from a row also
 * builds the linked Operative, IncidentReports, TimesheetDRSOperatives and DataInfos. Save either
 * inserts a new row or updates the existing one, depending on whether Token is positive. After the
 * parent row is submitted, Save stores the incident reports and DRS operatives against its key.
 * Remove deletes the linked objects and then the timesheet row, and the GetList overloads return
 * every timesheet or a filtered set, each fully loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	public class Timesheet: MobileAppObject
	{
		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		#region Attributes
		/// <summary>
		/// The backing row: every scalar property reads and writes it directly. Load replaces it
		/// with the row it is given, and Save copies the key back into it after an insert.
		/// </summary>
		private TTimesheet tTimesheet = new TTimesheet();
		private Operative _Operative = null;
		private IList<IncidentReport> _IncidentReports = new List<IncidentReport>();
		private IList<DataInfo> _DataInfos = new List<DataInfo>();
		private IList<TimesheetDRSOperative> _TimesheetDRSOperatives = new List<TimesheetDRSOperative>();
		#endregion

		#region public object
		/// <summary>
		/// Read-only key of the backing row. A value of zero or less means the timesheet has not
		/// been inserted yet, and Save uses that to choose between inserting and updating.
		/// </summary>
		public int Token
		{
			get
			{
				return this.tTimesheet.TimesheetPK;
			}
		}
		//TimesheetPK
		//TimesheetGUID
		public string TimesheetGUID
		{
			get
			{
				return FromGuid(this.tTimesheet.TimesheetGUID);
			}
			set
			{
				this.tTimesheet.TimesheetGUID = ToGuid(value);
			}
		}
		//TSequence
		public int TSequence
		{
			get
			{
				return this.tTimesheet.TSequence;
			}
			set
			{
				this.tTimesheet.TSequence = value;
			}
		}
		//OperativeFK
		public Operative Operative
		{
			get
			{
				return this._Operative;
			}
			set
			{
				this._Operative = value;
			}
		}
		//TimesheetDate
		public DateTime TimesheetDate
		{
			get
			{
				return this.tTimesheet.TimesheetDate;
			}
			set
			{
				this.tTimesheet.TimesheetDate = value;
			}
		}
		//TotalHours
		public int TotalHours
		{
			get
			{
				return this.tTimesheet.TotalHours;
			}
			set
			{
				this.tTimesheet.TotalHours = value;
			}
		}
		//TotalMinutes
		public int TotalMinutes
		{
			get
			{
				return this.tTimesheet.TotalMinutes;
			}
			set
			{
				this.tTimesheet.TotalMinutes = value;
			}
		}
		//IsStoppedByPolice
		public bool IsStoppedByPolice
		{
			get
			{
				return this.tTimesheet.IsStoppedByPolice;
			}
			set
			{
				this.tTimesheet.IsStoppedByPolice = value;
			}
		}
		//StoppedByPolice
		public string StoppedByPolice
		{
			get
			{
				return this.tTimesheet.StoppedByPolice;
			}
			set
			{
				this.tTimesheet.StoppedByPolice = value;
			}
		}
		//IsCashBasis
		public bool IsCashBasis
		{
			get
			{
				return this.tTimesheet.IsCashBasis;
			}
			set
			{
				this.tTimesheet.IsCashBasis = value;
			}
		}
		//CashBasis
		public string CashBasis
		{
			get
			{
				return this.tTimesheet.CashBasis;
			}
			set
			{
				this.tTimesheet.CashBasis = value;
			}
		}
		//Notes
		public string Notes
		{
			get
			{
				return this.tTimesheet.Notes;
			}
			set
			{
				this.tTimesheet.Notes = value;
			}
		}
		//IsClaimSubstance
		public bool IsClaimSubstance
		{
			get
			{
				return this.tTimesheet.IsClaimSubstance;
			}
			set
			{
				this.tTimesheet.IsClaimSubstance = value;
			}
		}
		//DataUUID
		public string DataUUID
		{
			get
			{
				return FromGuid(this.tTimesheet.DataUUID);
			}
			set
			{
				this.tTimesheet.DataUUID = ToGuid(value);
			}
		}
		//DateModified
		public DateTime DateModified
		{
			get
			{
				return this.tTimesheet.DateModified;
			}
		}
		//IsRestDay
		public bool IsRestDay
		{
			get
			{
				return this.tTimesheet.IsRestDay;
			}
			set
			{
				this.tTimesheet.IsRestDay = value;
			}
		}
		//RestDayReason
		public string RestDayReason
		{
			get
			{
				return this.tTimesheet.RestDayReason;
			}
			set
			{
				this.tTimesheet.RestDayReason = value;
			}
		}
		//IncidentReports
		public IList<IncidentReport> IncidentReports
		{
			get
			{
				return this._IncidentReports;
			}
			internal set
			{
				this._IncidentReports = value;
			}
		}
		//DataInfos
		public IList<DataInfo> DataInfos
		{
			get
			{
				return this._DataInfos;
			}
			internal set
			{
				this._DataInfos = value;
			}
		}
		//TimesheetDRSOperatives
		public IList<TimesheetDRSOperative> TimesheetDRSOperatives
		{
			get
			{
				return this._TimesheetDRSOperatives;
			}
			internal set
			{
				this._TimesheetDRSOperatives = value;
			}
		}
		#endregion

		#region constructor
		public Timesheet() { }
		public Timesheet(int token)
			: base(token) { }
		public Timesheet(int token, DatabaseManager dbm)
			: base(token, dbm) { }
		/// <summary>
		/// Used by GetList to wrap rows that a query has already returned.
		/// </summary>
		internal Timesheet(Database db, TTimesheet tmao)
			: base(db, tmao) { }
		internal Timesheet(Database db, int token)
			: base(db, token) { }
		public Timesheet(Guid tGuid, int tSequence)
			: base(tGuid, tSequence) { }
		public Timesheet(Guid tGuid, int tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm) { }
		#endregion

		#region private functions
		/// <summary>
		/// For example, Token 42 with TSequence 3 gives "42 - " followed by the GUID text and "/3".
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0} - {1}/{2}", this.Token, this.TimesheetGUID, this.TSequence);
		}

		/// <summary>
		/// The cast throws if the row is not a TTimesheet. The object keeps the row instance
		/// itself, and every child list is rebuilt from scratch, so a reload drops any unsaved
		/// child edits. Each call runs a separate query for each child table.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			this.tTimesheet = (TTimesheet)tmao;

			//Get Operative
			this._Operative = null;
			// An OperativeFK of 0 or less leaves Operative null.
			if (this.tTimesheet.OperativeFK > 0) this._Operative = new Operative(db, this.tTimesheet.OperativeFK);

			//Get IncidentReports
			this._IncidentReports = new List<IncidentReport>();
			IQueryable<TIncidentReport> pAoTable = null;
			pAoTable = from ttable in db.IncidentReportTable
					   where ttable.TimesheetFK == this.tTimesheet.TimesheetPK
					   select ttable;
			if (pAoTable != null)
			{
				foreach (TIncidentReport t in pAoTable)
					this._IncidentReports.Add(new IncidentReport(db, t));
			}

			//Get TimesheetDRSOperatives
			this._TimesheetDRSOperatives = new List<TimesheetDRSOperative>();
			IQueryable<TTimesheetDRSOperative> pAo2Table = null;
			pAo2Table = from ttable in db.TimesheetDRSOperativeTable
					   where ttable.TimesheetFK == this.tTimesheet.TimesheetPK
					   select ttable;
			if (pAo2Table != null)
			{
				foreach (TTimesheetDRSOperative t in pAo2Table)
					this._TimesheetDRSOperatives.Add(new TimesheetDRSOperative(db, t));
			}

			//Get DataInfos
			this._DataInfos = new List<DataInfo>();
			IQueryable<TDataInfo> pAo1Table = null;
			// Attached data is matched by DataUUID rather than by a foreign key to this timesheet,
			// so every timesheet sharing a DataUUID sees the same DataInfo rows; with an empty
			// DataUUID none are loaded.
			if (this.tTimesheet.DataUUID != Guid.Empty)
				pAo1Table = from ttable in db.DataInfoTable
					   where ttable.UUID == this.tTimesheet.DataUUID
					   select ttable;
			if (pAo1Table != null)
			{
				foreach (TDataInfo t in pAo1Table)
					this._DataInfos.Add(new DataInfo(db, t));
			}
		}

		/// <summary>
		/// If no row matches, nothing is loaded and the object keeps its current state; the foreach
		/// loads each match in turn, so the last match wins.
		/// </summary>
		internal override void Load(Database db, int token)
		{
			IQueryable<TTimesheet> pAoTable = null;
			pAoTable = from ttable in db.TimesheetTable
					   where ttable.TimesheetPK == token
					   select ttable;
			if (pAoTable != null)
			{
				foreach (TTimesheet t in pAoTable)
					this.Load(db, t);
			}
		}

		/// <summary>
		/// Several rows could share a GUID; the sequence narrows the match. If more than one row
		/// still matches, the last one loaded wins.
		/// </summary>
		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			IQueryable<TTimesheet> pAoTable = null;
			pAoTable = from ttable in db.TimesheetTable
					   where ttable.TimesheetGUID == tGuid && ttable.TSequence == tSequence
					   select ttable;
			if (pAoTable != null)
			{
				foreach (TTimesheet t in pAoTable)
					this.Load(db, t);
			}
		}
		#endregion

		#region save/remove to database
		/// <summary>
		/// Returns the key after saving. On insert, that is the key the database has just assigned.
		/// </summary>
		internal override int Save(Database db)
		{
			if (this.Token <= 0)
			{
				// A new row is built from the current one and inserted, rather than the backing
				// row itself.
				TTimesheet tSave = new TTimesheet(this.tTimesheet);
				tSave.DateModified = DateTime.Now;
				tSave.OperativeFK = this._Operative != null ? this._Operative.Token : 0;

				db.TimesheetTable.InsertOnSubmit(tSave);
				// The parent row has to be submitted before its children are saved, because its
				// key is only assigned at that point and SetListObjectsForSave stamps that key
				// into each child.
				db.WS_DRS.SubmitChanges();

				this.SetListObjectsForSave(db, tSave);

				// The key is copied back only after the children are saved, so Token stays 0 until
				// this point.
				this.tTimesheet.TimesheetPK = tSave.TimesheetPK;
			}
			else
			{
				TTimesheet tSave = null;
				IQueryable<TTimesheet> tList = null;
				tList = from ttable in db.TimesheetTable
						where ttable.TimesheetPK == this.Token
						select ttable;
				if (tList != null)
				{
					foreach (TTimesheet t in tList)
						tSave = t;
				}
				if (tSave != null)
				{
					// The changes go onto the row fetched through the context, so that
					// SubmitChanges sees them as an update.
					tSave.Copy(this.tTimesheet);
					tSave.OperativeFK = this._Operative != null ? this._Operative.Token : 0;
					tSave.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();

				this.SetListObjectsForSave(db, tSave);
			}
			return this.Token; ;
		}
		/// <summary>
		/// Only incident reports and DRS operatives are written here; DataInfos are linked by
		/// DataUUID and are not saved. A child whose TimesheetFK is 0, or already equals this key,
		/// is accepted; otherwise an exception is thrown. For example, with key 9, a child with FK
		/// 7 throws, while one with FK 0 or 9 is saved.
		/// </summary>
		private void SetListObjectsForSave(Database db, TTimesheet tSave)
		{
			foreach (IncidentReport t in this._IncidentReports)
			{
				if (t.TimesheetFK != 0 && t.TimesheetFK != tSave.TimesheetPK) throw new Exception("object IncidentReport already has a parent object");
				t.TimesheetFK = tSave.TimesheetPK;
				t.Save(db);
			}
			foreach (TimesheetDRSOperative t in this._TimesheetDRSOperatives)
			{
				if (t.TimesheetFK != 0 && t.TimesheetFK != tSave.TimesheetPK) throw new Exception("object IncidentReport already has a parent object");
				t.TimesheetFK = tSave.TimesheetPK;
				t.Save(db);
			}
		}

		/// <summary>
		/// The linked objects are removed first, and the timesheet row is deleted and submitted
		/// afterwards.
		/// </summary>
		internal override void Remove(Database db)
		{
			foreach (IncidentReport t in this._IncidentReports)
				t.Remove(db);
			foreach (DataInfo t in this._DataInfos)
				t.Remove(db);
			foreach (TimesheetDRSOperative t in this._TimesheetDRSOperatives)
				t.Remove(db);
			db.TimesheetTable.DeleteOnSubmit(this.tTimesheet);
			db.WS_DRS.SubmitChanges();
		}
		#endregion

		#region GetList
		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> l = new List<MobileAppObject>();
			IQueryable<TTimesheet> pAoTable = null;
			pAoTable = from ttable in db.TimesheetTable
					   select ttable;
			if (pAoTable != null)
			{
				foreach (TTimesheet t in pAoTable)
					l.Add(new Timesheet(db, t));
			}
			return l;
		}
		/// <summary>
		/// The comparison is inclusive: sinceToken 10 returns the rows with keys 10, 11 and upward.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> l = new List<MobileAppObject>();
			IQueryable<TTimesheet> pAoTable = null;
			pAoTable = from ttable in db.TimesheetTable
					   where ttable.TimesheetPK >= sinceToken
					   select ttable;
			if (pAoTable != null)
			{
				foreach (TTimesheet t in pAoTable)
					l.Add(new Timesheet(db, t));
			}
			return l;
		}
		/// <summary>
		/// Inclusive: a row whose DateModified equals sinceModifiedDate is returned.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> l = new List<MobileAppObject>();
			IQueryable<TTimesheet> pAoTable = null;
			pAoTable = from ttable in db.TimesheetTable
					   where ttable.DateModified >= sinceModifiedDate
					   select ttable;
			if (pAoTable != null)
			{
				foreach (TTimesheet t in pAoTable)
					l.Add(new Timesheet(db, t));
			}
			return l;
		}
		#endregion

		internal override void SetProcessed(Database db)
		{
			throw new Exception("To Do");
		}
	}
}

/*
 * Represents one end-of-day record as an object graph built from a TEndOfDay row and its related
 * rows: the operative, the timesheet, expected DRS entries with their DRS rows, vehicle and plant
 * checklist checks, and vehicle materials. The Load overloads find the row by key or by GUID plus
 * sequence, then pull the related rows. Save inserts or updates the row and then saves each child,
 * and Remove deletes the children before the row. The GetList variants return only non-archived
 * rows, while GetListForDeletion returns archived rows up to a cutoff date.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	public class EndOfDay : MobileAppObject
	{
		/// <summary>
		/// Holds the row state behind most properties; Load replaces it, and Save copies from it
		/// rather than submitting it directly.
		/// </summary>
		private TEndOfDay tEndOfDay = new TEndOfDay();

		private Operative _Operative = null;
		private Timesheet _Timesheet = null;
		/// <summary>
		/// Every list starts empty, so saving a newly built object with no children adds only the
		/// end-of-day row.
		/// </summary>
		private IList<EndOfDayExpectedDRS> _EndOfDayDRSs = new List<EndOfDayExpectedDRS>();
		private IList<DRS> _DRSs = new List<DRS>();
		private IList<VehicleChecklistCheck> _VehicleChecklistChecks = new List<VehicleChecklistCheck>();
		private IList<PlantDefectChecklistCheck> _PlantDefectChecklistChecks = new List<PlantDefectChecklistCheck>();
		private IList<VehicleMaterial> _VehicleMaterials = new List<VehicleMaterial>();

		//constructors
		public EndOfDay() : base() { }

		public EndOfDay(int token) : base(token) { }

		public EndOfDay(int token, DatabaseManager dbm)
			: base(token, dbm)
		{
		}

		internal EndOfDay(Database db, TEndOfDay tmao) : base(db, tmao) { }

		internal EndOfDay(Database db, Int32 token)
			: base(db, token)
		{
		}

		public EndOfDay(System.Guid tGuid, Int32 tSequence)
			: base(tGuid, tSequence)
		{
		}

		public EndOfDay(System.Guid tGuid, Int32 tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm)
		{
		}

		/// <summary>
		/// Marks this type as flowing from the mobile device to the client side.
		/// </summary>
		internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }

		//properties
		public int Token { get { return tEndOfDay.EndOfDayPK; } }

		public string EODGUID { get { return FromGuid(tEndOfDay.EODGUID); } set { tEndOfDay.EODGUID = ToGuid(value); } }

		public int TSequence { get { return tEndOfDay.TSequence; } set { tEndOfDay.TSequence = value; } }

		public bool IsArchived { get { return tEndOfDay.IsArchived; } set { tEndOfDay.IsArchived = value; } }

		public DateTime EODDate { get { return tEndOfDay.EODDate; } set { tEndOfDay.EODDate = value; } }

		public string MaterialMismatch { get { return tEndOfDay.MaterialMismatch; } set { tEndOfDay.MaterialMismatch = value; } }

		public Operative Operative { get { return _Operative; } set { _Operative = value; } }

		public Timesheet Timesheet { get { return _Timesheet; } set { _Timesheet = value; } }

		public DateTime DateModified { get { return tEndOfDay.DateModified; } }

		public IList<EndOfDayExpectedDRS> ExpectedDRSs { get { return this._EndOfDayDRSs; } set { this._EndOfDayDRSs = value; } }

		public IList<DRS> DRSs { get { return this._DRSs; } set { this._DRSs = value; } }

		public IList<VehicleChecklistCheck> VehicleChecklistChecks { get { return this._VehicleChecklistChecks; } set { this._VehicleChecklistChecks = value; } }

		public IList<PlantDefectChecklistCheck> PlantDefectChecklistChecks { get { return this._PlantDefectChecklistChecks; } set { this._PlantDefectChecklistChecks = value; } }

		public IList<VehicleMaterial> VehicleMaterials { get { return this._VehicleMaterials; } set { this._VehicleMaterials = value; } }
		
		public override string ToString()
		{
			// For example, Token 7 and TSequence 3 give "7 - <EODGUID>/3".
			return string.Format("{0} - {1}/{2}", Token, EODGUID, TSequence);
		}

		/// <summary>
		/// Builds the whole graph from an already fetched row and replaces any earlier state, so
		/// calling it twice does not pile up children.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			tEndOfDay = (TEndOfDay)tmao;

			_Operative = null;
			_Timesheet = null;

			// A foreign key of 0 or less means no link, and the reference stays null.
			if (tEndOfDay.OperativeFK > 0)
				_Operative = new Operative(db, tEndOfDay.OperativeFK);

			if (tEndOfDay.TimesheetFK > 0)
				_Timesheet = new Timesheet(db, tEndOfDay.TimesheetFK);

			_EndOfDayDRSs = new List<EndOfDayExpectedDRS>();
			_DRSs = new List<DRS>();

			IQueryable<TEndOfDayExpectedDRS> tEndOfDayDRSs = null;
			// Expected entries must match both the parent key and the parent's sequence, so rows
			// from another sequence of the same record are left out.
			tEndOfDayDRSs = from ttable in db.EndOfDayExpectedDRSTable
											where (ttable.EndOfDayFK == tEndOfDay.EndOfDayPK &&
													ttable.EODTSequence == tEndOfDay.TSequence)
											select ttable;
			if (tEndOfDayDRSs != null)
				foreach (TEndOfDayExpectedDRS t in tEndOfDayDRSs)
				{
					_EndOfDayDRSs.Add(new EndOfDayExpectedDRS(db, t));

					IQueryable<TDRS> tDRSs = null;
					// DRS rows are joined by GUID and sequence, not by key. If two expected
					// entries point to the same DRS, that DRS is added to the list twice.
					tDRSs = from ttable in db.DRSTable
									where (ttable.DRSGUID == t.DRSGUID &&
											ttable.TSequence == t.DRSTSequence)
									select ttable;
					if (tDRSs != null)
					{
						foreach (TDRS tDRS in tDRSs)
							_DRSs.Add(new DRS(db, tDRS));
					}
				}

			_VehicleChecklistChecks = new List<VehicleChecklistCheck>();

			IQueryable<TVehicleChecklistCheck> tVehicleChecklistChecks = null;
			tVehicleChecklistChecks = from ttable in db.VehicleChecklistCheckTable
									where (ttable.EndOfDayFK == tEndOfDay.EndOfDayPK)
									select ttable;
			if (tVehicleChecklistChecks != null)
			{
				foreach (TVehicleChecklistCheck t in tVehicleChecklistChecks)
					_VehicleChecklistChecks.Add(new VehicleChecklistCheck(db, t));
			}
			_PlantDefectChecklistChecks = new List<PlantDefectChecklistCheck>();

			IQueryable<TPlantDefectChecklistCheck> tPlantDefectChecklistChecks = null;
			tPlantDefectChecklistChecks = from ttable in db.PlantDefectChecklistCheckTable
						where (ttable.EndOfDayFK == tEndOfDay.EndOfDayPK)
						select ttable;
			if (tVehicleChecklistChecks != null)
			{
				foreach (TPlantDefectChecklistCheck t in tPlantDefectChecklistChecks)
					_PlantDefectChecklistChecks.Add(new PlantDefectChecklistCheck(db, t));
			}

			_VehicleMaterials = new List<VehicleMaterial>();

			IQueryable<TVehicleMaterial> tVehicleMaterials = null;
			tVehicleMaterials = from ttable in db.VehicleMaterialTable
						  where (ttable.EODFK == tEndOfDay.EndOfDayPK)
						  select ttable;
			if (tVehicleMaterials != null)
			{
				foreach (TVehicleMaterial t in tVehicleMaterials)
					_VehicleMaterials.Add(new VehicleMaterial(db, t));
			}

		}

		/// <summary>
		/// Each matching row is passed to Load in turn, so the last one wins. If none matches, the
		/// object keeps its earlier state.
		/// </summary>
		internal override void Load(Database db, Int32 token)
		{
			IQueryable<TEndOfDay> tEndOfDays = null;

			tEndOfDays = from ttable in db.EndOfDayTable
								   where (ttable.EndOfDayPK == token)
								   select ttable;
			if (tEndOfDays != null)
			{
				foreach (TEndOfDay t in tEndOfDays)
					Load(db, t);
			}
		}

		/// <summary>
		/// Finds the row by GUID and sequence. Otherwise it works like the token overload: the last
		/// match wins and no match changes nothing.
		/// </summary>
		internal override void Load(Database db, System.Guid tGuid, Int32 tSequence)
		{
			IQueryable<TEndOfDay> tEndOfDays = null;

			tEndOfDays = from ttable in db.EndOfDayTable
								   where (ttable.EODGUID == tGuid &&
											ttable.TSequence == tSequence)
								   select ttable;
			if (tEndOfDays != null)
			{
				foreach (TEndOfDay t in tEndOfDays)
					Load(db, t);
			}
		}

		/// <summary>
		/// A Token of 0 or less means the row has never been stored, so it is inserted; otherwise
		/// the stored row is updated. The method returns the row key in both cases.
		/// </summary>
		internal override int Save(Database db)
		{
			if (this.Token <= 0)
			{
				// The timesheet is saved first so its key is in tEndOfDay before the copy below is
				// made.
				SetObjectsForSave(db);

				TEndOfDay tEndOfDaySave = new TEndOfDay(this.tEndOfDay);
				tEndOfDaySave.DateModified = DateTime.Now;

				tEndOfDaySave.OperativeFK = this._Operative != null ? this._Operative.Token : 0;

				db.EndOfDayTable.InsertOnSubmit(tEndOfDaySave);
				// The insert must be submitted before the children are saved, because they take
				// the EndOfDayPK the inserted row carries after submit.
				db.WS_DRS.SubmitChanges();

				SetListObjectsForSave(db, tEndOfDaySave);

				// Until this line Token is still 0 or less, so the children read the key from
				// tEndOfDaySave, not from Token.
				tEndOfDay.EndOfDayPK = tEndOfDaySave.EndOfDayPK;
			}
			else
			{
				TEndOfDay tEndOfDaySave = null;
				IQueryable<TEndOfDay> tEndOfDays = null;
				tEndOfDays = from ttable in db.EndOfDayTable
										 where (ttable.EndOfDayPK == this.Token)
										 select ttable;
				if (tEndOfDays != null)
				{
					// The last matching row is kept; if none matches, nothing is saved and an
					// exception is thrown.
					foreach (TEndOfDay t in tEndOfDays)
					{
						tEndOfDaySave = t;
					}
				}
				if (tEndOfDaySave == null)
					throw new Exception("Cannot save EndOfDay: no row matches its Token");
				if (tEndOfDaySave != null)
				{
					// Copy overwrites the stored row with the in-memory state. The operative key
					// and modified date are then set again from the live objects.
					tEndOfDaySave.Copy(this.tEndOfDay);
					tEndOfDaySave.OperativeFK = this._Operative != null ? this._Operative.Token : 0;
					tEndOfDaySave.DateModified = DateTime.Now;
				}

				SetObjectsForSave(db);
				if (tEndOfDaySave != null)
					tEndOfDaySave.TimesheetFK = this.tEndOfDay.TimesheetFK;
				db.WS_DRS.SubmitChanges();

				SetListObjectsForSave(db, tEndOfDaySave);
			}

			return this.Token;
		}

		private void SetObjectsForSave(Database db)
		{
			//save any subobjects and set the tEndOfDay fk's
			if (this._Timesheet != null)
			{
				this._Timesheet.Save(db);
				this.tEndOfDay.TimesheetFK = this._Timesheet.Token;
			}
		}

		/// <summary>
		/// A child whose parent link is already set to a different record stops the save with an
		/// exception. Children saved before that one stay saved.
		/// </summary>
		private void SetListObjectsForSave(Database db, TEndOfDay tSave)
		{
			//save all the list objects and set the parent fk's
			foreach (DRS tDRS in this._DRSs)
			{
				// DRS children are linked by EODGUID. An empty string or the empty GUID counts as
				// unlinked, and a matching GUID is allowed, so re-saving works.
				if (tDRS.EODGUID != "" && tDRS.EODGUID != System.Guid.Empty.ToString() && tDRS.EODGUID != FromGuid(tSave.EODGUID))
					throw new Exception("object DRS already has a parent object");
				tDRS.EODGUID = this.EODGUID;
				tDRS.Save(db);
			}
			foreach (EndOfDayExpectedDRS tEndOfDayDRS in this._EndOfDayDRSs)
			{
				// The parent check here compares GUIDs, but the link written is the numeric
				// EndOfDayFK.
				if (tEndOfDayDRS.EODGUID != "" && tEndOfDayDRS.EODGUID != System.Guid.Empty.ToString() && tEndOfDayDRS.EODGUID != FromGuid(tSave.EODGUID))
					throw new Exception("object EndOfDayExpectedDRS already has a parent object");
				tEndOfDayDRS.EndOfDayFK = tSave.EndOfDayPK;
				tEndOfDayDRS.Save(db);
			}
			foreach (VehicleChecklistCheck tVehicleChecklistCheck in this._VehicleChecklistChecks)
			{
				// These checks treat 0 as unlinked and the record's own key as already linked, so
				// re-saving the same record passes.
				if (tVehicleChecklistCheck.EndOfDayFK != 0 && tVehicleChecklistCheck.EndOfDayFK != tSave.EndOfDayPK)
					throw new Exception("object VehicleChecklistCheck already has a parent object");
				tVehicleChecklistCheck.EndOfDayFK = tSave.EndOfDayPK;
				tVehicleChecklistCheck.Save(db);
			}
			foreach (PlantDefectChecklistCheck tPlantDefectChecklistCheck in this._PlantDefectChecklistChecks)
			{
				if (tPlantDefectChecklistCheck.EndOfDayFK != 0 && tPlantDefectChecklistCheck.EndOfDayFK != tSave.EndOfDayPK)
					throw new Exception("object PlantDefectChecklistCheck already has a parent object");
				tPlantDefectChecklistCheck.EndOfDayFK = tSave.EndOfDayPK;
				tPlantDefectChecklistCheck.Save(db);
			}
			foreach (VehicleMaterial tVehMat in this._VehicleMaterials)
			{
				if (tVehMat.EODFK != 0 && tVehMat.EODFK != tSave.EndOfDayPK)
					throw new Exception("object VehicleMaterial already has a parent object");
				tVehMat.EODFK = tSave.EndOfDayPK;
				tVehMat.Save(db);
			}

		}

		/// <summary>
		/// Children are removed first and the row is only queued for deletion; a single
		/// SubmitChanges at the end commits whatever is still pending.
		/// </summary>
		internal override void Remove(Database db)
		{
			// The timesheet's operative links are removed before anything else, and the timesheet
			// itself only after the end-of-day row is queued.
			if (this._Timesheet != null)
				foreach (TimesheetDRSOperative i in this._Timesheet.TimesheetDRSOperatives)
					i.Remove(db);

			foreach (EndOfDayExpectedDRS i in this._EndOfDayDRSs)
				i.Remove(db);

			foreach (DRS i in this._DRSs)
				i.Remove(db);

			foreach (VehicleChecklistCheck i in this._VehicleChecklistChecks)
				i.Remove(db);

			foreach (PlantDefectChecklistCheck i in this._PlantDefectChecklistChecks)
				i.Remove(db);

			foreach (VehicleMaterial i in this._VehicleMaterials)
				i.Remove(db);

			//remove the tEndOfDay...
			db.EndOfDayTable.DeleteOnSubmit(this.tEndOfDay);

			if (this._Timesheet != null)
				this._Timesheet.Remove(db);

			db.WS_DRS.SubmitChanges();
		}

		/// <summary>
		/// Returns archived rows whose DateModified is on or before the cutoff, so a row modified
		/// exactly at the cutoff is included.
		/// </summary>
		internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
		{
			IList<MobileAppObject> objs = new List<MobileAppObject>();

			IQueryable<TEndOfDay> tObjs = null;
			tObjs = from ttable in db.EndOfDayTable
											where (ttable.DateModified <= olderThanModifiedDate &&
													ttable.IsArchived == true)
											select ttable;
			if (tObjs != null)
				foreach (TEndOfDay tObj in tObjs)
					objs.Add(new EndOfDay(db, tObj));

			return objs;
		}

		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> objs = new List<MobileAppObject>();

			IQueryable<TEndOfDay> tObjs = null;
			tObjs = from ttable in db.EndOfDayTable
											where (ttable.IsArchived == false)
											select ttable;
			if (tObjs != null)
				foreach (TEndOfDay tObj in tObjs)
					objs.Add(new EndOfDay(db, tObj));

			return objs;
		}

		/// <summary>
		/// The bound is inclusive: sinceToken 10 returns non-archived rows with keys 10, 11 and up.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, Int32 sinceToken)
		{
			IList<MobileAppObject> objs = new List<MobileAppObject>();

			IQueryable<TEndOfDay> tObjs = null;
			tObjs = from ttable in db.EndOfDayTable
											where (ttable.EndOfDayPK >= sinceToken &&
													ttable.IsArchived == false)
											select ttable;
			if (tObjs != null)
				foreach (TEndOfDay tObj in tObjs)
					objs.Add(new EndOfDay(db, tObj));

			return objs;
		}

		/// <summary>
		/// Returns non-archived rows modified at or after the given time, again with an inclusive
		/// bound.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> objs = new List<MobileAppObject>();

			IQueryable<TEndOfDay> tObjs = null;
			tObjs = from ttable in db.EndOfDayTable
											where (ttable.DateModified >= sinceModifiedDate &&
													ttable.IsArchived == false)
											select ttable;
			if (tObjs != null)
				foreach (TEndOfDay tObj in tObjs)
					objs.Add(new EndOfDay(db, tObj));

			return objs;
		}
	}
}

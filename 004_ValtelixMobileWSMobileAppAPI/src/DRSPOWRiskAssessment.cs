/*
 * Wraps one row of the DRSPOWRiskAssessment table together with its linked Operative, the DataInfo
 * rows that share its DataUUID and data type, and its child DRSPOWRiskAssessmentResult rows. The
 * Load overloads that find a row by key or by GUID and sequence all end in the by-object Load,
 * which swaps in the row and rebuilds the linked objects from the database. Save inserts when
 * Token is not above zero and updates otherwise, then stamps each child result with the parent key
 * and saves it. Remove calls Remove on the linked DataInfo and result objects before deleting the
 * row itself. The GetList overloads wrap every matching row.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class DRSPOWRiskAssessment : MobileAppObject
	{
		/// <summary>
		/// The wrapped table row; every column property reads and writes it directly, and the
		/// by-object Load replaces it wholesale.
		/// </summary>
		private TDRSPOWRiskAssessment tDRSPOWRiskAssessment = new TDRSPOWRiskAssessment();
	
		/// <summary>
		/// Resolved from OperativeFK in Load; Save writes its Token back into OperativeFK, or 0
		/// when it is null.
		/// </summary>
		private Operative _Operative = null;
		private IList<DataInfo> _DataInfos = new List<DataInfo>();
		/// <summary>
		/// Child results; Save stamps each one with this row's key, so a result already tied to
		/// another assessment makes Save throw.
		/// </summary>
		private IList<DRSPOWRiskAssessmentResult> _DRSPOWRiskAssessmentResults = new List<DRSPOWRiskAssessmentResult>();
	

		////////////////////////////////////////////////////////////////////////////
		// SetDirection
		////////////////////////////////////////////////////////////////////////////
		internal override void SetDirection(){ mobileAppDirection = EMobileAppDirection.MobileToClient; }


		////////////////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////////////////
		public int Token
		{
			// Save reads this to choose between insert (zero or below) and update; after an insert
			// it holds the key copied back from the stored row.
			get{ return tDRSPOWRiskAssessment.DRSPOWRiskAssessmentPK; }
		}

		public string DRSPOWRiskAssessmentGUID
		{
			get{ return FromGuid(tDRSPOWRiskAssessment.DRSPOWRiskAssessmentGUID); }
			set{ tDRSPOWRiskAssessment.DRSPOWRiskAssessmentGUID = ToGuid(value); }
		}

		public int TSequence
		{
			get{ return tDRSPOWRiskAssessment.TSequence; }
			set{ tDRSPOWRiskAssessment.TSequence = value; }
		}

		internal int DRSLocationFK
		{
			get{ return tDRSPOWRiskAssessment.DRSLocationFK; }
			set{ tDRSPOWRiskAssessment.DRSLocationFK = value; }
		}

		public Operative Operative
		{
			get{ return _Operative; }
			set{ _Operative = value; }
		}

		public System.DateTime RiskAssessmentDate
		{
			get{ return tDRSPOWRiskAssessment.RiskAssessmentDate; }
			set{ tDRSPOWRiskAssessment.RiskAssessmentDate = value; }
		}

		public string DataUUID
		{
			get{ return FromGuid(tDRSPOWRiskAssessment.DataUUID); }
			set{ tDRSPOWRiskAssessment.DataUUID = ToGuid(value); }
		}

		public System.DateTime DateModified
		{
			get{ return tDRSPOWRiskAssessment.DateModified; }
		}
	
		public IList<DataInfo> DataInfos
		{
			get{ return _DataInfos; }
			// Only code in this assembly can replace the list; Save never writes DataInfos, but
			// Remove calls Remove on each of them.
			internal set{ _DataInfos = value; }
		}

		public IList<DRSPOWRiskAssessmentResult> DRSPOWRiskAssessmentResults
		{
			get{ return _DRSPOWRiskAssessmentResults; }
			// A list set here is saved with the parent on the next Save, each item getting this
			// row's key.
			set{ _DRSPOWRiskAssessmentResults = value; }
		}


		////////////////////////////////////////////////////////////////////////////
		// Constructors
		////////////////////////////////////////////////////////////////////////////
		public DRSPOWRiskAssessment() : base() {}
		public DRSPOWRiskAssessment(int token) : base(token) {}
		public DRSPOWRiskAssessment(int token, DatabaseManager dbm) : base(token, dbm) {}
		internal DRSPOWRiskAssessment(Database db, TDRSPOWRiskAssessment tmao) : base(db, tmao) {}
		internal DRSPOWRiskAssessment(Database db, int token) : base(db, token) {}
		public DRSPOWRiskAssessment(Guid tGuid, int tSequence) : base(tGuid, tSequence) {}
		public DRSPOWRiskAssessment(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) {}
	
	
		////////////////////////////////////////////////////////////////////////////
		// ToString
		////////////////////////////////////////////////////////////////////////////
		public override string ToString()
		{
			// Example: Token 42 and TSequence 3 give "42 - ", then the GUID text, then "/3".
			return(string.Format("{0} - {1}/{2}", Token, DRSPOWRiskAssessmentGUID, TSequence));
		}


		////////////////////////////////////////////////////////////////////////////
		// Load - By Object
		////////////////////////////////////////////////////////////////////////////
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			// The cast throws InvalidCastException if any other table type is passed in.
			tDRSPOWRiskAssessment = (TDRSPOWRiskAssessment)tmao;
			
			// Reset first so an Operative from an earlier load does not survive when the new row
			// has no OperativeFK above zero.
			_Operative = null;
			if(tDRSPOWRiskAssessment.OperativeFK > 0) _Operative = new Operative(db, tDRSPOWRiskAssessment.OperativeFK);
			
			_DataInfos = new List<DataInfo>();
			// The query runs only when DataUUID is set and also requires this class's data type,
			// so DataInfo rows of other types with the same UUID are not picked up; with no query
			// the list stays empty.
			IQueryable<TDataInfo> tDataInfos = null;

			// **MobileToClient**
			if (tDRSPOWRiskAssessment.DataUUID != Guid.Empty)
				tDataInfos = from ttable in db.DataInfoTable
				where ttable.UUID == tDRSPOWRiskAssessment.DataUUID && ttable.DataTypeFK == (int)EDataType.DRSPOWRiskAssessment
				select ttable;

			if(tDataInfos != null) foreach(TDataInfo t in tDataInfos) _DataInfos.Add(new DataInfo(db, t));

			// Results are found through their DRSPOWRiskAssessmentFK pointing at this row's key,
			// the same link SetListObjectsForSave writes.
			_DRSPOWRiskAssessmentResults = new List<DRSPOWRiskAssessmentResult>();
			IQueryable<TDRSPOWRiskAssessmentResult> tDRSPOWRiskAssessmentResults = null;

			// **MobileToClient**
			tDRSPOWRiskAssessmentResults = from ttable in db.DRSPOWRiskAssessmentResultTable
				where ttable.DRSPOWRiskAssessmentFK == tDRSPOWRiskAssessment.DRSPOWRiskAssessmentPK
				select ttable;

			if(tDRSPOWRiskAssessmentResults != null) foreach(TDRSPOWRiskAssessmentResult t in tDRSPOWRiskAssessmentResults) _DRSPOWRiskAssessmentResults.Add(new DRSPOWRiskAssessmentResult(db, t));
		}


		////////////////////////////////////////////////////////////////////////////
		// Load - By token
		////////////////////////////////////////////////////////////////////////////
		internal override void Load(Database db, int token)
		{
			IQueryable<TDRSPOWRiskAssessment> tTables = null;
			tTables = from ttable in db.DRSPOWRiskAssessmentTable
				where ttable.DRSPOWRiskAssessmentPK == token
				select ttable;
			
			// If no row has this key nothing loads and the object keeps its current state.
			if(tTables != null) foreach(TDRSPOWRiskAssessment t in tTables) Load(db, t);
		}
	

		////////////////////////////////////////////////////////////////////////////
		// Load - By guid/sequence
		////////////////////////////////////////////////////////////////////////////
		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			IQueryable<TDRSPOWRiskAssessment> tTables = null;
			tTables = from ttable in db.DRSPOWRiskAssessmentTable
				where ttable.DRSPOWRiskAssessmentGUID == tGuid &&
					ttable.TSequence == tSequence
				select ttable;

			// Each match is loaded in turn, so the last one wins; no match leaves the object
			// unchanged.
			if(tTables != null) foreach(TDRSPOWRiskAssessment t in tTables) Load(db, t);
		}
	
	
		////////////////////////////////////////////////////////////////////////////
		// Save
		////////////////////////////////////////////////////////////////////////////
		internal override int Save(Database db)
		{
			if(Token <= 0)
			{
				// The insert works on a separate row object, tSave, so the wrapped row only learns
				// the new key at the end.
				TDRSPOWRiskAssessment tSave = new TDRSPOWRiskAssessment(tDRSPOWRiskAssessment);
				// Only the stored row gets the new time; this object's DateModified keeps its old
				// value until it is loaded again.
				tSave.DateModified = System.DateTime.Now;

				tSave.OperativeFK = _Operative != null ? _Operative.Token : 0;

				db.DRSPOWRiskAssessmentTable.InsertOnSubmit(tSave);
				// Submitting before the children are saved gives tSave its key, which
				// SetListObjectsForSave then writes into each result.
				db.WS_DRS.SubmitChanges();
				SetListObjectsForSave(db, tSave);

				// Copying the key back makes Token positive, so a later Save on the same object
				// takes the update path; a new row stored as key 42 is then looked up as row 42.
				tDRSPOWRiskAssessment.DRSPOWRiskAssessmentPK = tSave.DRSPOWRiskAssessmentPK;
			}
			else
			{
				TDRSPOWRiskAssessment tSave = null;	
				IQueryable<TDRSPOWRiskAssessment> tTables = null;
				tTables = from ttable in db.DRSPOWRiskAssessmentTable
					where ttable.DRSPOWRiskAssessmentPK == Token
					select ttable;
				
				// Keeps the last row found with this key.
				if(tTables != null) foreach(TDRSPOWRiskAssessment t in tTables) tSave = t;
			
				if(tSave != null)
				{
					// Copy runs first so the Operative key and the new time set after it override
					// whatever Copy wrote.
					tSave.Copy(tDRSPOWRiskAssessment);
					tSave.OperativeFK = _Operative != null ? _Operative.Token : 0;
					tSave.DateModified = System.DateTime.Now;
				}
				
				db.WS_DRS.SubmitChanges();
				SetListObjectsForSave(db, tSave);
			}
			
			return(Token);
		}
	

		////////////////////////////////////////////////////////////////////////////
		// SetListObjectsForSave
		////////////////////////////////////////////////////////////////////////////
		void SetListObjectsForSave(Database db, TDRSPOWRiskAssessment tSave)
		{
			// Example: with parent key 42, a result whose FK is 0 or 42 gets 42 and is saved,
			// while one with FK 7 throws after any earlier results in the list were already saved.
			foreach(DRSPOWRiskAssessmentResult t in _DRSPOWRiskAssessmentResults)
			{
				if(t.DRSPOWRiskAssessmentFK != 0 && t.DRSPOWRiskAssessmentFK != tSave.DRSPOWRiskAssessmentPK) throw new Exception("object DRSPOWRiskAssessmentResult already has a parent object");
				t.DRSPOWRiskAssessmentFK = tSave.DRSPOWRiskAssessmentPK;
				t.Save(db);
			}
		}
	

		////////////////////////////////////////////////////////////////////////////
		// Remove
		////////////////////////////////////////////////////////////////////////////
		internal override void Remove(Database db)
		{
			// Linked objects go first so no result row is left pointing at the deleted assessment
			// row; the final SubmitChanges sends the row delete.
			foreach(DataInfo t in _DataInfos) t.Remove(db);
			foreach(DRSPOWRiskAssessmentResult t in _DRSPOWRiskAssessmentResults) t.Remove(db);
			db.DRSPOWRiskAssessmentTable.DeleteOnSubmit(tDRSPOWRiskAssessment);
			db.WS_DRS.SubmitChanges();
		}
	

		////////////////////////////////////////////////////////////////////////////
		// GetList
		////////////////////////////////////////////////////////////////////////////
		internal override IList<MobileAppObject> GetList(Database db)
		{
			/* Warning! - this may return a lot of data */
			IList<MobileAppObject> tList = new List<MobileAppObject>();
			IQueryable<TDRSPOWRiskAssessment> tTables = null;
			// No filter: every assessment row is wrapped, each through the (db, row) constructor.
			tTables = from ttable in db.DRSPOWRiskAssessmentTable
				select ttable;

			if(tTables != null)
			{
				foreach(TDRSPOWRiskAssessment t in tTables) tList.Add(new DRSPOWRiskAssessment(db, t));
			}
			
			return(tList);
		}
	

		////////////////////////////////////////////////////////////////////////////////
		// GetList - since the token
		////////////////////////////////////////////////////////////////////////////////
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> tList = new List<MobileAppObject>();
			IQueryable<TDRSPOWRiskAssessment> tTables = null;
			// The bound is inclusive: sinceToken 100 returns the row with key 100 as well as all
			// higher keys.
			tTables = from ttable in db.DRSPOWRiskAssessmentTable
				where ttable.DRSPOWRiskAssessmentPK >= sinceToken
				select ttable;

			if(tTables != null)
			{
				foreach(TDRSPOWRiskAssessment t in tTables) tList.Add(new DRSPOWRiskAssessment(db, t));
			}
			
			return(tList);
		}
	

		////////////////////////////////////////////////////////////////////////////////
		// GetList - since the modified date
		////////////////////////////////////////////////////////////////////////////////
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> tList = new List<MobileAppObject>();
			IQueryable<TDRSPOWRiskAssessment> tTables = null;
			// Also inclusive: a row whose DateModified equals sinceModifiedDate is returned.
			tTables = from ttable in db.DRSPOWRiskAssessmentTable
				where ttable.DateModified >= sinceModifiedDate
				select ttable;

			if(tTables != null)
			{
				foreach(TDRSPOWRiskAssessment t in tTables) tList.Add(new DRSPOWRiskAssessment(db, t));
			}
			
			return(tList);
		}
	
	}
}

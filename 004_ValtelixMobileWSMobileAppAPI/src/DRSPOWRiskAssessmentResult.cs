/*
 * Wraps one row of the DRSPOWRiskAssessmentResult table and the POWRiskAssessment it refers to
 * through POWRiskAssmentFK. The by-key and by-GUID Load overloads end in the by-object Load, which
 * swaps in the row and resolves the POWRiskAssessment. Save inserts or updates this row alone; the
 * parent DRSPOWRiskAssessment sets DRSPOWRiskAssessmentFK and calls Save for each result in its
 * list, and its Remove calls Remove here. Remove deletes only this row, and the GetList overloads
 * wrap every matching row.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class DRSPOWRiskAssessmentResult : MobileAppObject
	{
		/// <summary>
		/// The wrapped table row; the properties read and write it directly and the by-object Load
		/// replaces it.
		/// </summary>
		private TDRSPOWRiskAssessmentResult tDRSPOWRiskAssessmentResult = new TDRSPOWRiskAssessmentResult();
	
		/// <summary>
		/// Resolved from POWRiskAssmentFK in Load when that key is above zero; Save writes its
		/// Token back, or 0 when it is null.
		/// </summary>
		private POWRiskAssessment _POWRiskAssessment = null;
	

		////////////////////////////////////////////////////////////////////////////
		// SetDirection
		////////////////////////////////////////////////////////////////////////////
		internal override void SetDirection(){ mobileAppDirection = EMobileAppDirection.MobileToClient; }


		////////////////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////////////////
		public int Token
		{
			// Zero or below tells Save the row is not stored yet, so it inserts instead of
			// updating.
			get{ return tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultPK; }
		}

		public string DRSPOWRiskAssessmentResultGUID
		{
			get{ return FromGuid(tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultGUID); }
			set{ tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultGUID = ToGuid(value); }
		}

		public int TSequence
		{
			get{ return tDRSPOWRiskAssessmentResult.TSequence; }
			set{ tDRSPOWRiskAssessmentResult.TSequence = value; }
		}

		/// <summary>
		/// Internal so only the parent assessment sets it; the parent's save loop refuses a result
		/// whose value is neither 0 nor the parent's key.
		/// </summary>
		internal int DRSPOWRiskAssessmentFK
		{
			get{ return tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentFK; }
			set{ tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentFK = value; }
		}

		public POWRiskAssessment POWRiskAssessment
		{
			get{ return _POWRiskAssessment; }
			set{ _POWRiskAssessment = value; }
		}

		public EPOWRiskAssessmentStatus POWRiskAssessmentStatus
		{
			// The int column is cast to the enum with no range check, so a stored number outside
			// the enum still reads back as that number; the setter stores the enum's underlying
			// number.
			get{ return (EPOWRiskAssessmentStatus)tDRSPOWRiskAssessmentResult.POWRiskAssessmentStatusFK; }
			set{ tDRSPOWRiskAssessmentResult.POWRiskAssessmentStatusFK = (int)value; }
		}

		public string ReasonFailed
		{
			get{ return tDRSPOWRiskAssessmentResult.ReasonFailed; }
			set{ tDRSPOWRiskAssessmentResult.ReasonFailed = value; }
		}

		public System.DateTime DateModified
		{
			// Read-only here; Save stamps the stored row with the current time, not this wrapped
			// row.
			get{ return tDRSPOWRiskAssessmentResult.DateModified; }
		}
	
	
		////////////////////////////////////////////////////////////////////////////
		// Constructors
		////////////////////////////////////////////////////////////////////////////
		public DRSPOWRiskAssessmentResult() : base() {}
		public DRSPOWRiskAssessmentResult(int token) : base(token) {}
		public DRSPOWRiskAssessmentResult(int token, DatabaseManager dbm) : base(token, dbm) {}
		internal DRSPOWRiskAssessmentResult(Database db, TDRSPOWRiskAssessmentResult tmao) : base(db, tmao) {}
		internal DRSPOWRiskAssessmentResult(Database db, int token) : base(db, token) {}
		public DRSPOWRiskAssessmentResult(Guid tGuid, int tSequence) : base(tGuid, tSequence) {}
		public DRSPOWRiskAssessmentResult(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) {}
	
	
		////////////////////////////////////////////////////////////////////////////
		// ToString
		////////////////////////////////////////////////////////////////////////////
		public override string ToString()
		{
			// Example: Token 17 and TSequence 2 give "17 - ", then the GUID text, then "/2".
			return(string.Format("{0} - {1}/{2}", Token, DRSPOWRiskAssessmentResultGUID, TSequence));
		}


		////////////////////////////////////////////////////////////////////////////
		// Load - By Object
		////////////////////////////////////////////////////////////////////////////
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			// The cast throws InvalidCastException for any other table type.
			tDRSPOWRiskAssessmentResult = (TDRSPOWRiskAssessmentResult)tmao;
			
			// Reset first so a POWRiskAssessment from an earlier load does not remain when the new
			// row's key is 0.
			_POWRiskAssessment = null;
			if(tDRSPOWRiskAssessmentResult.POWRiskAssmentFK > 0) _POWRiskAssessment = new POWRiskAssessment(db, tDRSPOWRiskAssessmentResult.POWRiskAssmentFK);
		}


		////////////////////////////////////////////////////////////////////////////
		// Load - By token
		////////////////////////////////////////////////////////////////////////////
		internal override void Load(Database db, int token)
		{
			IQueryable<TDRSPOWRiskAssessmentResult> tTables = null;
			tTables = from ttable in db.DRSPOWRiskAssessmentResultTable
				where ttable.DRSPOWRiskAssessmentResultPK == token
				select ttable;
			
			// No row with this key leaves the object as it was.
			if(tTables != null) foreach(TDRSPOWRiskAssessmentResult t in tTables) Load(db, t);
		}
	

		////////////////////////////////////////////////////////////////////////////
		// Load - By guid/sequence
		////////////////////////////////////////////////////////////////////////////
		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			IQueryable<TDRSPOWRiskAssessmentResult> tTables = null;
			tTables = from ttable in db.DRSPOWRiskAssessmentResultTable
				where ttable.DRSPOWRiskAssessmentResultGUID == tGuid &&
					ttable.TSequence == tSequence
				select ttable;

			// Every match is loaded in turn, so the last one wins.
			if(tTables != null) foreach(TDRSPOWRiskAssessmentResult t in tTables) Load(db, t);
		}
	
	
		////////////////////////////////////////////////////////////////////////////
		// Save
		////////////////////////////////////////////////////////////////////////////
		internal override int Save(Database db)
		{
			if(Token <= 0)
			{
				// The insert goes through a separate row object; the wrapped row only gets the new
				// key afterwards.
				TDRSPOWRiskAssessmentResult tSave = new TDRSPOWRiskAssessmentResult(tDRSPOWRiskAssessmentResult);
				tSave.DateModified = System.DateTime.Now;

				// The link comes from the POWRiskAssessment object, not the wrapped row, so it
				// must be set through that property to survive a Save.
				tSave.POWRiskAssmentFK = _POWRiskAssessment != null ? _POWRiskAssessment.Token : 0;

				db.DRSPOWRiskAssessmentResultTable.InsertOnSubmit(tSave);
				// The key column is database-generated, so this submit fills it in on tSave.
				db.WS_DRS.SubmitChanges();

				// Example: a new result stored as key 17 now reports Token 17, and the next Save
				// updates row 17 instead of inserting again.
				tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultPK = tSave.DRSPOWRiskAssessmentResultPK;
			}
			else
			{
				TDRSPOWRiskAssessmentResult tSave = null;	
				IQueryable<TDRSPOWRiskAssessmentResult> tTables = null;
				tTables = from ttable in db.DRSPOWRiskAssessmentResultTable
					where ttable.DRSPOWRiskAssessmentResultPK == Token
					select ttable;
				
				// Keeps the last row found with this key.
				if(tTables != null) foreach(TDRSPOWRiskAssessmentResult t in tTables) tSave = t;
			
				if(tSave != null)
				{
					// Copy takes every column from the wrapped row, DateModified included, so the
					// two lines after it must follow to keep the link and the new time.
					tSave.Copy(tDRSPOWRiskAssessmentResult);
					tSave.POWRiskAssmentFK = _POWRiskAssessment != null ? _POWRiskAssessment.Token : 0;
					tSave.DateModified = System.DateTime.Now;
				}
				
				// When no row had this key, nothing was changed and the submit sends nothing for
				// this object.
				db.WS_DRS.SubmitChanges();
			}
			
			return(Token);
		}

		////////////////////////////////////////////////////////////////////////////
		// Remove
		////////////////////////////////////////////////////////////////////////////
		internal override void Remove(Database db)
		{
			// Deletes this row only; the POWRiskAssessment it refers to is left in place.
			db.DRSPOWRiskAssessmentResultTable.DeleteOnSubmit(tDRSPOWRiskAssessmentResult);
			db.WS_DRS.SubmitChanges();
		}
	

		////////////////////////////////////////////////////////////////////////////
		// GetList
		////////////////////////////////////////////////////////////////////////////
		internal override IList<MobileAppObject> GetList(Database db)
		{
			/* Warning! - this may return a lot of data */
			IList<MobileAppObject> tList = new List<MobileAppObject>();
			IQueryable<TDRSPOWRiskAssessmentResult> tTables = null;
			// No filter: every result row of every assessment is wrapped.
			tTables = from ttable in db.DRSPOWRiskAssessmentResultTable
				select ttable;

			if(tTables != null)
			{
				foreach(TDRSPOWRiskAssessmentResult t in tTables) tList.Add(new DRSPOWRiskAssessmentResult(db, t));
			}
			
			return(tList);
		}
	

		////////////////////////////////////////////////////////////////////////////////
		// GetList - since the token
		////////////////////////////////////////////////////////////////////////////////
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> tList = new List<MobileAppObject>();
			IQueryable<TDRSPOWRiskAssessmentResult> tTables = null;
			// Inclusive: sinceToken 17 returns key 17 and every higher key.
			tTables = from ttable in db.DRSPOWRiskAssessmentResultTable
				where ttable.DRSPOWRiskAssessmentResultPK >= sinceToken
				select ttable;

			if(tTables != null)
			{
				foreach(TDRSPOWRiskAssessmentResult t in tTables) tList.Add(new DRSPOWRiskAssessmentResult(db, t));
			}
			
			return(tList);
		}
	

		////////////////////////////////////////////////////////////////////////////////
		// GetList - since the modified date
		////////////////////////////////////////////////////////////////////////////////
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> tList = new List<MobileAppObject>();
			IQueryable<TDRSPOWRiskAssessmentResult> tTables = null;
			// Inclusive: a row whose DateModified equals sinceModifiedDate is returned.
			tTables = from ttable in db.DRSPOWRiskAssessmentResultTable
				where ttable.DateModified >= sinceModifiedDate
				select ttable;

			if(tTables != null)
			{
				foreach(TDRSPOWRiskAssessmentResult t in tTables) tList.Add(new DRSPOWRiskAssessmentResult(db, t));
			}
			
			return(tList);
		}
	
	}
}

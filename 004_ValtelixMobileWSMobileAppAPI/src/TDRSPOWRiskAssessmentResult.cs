/*
 * Maps tblDRSPOWRiskAssessmentResult for LINQ to SQL, one property per column. The wrapper class
 * uses Copy to overwrite a stored row during an update, and Clear resets every column.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System;
	using System.Data.Linq.Mapping;
	using System.Data.Linq;
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// Object used for the data access layer
	////////////////////////////////////////////////////////////////////////////////////////////////////
	[Table(Name="tblDRSPOWRiskAssessmentResult")]
	internal class TDRSPOWRiskAssessmentResult : TMobileAppObject
	{
		/// <summary>
		/// The database generates this key on insert, and the wrapper reads it back after
		/// SubmitChanges.
		/// </summary>
		[Column(IsPrimaryKey=true, Name="DRSPOWRiskAssessmentResultPK", IsDbGenerated=true)]
		public int DRSPOWRiskAssessmentResultPK { get; set; }
		
		[Column(Name="DRSPOWRiskAssessmentResultGUID")]
		public Guid DRSPOWRiskAssessmentResultGUID { get; set; }
		
		[Column(Name="TSequence")]
		public int TSequence { get; set; }
		
		[Column(Name="DRSPOWRiskAssessmentFK")]
		public int DRSPOWRiskAssessmentFK { get; set; }
		
		/// <summary>
		/// Column name kept as stored; holds the POWRiskAssessment key, or 0 when there is none.
		/// </summary>
		[Column(Name="POWRiskAssmentFK")]
		public int POWRiskAssmentFK { get; set; }
		
		/// <summary>
		/// Holds the EPOWRiskAssessmentStatus value as its underlying int.
		/// </summary>
		[Column(Name="POWRiskAssessmentStatusFK")]
		public int POWRiskAssessmentStatusFK { get; set; }
		
		[Column(Name="ReasonFailed")]
		public string ReasonFailed { get; set; }
		
		[Column(Name="DateModified")]
		public DateTime DateModified { get; set; }
		
		public TDRSPOWRiskAssessmentResult() : base(){}
		public TDRSPOWRiskAssessmentResult(TMobileAppObject mo) : base(mo) {}
	

		////////////////////////////////////////////////////////////////////////////
		// Copy
		////////////////////////////////////////////////////////////////////////////
		public override void Copy(TMobileAppObject mo)
		{
			// Every column is copied, the key included; passing another table type throws
			// InvalidCastException at this first cast.
			DRSPOWRiskAssessmentResultPK = ((TDRSPOWRiskAssessmentResult)mo).DRSPOWRiskAssessmentResultPK;
			DRSPOWRiskAssessmentResultGUID = ((TDRSPOWRiskAssessmentResult)mo).DRSPOWRiskAssessmentResultGUID;
			TSequence = ((TDRSPOWRiskAssessmentResult)mo).TSequence;
			DRSPOWRiskAssessmentFK = ((TDRSPOWRiskAssessmentResult)mo).DRSPOWRiskAssessmentFK;
			POWRiskAssmentFK = ((TDRSPOWRiskAssessmentResult)mo).POWRiskAssmentFK;
			POWRiskAssessmentStatusFK = ((TDRSPOWRiskAssessmentResult)mo).POWRiskAssessmentStatusFK;
			ReasonFailed = ((TDRSPOWRiskAssessmentResult)mo).ReasonFailed;
			DateModified = ((TDRSPOWRiskAssessmentResult)mo).DateModified;
		}


		////////////////////////////////////////////////////////////////////////////
		// Clear
		////////////////////////////////////////////////////////////////////////////
		public override void Clear()
		{
			// Resets all eight columns; DateModified goes to DateTime.MinValue rather than a real
			// time.
			DRSPOWRiskAssessmentResultPK = 0;
			DRSPOWRiskAssessmentResultGUID = System.Guid.Empty;
			TSequence = 0;
			DRSPOWRiskAssessmentFK = 0;
			POWRiskAssmentFK = 0;
			POWRiskAssessmentStatusFK = 0;
			ReasonFailed = "";
			DateModified = System.DateTime.MinValue;
		}
	}
}

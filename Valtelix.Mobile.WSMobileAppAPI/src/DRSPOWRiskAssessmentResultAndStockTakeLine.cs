/*
 * Maps two database tables through LINQ to SQL and wraps each row in a mobile-app object that can
 * be loaded, saved, deleted and listed. Each internal T-class holds one row's columns and can copy
 * them from another row or reset them. Each public class owns one such row, exposes its columns as
 * properties, and swaps one foreign-key column for a loaded related object. Loading stores the row
 * instance and builds the related object from its key. Saving turns that object back into a key,
 * stamps the modification time and commits at once, and a token of zero or less means the object
 * has not been inserted yet.
 */
#pragma warning disable 1591

namespace Valtelix.Mobile.WSMobileAppAPI {
	using System.Data.Linq.Mapping;
	using System.Data.Linq;
	using System.Linq;

	/// <summary>
	/// Represents a table for storing DRSPOWRiskAssessmentResult information.
	/// </summary>
	[Table(Name="tblDRSPOWRiskAssessmentResult")]
    internal class TDRSPOWRiskAssessmentResult : TMobileAppObject {
		private int drsPOWRiskAssessmentResultPK;

		private System.Guid drsPOWRiskAssessmentResultGUID;

		private int tSequence;

		private int drsPOWRiskAssessmentFK;

		/// <summary>
		/// Key of the related POWRiskAssessment, kept under this spelling to match its column. The
		/// wrapper rewrites it from the related object's Token on every save, and on load builds
		/// that object only when the key is above zero.
		/// </summary>
		private int powRiskAssmentFK;

		private int powRiskAssessmentStatusFK;

		private string reasonFailed;

		private System.DateTime dateModified;

		/// <summary>
		/// Because the key is database-generated, LINQ to SQL leaves it out of the insert and
		/// writes the new value back into this property after SubmitChanges. Save relies on that to
		/// learn the new token.
		/// </summary>
		[Column(IsPrimaryKey=true, Name="DRSPOWRiskAssessmentResultPK", IsDbGenerated=true)]
		public int DRSPOWRiskAssessmentResultPK {
			get { return this.drsPOWRiskAssessmentResultPK; }
			set { this.drsPOWRiskAssessmentResultPK = value; }
		}

		[Column(Name="DRSPOWRiskAssessmentResultGUID")]
		public System.Guid DRSPOWRiskAssessmentResultGUID {
			get { return this.drsPOWRiskAssessmentResultGUID; }
			set { this.drsPOWRiskAssessmentResultGUID = value; }
		}

		[Column(Name="TSequence")]
		public int TSequence {
			get { return this.tSequence; }
			set { this.tSequence = value; }
		}

		[Column(Name="DRSPOWRiskAssessmentFK")]
		public int DRSPOWRiskAssessmentFK {
			get { return this.drsPOWRiskAssessmentFK; }
			set { this.drsPOWRiskAssessmentFK = value; }
		}

		[Column(Name="POWRiskAssmentFK")]
		public int POWRiskAssmentFK {
			get { return this.powRiskAssmentFK; }
			set { this.powRiskAssmentFK = value; }
		}

		[Column(Name="POWRiskAssessmentStatusFK")]
		public int POWRiskAssessmentStatusFK {
			get { return this.powRiskAssessmentStatusFK; }
			set { this.powRiskAssessmentStatusFK = value; }
		}

		[Column(Name="ReasonFailed")]
		public string ReasonFailed {
			get { return this.reasonFailed; }
			set { this.reasonFailed = value; }
		}

		[Column(Name="DateModified")]
		public System.DateTime DateModified {
			get { return this.dateModified; }
			set { this.dateModified = value; }
		}

		public TDRSPOWRiskAssessmentResult() {
		}

		public TDRSPOWRiskAssessmentResult(TMobileAppObject mo)
			: base(mo) {
		}

		/// <summary>
		/// Copies every column from mo, the primary key included, so the target takes on mo's
		/// identity. mo must be a TDRSPOWRiskAssessmentResult, or each cast throws
		/// InvalidCastException.
		/// </summary>
		public override void Copy(TMobileAppObject mo) {
			this.DRSPOWRiskAssessmentResultPK = ((TDRSPOWRiskAssessmentResult)(mo)).DRSPOWRiskAssessmentResultPK;
			this.DRSPOWRiskAssessmentResultGUID = ((TDRSPOWRiskAssessmentResult)(mo)).DRSPOWRiskAssessmentResultGUID;
			this.TSequence = ((TDRSPOWRiskAssessmentResult)(mo)).TSequence;
			this.DRSPOWRiskAssessmentFK = ((TDRSPOWRiskAssessmentResult)(mo)).DRSPOWRiskAssessmentFK;
			this.POWRiskAssmentFK = ((TDRSPOWRiskAssessmentResult)(mo)).POWRiskAssmentFK;
			this.POWRiskAssessmentStatusFK = ((TDRSPOWRiskAssessmentResult)(mo)).POWRiskAssessmentStatusFK;
			this.ReasonFailed = ((TDRSPOWRiskAssessmentResult)(mo)).ReasonFailed;
			this.DateModified = ((TDRSPOWRiskAssessmentResult)(mo)).DateModified;
		}

		/// <summary>
		/// Resets each column to its type's default, except ReasonFailed, which becomes empty text
		/// rather than null, and DateModified, which becomes DateTime.MinValue.
		/// </summary>
		public override void Clear() {
			this.DRSPOWRiskAssessmentResultPK = 0;
			this.DRSPOWRiskAssessmentResultGUID = System.Guid.Empty;
			this.TSequence = 0;
			this.DRSPOWRiskAssessmentFK = 0;
			this.POWRiskAssmentFK = 0;
			this.POWRiskAssessmentStatusFK = 0;
			this.ReasonFailed = "";
			this.DateModified = System.DateTime.MinValue;
		}
	}

	public class DRSPOWRiskAssessmentResult : MobileAppObject {
		/// <summary>
		/// Starts as a blank row so that Token reads zero and Save takes the insert path until a
		/// load or save supplies a key.
		/// </summary>
		private TDRSPOWRiskAssessmentResult tDRSPOWRiskAssessmentResult = new TDRSPOWRiskAssessmentResult();
		
		/// <summary>
		/// Related assessment, resolved from POWRiskAssmentFK on load. Its Token is written back
		/// into that column on save, and null stands for no related record.
		/// </summary>
		private POWRiskAssessment _POWRiskAssessment = null;
		
        /// <summary>
        /// Marks this type's sync direction as mobile to client.
        /// </summary>
        internal override void SetDirection() {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }
        
		/// <summary>
		/// The token is the row's primary key, and it stays zero or less until the row has been
		/// inserted.
		/// </summary>
		public int Token {
			get { return this.tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultPK; }
		}

		/// <summary>
		/// Exposed as text; the conversion in both directions goes through the base class's
		/// FromGuid and ToGuid.
		/// </summary>
		public string DRSPOWRiskAssessmentResultGUID {
			get { return FromGuid(this.tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultGUID); }
			set { this.tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultGUID = ToGuid(value ); }
		}

		public int TSequence {
			get { return this.tDRSPOWRiskAssessmentResult.TSequence; }
			set { this.tDRSPOWRiskAssessmentResult.TSequence = value; }
		}

        internal int DRSPOWRiskAssessmentFK {
			get { return this.tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentFK; }
			set { this.tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentFK = value; }
		}

		public POWRiskAssessment POWRiskAssessment {
			get {
				return _POWRiskAssessment;
			}
			set {
				_POWRiskAssessment = value;
			}
		}

		/// <summary>
		/// A plain cast in both directions with no range check, so a stored number with no matching
		/// enum member passes through unchanged.
		/// </summary>
		public EPOWRiskAssessmentStatus POWRiskAssessmentStatus {
			get { return (EPOWRiskAssessmentStatus)this.tDRSPOWRiskAssessmentResult.POWRiskAssessmentStatusFK; }
			set { this.tDRSPOWRiskAssessmentResult.POWRiskAssessmentStatusFK = (int)value; }
		}

		public string ReasonFailed {
			get { return this.tDRSPOWRiskAssessmentResult.ReasonFailed; }
			set { this.tDRSPOWRiskAssessmentResult.ReasonFailed = value; }
		}

		/// <summary>
		/// Read-only here, because Save overwrites the stored value with the current time on every
		/// insert and update.
		/// </summary>
		public System.DateTime DateModified {
			get { return this.tDRSPOWRiskAssessmentResult.DateModified; }
		}

		public DRSPOWRiskAssessmentResult() {
		}

		public DRSPOWRiskAssessmentResult(int token)
			: base(token) {
		}

		public DRSPOWRiskAssessmentResult(int token, DatabaseManager dbm)
			: base(token, dbm) {
		}

		internal DRSPOWRiskAssessmentResult(Database db, TDRSPOWRiskAssessmentResult tmao)
			: base(db, tmao) {
		}

		internal DRSPOWRiskAssessmentResult(Database db, int token)
			: base(db, token) {
		}

		public DRSPOWRiskAssessmentResult(System.Guid tGuid, int tSequence)
			: base(tGuid, tSequence) {
		}

		public DRSPOWRiskAssessmentResult(System.Guid tGuid, int tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm) {
		}

		/// <summary>
		/// For Token 12 and TSequence 3 this gives "12 - ", then the GUID text, then "/3".
		/// </summary>
		public override string ToString() {
			return string.Format("{0} - {1}/{2}", this.Token, this.DRSPOWRiskAssessmentResultGUID, this.TSequence);
		}

		/// <summary>
		/// Takes the given row instance as this object's row, so later property changes go to that
		/// instance.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao) {
			this.tDRSPOWRiskAssessmentResult = ((TDRSPOWRiskAssessmentResult)(tmao));
			
			// Cleared first so that reloading a row with no key above zero does not keep an
			// assessment from an earlier load.
			this._POWRiskAssessment = null;
			if (this.tDRSPOWRiskAssessmentResult.POWRiskAssmentFK > 0)
			this._POWRiskAssessment = new POWRiskAssessment(db, this.tDRSPOWRiskAssessmentResult.POWRiskAssmentFK);
		}

		/// <summary>
		/// Runs Load for each row whose key matches, which is at most one. If nothing matches, the
		/// object keeps whatever row it held before.
		/// </summary>
		internal override void Load(Database db, int token) {
			var s = from ttable in db.DRSPOWRiskAssessmentResultTable
					where ttable.DRSPOWRiskAssessmentResultPK == token
					select ttable;
			if (s != null)
				foreach (var t in s)
					this.Load(db, t);
		}

		/// <summary>
		/// Looks up by GUID and sequence. If several rows match, each one is loaded in turn and the
		/// last one wins; if none matches, nothing changes.
		/// </summary>
		internal override void Load(Database db, System.Guid tGuid, int tSequence) {
			var s = from ttable in db.DRSPOWRiskAssessmentResultTable
					where ttable.DRSPOWRiskAssessmentResultGUID == tGuid && ttable.TSequence == tSequence
					select ttable;
			if (s != null)
				foreach (var t in s)
					this.Load(db, t);
		}

		/// <summary>
		/// Inserts when Token is zero or less and updates otherwise, committing through db.WS_DRS
		/// in both cases. It returns the token, which is the new key after an insert.
		/// </summary>
		internal override int Save(Database db) {
			if (this.Token <= 0) {
				// Inserts a new row object built from this wrapper's row, rather than the
				// wrapper's own instance.
				TDRSPOWRiskAssessmentResult ttable = new TDRSPOWRiskAssessmentResult(this.tDRSPOWRiskAssessmentResult);
				ttable.DateModified = System.DateTime.Now;
				
				// Writes 0 when no assessment is attached. An attached assessment that has not
				// been saved yet also gives 0, since its Token is still zero.
				ttable.POWRiskAssmentFK = this._POWRiskAssessment != null ? this._POWRiskAssessment.Token : 0;
								db.DRSPOWRiskAssessmentResultTable.InsertOnSubmit(ttable);
				db.WS_DRS.SubmitChanges();
				// Reads back the key that the database assigned to the inserted row, so the next
				// Save on this object takes the update path.
				this.tDRSPOWRiskAssessmentResult.DRSPOWRiskAssessmentResultPK = ttable.DRSPOWRiskAssessmentResultPK;
			}
			else {
				TDRSPOWRiskAssessmentResult ttable = null;
				// Fetches the stored row by key so that the changes are applied to that instance.
				var s = from ttableX in db.DRSPOWRiskAssessmentResultTable
						where ttableX.DRSPOWRiskAssessmentResultPK == this.Token
						select ttableX;
				if (s != null)
					foreach (var t in s)
						ttable = t;
				if (ttable != null) {
					// Overwrites every stored column with the wrapper's values. The key column and
					// DateModified are then replaced from the related object and the clock.
					ttable.Copy(this.tDRSPOWRiskAssessmentResult);
					
					ttable.POWRiskAssmentFK = this._POWRiskAssessment != null ? this._POWRiskAssessment.Token : 0;
										ttable.DateModified = System.DateTime.Now;
				}
				// Commits even when no row matched the token, in which case nothing for this
				// object is written and the same token is returned.
				db.WS_DRS.SubmitChanges();
			}
			return this.Token;
		}

		internal override void Remove(Database db) {
			// Marks the row instance held by this wrapper for deletion and commits it right away.
			db.DRSPOWRiskAssessmentResultTable.DeleteOnSubmit(this.tDRSPOWRiskAssessmentResult);
			db.WS_DRS.SubmitChanges();
		}

		/// <summary>
		/// Wraps every row in the table through the (db, row) constructor.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db) {
			System.Collections.Generic.IList<MobileAppObject> s = new System.Collections.Generic.List<MobileAppObject>();
			var t = from ttable in db.DRSPOWRiskAssessmentResultTable
					select ttable;
				foreach (var tItem in t)
					s.Add(new DRSPOWRiskAssessmentResult(db, tItem));
			return s;
		}

		/// <summary>
		/// The bound is inclusive. With sinceToken 10, rows with keys 10, 11 and above are
		/// returned, and row 9 is not.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, int sinceToken) {
			System.Collections.Generic.IList<MobileAppObject> s = new System.Collections.Generic.List<MobileAppObject>();
			var t = from ttable in db.DRSPOWRiskAssessmentResultTable
					where ttable.DRSPOWRiskAssessmentResultPK >= sinceToken
					select ttable;
				foreach (var tItem in t)
					s.Add(new DRSPOWRiskAssessmentResult(db, tItem));
			return s;
		}

		/// <summary>
		/// Inclusive by modification time, so a row stamped exactly at sinceModifiedDate is
		/// included.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, System.DateTime sinceModifiedDate) {
			System.Collections.Generic.IList<MobileAppObject> s = new System.Collections.Generic.List<MobileAppObject>();
			var t = from ttable in db.DRSPOWRiskAssessmentResultTable
					where ttable.DateModified >= sinceModifiedDate
					select ttable;
				foreach (var tItem in t)
					s.Add(new DRSPOWRiskAssessmentResult(db, tItem));
			return s;
		}
	}

	/// <summary>
	/// Represents a table for storing StockTakeLine information.
	/// </summary>
	[Table(Name="tblStockTakeLine")]
    internal class TStockTakeLine : TMobileAppObject {
		private int stockTakeLinePK;

		private System.Guid stockTakeLineGUID;

		private int tSequence;

		private int stockTakeFK;

		/// <summary>
		/// Key of the related Material. Save stores -1 when no saved material is attached, and load
		/// treats any value of zero or less as having no material.
		/// </summary>
		private int materialFK;

		private decimal quantity;

		private System.DateTime dateModified;

		[Column(IsPrimaryKey=true, Name="StockTakeLinePK", IsDbGenerated=true)]
		public int StockTakeLinePK {
			get { return this.stockTakeLinePK; }
			set { this.stockTakeLinePK = value; }
		}

		[Column(Name="StockTakeLineGUID")]
		public System.Guid StockTakeLineGUID {
			get { return this.stockTakeLineGUID; }
			set { this.stockTakeLineGUID = value; }
		}

		[Column(Name="TSequence")]
		public int TSequence {
			get { return this.tSequence; }
			set { this.tSequence = value; }
		}

		[Column(Name="StockTakeFK")]
		public int StockTakeFK {
			get { return this.stockTakeFK; }
			set { this.stockTakeFK = value; }
		}

		[Column(Name="MaterialFK")]
		public int MaterialFK {
			get { return this.materialFK; }
			set { this.materialFK = value; }
		}

		[Column(Name="Quantity")]
		public decimal Quantity {
			get { return this.quantity; }
			set { this.quantity = value; }
		}

		[Column(Name="DateModified")]
		public System.DateTime DateModified {
			get { return this.dateModified; }
			set { this.dateModified = value; }
		}

		public TStockTakeLine() {
		}

		public TStockTakeLine(TMobileAppObject mo)
			: base(mo) {
		}

		/// <summary>
		/// Copies every column, the key included. mo must be a TStockTakeLine, or each cast throws
		/// InvalidCastException.
		/// </summary>
		public override void Copy(TMobileAppObject mo) {
			this.StockTakeLinePK = ((TStockTakeLine)(mo)).StockTakeLinePK;
			this.StockTakeLineGUID = ((TStockTakeLine)(mo)).StockTakeLineGUID;
			this.TSequence = ((TStockTakeLine)(mo)).TSequence;
			this.StockTakeFK = ((TStockTakeLine)(mo)).StockTakeFK;
			this.MaterialFK = ((TStockTakeLine)(mo)).MaterialFK;
			this.Quantity = ((TStockTakeLine)(mo)).Quantity;
			this.DateModified = ((TStockTakeLine)(mo)).DateModified;
		}

		/// <summary>
		/// Resets each column to its default, with Quantity at zero and DateModified at
		/// DateTime.MinValue.
		/// </summary>
		public override void Clear() {
			this.StockTakeLinePK = 0;
			this.StockTakeLineGUID = System.Guid.Empty;
			this.TSequence = 0;
			this.StockTakeFK = 0;
			this.MaterialFK = 0;
			this.Quantity = default(decimal);
			this.DateModified = System.DateTime.MinValue;
		}
	}

	public class StockTakeLine : MobileAppObject {
		/// <summary>
		/// Starts as a blank row, so Token is zero and the first Save inserts.
		/// </summary>
		private TStockTakeLine tStockTakeLine = new TStockTakeLine();
		
		/// <summary>
		/// Related material, resolved from MaterialFK on load and turned back into that column on
		/// save.
		/// </summary>
		private Material _Material = null;
		
        /// <summary>
        /// Marks this type's sync direction as mobile to client.
        /// </summary>
        internal override void SetDirection() {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }
        
		public int Token {
			get { return this.tStockTakeLine.StockTakeLinePK; }
		}

		public string StockTakeLineGUID {
			get { return FromGuid(this.tStockTakeLine.StockTakeLineGUID); }
			set { this.tStockTakeLine.StockTakeLineGUID = ToGuid(value); }
		}

		public int TSequence {
			get { return this.tStockTakeLine.TSequence; }
			set { this.tStockTakeLine.TSequence = value; }
		}

		/// <summary>
		/// Key of the owning stock take. It is internal, so it is set from within this assembly
		/// rather than by callers outside it.
		/// </summary>
		internal int StockTakeFK {
			get { return this.tStockTakeLine.StockTakeFK; }
			set { this.tStockTakeLine.StockTakeFK = value; }
		}

		public Material Material {
			get {
				return _Material;
			}
			set {
				_Material = value;
			}
		}

		public decimal Quantity {
			get { return this.tStockTakeLine.Quantity; }
			set { this.tStockTakeLine.Quantity = value; }
		}

		public System.DateTime DateModified {
			get { return this.tStockTakeLine.DateModified; }
		}

		public StockTakeLine() {
		}

		public StockTakeLine(int token)
			: base(token) {
		}

		public StockTakeLine(int token, DatabaseManager dbm)
			: base(token, dbm) {
		}

		internal StockTakeLine(Database db, TStockTakeLine tmao)
			: base(db, tmao) {
		}

		internal StockTakeLine(Database db, int token)
			: base(db, token) {
		}

		public StockTakeLine(System.Guid tGuid, int tSequence)
			: base(tGuid, tSequence) {
		}

		public StockTakeLine(System.Guid tGuid, int tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm) {
		}

		/// <summary>
		/// Takes the given row instance as this object's row and rebuilds the material from
		/// MaterialFK. Both -1 and 0 leave Material null.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao) {
			this.tStockTakeLine = ((TStockTakeLine)(tmao));
			
			this._Material = null;
			if (this.tStockTakeLine.MaterialFK > 0)
			this._Material = new Material(db, this.tStockTakeLine.MaterialFK);
		}

		public override string ToString() {
			return string.Format("{0} - {1}/{2}", this.Token, this.StockTakeLineGUID, this.TSequence);
		}

		/// <summary>
		/// Loads the single row with the given key. If no row matches, the current row is kept.
		/// </summary>
		internal override void Load(Database db, int token) {
			var s = from ttable in db.StockTakeLineTable
					where ttable.StockTakeLinePK == token
					select ttable;
			if (s != null)
				foreach (var t in s)
					this.Load(db, t);
		}

		/// <summary>
		/// If several rows share the GUID and sequence, the last one loaded wins.
		/// </summary>
		internal override void Load(Database db, System.Guid tGuid, int tSequence) {
			var s = from ttable in db.StockTakeLineTable
					where ttable.StockTakeLineGUID == tGuid && ttable.TSequence == tSequence
					select ttable;
			if (s != null)
				foreach (var t in s)
					this.Load(db, t);
		}

		/// <summary>
		/// Same insert-or-update rule as the result class, except for how the material key is
		/// written.
		/// </summary>
		internal override int Save(Database db) {
			if (this.Token <= 0) {
				TStockTakeLine ttable = new TStockTakeLine(this.tStockTakeLine);
				ttable.DateModified = System.DateTime.Now;
				// Unlike the result class, this writes -1 rather than 0 when there is no usable
				// material. A null material gives -1, a material with Token 0 gives -1, and a
				// material with Token 7 gives 7.
				if (_Material != null&&_Material.Token > 0) ttable.MaterialFK = _Material.Token; else ttable.MaterialFK = -1;
				db.StockTakeLineTable.InsertOnSubmit(ttable);
				db.WS_DRS.SubmitChanges();
				// Picks up the database-generated key so that Token turns positive and later saves
				// update this row.
				this.tStockTakeLine.StockTakeLinePK = ttable.StockTakeLinePK;
			}
			else {
				TStockTakeLine ttable = null;
				var s = from ttableX in db.StockTakeLineTable
						where ttableX.StockTakeLinePK == this.Token
						select ttableX;
				if (s != null)
					foreach (var t in s)
						ttable = t;
				if (ttable != null) {
					// Copies all the wrapper's columns onto the stored row; MaterialFK and
					// DateModified are then recomputed.
					ttable.Copy(this.tStockTakeLine);
					if (_Material != null&&_Material.Token > 0) ttable.MaterialFK = _Material.Token; else ttable.MaterialFK = -1;
					ttable.DateModified = System.DateTime.Now;
				}
				// Runs even when the key matched no stored row; the token is still returned
				// unchanged.
				db.WS_DRS.SubmitChanges();
			}
			return this.Token;
		}

		internal override void Remove(Database db) {
			// Deletes the wrapper's own row instance and commits at once.
			db.StockTakeLineTable.DeleteOnSubmit(this.tStockTakeLine);
			db.WS_DRS.SubmitChanges();
		}

		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db) {
			System.Collections.Generic.IList<MobileAppObject> s = new System.Collections.Generic.List<MobileAppObject>();
			var t = from ttable in db.StockTakeLineTable
					select ttable;
				foreach (var tItem in t)
					s.Add(new StockTakeLine(db, tItem));
			return s;
		}

		/// <summary>
		/// Inclusive lower bound on the key, so sinceToken itself is part of the result.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, int sinceToken) {
			System.Collections.Generic.IList<MobileAppObject> s = new System.Collections.Generic.List<MobileAppObject>();
			var t = from ttable in db.StockTakeLineTable
					where ttable.StockTakeLinePK >= sinceToken
					select ttable;
				foreach (var tItem in t)
					s.Add(new StockTakeLine(db, tItem));
			return s;
		}

		/// <summary>
		/// Returns rows whose last save time is at or after sinceModifiedDate.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, System.DateTime sinceModifiedDate) {
			System.Collections.Generic.IList<MobileAppObject> s = new System.Collections.Generic.List<MobileAppObject>();
			var t = from ttable in db.StockTakeLineTable
					where ttable.DateModified >= sinceModifiedDate
					select ttable;
				foreach (var tItem in t)
					s.Add(new StockTakeLine(db, tItem));
			return s;
		}
	}
}
#pragma warning restore 1591

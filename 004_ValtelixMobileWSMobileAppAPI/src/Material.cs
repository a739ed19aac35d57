/*
 * Wraps one tblMaterial row together with its non-archived stock locations, and supplies the load,
 * save, remove and list queries behind the MobileAppObject overrides. Load takes a row as the
 * backing row and reloads the locations whose MaterialFK matches its key. Save inserts or updates
 * the row and submits it so the generated MaterialPK is known, then stamps that key on every
 * location, saves each one and reloads the list. The list queries differ only in their filter:
 * archive state, key, modified date, or SequenceNumber, the last optionally paged in ascending
 * order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// 	Table Name: tblMaterial
	/// 	Table PK: MaterialPK
	/// </summary>
	public class Material : MobileAppObject
	{
		/// <summary>
		/// Backing row for every property; Load and Save replace this instance with the row tracked
		/// by the database context, so the setters write straight into that row.
		/// </summary>
		private TMaterial tMaterial = new TMaterial();
		/// <summary>
		/// Child locations of this material; Load swaps in a new list, while Save clears and
		/// refills this same instance from the database.
		/// </summary>
		private IList<MaterialStockLocation> _MaterialStockLocations = new List<MaterialStockLocation>();

		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.ClientToMobile;
		}

		public Material() : base() { }
		public Material(int token) : base(token) { }
		public Material(int token, DatabaseManager dbm) : base(token, dbm) { }

		internal Material(Database db, TMaterial tmao) : base(db, (TMobileAppObject)tmao) { }
		internal Material(Database db, int token) : base(db, token) { }

		#region Properties

		public int Token
		{
			get { return tMaterial.MaterialPK; }
		}

		public string MaterialName
		{
			get { return tMaterial.MaterialName; }
			set { tMaterial.MaterialName = value; }
		}

		public string Unit
		{
			get { return tMaterial.Unit; }
			set { tMaterial.Unit = value; }
		}

		public EMaterialType MaterialType
		{
			// The cast does not check the value, so a foreign key with no matching EMaterialType
			// member comes back as that raw number.
			get { return (EMaterialType)tMaterial.MaterialTypeFK; }
			set { tMaterial.MaterialTypeFK = (int)value; }
		}

		public EMaterialColour MaterialColour
		{
			get { return (EMaterialColour)tMaterial.MaterialColourFK; }
			set { tMaterial.MaterialColourFK = (int)value; }
		}

		public EMaterialPaintCategory MaterialPaintCategory
		{
			get { return (EMaterialPaintCategory)tMaterial.MaterialPaintCategoryFK; }
			set { tMaterial.MaterialPaintCategoryFK = (int)value; }
		}

		public bool HasBoilerStock
		{
			get { return tMaterial.HasBoilerStock; }
			set { tMaterial.HasBoilerStock = value; }
		}

		public bool IsArchived
		{
			get { return tMaterial.IsArchived; }
			set { tMaterial.IsArchived = value; }
		}

		public long SequenceNumber
		{
			get { return tMaterial.SequenceNumber; }
			set { tMaterial.SequenceNumber = value; }
		}

		public DateTime DateModified
		{
			get { return tMaterial.DateModified; }
		}

		public byte[] TStamp
		{
			get { return tMaterial.TStamp; }
		}

		/// <summary>
		/// Returns the live list, so locations added or edited through it are the ones Save writes
		/// under this material's key.
		/// </summary>
		public IList<MaterialStockLocation> MaterialStockLocations
		{
		    get 
			{
                return _MaterialStockLocations;
			}
		}
		#endregion

		public override string ToString()
		{
			return string.Format("{0} - {1}",Token, MaterialName);
		}

		/// <summary>
		/// Adopts the given row as the backing row and rebuilds the locations in a fresh list, so a
		/// list reference taken from MaterialStockLocations before this call stops following later
		/// loads.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			tMaterial = (TMaterial)tmao;
			_MaterialStockLocations = new List<MaterialStockLocation>();
            LoadMaterialStockLocations(db,_MaterialStockLocations);
		}

		#region Methods Load
        /// <summary>
        /// Clears the given list and adds one MaterialStockLocation per non-archived row whose
        /// MaterialFK equals tMaterial.MaterialPK, so the backing row must already hold the wanted
        /// key when this runs.
        /// </summary>
        private void LoadMaterialStockLocations(Database db, IList<MaterialStockLocation> list)
		{
			list.Clear();

			IQueryable<TMaterialStockLocation> tlist = null;
			tlist = from ttable in db.MaterialStockLocationTable
					where ttable.MaterialFK == tMaterial.MaterialPK
					&& ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMaterialStockLocation t in tlist)
					list.Add(new MaterialStockLocation(db, t));
			}
		}

		/// <summary>
		/// Matches on the primary key, so at most one row is found; with no match nothing loads and
		/// the object keeps its previous state, which for a fresh object means Token 0.
		/// </summary>
		internal override void Load(Database db, int token)
		{
			IQueryable<TMaterial> tlist = null;
			tlist = from ttable in db.MaterialTable
					where ttable.MaterialPK == token
					select ttable;
			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					Load(db, t);
			}
		}
		#endregion

		#region Methods Save

		internal override int Save(Database db)
		{
			// A Token of zero or less marks a material not yet stored, so it is inserted; any
			// other Token updates the stored row.
			if (Token <= 0)
			{
				// A detached copy is inserted, and SubmitChanges must run before the locations are
				// saved because MaterialPK is generated by the database: it reads 0 before the
				// submit and, say, 42 after, and each location then receives 42 as MaterialFK.
				TMaterial toSave = new TMaterial(tMaterial);
				toSave.DateModified = DateTime.Now;

				db.MaterialTable.InsertOnSubmit(toSave);
				db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, toSave);
				tMaterial = toSave;
			}
			else
			{
				TMaterial toSave = null;
				IQueryable<TMaterial> tlist = null;
				tlist = from ttable in db.MaterialTable
						where ttable.MaterialPK == Token
						select ttable;
				if (tlist != null)
				{
					foreach (TMaterial t in tlist)
						toSave = t;
				}
				// Updating a Token that has no stored row stops here, before anything is
				// submitted.
				if (toSave == null)
					throw new Exception("Cannot save Material: no row matches its Token");
				if (toSave != null)
				{
					// Copy writes every mapped value except TStamp onto the tracked row, so the
					// submit below updates the stored row; DateModified is then overwritten with
					// the current time.
					toSave.Copy(tMaterial);
					toSave.DateModified = DateTime.Now;
				}

				db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, toSave);
				tMaterial = toSave;
			}

			return Token;
		}

        /// <summary>
        /// Saves each location under the material's key: an FK that differs from MaterialPK is
        /// replaced, a location without a stored StockLocation throws, and archiving the material
        /// archives every location. When the exception is thrown, the material row and any
        /// locations saved earlier in the loop are already submitted.
        /// </summary>
        private void SetListObjectsForSave(Database db, TMaterial tSave)
		{
			foreach (MaterialStockLocation obj in _MaterialStockLocations)
			{
				if (obj.MaterialFK == 0 || obj.MaterialFK != tSave.MaterialPK)
					obj.MaterialFK = tSave.MaterialPK;
				if (obj.StockLocation == null || obj.StockLocation.Token <= 0)
					throw new Exception("Cannot save MaterialStockLocation with empty StockLocation");
				if (tSave.IsArchived == true)
					obj.IsArchived = true;
                obj.Save(db);
			}
			// The backing row must hold the saved key before the reload, since the reload filters
			// on tMaterial.MaterialPK and for a new material it still held 0; the reload keeps
			// only non-archived locations, so archived ones drop out of the list.
			tMaterial = tSave;
			LoadMaterialStockLocations(db, _MaterialStockLocations);
		}
		#endregion

		internal override void Remove(Database db)
		{
			// Locations in the loaded list are removed before the material row is deleted and
			// submitted.
			foreach (MaterialStockLocation obj in _MaterialStockLocations)
				obj.Remove(db);

			db.MaterialTable.DeleteOnSubmit(tMaterial);
			db.WS_DRS.SubmitChanges();
		}
	
		#region Methods GetList
		/// <summary>
		/// Returns archived materials last modified on or before the cutoff; the bound is
		/// inclusive.
		/// </summary>
		internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMaterial> tlist = null;
			tlist = from ttable in db.MaterialTable
					where ttable.DateModified <= olderThanModifiedDate
					&& ttable.IsArchived == true
					select ttable;
			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					list.Add(new Material(db, t));
			}
			return list;
		}
		
		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMaterial> tlist = null;
			tlist = from ttable in db.MaterialTable
					where ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					list.Add(new Material(db, t));
			}
			return list;
		}

		/// <summary>
		/// The bound is inclusive: a sinceToken of 10 returns the material with key 10 and every
		/// higher key that is not archived.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMaterial> tlist = null;
			tlist = from ttable in db.MaterialTable
					where ttable.MaterialPK >= sinceToken
					&& ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					list.Add(new Material(db, t));
			}
			return list;
		}

		/// <summary>
		/// The bound is inclusive, so a row modified exactly at sinceModifiedDate is returned.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMaterial> tlist = null;
			tlist = from ttable in db.MaterialTable
					where ttable.DateModified >= sinceModifiedDate
					&& ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					list.Add(new Material(db, t));
			}
			return list;
		}

		internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();

			IQueryable<TMaterial> tlist = null;
			// A positive sequence number returns every later row, archived ones included, so an
			// archived material still comes back as a change; zero or less returns only
			// non-archived rows from that number up.
			if (sinceSequenceNumber > 0)
			{
				tlist = from ttable in db.MaterialTable
						where ttable.SequenceNumber > sinceSequenceNumber
						select ttable;
			}
			else
			{
				tlist = from ttable in db.MaterialTable
						where ttable.SequenceNumber >= sinceSequenceNumber
						&& ttable.IsArchived == false
						select ttable;
			}

			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					list.Add(new Material(db, t));
			}

			return list;
		}

		/// <summary>
		/// The out value defaults to the input, so an empty page hands back the same number for the
		/// next request.
		/// </summary>
		internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
		{
			topReturnedSequenceNumber = sinceSequenceNumber;

			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMaterial> tlist = null;
			if (sinceSequenceNumber > 0)
			{
				// Ordering by SequenceNumber before Take makes each page the next block of
				// numbers; maxResultCount is narrowed to int for Take.
				tlist = (from ttable in db.MaterialTable
						 where ttable.SequenceNumber > sinceSequenceNumber
						 orderby ttable.SequenceNumber ascending
						 select ttable).Take((int)maxResultCount);
			}
			else
			{
				tlist = (from ttable in db.MaterialTable
						 where ttable.SequenceNumber >= sinceSequenceNumber
						 && ttable.IsArchived == false
						 orderby ttable.SequenceNumber ascending
						 select ttable).Take((int)maxResultCount);
			}
			if (tlist != null)
			{
				foreach (TMaterial t in tlist)
					list.Add(new Material(db, t));

				// The last item carries the highest number in the page: with since 100, a limit of
				// 2 and rows 101, 105 and 107, the page is 101 and 105, the out value is 105, and
				// a call with 105 then returns 107.
				if (list.Count > 0)
					topReturnedSequenceNumber = ((Material)list[list.Count - 1]).SequenceNumber;
			}

			return list;
		}
		#endregion
	}
}

/*
 * Wraps one material row and its non-archived stock-location children as a mobile-app object,
 * using LINQ to SQL queries on the Database context to load, save, remove and list them. Load sets
 * tMaterial first and then rebuilds the child list from that row's key, so every child query
 * depends on tMaterial already being set. Save inserts when Token is zero or less and updates
 * otherwise. It submits the parent before touching the children, so a generated key exists, then
 * points each child at that key and reloads the list. Each list method runs one filtered query and
 * wraps every row in a new Material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class Material : MobileAppObject
    {
        /// <summary>
        /// Takes the given row as this instance's backing state, replacing the default one, and
        /// then rebuilds the child list. The order matters because LoadMaterialStockLocations
        /// filters on tMaterial.MaterialPK.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tMaterial = (TMaterial)tmao;

            // A new list object is created here, so a caller still holding the old
            // MaterialStockLocations list keeps the previous children.
            _MaterialStockLocations = new List<MaterialStockLocation>();
            LoadMaterialStockLocations(db, _MaterialStockLocations);
        }


        /// <summary>
        /// Looks up the row by primary key. If no row matches, nothing is loaded and tMaterial
        /// keeps its previous value; if several rows matched, each would be loaded in turn and the
        /// last one would win.
        /// </summary>
        internal override void Load(Database db, Int32 token)
        {
            var q =
                from ttable in db.MaterialTable
                where ttable.MaterialPK == token
                select ttable;
            if (q != null)
            {
                foreach (TMaterial t in q)
                    Load(db, t);
            }
        }

        internal override int Save(Database db)
        {
            // A Token of zero or less means the backing row has no database key yet, which is the
            // state of a new TMaterial whose MaterialPK defaults to 0.
            if (Token <= 0)
            {
                //save in saving database
                var q = new TMaterial(tMaterial);
                // The time comes from the server clock at save time and replaces whatever
                // DateModified the in-memory row held; GetList(db, DateTime) and
                // GetListForDeletion compare against this value.
                q.DateModified = DateTime.Now;
                db.MaterialTable.InsertOnSubmit(q);
                // Submitting before the children are saved lets LINQ to SQL write the
                // database-generated MaterialPK back into q. SetListObjectsForSave then uses that
                // key as every child's MaterialFK.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, q);

                // Switching to the inserted row makes Token return the new key, so the value
                // returned at the end is the generated MaterialPK rather than zero.
                tMaterial = q;
            }
            else
            {
                // Update path: the stored row with this Token is looked up, and the foreach keeps
                // the last match found.
                TMaterial qSave = null;
                var q = from ttable in db.MaterialTable
                        where ttable.MaterialPK == Token
                        select ttable;
                if (q != null)
                {
                    foreach (TMaterial _q in q)
                        qSave = _q;
                }

                // If the row no longer exists nothing is saved and an exception is thrown.
                if (qSave == null)
                    throw new Exception("Cannot save Material: no row matches its Token");
                if (qSave != null)
                {
                    // Copy writes every mapped value of the in-memory row, including MaterialPK,
                    // onto the tracked row, so SubmitChanges sends them as an update.
                    qSave.Copy(tMaterial);
                    qSave.DateModified = DateTime.Now;
                }
                // The parent's changes are submitted before any child is saved, so they stay
                // committed even if a child save later throws.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, qSave);
                tMaterial = qSave;
            }

            // Token is read after tMaterial was reassigned; for example, a material inserted with
            // generated key 42 returns 42.
            return Token;
        }

        /// <summary>
        /// Saves the children in list order after pointing each one at the parent's key. If a child
        /// has no stock location, the exception stops the loop: children earlier in the list have
        /// already had Save called, later ones have not, and the list is not reloaded.
        /// </summary>
        private void SetListObjectsForSave(Database db, TMaterial tSave)
        {
            foreach (MaterialStockLocation o in _MaterialStockLocations)
            {
                // Example: a new child with MaterialFK 0 under a parent whose key is 42 is set to
                // 42, and so is a child that still points at some other material.
                if (o.MaterialFK == 0 || o.MaterialFK != tSave.MaterialPK)
                    o.MaterialFK = tSave.MaterialPK;

                if (o.StockLocation == null || o.StockLocation.Token <= 0)
                    throw new Exception("Cannot save MaterialStockLocation with empty StockLocation");

                // Archiving passes one way only: an archived parent marks each child archived, but
                // an unarchived parent leaves the children's flags as they are.
                if (tSave.IsArchived)
                    o.IsArchived = true;

                o.Save(db);
            }
            // Setting tMaterial before the reload matters, because LoadMaterialStockLocations
            // filters on this.tMaterial.MaterialPK.
            tMaterial = tSave;
            // The reload returns only non-archived children, so after the parent is archived the
            // in-memory list becomes empty, though the archived rows remain in the table.
            LoadMaterialStockLocations(db, _MaterialStockLocations);
        }

        /// <summary>
        /// Each child's Remove is called before the parent's delete is submitted. The row deleted
        /// is the one held in tMaterial, so this is meant for an instance that has been loaded.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (MaterialStockLocation o in _MaterialStockLocations)
                o.Remove(db);

            db.MaterialTable.DeleteOnSubmit(this.tMaterial);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Selects rows that are both archived and last modified at or before the cutoff. For
        /// example, with a noon cutoff an archived row modified at 11:00 is included, while an
        /// unarchived row or one modified at 13:00 is not.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            var q =
                from ttable in db.MaterialTable
                where ttable.DateModified <= olderThanModifiedDate
                    && ttable.IsArchived == true
                select ttable;
            if (q != null)
            {
                foreach (TMaterial ttable in q)
                    list.Add(new Material(db, ttable));
            }
            return list;
        }

        /// <summary>
        /// Returns every non-archived material, with no ordering applied.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            var q =
                from ttable in db.MaterialTable
                where ttable.IsArchived == false
                select ttable;
            if (q != null)
            {
                foreach (TMaterial ttable in q)
                    list.Add(new Material(db, ttable));
            }
            return list;
        }

        /// <summary>
        /// The bound is inclusive: a sinceToken of 10 returns the non-archived rows with keys 10,
        /// 11 and upward.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, Int32 sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            var q =
                from ttable in db.MaterialTable
                where ttable.MaterialPK >= sinceToken
                    && ttable.IsArchived == false
                select ttable;
            if (q != null)
            {
                foreach (TMaterial ttable in q)
                    list.Add(new Material(db, ttable));
            }
            return list;
        }

        /// <summary>
        /// The date bound is inclusive, and archived rows are left out even if they were modified
        /// after it.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            var q =
                from ttable in db.MaterialTable
                where ttable.DateModified >= sinceModifiedDate
                    && ttable.IsArchived == false
                select ttable;
            if (q != null)
            {
                foreach (TMaterial ttable in q)
                    list.Add(new Material(db, ttable));
            }
            return list;
        }

        /// <summary>
        /// A positive number returns every row with a higher number, including archived ones. Zero
        /// or a negative number returns only non-archived rows at or above it; for example, 0
        /// returns all non-archived rows with non-negative numbers. No ordering is applied here.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TMaterial> q = null;
            if (sinceSequenceNumber > 0)
                q = from ttable in db.MaterialTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    select ttable;
            else
                q = from ttable in db.MaterialTable
                    where ttable.SequenceNumber >= sinceSequenceNumber
                        && ttable.IsArchived == false
                    select ttable;
            if (q != null)
            {
                foreach (TMaterial ttable in q)
                    list.Add(new Material(db, ttable));
            }
            return list;
        }

        // retrieve the requested max number of materials as a list of objects
        // topReturnedSequenceNumber gets the sequence number of the last material read, or the same as 'sinceSequenceNumber' if nothing was read
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // Set first so that an empty page reports the number the caller sent; for example,
            // since 100 with nothing newer returns 100.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TMaterial> q = null;
            // Uses the same two filters as GetCMListSinceSequenceNumber, then sorts ascending and
            // caps the count. Example: since 100, max 3, with rows 101, 105, 110 and 120, returns
            // the first three and reports 110, so the next call with 110 returns 120.
            if (sinceSequenceNumber > 0)
                q =
                    (from ttable in db.MaterialTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    select ttable).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            else
                q =
                    (from ttable in db.MaterialTable
                    where ttable.SequenceNumber >= sinceSequenceNumber
                        && ttable.IsArchived == false
                    select ttable).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);

            if (q != null)
            {
                foreach (TMaterial ttable in q)
                    list.Add(new Material(db, ttable));

                // Because of the ascending sort, the last element carries the highest sequence
                // number on the page.
                if (list.Count > 0)
                    topReturnedSequenceNumber = ((Material)list[list.Count - 1]).SequenceNumber;
            }
            return list;
        }



        internal override void SetDirection() 
        { 
            mobileAppDirection = EMobileAppDirection.ClientToMobile; 
        }

        /// <summary>
        /// Token has no setter; it reads MaterialPK, which stays 0 until the row is inserted.
        /// </summary>
        public Int32 Token { get { return tMaterial.MaterialPK; } }
        public String MaterialName { get { return tMaterial.MaterialName; } set { tMaterial.MaterialName = value; } }
        public String Unit { get { return tMaterial.Unit; } set { tMaterial.Unit = value; } }
        /// <summary>
        /// The enum properties cast the stored key integers directly with no check, so a key with
        /// no matching enum member comes back as an unnamed enum value rather than an error.
        /// </summary>
        public EMaterialType MaterialType { get { return (EMaterialType)tMaterial.MaterialTypeFK; } set { tMaterial.MaterialTypeFK = (Int32)value; } }
        public EMaterialColour MaterialColour { get { return (EMaterialColour)tMaterial.MaterialColourFK; } set { tMaterial.MaterialColourFK = (Int32)value; } }
        public EMaterialPaintCategory MaterialPaintCategory { get { return (EMaterialPaintCategory)tMaterial.MaterialPaintCategoryFK; } set { tMaterial.MaterialPaintCategoryFK = (Int32)value; } }
        public Boolean HasBoilerStock { get { return tMaterial.HasBoilerStock; } set { tMaterial.HasBoilerStock = value; } }
        public Boolean IsArchived { get { return tMaterial.IsArchived; } set { tMaterial.IsArchived = value; } }
        public Boolean BatchNoRequired { get { return tMaterial.BatchNoRequired; } set { tMaterial.BatchNoRequired = value; } }
        public Int64 SequenceNumber { get { return tMaterial.SequenceNumber; } set { tMaterial.SequenceNumber = value; } }
        public DateTime DateModified { get { return tMaterial.DateModified; } }
        public IList<MaterialStockLocation> MaterialStockLocations { get { return _MaterialStockLocations; } }
        public Byte[] TStamp { get { return tMaterial.TStamp; } }

        /// <summary>
        /// This default instance lets properties be read and set on a new Material before any Load.
        /// </summary>
        TMaterial tMaterial = new TMaterial();
        /// <summary>
        /// Children added to this list are saved by Save, and then the list is cleared and refilled
        /// with what the table returns.
        /// </summary>
        IList<MaterialStockLocation> _MaterialStockLocations = new List<MaterialStockLocation>();


        public Material() : base() { }

        public Material(Int32 token)
            : base(token)
        { }

        public Material(Int32 token, DatabaseManager dbm)
            : base(token, dbm)
        { }

        internal Material(Database db, TMaterial tmao)
            : base(db, tmao)
        { }

        internal Material(Database db, Int32 token)
            : base(db, token)
        { }

        public override string ToString()
        {
            // For example, Token 42 and name "Primer" give "42 - Primer"; an unsaved material
            // shows 0 as its token.
            return String.Format("{0} - {1}", Token, MaterialName);
        }

        /// <summary>
        /// Clears the given list in place and fills it with the non-archived children whose
        /// MaterialFK equals the current tMaterial key. For an unsaved material that key is 0, so
        /// only rows with MaterialFK 0 would match.
        /// </summary>
        private void LoadMaterialStockLocations(Database db, IList<MaterialStockLocation> list)
        {
            list.Clear();

            IQueryable<TMaterialStockLocation> q = null;

            q = from ttable in db.MaterialStockLocationTable
                where ttable.MaterialFK == this.tMaterial.MaterialPK
                    && ttable.IsArchived == false
                select ttable;

            if (q != null)
            {
                foreach (TMaterialStockLocation ttable in q)
                    list.Add(new MaterialStockLocation(db, ttable));
            }
        }
    }
}

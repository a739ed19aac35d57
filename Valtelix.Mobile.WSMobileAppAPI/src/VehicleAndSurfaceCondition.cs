/*
 * Maps the tblVehicle and tblSurfaceCondition tables through LINQ to SQL row classes, and wraps
 * each row in a MobileAppObject that the sync layer loads, saves, removes and lists. Each wrapper
 * holds one row object: its public properties read and write that row, and Token is the
 * database-generated key, which stays 0 until the first Save inserts the row. A vehicle also owns
 * its non-archived VehiclePlant rows. Loading a vehicle reloads them; saving it first submits the
 * vehicle so its key exists, then points every plant at that key and saves it; removing it removes
 * the plants before the vehicle row. The list methods filter on archive flag, key, modification
 * date or SequenceNumber, and the paged variant reports the last SequenceNumber it returned so the
 * caller can resume from there.
 */
using System;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Collections.Generic;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// LINQ to SQL row for tblVehicle. VehiclePK and TStamp are marked IsDbGenerated, so for new
    /// rows the database assigns them.
    /// </summary>
    [Table(Name = "tblVehicle")]
    internal class TVehicle : TMobileAppObject
    {
        /// <summary>
        /// Key assigned by the database. It is 0 on an unsaved row, which Vehicle.Save reads as a
        /// request to insert.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "VehiclePK", IsDbGenerated = true)]
        public int VehiclePK { get; set; }
        [Column(Name = "VehicleName")]
        public string VehicleName { get; set; }
        [Column(Name = "RegistrationNumber")]
        public string RegistrationNumber { get; set; }
        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }
        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }
        /// <summary>
        /// Row version filled in by the database. Copy does not carry it over, so copying a
        /// detached object onto a tracked row leaves the tracked row's own version in place.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TVehicle() : base() { }
        public TVehicle(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Copies every mapped value except TStamp from another TVehicle. Passing any other
        /// TMobileAppObject subtype fails the cast with InvalidCastException. Vehicle.Save uses
        /// this to push edited values onto the row the data context tracks.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.VehiclePK = ((TVehicle)mo).VehiclePK;
            this.VehicleName = ((TVehicle)mo).VehicleName;
            this.RegistrationNumber = ((TVehicle)mo).RegistrationNumber;
            this.IsArchived = ((TVehicle)mo).IsArchived;
            this.SequenceNumber = ((TVehicle)mo).SequenceNumber;
            this.DateModified = ((TVehicle)mo).DateModified;
        }
        /// <summary>
        /// Resets to the unsaved state: key 0, empty strings, not archived, DateTime.MinValue and
        /// no row version.
        /// </summary>
        public override void Clear()
        {
            this.VehiclePK = 0;
            this.VehicleName = "";
            this.RegistrationNumber = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
    }
    /// <summary>
    /// Public wrapper for one vehicle and its plants. All scalar state lives in tVehicle, so
    /// replacing that field, as Load and Save do, replaces the whole vehicle.
    /// </summary>
    public class Vehicle : MobileAppObject
    {
        /// <summary>
        /// Starts as an empty row so the properties work before any Load. Load and Save replace it
        /// with a row obtained from the data context.
        /// </summary>
        TVehicle tVehicle = new TVehicle();
        internal override void SetDirection() { this.mobileAppDirection = EMobileAppDirection.ClientToMobile; }

        /// <summary>
        /// Read-only key of the wrapped row. A value of 0 or less means the vehicle is not yet
        /// stored.
        /// </summary>
        public int Token { get { return tVehicle.VehiclePK; } }
        public string VehicleName
        {
            get { return tVehicle.VehicleName; }
            set { tVehicle.VehicleName = value; }
        }
        public string RegistrationNumber
        {
            get { return tVehicle.RegistrationNumber; }
            set { tVehicle.RegistrationNumber = value; }
        }
        public bool IsArchived
        {
            get { return tVehicle.IsArchived; }
            set { tVehicle.IsArchived = value; }
        }
        public long SequenceNumber
        {
            get { return tVehicle.SequenceNumber; }
            set { tVehicle.SequenceNumber = value; }
        }
        /// <summary>
        /// Set only by Save, which stamps DateTime.Now on every insert and update.
        /// </summary>
        public DateTime DateModified { get { return tVehicle.DateModified; } }
        public byte[] TStamp { get { return tVehicle.TStamp; } }

        //use IList not List
        private IList<VehiclePlant> _VehiclePlants = new List<VehiclePlant>();
        //public variables should be accessed as read-only, use Load() to load the data
        public IList<VehiclePlant> VehiclePlants { get { return _VehiclePlants; } }

        public Vehicle() : base() { }
        public Vehicle(int token) : base(token) { }
        public Vehicle(int token, DatabaseManager dbm) : base(token, dbm) { }
        internal Vehicle(Database db, TVehicle tmao) : base(db, tmao) { }
        internal Vehicle(Database db, int token) : base(db, token) { }

        /// <summary>
        /// Example: key 12 with name Van gives "12 - Van".
        /// </summary>
        public override string ToString() { return string.Format("{0} - {1}", this.Token, this.VehicleName); }

        /// <summary>
        /// Adopts the given row as this vehicle's state, then refills the plant list for that row's
        /// key, so the list matches the current row.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tVehicle = (TVehicle)tmao;
            LoadVehiclePlants(db, this._VehiclePlants);
        }
        /// <summary>
        /// Empties the given list and fills it with a VehiclePlant for every non-archived plant row
        /// whose VehicleFK equals this vehicle's key. For an unsaved vehicle (key 0) it matches
        /// plant rows whose VehicleFK is 0.
        /// </summary>
        private void LoadVehiclePlants(Database db, IList<VehiclePlant> list)
        {
            list.Clear();
            IQueryable<TVehiclePlant> ttableList = null;
            ttableList = from ttable in db.VehiclePlantTable
                         where ttable.VehicleFK == this.tVehicle.VehiclePK
                            && ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new VehiclePlant(db, ttable));
        }
        /// <summary>
        /// Looks up the row with this key and adopts it through Load(db, tmao), which also loads
        /// the plants. If no row matches, the current row and plant list stay as they were.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TVehicle> ttableList = null;
            ttableList = from ttable in db.VehicleTable
                         where ttable.VehiclePK == token
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    Load(db, ttable);
        }
        internal override int Save(Database db)
        {
            // New vehicle. The insert must be submitted before the plants are saved, because
            // SubmitChanges is what fills in the generated VehiclePK that each plant's VehicleFK
            // needs.
            if (this.Token <= 0)
            {
                TVehicle tSave = new TVehicle(tVehicle);
                // DateModified is stamped here, replacing any earlier value. GetList by date and
                // GetListForDeletion compare against this stamp.
                tSave.DateModified = DateTime.Now;
                db.VehicleTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tSave);
                // After this the wrapper holds the inserted, tracked row, so Token returns the new
                // key. For example, a vehicle with Token 0 might return 42 after its insert.
                tVehicle = tSave;
            }
            else
            {
                // Existing vehicle. Fetching the row the data context tracks means the copied
                // values become an update when SubmitChanges runs.
                TVehicle tSave = null;
                IQueryable<TVehicle> ttableList = null;
                ttableList = from ttable in db.VehicleTable
                             where ttable.VehiclePK == this.Token
                             select ttable;
                if (ttableList != null)
                    foreach (var ttable in ttableList)
                        tSave = ttable;
                // If the row was not found nothing is saved and an exception is thrown.
                if (tSave == null)
                    throw new Exception("Cannot save Vehicle: no row matches its Token");
                if (tSave != null)
                {
                    // Moves the wrapper's edited values onto the tracked row; the tracked row
                    // keeps its own TStamp.
                    tSave.Copy(tVehicle);
                    tSave.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                // Plants are saved only after the vehicle update is submitted, so an exception
                // from a plant leaves the vehicle change already stored.
                SetListObjectsForSave(db, tSave);
                tVehicle = tSave;
            }
            return this.Token;
        }
        /// <summary>
        /// Points every plant at the saved vehicle's key, rejects a plant without a stored Plant,
        /// copies an archived vehicle's flag down to its plants, saves each plant, and finally
        /// reloads the list from the database.
        /// </summary>
        private void SetListObjectsForSave(Database db, TVehicle tSave)
        {
            foreach (VehiclePlant vehicleplant in this._VehiclePlants)
            {
                // This amounts to assigning the key whenever it differs, including the unset value
                // 0. A plant that then fails the Plant check throws, which leaves earlier plants
                // in the list saved and later ones unsaved.
                if (vehicleplant.VehicleFK == 0
                   || vehicleplant.VehicleFK != tSave.VehiclePK)
                    vehicleplant.VehicleFK = tSave.VehiclePK;

                //should never be null at this point, but check again
                if (vehicleplant.Plant == null || vehicleplant.Plant.Token <= 0)
                    throw new Exception("Cannot save VehiclePlant with empty Plant");
                // Archiving cascades one way only: an archived vehicle archives its plants, but a
                // non-archived vehicle never clears a plant's flag.
                if (tSave.IsArchived)
                    vehicleplant.IsArchived = true;
                vehicleplant.Save(db);
            }
            //Must reload VehiclePlants after save, since VehiclePlant.Save may have changed its VehicleFK
            tVehicle = tSave;
            // tVehicle is set before the reload because LoadVehiclePlants filters on its key. The
            // reload keeps only non-archived rows, so if VehiclePlant.Save stored the cascaded
            // flag, those plants drop out of the list.
            LoadVehiclePlants(db, this._VehiclePlants);
        }

        /// <summary>
        /// Removes each loaded plant before the vehicle row, then submits the vehicle delete. Only
        /// plants in the list are removed, and Load puts only non-archived ones there.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (VehiclePlant vp in _VehiclePlants)
                vp.Remove(db);
            db.VehicleTable.DeleteOnSubmit(tVehicle);
            db.WS_DRS.SubmitChanges();
        }
        #region -- DB access methods --
        /// <summary>
        /// Purge candidates: archived vehicles whose DateModified is on or before the cutoff. A row
        /// archived by Save at time T qualifies for any cutoff at or after T.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> ttableList = null;
            ttableList = from ttable in db.VehicleTable
                         where ttable.DateModified <= olderThanModifiedDate
                         && ttable.IsArchived == true
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new Vehicle(db, ttable));
            return list;
        }
        /// <summary>
        /// All non-archived vehicles, in no set order.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> ttableList = null;
            ttableList = from ttable in db.VehicleTable
                         where ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new Vehicle(db, ttable));
            return list;
        }
        /// <summary>
        /// Non-archived vehicles whose key is equal to or above sinceToken, so the boundary row is
        /// included again. A sinceToken of 0 returns every non-archived vehicle.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> ttableList = null;
            ttableList = from ttable in db.VehicleTable
                         where (ttable.VehiclePK >= sinceToken)
                         && ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new Vehicle(db, ttable));
            return list;
        }
        /// <summary>
        /// Non-archived vehicles modified at or after the given time; the bound is inclusive.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> ttableList = null;
            ttableList = from ttable in db.VehicleTable
                         where (ttable.DateModified >= sinceModifiedDate)
                         && ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new Vehicle(db, ttable));
            return list;
        }
        /// <summary>
        /// A positive sequence number gives an incremental pull: rows strictly after it, archived
        /// ones included, so a client also learns about archivals. A value of 0 or less gives a
        /// first pull of non-archived rows only. Example: since 57 returns sequence 58 and up,
        /// archived or not; since 0 returns every non-archived row with sequence 0 or more.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> ttableList = null;
            
            if (sinceSequenceNumber > 0)
                ttableList = from ttable in db.VehicleTable
                             where (ttable.SequenceNumber > sinceSequenceNumber)                             
                             select ttable;
            else
                ttableList = from ttable in db.VehicleTable
                             where (ttable.SequenceNumber >= sinceSequenceNumber)
                             && ttable.IsArchived == false
                             select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new Vehicle(db, ttable));
            return list;
        }
        /// <summary>
        /// Paged form of the same filter: rows are sorted by SequenceNumber and cut to
        /// maxResultCount. topReturnedSequenceNumber is set to the last returned row's number, or
        /// left at the input when nothing matches. Example: with rows 101, 103 and 107, since 100
        /// and max 2 returns 101 and 103 with top 103; calling again with 103 returns 107.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> ttableList = null;
            // Defaulting to the input means an empty page leaves the caller's resume point
            // unchanged.
            topReturnedSequenceNumber = sinceSequenceNumber;
            if (sinceSequenceNumber > 0)
                ttableList = (from ttable in db.VehicleTable
                             where (ttable.SequenceNumber > sinceSequenceNumber)
                             orderby ttable.SequenceNumber ascending
                             select ttable).Take((int)maxResultCount);
            else
                ttableList = (from ttable in db.VehicleTable
                             where (ttable.SequenceNumber >= sinceSequenceNumber)
                             && ttable.IsArchived == false
                             orderby ttable.SequenceNumber ascending
                             select ttable).Take((int)maxResultCount);
            if (ttableList != null)
            {
                foreach (var ttable in ttableList)
                    list.Add(new Vehicle(db, ttable));
                // The query sorted ascending, so the last list entry holds the highest sequence
                // number in the page.
                if (list.Count > 0) //return last SN
                    topReturnedSequenceNumber = ((Vehicle)list[list.Count - 1]).SequenceNumber;
            }
            return list;
        }
        #endregion -- DB access methods --
    }

    /// <summary>
    /// LINQ to SQL row for tblSurfaceCondition, with the same generated key and row-version columns
    /// as the vehicle row.
    /// </summary>
    [Table(Name = "tblSurfaceCondition")]
    internal class TSurfaceCondition : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "SurfaceConditionPK", IsDbGenerated = true)]
        public int SurfaceConditionPK { get; set; }
        [Column(Name = "Condition")]
        public string Condition { get; set; }
        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }
        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TSurfaceCondition() : base() { }
        public TSurfaceCondition(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Copies every mapped value except TStamp. An argument that is not a TSurfaceCondition
        /// fails the cast.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.SurfaceConditionPK = ((TSurfaceCondition)mo).SurfaceConditionPK;
            this.Condition = ((TSurfaceCondition)mo).Condition;
            this.IsArchived = ((TSurfaceCondition)mo).IsArchived;
            this.SequenceNumber = ((TSurfaceCondition)mo).SequenceNumber;
            this.DateModified = ((TSurfaceCondition)mo).DateModified;
        }
        public override void Clear()
        {
            this.SurfaceConditionPK = 0;
            this.Condition = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
    }
    /// <summary>
    /// Wrapper for one surface condition. It follows the vehicle pattern but has no child rows, so
    /// Load, Save and Remove touch only its own row.
    /// </summary>
    public class SurfaceCondition : MobileAppObject
    {
        TSurfaceCondition tSurfaceCondition = new TSurfaceCondition();
        internal override void SetDirection() { this.mobileAppDirection = EMobileAppDirection.ClientToMobile; }

        public int Token { get { return tSurfaceCondition.SurfaceConditionPK; } }
        public string Condition
        {
            get { return tSurfaceCondition.Condition; }
            set { tSurfaceCondition.Condition = value; }
        }
        public bool IsArchived
        {
            get { return tSurfaceCondition.IsArchived; }
            set { tSurfaceCondition.IsArchived = value; }
        }
        public long SequenceNumber
        {
            get { return tSurfaceCondition.SequenceNumber; }
            set { tSurfaceCondition.SequenceNumber = value; }
        }
        public DateTime DateModified { get { return tSurfaceCondition.DateModified; } }
        public byte[] TStamp { get { return tSurfaceCondition.TStamp; } }

        public SurfaceCondition() : base() { }
        public SurfaceCondition(int token) : base(token) { }
        public SurfaceCondition(int token, DatabaseManager dbm) : base(token, dbm) { }
        internal SurfaceCondition(Database db, TSurfaceCondition tmao) : base(db, tmao) { }
        internal SurfaceCondition(Database db, int token) : base(db, token) { }

        public override string ToString() { return string.Format("{0} - {1}", this.Token, this.Condition); }

        /// <summary>
        /// Only adopts the row; there is nothing else to load.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tSurfaceCondition = (TSurfaceCondition)tmao;
        }
        /// <summary>
        /// If no row has this key, the current row stays in place.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TSurfaceCondition> ttableList = null;
            ttableList = from ttable in db.SurfaceConditionTable
                         where ttable.SurfaceConditionPK == token
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    Load(db, ttable);
        }
        /// <summary>
        /// When Token is 0 or less it inserts a copy stamped with DateModified and returns the
        /// generated key. Otherwise it copies the wrapper's values onto the tracked row and
        /// submits.
        /// </summary>
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                TSurfaceCondition tSave = new TSurfaceCondition(tSurfaceCondition);
                tSave.DateModified = DateTime.Now;
                db.SurfaceConditionTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                tSurfaceCondition = tSave;
            }
            else
            {
                TSurfaceCondition tSave = null;
                IQueryable<TSurfaceCondition> ttableList = null;
                ttableList = from ttable in db.SurfaceConditionTable
                             where ttable.SurfaceConditionPK == this.Token
                             select ttable;
                if (ttableList != null)
                    foreach (var ttable in ttableList)
                        tSave = ttable;
                // If the row is not found, nothing is copied and tSurfaceCondition is kept.
                if (tSave != null)
                {
                    tSave.Copy(tSurfaceCondition);
                    tSave.DateModified = DateTime.Now;
                }
                // SubmitChanges runs even when no row matched, and Token is then returned
                // unchanged.
                db.WS_DRS.SubmitChanges();
                if (tSave != null)
                    tSurfaceCondition = tSave;
            }
            return this.Token;
        }
        /// <summary>
        /// Deletes the wrapped row. DeleteOnSubmit needs a row the data context knows about, such
        /// as one obtained through Load or Save.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.SurfaceConditionTable.DeleteOnSubmit(tSurfaceCondition);
            db.WS_DRS.SubmitChanges();
        }
        #region -- DB access methods --
        /// <summary>
        /// Same purge rule as for vehicles: archived rows modified on or before the cutoff.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> ttableList = null;
            ttableList = from ttable in db.SurfaceConditionTable
                         where ttable.DateModified <= olderThanModifiedDate
                         && ttable.IsArchived == true
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new SurfaceCondition(db, ttable));
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> ttableList = null;
            ttableList = from ttable in db.SurfaceConditionTable
                         where ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new SurfaceCondition(db, ttable));
            return list;
        }
        /// <summary>
        /// Inclusive key bound, as in the vehicle version, so the row at sinceToken is returned
        /// again.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> ttableList = null;
            ttableList = from ttable in db.SurfaceConditionTable
                         where (ttable.SurfaceConditionPK >= sinceToken)
                         && ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new SurfaceCondition(db, ttable));
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> ttableList = null;
            ttableList = from ttable in db.SurfaceConditionTable
                         where (ttable.DateModified >= sinceModifiedDate)
                         && ttable.IsArchived == false
                         select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new SurfaceCondition(db, ttable));
            return list;
        }
        /// <summary>
        /// Same two-mode rule as for vehicles. A positive number returns later rows including
        /// archived ones; 0 or less returns non-archived rows only.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> ttableList = null;
            
            if (sinceSequenceNumber > 0)
                ttableList = from ttable in db.SurfaceConditionTable
                             where (ttable.SequenceNumber > sinceSequenceNumber)                             
                             select ttable;
            else
                ttableList = from ttable in db.SurfaceConditionTable
                             where (ttable.SequenceNumber >= sinceSequenceNumber)
                             && ttable.IsArchived == false
                             select ttable;
            if (ttableList != null)
                foreach (var ttable in ttableList)
                    list.Add(new SurfaceCondition(db, ttable));
            return list;
        }
        /// <summary>
        /// Paged form. topReturnedSequenceNumber becomes the highest sequence number returned, or
        /// stays at the input for an empty page.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> ttableList = null;
            topReturnedSequenceNumber = sinceSequenceNumber;
            if (sinceSequenceNumber > 0)
                ttableList = (from ttable in db.SurfaceConditionTable
                             where (ttable.SequenceNumber > sinceSequenceNumber)
                             orderby ttable.SequenceNumber ascending
                             select ttable).Take((int)maxResultCount);
            else
                ttableList = (from ttable in db.SurfaceConditionTable
                             where (ttable.SequenceNumber >= sinceSequenceNumber)
                             && ttable.IsArchived == false
                             orderby ttable.SequenceNumber ascending
                             select ttable).Take((int)maxResultCount);
            if (ttableList != null)
            {
                foreach (var ttable in ttableList)
                    list.Add(new SurfaceCondition(db, ttable));
                if (list.Count > 0) //return last SN
                    topReturnedSequenceNumber = ((SurfaceCondition)list[list.Count - 1]).SequenceNumber;
            }
            return list;
        }
        #endregion -- DB access methods --
    }
}

/*
 * Maps end-of-day records and their expected-DRS link rows to database tables through LINQ to SQL.
 * Each row is wrapped in a MobileAppObject subclass that loads, saves, removes and lists it.
 * EndOfDay holds a TEndOfDay row plus its related objects: an optional Operative and Timesheet
 * found by foreign key, expected-DRS rows matched on EndOfDayFK and EODTSequence, the DRS records
 * those rows point at by GUID and sequence, and checklist checks and vehicle materials keyed by
 * EndOfDayPK. Saving a new EndOfDay writes the Timesheet first so its key can go into the row,
 * then inserts the row so its key exists before children are stamped with it and saved. Removal
 * deletes children before the parent row, and the Timesheet last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Wraps one TEndOfDayExpectedDRS row linking an end-of-day record (EODGUID, EODTSequence and
    /// EndOfDayFK) to a DRS (DRSGUID and DRSTSequence). Every property reads or writes that row
    /// object directly, so changes reach the database only through Save.
    /// </summary>
    public class EndOfDayExpectedDRS : MobileAppObject
    {
        /// <summary>
        /// Sets the inherited direction field to MobileToClient; EndOfDay uses the same value.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }
        /// <summary>
        /// Backing row. It starts as an empty row so properties work before any Load, and Load(db,
        /// row) replaces the reference with the queried row object itself.
        /// </summary>
        private TEndOfDayExpectedDRS tEndOfDayDRS = new TEndOfDayExpectedDRS();

        #region Properties
        /// <summary>
        /// Primary key of the backing row; 0 or less means not yet inserted, which is how Save
        /// chooses insert over update.
        /// </summary>
        public Int32 Token { get { return tEndOfDayDRS.EndOfDayDRSPK; } }
        /// <summary>
        /// Exposed as a string but stored as a Guid, converted by the inherited FromGuid and ToGuid
        /// helpers; together with TSequence it is the key used by Load(db, guid, sequence).
        /// </summary>
        public String EndOfDayExpectedDRSGUID
        {
            get
            {
                return FromGuid(tEndOfDayDRS.EndOfDayDRSGUID);
            }
            set
            {
                tEndOfDayDRS.EndOfDayDRSGUID = ToGuid(value);
            }
        }
        public Int32 TSequence
        {
            get
            {
                return tEndOfDayDRS.TSequence;
            }
            set
            {
                tEndOfDayDRS.TSequence = value;
            }
        }



        /// <summary>
        /// GUID of the parent end-of-day record; EndOfDay.SetListObjectsForSave checks it against
        /// the parent's GUID but does not assign it.
        /// </summary>
        public String EODGUID
        {
            get
            {
                return FromGuid(tEndOfDayDRS.EODGUID);
            }
            set
            {
                tEndOfDayDRS.EODGUID = ToGuid(value);
            }
        }
        /// <summary>
        /// EndOfDay.Load matches this against the parent's TSequence, so a row with a different
        /// value is not loaded under that parent even when EndOfDayFK matches.
        /// </summary>
        public Int32 EODTSequence
        {
            get
            {
                return tEndOfDayDRS.EODTSequence;
            }
            set
            {
                tEndOfDayDRS.EODTSequence = value;
            }
        }
        /// <summary>
        /// Together with DRSTSequence, identifies the DRS row this link points at; EndOfDay.Load
        /// looks up DRSTable where DRSGUID and TSequence equal this pair.
        /// </summary>
        public String DRSGUID
        {
            get
            {
                return FromGuid(tEndOfDayDRS.DRSGUID);
            }
            set
            {
                tEndOfDayDRS.DRSGUID = ToGuid(value);
            }
        }
        public Int32 DRSTSequence
        {
            get
            {
                return tEndOfDayDRS.DRSTSequence;
            }
            set
            {
                tEndOfDayDRS.DRSTSequence = value;
            }
        }
        /// <summary>
        /// Foreign key to the parent's EndOfDayPK, assigned by EndOfDay.SetListObjectsForSave just
        /// before each save.
        /// </summary>
        internal Int32 EndOfDayFK
        {
            get
            {
                return tEndOfDayDRS.EndOfDayFK;
            }
            set
            {
                tEndOfDayDRS.EndOfDayFK = value;
            }
        }

        /// <summary>
        /// Read-only here; Save stamps DateTime.Now on the row it writes, and GetList(db, DateTime)
        /// filters on it.
        /// </summary>
        public DateTime DateModified { get { return tEndOfDayDRS.DateModified; } }
        #endregion

        #region Constructors
        public EndOfDayExpectedDRS() : base() { }
        public EndOfDayExpectedDRS(Int32 token) : base(token) { }
        public EndOfDayExpectedDRS(Int32 token, DatabaseManager dbm) : base(token, dbm) { }
        /// <summary>
        /// The (db, row) form is the one GetList and EndOfDay.Load use to wrap rows already fetched
        /// from the database.
        /// </summary>
        internal EndOfDayExpectedDRS(Database db, TEndOfDayExpectedDRS tmao) : base(db, tmao) { }
        internal EndOfDayExpectedDRS(Database db, Int32 token) : base(db, token) { }
        public EndOfDayExpectedDRS(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public EndOfDayExpectedDRS(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        #endregion

        #region Public methods
        /// <summary>
        /// Formats token, GUID and sequence; for example Token 12 and TSequence 3 give "12 -
        /// &lt;guid&gt;/3".
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0} - {1}/{2}", Token, EndOfDayExpectedDRSGUID, TSequence);
        }

        #endregion

        #region Internal methods
        /// <summary>
        /// Adopts the given row by reference, so later property writes change that same row object;
        /// an object of another type makes the cast throw InvalidCastException.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tEndOfDayDRS = (TEndOfDayExpectedDRS)tmao;
        }
        /// <summary>
        /// Applies every row with this primary key; when none matches, the current backing row is
        /// left as it was.
        /// </summary>
        internal override void Load(Database db, Int32 token)
        {

            IQueryable<TEndOfDayExpectedDRS> q = null;
            q = from ttable in db.EndOfDayExpectedDRSTable
                where ttable.EndOfDayDRSPK == token
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDayExpectedDRS t in q) Load(db, t);
            }
        }
        /// <summary>
        /// Looks up by GUID and sequence; if several rows match, each is applied in turn and the
        /// last one enumerated remains.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TEndOfDayExpectedDRS> q = null;
            q = from ttable in db.EndOfDayExpectedDRSTable
                where ttable.EndOfDayDRSGUID == tGuid && ttable.TSequence == tSequence
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDayExpectedDRS t in q) Load(db, t);
            }
        }
        /// <summary>
        /// Inserts when Token is 0 or less, otherwise updates the existing row, and returns Token,
        /// which after an insert holds the key read back from the inserted copy.
        /// </summary>
        internal override Int32 Save(Database db)
        {
            if (Token <= 0)
            {
                // Inserts a separate copy rather than the backing row and copies only its key
                // back. DateModified is stamped on the copy, so the backing row's own DateModified
                // keeps its old value after an insert.
                TEndOfDayExpectedDRS tsave = new TEndOfDayExpectedDRS(tEndOfDayDRS);
                tsave.DateModified = DateTime.Now;
                db.EndOfDayExpectedDRSTable.InsertOnSubmit(tsave);
                db.WS_DRS.SubmitChanges();
                // Read after SubmitChanges so the key set by the submitted insert is picked up.
                tEndOfDayDRS.EndOfDayDRSPK = tsave.EndOfDayDRSPK;
            }
            else
            {
                // Update path: fetches the tracked row with this key and copies all fields from
                // the backing row into it, so SubmitChanges writes them. If no row matches,
                // nothing is changed, but SubmitChanges is still called.
                TEndOfDayExpectedDRS ttemp = null;
                IQueryable<TEndOfDayExpectedDRS> q = null;


                q = from ttable in db.EndOfDayExpectedDRSTable
                    where ttable.EndOfDayDRSPK == Token
                    select ttable;

                if (q != null)
                {
                    foreach (TEndOfDayExpectedDRS t in q) ttemp = t;
                }
                if (ttemp != null)
                {
                    ttemp.Copy(tEndOfDayDRS);
                    ttemp.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
            }
            return Token;
        }
        /// <summary>
        /// Queues the backing row for deletion and submits at once, so each call is its own submit;
        /// EndOfDay.Remove calls this once per expected-DRS row.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.EndOfDayExpectedDRSTable.DeleteOnSubmit(tEndOfDayDRS);
            db.WS_DRS.SubmitChanges();
        }
        /// <summary>
        /// Returns every row in the table, each wrapped through the (db, row) constructor; unlike
        /// EndOfDay.GetList there is no archive filter.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDayExpectedDRS> q = null;
            q = from ttable in db.EndOfDayExpectedDRSTable
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDayExpectedDRS t in q)
                    ilistmao.Add(new EndOfDayExpectedDRS(db, t));
            }
            return ilistmao;
        }

        /// <summary>
        /// Inclusive lower bound on the key: sinceToken 5 returns rows with EndOfDayDRSPK 5, 6 and
        /// above.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDayExpectedDRS> q = null;
            q = from ttable in db.EndOfDayExpectedDRSTable
                where ttable.EndOfDayDRSPK >= sinceToken
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDayExpectedDRS t in q)
                    ilistmao.Add(new EndOfDayExpectedDRS(db, t));
            }
            return ilistmao;
        }

        /// <summary>
        /// Inclusive on DateModified, so a row stamped exactly at sinceModifiedDate is returned.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDayExpectedDRS> q = null;
            q = from ttable in db.EndOfDayExpectedDRSTable
                where ttable.DateModified >= sinceModifiedDate
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDayExpectedDRS t in q) 
                    ilistmao.Add(new EndOfDayExpectedDRS(db,t));
            }
            return ilistmao;
        }
        
        #endregion

    }
    /// <summary>
    /// LINQ to SQL mapping for tblEndOfDay. EndOfDayPK is generated by the database, so a new row's
    /// key is only known after SubmitChanges.
    /// </summary>
    [Table(Name = "tblEndOfDay")]
    internal class TEndOfDay : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "EndOfDayPK", IsDbGenerated = true)]
        public Int32 EndOfDayPK { get; set; }

        [Column(Name = "EODGUID")]
        public Guid EODGUID { get; set; }

        [Column(Name = "TSequence")]
        public Int32 TSequence { get; set; }

        [Column(Name = "IsArchived")]
        public Boolean IsArchived { get; set; }

        [Column(Name = "EODDate")]
        public DateTime EODDate { get; set; }

        [Column(Name = "OperativeFK")]
        public Int32 OperativeFK { get; set; }

        [Column(Name = "TimesheetFK")]
        public Int32 TimesheetFK { get; set; }

        [Column(Name = "MaterialMismatch")]
        public String MaterialMismatch { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        #region Constructors
        public TEndOfDay() : base() { }
        public TEndOfDay(TMobileAppObject mo) : base(mo) { }
        #endregion

        #region Methods
        /// <summary>
        /// Copies every mapped column from mo, including the primary key; mo must be a TEndOfDay or
        /// the cast throws. EndOfDay.Save relies on this to push the wrapper's state into the
        /// tracked row.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            EndOfDayPK = ((TEndOfDay)mo).EndOfDayPK;
            EODGUID = ((TEndOfDay)mo).EODGUID;
            TSequence = ((TEndOfDay)mo).TSequence;
            IsArchived = ((TEndOfDay)mo).IsArchived;
            EODDate = ((TEndOfDay)mo).EODDate;
            OperativeFK = ((TEndOfDay)mo).OperativeFK;
            TimesheetFK = ((TEndOfDay)mo).TimesheetFK;
            MaterialMismatch = ((TEndOfDay)mo).MaterialMismatch;
            DateModified = ((TEndOfDay)mo).DateModified;

        }
        /// <summary>
        /// Resets every column to a default: zeros, false, Guid.Empty, DateTime.MinValue and an
        /// empty string.
        /// </summary>
        public override void Clear()
        {
            EndOfDayPK = 0;

            EODGUID = Guid.Empty;

            TSequence = 0;

            IsArchived = false;


            EODDate = DateTime.MinValue;

            OperativeFK = 0;

            TimesheetFK = 0;


            MaterialMismatch = "";

            DateModified = DateTime.MinValue;
            
        }
        #endregion
    }
    /// <summary>
    /// Wraps one TEndOfDay row together with the related objects that Load fills in and that Save
    /// and Remove write or delete.
    /// </summary>
    public class EndOfDay : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }
        private TEndOfDay tEndOfDay = new TEndOfDay();
        /// <summary>
        /// Save uses only this object's Token, as OperativeFK; the Operative itself is neither
        /// saved nor removed from this class.
        /// </summary>
        private Operative _Operative = null;
        /// <summary>
        /// Unlike the Operative, the Timesheet is saved by SetObjectsForSave and removed by Remove.
        /// </summary>
        private Timesheet _Timesheet = null;
        /// <summary>
        /// Child lists. Load replaces each with a fresh list, discarding anything assigned through
        /// the setters, and Save and Remove walk whatever lists are current.
        /// </summary>
        private IList<EndOfDayExpectedDRS> _EndOfDayDRSs = new List<EndOfDayExpectedDRS>();
        private IList<DRS> _DRSs = new List<DRS>();
        private IList<VehicleChecklistCheck> _VehicleChecklistChecks = new List<VehicleChecklistCheck>();
        private IList<PlantDefectChecklistCheck> _PlantDefectChecklistChecks = new List<PlantDefectChecklistCheck>();
        private IList<VehicleMaterial> _VehicleMaterials = new List<VehicleMaterial>();
        #region Properties
        /// <summary>
        /// 0 or less marks an unsaved record; Save inserts in that case and updates otherwise.
        /// </summary>
        public Int32 Token { get { return tEndOfDay.EndOfDayPK; } }
        /// <summary>
        /// String view of the stored Guid; SetListObjectsForSave copies this value into each DRS's
        /// EODGUID.
        /// </summary>
        public String EODGUID
        {
            get
            {
                return FromGuid(tEndOfDay.EODGUID);
            }
            set
            {
                tEndOfDay.EODGUID = ToGuid(value);
            }
        }
        /// <summary>
        /// Load also matches this against each expected-DRS row's EODTSequence when gathering
        /// children.
        /// </summary>
        public Int32 TSequence
        {
            get
            {
                return tEndOfDay.TSequence;
            }
            set
            {
                tEndOfDay.TSequence = value;
            }
        }
        /// <summary>
        /// All three GetList overloads leave out archived records, and GetListForDeletion returns
        /// only archived ones.
        /// </summary>
        public Boolean IsArchived
        {
            get
            {
                return tEndOfDay.IsArchived;
            }
            set
            {
                tEndOfDay.IsArchived = value;
            }
        }
        public DateTime EODDate
        {
            get
            {
                return tEndOfDay.EODDate;
            }
            set
            {
                tEndOfDay.EODDate = value;
            }
        }

        public String MaterialMismatch
        {
            get
            {
                return tEndOfDay.MaterialMismatch;
            }
            set
            {
                tEndOfDay.MaterialMismatch = value;
            }
        }
        public Operative Operative
        {
            get
            {
                return _Operative;
            }
            set
            {
                _Operative = value;
            }
        }
        public Timesheet Timesheet
        {
            get
            {
                return _Timesheet;
            }
            set
            {
                _Timesheet = value;
            }
        }
        public DateTime DateModified { get { return tEndOfDay.DateModified; } }
        /// <summary>
        /// The setters replace the list reference, so the caller's list is shared with this object,
        /// not copied.
        /// </summary>
        public IList<EndOfDayExpectedDRS> ExpectedDRSs
        {
            get 
            {
                return _EndOfDayDRSs; 
            }
            set
            {
                _EndOfDayDRSs = value;
            }
        }
        public IList<DRS> DRSs
        {
            get
            {
                return _DRSs;
            }
            set
            {
                _DRSs = value;
            }
        }
        public IList<VehicleChecklistCheck> VehicleChecklistChecks
        {
            get
            {
                return _VehicleChecklistChecks;
            }
            set
            {
                _VehicleChecklistChecks = value;
            }
        }
        public IList<PlantDefectChecklistCheck> PlantDefectChecklistChecks
        {
            get
            {
                return _PlantDefectChecklistChecks;
            }
            set
            {
                _PlantDefectChecklistChecks = value;
            }
        }
        public IList<VehicleMaterial> VehicleMaterials
        {
            get
            {
                return _VehicleMaterials;
            }
            set
            {
                _VehicleMaterials = value;
            }
        }
        #endregion

        #region Constructors
        public EndOfDay() : base() { }
        public EndOfDay(Int32 token) : base(token) { }
        public EndOfDay(Int32 token, DatabaseManager dbm) : base(token, dbm) { }
        internal EndOfDay(Database db, TEndOfDay tmao) : base(db, tmao) { }
        internal EndOfDay(Database db, Int32 token) : base(db, token) { }
        public EndOfDay(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public EndOfDay(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }
        #endregion

        #region Public methods
        public override String ToString()
        {
            return String.Format("{0} - {1}/{2}", Token, EODGUID, TSequence);
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Adopts the row by reference and rebuilds all related state from the database, so any
        /// related objects or lists set before the call are dropped.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tEndOfDay = (TEndOfDay)tmao;
            _Operative = null;
            _Timesheet = null;
            // A foreign key of 0 or less means no related object, and the field stays null.
            if (tEndOfDay.OperativeFK > 0)
                _Operative = new Operative(db, tEndOfDay.OperativeFK);
            if (tEndOfDay.TimesheetFK > 0)
                _Timesheet = new Timesheet(db, tEndOfDay.TimesheetFK);
            _EndOfDayDRSs = new List<EndOfDayExpectedDRS>();
            _DRSs = new List<DRS>();

            IQueryable<TEndOfDayExpectedDRS> q = null;

            // Expected-DRS rows must match both the parent key and its TSequence.
            q = from ttable in db.EndOfDayExpectedDRSTable
                where ttable.EndOfDayFK == tEndOfDay.EndOfDayPK &&
                  ttable.EODTSequence == tEndOfDay.TSequence
                select ttable;

            if (q != null)
            {
                foreach (TEndOfDayExpectedDRS t in q)
                {
                    _EndOfDayDRSs.Add(new EndOfDayExpectedDRS(db, t));
                    IQueryable<TDRS> qq = null;
                    // For each expected row, the DRS is looked up by GUID and sequence. DRSs
                    // therefore follows the order of ExpectedDRSs; an expected row with no
                    // matching DRS adds nothing, and two expected rows naming the same DRS add it
                    // twice.
                    qq = from ttable in db.DRSTable
                         where ttable.DRSGUID == t.DRSGUID &&
                               ttable.TSequence == t.DRSTSequence
                         select ttable;
                    if (qq != null)
                    {
                        foreach (TDRS tt in qq)
                            _DRSs.Add(new DRS(db, tt));
                    }
                }
            }

            // Vehicle checklist checks, plant defect checks and vehicle materials are matched on
            // EndOfDayPK alone, with no sequence check.
            _VehicleChecklistChecks = new List<VehicleChecklistCheck>();
            IQueryable<TVehicleChecklistCheck> qvcc = null;
            qvcc = from ttable in db.VehicleChecklistCheckTable
                   where ttable.EndOfDayFK == tEndOfDay.EndOfDayPK
                   select ttable;
            if (q != null)
            {
                foreach (TVehicleChecklistCheck t in qvcc)
                    _VehicleChecklistChecks.Add(new VehicleChecklistCheck(db, t));
            }

            _PlantDefectChecklistChecks = new List<PlantDefectChecklistCheck>();
            IQueryable<TPlantDefectChecklistCheck> qpdcc = null;
            qpdcc = from ttable in db.PlantDefectChecklistCheckTable
                   where ttable.EndOfDayFK == tEndOfDay.EndOfDayPK
                   select ttable;
            if (q != null)
            {
                foreach (TPlantDefectChecklistCheck t in qpdcc)
                    _PlantDefectChecklistChecks.Add(new PlantDefectChecklistCheck(db, t));
            }

            _VehicleMaterials = new List<VehicleMaterial>();
            IQueryable<TVehicleMaterial> qvm = null;
            qvm = from ttable in db.VehicleMaterialTable
                   where ttable.EODFK == tEndOfDay.EndOfDayPK
                   select ttable;
            if (q != null)
            {
                foreach (TVehicleMaterial t in qvm)
                    _VehicleMaterials.Add(new VehicleMaterial(db, t));
            }
        }
        /// <summary>
        /// Applies each row with this key; with no match, the object keeps its current state and
        /// related lists.
        /// </summary>
        internal override void Load(Database db, Int32 token)
        {
            IQueryable<TEndOfDay> q = null;
            q = from ttable in db.EndOfDayTable
                where ttable.EndOfDayPK == token
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDay t in q) Load(db, t);
            }
        }
        /// <summary>
        /// Every row with this GUID and sequence is loaded in turn, so with duplicates the state
        /// from the last one enumerated remains.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TEndOfDay> q = null;
            q = from ttable in db.EndOfDayTable
                where ttable.EODGUID == tGuid && ttable.TSequence == tSequence
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDay t in q) Load(db, t);
            }
        }

        /// <summary>
        /// Insert order matters. The Timesheet is saved first so its key lands in the copy, and the
        /// row is submitted so its generated EndOfDayPK exists. Only then are children stamped with
        /// it and saved, and Token is set last.
        /// </summary>
        internal override Int32 Save(Database db)
        {
            if (Token <= 0)
            {
                SetObjectsForSave(db);
                // The insert uses a copy, and the wrapper's own row learns only the new key, so
                // its DateModified and OperativeFK are not updated by an insert.
                TEndOfDay tsave = new TEndOfDay(tEndOfDay);
                tsave.DateModified = DateTime.Now;
                tsave.OperativeFK = _Operative != null ? _Operative.Token : 0;

                db.EndOfDayTable.InsertOnSubmit(tsave);
                db.WS_DRS.SubmitChanges();
                // tsave now carries the generated key, which SetListObjectsForSave writes into
                // each child's foreign key; tEndOfDay.EndOfDayPK is still unset at this point.
                SetListObjectsForSave(db, tsave);
                tEndOfDay.EndOfDayPK = tsave.EndOfDayPK;
            }
            else
            {
                // Update path: loads the tracked row for Token and throws when none exists.
                TEndOfDay ttemp = null;
                IQueryable<TEndOfDay> q = null;

                q = from ttable in db.EndOfDayTable
                    where ttable.EndOfDayPK == Token
                    select ttable;

                if (q != null)
                {
                    foreach (TEndOfDay t in q)
                    {
                        ttemp = t;
                    }
                }
                if (ttemp == null)
                    throw new Exception("Cannot save EndOfDay: no row matches its Token");
                if (ttemp != null)
                {
                    // Copy runs before SetObjectsForSave, so it carries the old TimesheetFK. The
                    // key is copied again after the Timesheet is saved, which matters when the
                    // Timesheet is new and only gets its key then.
                    ttemp.Copy(tEndOfDay);
                    ttemp.OperativeFK = _Operative != null ? _Operative.Token : 0;
                    ttemp.DateModified = DateTime.Now;
                }

                SetObjectsForSave(db);
                if (ttemp != null)
                    ttemp.TimesheetFK = tEndOfDay.TimesheetFK;
                // The parent row is submitted before the children are saved, and the children are
                // then stamped from ttemp's EndOfDayPK.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, ttemp);
            }
            return Token;
        }
        /// <summary>
        /// Saves the Timesheet, if there is one, and records its Token as TimesheetFK on the
        /// wrapper's row; with no Timesheet, the existing TimesheetFK is left unchanged.
        /// </summary>
        private void SetObjectsForSave(Database db)
        {
            if (_Timesheet != null)
            {
                _Timesheet.Save(db);
                tEndOfDay.TimesheetFK = _Timesheet.Token;
            }
        }
        /// <summary>
        /// Attaches each child list to tSave and saves it, in the order DRSs, expected DRSs,
        /// vehicle checks, plant defect checks, vehicle materials. A child already tied to a
        /// different parent throws, and children earlier in the loops have already been saved by
        /// then.
        /// </summary>
        private void SetListObjectsForSave(Database db, TEndOfDay tSave)
        {
            foreach (DRS tmao in _DRSs)
            {
                // DRS ownership is decided by GUID string: blank, Guid.Empty or this record's GUID
                // are accepted and anything else throws. The DRS then takes this record's EODGUID
                // rather than a numeric key.
                if (tmao.EODGUID != "" && tmao.EODGUID != Guid.Empty.ToString() && tmao.EODGUID != FromGuid(tSave.EODGUID))
                    throw new Exception("object DRS already has a parent object");
                tmao.EODGUID = this.EODGUID;
                tmao.Save(db);
            }
            foreach (EndOfDayExpectedDRS tmao in _EndOfDayDRSs)
            {
                // Expected DRSs use the same GUID check, but only their EndOfDayFK is assigned;
                // their EODGUID and EODTSequence stay as they were.
                if (tmao.EODGUID != "" && tmao.EODGUID != Guid.Empty.ToString() && tmao.EODGUID != FromGuid(tSave.EODGUID))
                    throw new Exception("object EndOfDayExpectedDRS already has a parent object");
                tmao.EndOfDayFK = tSave.EndOfDayPK;
                tmao.Save(db);
            }
            foreach (VehicleChecklistCheck tmao in _VehicleChecklistChecks)
            {
                // Integer-keyed children accept 0 or this record's key; for example, a check with
                // EndOfDayFK 7 saved under record 9 throws.
                if (tmao.EndOfDayFK != 0 && tmao.EndOfDayFK != tSave.EndOfDayPK)
                    throw new Exception("object VehicleChecklistCheck already has a parent object");
                tmao.EndOfDayFK = tSave.EndOfDayPK;
                tmao.Save(db);
            }
            foreach (PlantDefectChecklistCheck tmao in _PlantDefectChecklistChecks)
            {
                if (tmao.EndOfDayFK != 0 && tmao.EndOfDayFK != tSave.EndOfDayPK)
                    throw new Exception("object PlantDefectChecklistCheck already has a parent object");
                tmao.EndOfDayFK = tSave.EndOfDayPK;
                tmao.Save(db);
            }

           foreach (VehicleMaterial tmao in _VehicleMaterials)
            {
                if (tmao.EODFK != 0 && tmao.EODFK != tSave.EndOfDayPK)
                    throw new Exception("object VehicleMaterial already has a parent object");
                tmao.EODFK = tSave.EndOfDayPK;
                tmao.Save(db);
            }
        }
        /// <summary>
        /// Deletes dependants before the record: the Timesheet's TimesheetDRSOperatives, then
        /// expected DRSs, DRSs, checks and materials, then the record itself, and finally the
        /// Timesheet, ending with one SubmitChanges. Only objects held in the lists and the
        /// Timesheet are removed; rows never loaded into them are not touched.
        /// </summary>
        internal override void Remove(Database db)
        {
            if (_Timesheet != null)
            {
                foreach (TimesheetDRSOperative tdo in _Timesheet.TimesheetDRSOperatives)
                    tdo.Remove(db);
            }

            foreach (EndOfDayExpectedDRS tmao in _EndOfDayDRSs)
                tmao.Remove(db);
            foreach (DRS tmao in _DRSs)
                tmao.Remove(db);

            foreach (VehicleChecklistCheck tmao in _VehicleChecklistChecks)
                tmao.Remove(db);
            foreach (PlantDefectChecklistCheck tmao in _PlantDefectChecklistChecks)
                tmao.Remove(db);
            foreach (VehicleMaterial tmao in _VehicleMaterials)
                tmao.Remove(db);
            db.EndOfDayTable.DeleteOnSubmit(tEndOfDay);
            if (_Timesheet != null)
                _Timesheet.Remove(db);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Selects archived records last modified at or before the cutoff, each wrapped through the
        /// (db, row) constructor.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDay> q = null;
            q = from ttable in db.EndOfDayTable
                where ttable.DateModified <= olderThanModifiedDate &&
                      ttable.IsArchived == true
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDay t in q)
                    ilistmao.Add(new EndOfDay(db, t));
            }
            return ilistmao;
        }

        /// <summary>
        /// Returns every record that is not archived.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDay> q = null;
            q = from ttable in db.EndOfDayTable
                where ttable.IsArchived == false
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDay t in q)
                    ilistmao.Add(new EndOfDay(db, t));
            }
            return ilistmao;
        }

        /// <summary>
        /// Combines an inclusive key bound with the archive filter: sinceToken 10 returns
        /// unarchived records with key 10 and above.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDay> q = null;
            q = from ttable in db.EndOfDayTable
                where ttable.EndOfDayPK >= sinceToken &&
                      ttable.IsArchived == false
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDay t in q)
                    ilistmao.Add(new EndOfDay(db, t));
            }
            return ilistmao;
        }

        /// <summary>
        /// Inclusive on DateModified and limited to unarchived records; a record stamped exactly at
        /// the cutoff is included.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> ilistmao = new List<MobileAppObject>();
            IQueryable<TEndOfDay> q = null;
            q = from ttable in db.EndOfDayTable
                where ttable.DateModified >= sinceModifiedDate &&
                      ttable.IsArchived == false
                select ttable;
            if (q != null)
            {
                foreach (TEndOfDay t in q)
                    ilistmao.Add(new EndOfDay(db, t));
            }
            return ilistmao;
        }

        #endregion
    }
}

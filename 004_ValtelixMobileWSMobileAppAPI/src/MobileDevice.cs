/*
 * Wraps rows of a device whitelist table, an incident table and an incident report table in
 * objects that the API loads, saves, removes and lists through overrides of MobileAppObject, and
 * maps a data table row for file metadata. Each wrapper holds one private mapped row object, and
 * its public properties read and write that row directly, so edits stay in memory until Save is
 * called. Save inserts when the token is zero or negative; otherwise it finds the stored row by
 * key, copies the held values onto it and submits. Every listing method builds a new wrapper for
 * each matching row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Wrapper over one whitelist row. The rows are submitted through db.OMC, while the incident
    /// and report classes submit through db.WS_DRS.
    /// </summary>
    public class MobileDevice : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        #region Properties

        /// <summary>
        /// The key is cast to int before it is returned. A value of zero or less means the row has
        /// not been saved, and Save relies on that to choose between insert and update.
        /// </summary>
        public int Token
        {
            get { return (int)tWhiteList._id; }
        }

        public string DeviceID
        {
            get { return tWhiteList.DeviceID; }
            set { tWhiteList.DeviceID = value; }
        }

        public string DeviceDetails
        {
            get { return tWhiteList.DeviceDetails; }
            set { tWhiteList.DeviceDetails = value; }
        }

        public bool Whitelisted
        {
            get { return tWhiteList.Whitelisted; }
            set { tWhiteList.Whitelisted = value; }
        }

        public DateTime DateAdded
        {
            get { return tWhiteList.DateAdded; }
        }

        public bool IsArchived
        {
            get { return tWhiteList.IsArchived; }
            set { tWhiteList.IsArchived = value; }
        }

        public DateTime DateModified
        {
            get { return tWhiteList.UpdatedDate; }
        }

        #endregion

        /// <summary>
        /// The row that backs every property. It starts as an empty instance, so the properties can
        /// be read before anything is loaded. Load and Save replace it with the row object used by
        /// the query or the insert.
        /// </summary>
        private TWhiteList tWhiteList = new TWhiteList();

        public MobileDevice()
            : base()
        {
        }

        public MobileDevice(int token)
            : base(token)
        {
        }

        public MobileDevice(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal MobileDevice(Database db, TWhiteList tmao)
            : base(db, tmao)
        {
        }

        internal MobileDevice(Database db, int token)
            : base(db, token)
        {
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, DeviceID);
        }

        /// <summary>
        /// Keeps the given row object itself rather than a copy, so later property sets change that
        /// row directly.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tWhiteList = (TWhiteList)tmao; // set current class to TWhiteList
        }

        /// <summary>
        /// Loads the row whose _id equals token. If several rows matched, the last one enumerated
        /// would win. If none match, the current row is left as it was.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TWhiteList> q = null;
            q = from ttable in db.OMC_WhiteListTable where ttable._id == token select ttable;
            if (q != null)
            {
                foreach (TWhiteList tn in q)
                    this.Load(db, tn);
            }
        }

        /// <summary>
        /// Returns the token after the write. For a new row it is read from the object that was
        /// just submitted; for an update it is the token this object already had.
        /// </summary>
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // _id is empty - assume new row
                TWhiteList TmObNew = new TWhiteList(this.tWhiteList);
                // The current time is stamped once and reused for the added, updated and inserted
                // dates, so all of them match for a new row.
                TmObNew.UpdatedDate = DateTime.Now;
                TmObNew.DateAdded = TmObNew.UpdatedDate;
                TmObNew.UpdatedDate = TmObNew.UpdatedDate;
                TmObNew.InsertedDate = TmObNew.UpdatedDate;
                TmObNew.UpdatedBy = 0;
                TmObNew.InsertedBy = 0;
                // The application id comes from the project settings, not from anything the caller
                // set.
                TmObNew.ApplicationID = Properties.Settings.Default.ApplicationID;
                // An archived device is never stored as whitelisted, whatever the caller set. The
                // update path applies the same rule.
                if (TmObNew.IsArchived)
                    TmObNew.Whitelisted = false;
                db.OMC_WhiteListTable.InsertOnSubmit(TmObNew);
                db.OMC.SubmitChanges();
                // The inserted row object replaces the held row, so Token and the dates now
                // reflect what was submitted.
                this.tWhiteList = TmObNew; // rather than set to a newly inserted record - let client work with last saved record.
            }
            else
            {
                // existing record - try to update record
                TWhiteList tmOb = null;
                IQueryable<TWhiteList> q = null;
                // Looks up the stored row by the current token. If no row has that token, nothing
                // is copied and SubmitChanges still runs, and the unchanged token is returned.
                q = from ttable in db.OMC_WhiteListTable where ttable._id == this.Token select ttable;
                if (q != null)
                {
                    foreach (TWhiteList tn in q)
                        tmOb = tn;
                }
                if (tmOb != null)
                {
                    // Copy moves the held values onto the tracked row, so the change is picked up
                    // by SubmitChanges.
                    tmOb.Copy(this.tWhiteList);
                    if (tmOb.IsArchived)
                        tmOb.Whitelisted = false;
                    tmOb.UpdatedDate = DateTime.Now;
                }
                // update...
                db.OMC.SubmitChanges();
                // Only when a row was found does the held row switch to the tracked row, which
                // carries the new UpdatedDate.
                if (tmOb != null)
                    this.tWhiteList = tmOb; // rather than set to a newly inserted record - let client work with last saved record.
            }
            // return token
            return this.Token;
        }

        /// <summary>
        /// Deletes the held row object and submits at once. Whether that succeeds depends on the
        /// context being able to treat this object as the stored row.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.OMC_WhiteListTable.DeleteOnSubmit(this.tWhiteList);
            db.OMC.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TWhiteList> q = null;
            // Returns every non-archived device. Archived rows are left out of all three GetList
            // overloads.
            q = from ttable in db.OMC_WhiteListTable where ttable.IsArchived == false select ttable;
            if (q != null)
            {
                foreach (TWhiteList tn in q)
                    output.Add(new MobileDevice(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TWhiteList> q = null;
            // The token bound is inclusive. A sinceToken of 5 returns rows with _id 5, 6 and so
            // on, so a caller paging by last token gets that row again.
            q = from ttable in db.OMC_WhiteListTable where ttable._id >= sinceToken && ttable.IsArchived == false select ttable;
            if (q != null)
            {
                foreach (TWhiteList tn in q)
                    output.Add(new MobileDevice(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TWhiteList> q = null;
            // The date bound is inclusive as well, and it compares against UpdatedDate, which Save
            // sets to DateTime.Now on each write.
            q = from ttable in db.OMC_WhiteListTable where ttable.UpdatedDate >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (q != null)
            {
                foreach (TWhiteList tn in q)
                    output.Add(new MobileDevice(db, tn));
            }
            return output;
        }
    }

    /// <summary>
    /// LINQ to SQL mapping of an incident row. The column behind the Incendent property is named
    /// with that spelling.
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "tblIncident")]
    internal class TIncident : TMobileAppObject
    {
        [System.Data.Linq.Mapping.Column(IsPrimaryKey = true, Name = "IncidentPK", IsDbGenerated = true)]
        public int IncidentPK { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "Incendent")]
        public string Incendent { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Generated by the database. Copy does not transfer it, so copying onto a tracked row
        /// leaves its stored stamp alone.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TIncident()
            : base()
        {
        }

        public TIncident(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Casts the argument to TIncident, so passing another row type throws
        /// InvalidCastException. All mapped values except TStamp are copied, including the key.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.IncidentPK = ((TIncident)mo).IncidentPK;
            this.Incendent = ((TIncident)mo).Incendent;
            this.IsArchived = ((TIncident)mo).IsArchived;
            this.SequenceNumber = ((TIncident)mo).SequenceNumber;
            this.DateModified = ((TIncident)mo).DateModified;
        }

        /// <summary>
        /// Resets the values to their empty defaults, with an empty string for the text and
        /// DateTime.MinValue for the date, and drops the stamp.
        /// </summary>
        public override void Clear()
        {
            this.IncidentPK = 0;
            this.Incendent = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = System.DateTime.MinValue;
            this.TStamp = null;
        }
    }

    /// <summary>
    /// Wrapper over one incident row. It offers the same load, save and list operations as
    /// MobileDevice, plus sequence-number paging and a query for old archived rows.
    /// </summary>
    public class Incident : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }
        #region Properties
        /// <summary>
        /// Reads the database-generated key directly. Zero means the incident has not been inserted
        /// yet.
        /// </summary>
        public int Token
        {
            get { return tIncident.IncidentPK; }
        }

        public string Incendent
        {
            get
            {
                return this.tIncident.Incendent;
            }
            set
            {
                this.tIncident.Incendent = value;
            }
        }

        public bool IsArchived
        {
            get
            {
                return this.tIncident.IsArchived;
            }
            set
            {
                this.tIncident.IsArchived = value;
            }
        }

        public long SequenceNumber
        {
            get
            {
                return this.tIncident.SequenceNumber;
            }
            set
            {
                this.tIncident.SequenceNumber = value;
            }
        }

        public DateTime DateModified
        {
            get
            {
                return this.tIncident.DateModified;
            }
        }


        public byte[] TStamp
        {
            get { return tIncident.TStamp; }
        }

        #endregion

        #region Member variables
        /// <summary>
        /// Backing row for all properties. Load and Save replace it with the row object that was
        /// queried or inserted.
        /// </summary>
        private TIncident tIncident = new TIncident();
        #endregion

        public Incident()
            : base()
        {
        }

        public Incident(int token)
            : base(token)
        {
        }

        public Incident(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal Incident(Database db, TIncident tmao)
            : base(db, tmao)
        {
        }

        internal Incident(Database db, int token)
            : base(db, token)
        {
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tIncident = (TIncident)tmao; // set current class to TIncident
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, Incendent);
        }

        /// <summary>
        /// Same lookup pattern as MobileDevice.Load, keyed on IncidentPK. If no row matches, the
        /// held row stays unchanged.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TIncident> q = null;
            q = from ttable in db.IncidentTable where ttable.IncidentPK == token select ttable;
            if (q != null)
            {
                foreach (TIncident tn in q)
                    this.Load(db, tn);
            }
        }

        /// <summary>
        /// Only DateModified is stamped here. SequenceNumber is stored exactly as the caller set
        /// it.
        /// </summary>
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // PK is empty - assume new row
                TIncident TmObNew = new TIncident(this.tIncident);
                TmObNew.DateModified = System.DateTime.Now;
                db.IncidentTable.InsertOnSubmit(TmObNew);
                db.WS_DRS.SubmitChanges();
                // Switching to the inserted object lets Token return the key the database assigned
                // on submit.
                this.tIncident = TmObNew; // rather than set to a newly inserted record - let client work with last saved record.
            }
            else
            {
                // try to update record
                TIncident tmOb = null;
                IQueryable<TIncident> q = null;
                q = from ttable in db.IncidentTable where ttable.IncidentPK == this.Token select ttable;
                if (q != null)
                {
                    foreach (TIncident tn in q)
                        tmOb = tn;
                }
                if (tmOb != null)
                {
                    // Copy also writes IncidentPK, but it writes the same key that was used to
                    // find the row, so the key does not change.
                    tmOb.Copy(this.tIncident);
                    tmOb.DateModified = System.DateTime.Now;
                }
                // update...
                db.WS_DRS.SubmitChanges();
                if (tmOb != null)
                    this.tIncident = tmOb; // rather than set to a newly inserted record - let client work with last saved record.
            }
            // return token
            return this.Token;
        }

        /// <summary>
        /// Deletes the held row and submits in one step.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.IncidentTable.DeleteOnSubmit(this.tIncident);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Selects archived incidents whose DateModified is at or before the cutoff. Both bounds
        /// must hold, so an old incident that is not archived is never returned.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncident> q = null;
            // Unlike the GetList overloads, this query requires IsArchived to be true.
            q = from ttable in db.IncidentTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (q != null)
            {
                foreach (TIncident tn in q)
                    output.Add(new Incident(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncident> q = null;
            q = from ttable in db.IncidentTable where ttable.IsArchived == false select ttable;
            if (q != null)
            {
                foreach (TIncident tn in q)
                    output.Add(new Incident(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncident> q = null;
            // Inclusive token bound, non-archived only, the same as for devices.
            q = from ttable in db.IncidentTable where ttable.IncidentPK >= sinceToken && ttable.IsArchived == false select ttable;
            if (q != null)
            {
                foreach (TIncident tn in q)
                    output.Add(new Incident(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncident> q = null;
            q = from ttable in db.IncidentTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (q != null)
            {
                foreach (TIncident tn in q)
                    output.Add(new Incident(db, tn));
            }
            return output;
        }

        /// <summary>
        /// Chooses its filter by the starting number. With a positive number it returns rows
        /// strictly above it, archived rows included, so archivals made after that point are
        /// returned too. With zero or less it returns only non-archived rows at or above it, which
        /// serves as a full first load.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncident> q = null;
            if (sinceSequenceNumber > 0)
            {
                // The positive case has no archive filter. For a start of 42, rows 43 and up are
                // returned whether archived or not.
                q = from ttable in db.IncidentTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            }
            else
            {
                q = from ttable in db.IncidentTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable;
            }
            if (q != null)
            {
                foreach (TIncident tn in q)
                    output.Add(new Incident(db, tn));
            }
            return output;
        }

        /// <summary>
        /// The paged form of the sequence query. Rows are sorted by ascending SequenceNumber, and
        /// at most maxResultCount are taken. The out value gives the caller the number to pass into
        /// the next call.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // If nothing is returned, the out value stays at the input, so the next call repeats
            // the same request.
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncident> q = null;
            if (sinceSequenceNumber > 0)
            {
                // Ordering before Take makes each page contiguous. With a start of 100, a maximum
                // of 3 and rows 101, 105, 110 and 120, this returns 101, 105 and 110.
                q = (from ttable in db.IncidentTable where ttable.SequenceNumber > sinceSequenceNumber select ttable).OrderBy(p => p.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                q = (from ttable in db.IncidentTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable).OrderBy(p => p.SequenceNumber).Take((int)maxResultCount);
            }
            if (q != null)
            {
                foreach (TIncident tn in q)
                    output.Add(new Incident(db, tn));

                // The last element holds the highest sequence number because of the ascending
                // order. In the example above the out value is 110, and the next call returns 120.
                if (output.Count > 0)
                    topReturnedSequenceNumber = ((Incident)output[output.Count - 1]).SequenceNumber;
            }

            return output;
        }
    }

    /// <summary>
    /// LINQ to SQL mapping of an incident report. IncidentFK is nullable, and null means no
    /// incident is linked.
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "tblIncidentReport")]
    internal class TIncidentReport : TMobileAppObject
    {
        [System.Data.Linq.Mapping.Column(IsPrimaryKey = true, Name = "IncidentReportPK", IsDbGenerated = true)]
        public int IncidentReportPK { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "IncidentReportGUID")]
        public Guid IncidentReportGUID { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "TimesheetFK")]
        public int TimesheetFK { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "IncidentDate")]
        public DateTime IncidentDate { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "IncidentFK")]
        public int? IncidentFK { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "OtherIncident")]
        public string OtherIncident { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        public TIncidentReport()
            : base()
        {
        }

        public TIncidentReport(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Casts to TIncidentReport and copies every mapped column, including the key and
        /// IncidentFK. Save then overwrites IncidentFK from the linked Incident object.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.IncidentReportPK = ((TIncidentReport)mo).IncidentReportPK;
            this.IncidentReportGUID = ((TIncidentReport)mo).IncidentReportGUID;
            this.TSequence = ((TIncidentReport)mo).TSequence;
            this.TimesheetFK = ((TIncidentReport)mo).TimesheetFK;
            this.IncidentFK = ((TIncidentReport)mo).IncidentFK;
            this.IncidentDate = ((TIncidentReport)mo).IncidentDate;
            this.OtherIncident = ((TIncidentReport)mo).OtherIncident;
            this.DateModified = ((TIncidentReport)mo).DateModified;
        }

        /// <summary>
        /// Resets the values to empty defaults, with IncidentFK set to null, meaning no incident.
        /// </summary>
        public override void Clear()
        {
            this.IncidentReportPK = 0;
            this.IncidentReportGUID = Guid.Empty;
            this.TSequence = 0;
            this.TimesheetFK = 0;
            this.IncidentFK = null;
            this.IncidentDate = DateTime.MinValue;
            this.OtherIncident = "";
            this.DateModified = DateTime.MinValue;
        }
    }

    /// <summary>
    /// Wrapper over one incident report row. Its direction is MobileToClient, unlike the two
    /// classes above. It is keyed by PK or by the GUID and TSequence pair, and it holds the linked
    /// incident as an Incident object instead of a raw key.
    /// </summary>
    public class IncidentReport : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #region Properties
        public int Token
        {
            get { return tIncidentReport.IncidentReportPK; }
        }

        /// <summary>
        /// The stored value is a Guid. Conversion to and from a string goes through the FromGuid
        /// and ToGuid helpers of the base class.
        /// </summary>
        public string IncidentReportGUID
        {
            get
            {
                return FromGuid(this.tIncidentReport.IncidentReportGUID);
            }
            set
            {
                this.tIncidentReport.IncidentReportGUID = ToGuid(value);
            }
        }

        public int TSequence
        {
            get
            {
                return this.tIncidentReport.TSequence;
            }
            set
            {
                this.tIncidentReport.TSequence = value;
            }
        }

        /// <summary>
        /// Internal only, so callers outside the assembly cannot set the timesheet key.
        /// </summary>
        internal int TimesheetFK
        {
            get
            {
                return this.tIncidentReport.TimesheetFK;
            }
            set
            {
                this.tIncidentReport.TimesheetFK = value;
            }
        }

        /// <summary>
        /// Setting this property changes only the in-memory link. The stored IncidentFK is written
        /// from it on the next Save.
        /// </summary>
        public Incident Incident
        {
            get
            {
                return this._Incident;
            }
            set
            {
                this._Incident = value;
            }
        }

        public DateTime IncidentDate
        {
            get
            {
                return this.tIncidentReport.IncidentDate;
            }
            set
            {
                this.tIncidentReport.IncidentDate = value;
            }
        }

        public string OtherIncident
        {
            get
            {
                return this.tIncidentReport.OtherIncident;
            }
            set
            {
                this.tIncidentReport.OtherIncident = value;
            }
        }

        public DateTime DateModified
        {
            get
            {
                return this.tIncidentReport.DateModified;
            }
        }
        #endregion

        #region Member variables
        private TIncidentReport tIncidentReport = new TIncidentReport();
        /// <summary>
        /// Linked incident. It is null when the row has no IncidentFK, or when that key is zero or
        /// less.
        /// </summary>
        private Incident _Incident = null;
        #endregion

        public IncidentReport()
            : base()
        {
        }

        public IncidentReport(int token)
            : base(token)
        {
        }

        public IncidentReport(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal IncidentReport(Database db, TIncidentReport tmao)
            : base(db, tmao)
        {
        }

        internal IncidentReport(Database db, int token)
            : base(db, token)
        {
        }

        #region UNIQUE KEY SUPPORT

        /// <summary>
        /// Lookup by the unique GUID and sequence pair instead of the database key.
        /// </summary>
        public IncidentReport(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public IncidentReport(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }
        #endregion

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, IncidentReportGUID, TSequence);
        }

        /// <summary>
        /// The linked incident is rebuilt on every load. It is cleared first, so a row without a
        /// valid key never keeps an incident from a previous load. A key of 0 or less is treated
        /// the same as null.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tIncidentReport = (TIncidentReport)tmao; // set current class to TIncidentReport
            this._Incident = null;
            if (tIncidentReport.IncidentFK != null && tIncidentReport.IncidentFK.Value > 0)
                this._Incident = new Incident(db, tIncidentReport.IncidentFK.Value);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TIncidentReport> q = null;
            q = from ttable in db.IncidentReportTable where ttable.IncidentReportPK == token select ttable;
            if (q != null)
            {
                foreach (TIncidentReport tn in q)
                    this.Load(db, tn);
            }
        }

        #region UNIQUE KEY SUPPORT
        /// <summary>
        /// Loads by the unique GUID and TSequence pair. If no row matches, the held row and the
        /// linked incident are left unchanged.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TIncidentReport> q = null;
            q = from ttable in db.IncidentReportTable where ttable.IncidentReportGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (q != null)
            {
                foreach (TIncidentReport tn in q)
                    this.Load(db, tn);
            }
        }
        #endregion

        /// <summary>
        /// Unlike the other wrappers, neither path replaces the held row. After saving,
        /// DateModified and IncidentFK on this object still hold the values they had before the
        /// call.
        /// </summary>
        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // PK is "empty" - assume new row
                TIncidentReport TmObNew = new TIncidentReport(this.tIncidentReport);
                TmObNew.DateModified = System.DateTime.Now;
                // The foreign key comes only from the Incident object. An incident that has not
                // been saved yet, with a token of 0, is stored as null.
                if (this._Incident != null && this._Incident.Token > 0)
                    TmObNew.IncidentFK = this._Incident.Token;
                else
                    TmObNew.IncidentFK = null;
                db.IncidentReportTable.InsertOnSubmit(TmObNew);
                db.WS_DRS.SubmitChanges();
                // Only the generated key is copied back, so Token returns the new PK.
                this.tIncidentReport.IncidentReportPK = TmObNew.IncidentReportPK; // set for the token return
            }
            else
            {
                // try to update record
                TIncidentReport tmOb = null;
                IQueryable<TIncidentReport> q = null;
                q = from ttable in db.IncidentReportTable where ttable.IncidentReportPK == this.Token select ttable;
                if (q != null)
                {
                    foreach (TIncidentReport tn in q)
                        tmOb = tn;
                }
                if (tmOb != null)
                {
                    tmOb.Copy(this.tIncidentReport);
                    // Applies the same rule as on insert, so clearing Incident before Save clears
                    // the stored link.
                    if (this._Incident != null && this._Incident.Token > 0)
                        tmOb.IncidentFK = this._Incident.Token;
                    else
                        tmOb.IncidentFK = null;
                    tmOb.DateModified = System.DateTime.Now;
                }
                // update...
                db.WS_DRS.SubmitChanges();
            }
            // return token
            return this.Token;
        }

        internal override void Remove(Database db)
        {
            db.IncidentReportTable.DeleteOnSubmit(this.tIncidentReport);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Returns every report. This table has no archive column, so nothing is filtered out.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncidentReport> q = null;
            q = from ttable in db.IncidentReportTable select ttable;
            if (q != null)
            {
                foreach (TIncidentReport tn in q)
                    output.Add(new IncidentReport(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncidentReport> q = null;
            // Inclusive PK bound: rows with IncidentReportPK at or above sinceToken.
            q = from ttable in db.IncidentReportTable where ttable.IncidentReportPK >= sinceToken select ttable;
            if (q != null)
            {
                foreach (TIncidentReport tn in q)
                    output.Add(new IncidentReport(db, tn));
            }
            return output;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> output = new List<MobileAppObject>();
            IQueryable<TIncidentReport> q = null;
            // Inclusive bound on DateModified, which is set by each Save.
            q = from ttable in db.IncidentReportTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (q != null)
            {
                foreach (TIncidentReport tn in q)
                    output.Add(new IncidentReport(db, tn));
            }
            return output;
        }
    }

    /// <summary>
    /// LINQ to SQL mapping of a data row that describes a file by type, path, title and
    /// description. It is keyed by DataPK and also carries DataGUID and TSequence.
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "tblData")]
    internal class TDataInfo : TMobileAppObject
    {
        [System.Data.Linq.Mapping.Column(IsPrimaryKey = true, Name = "DataPK", IsDbGenerated = true)]
        public int DataPK { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "DataGUID")]
        public Guid DataGUID { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "UUID")]
        public Guid UUID { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "FileType")]
        public string FileType { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "FilePath")]
        public string FilePath { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "Title")]
        public string Title { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "Description")]
        public string Description { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "DataTypeFK")]
        public int DataTypeFK { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        public TDataInfo()
            : base()
        {
        }

        public TDataInfo(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Casts to TDataInfo and copies every mapped column, including DataPK.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.DataPK = ((TDataInfo)mo).DataPK;
            this.DataGUID = ((TDataInfo)mo).DataGUID;
            this.TSequence = ((TDataInfo)mo).TSequence;
            this.UUID = ((TDataInfo)mo).UUID;
            this.FileType = ((TDataInfo)mo).FileType;
            this.FilePath = ((TDataInfo)mo).FilePath;
            this.Title = ((TDataInfo)mo).Title;
            this.Description = ((TDataInfo)mo).Description;
            this.DataTypeFK = ((TDataInfo)mo).DataTypeFK;
            this.DateModified = ((TDataInfo)mo).DateModified;
        }

        /// <summary>
        /// Clears the values to empty or minimum defaults. The one exception is DataTypeFK, which
        /// is set to -1 instead of 0.
        /// </summary>
        public override void Clear()
        {
            this.DataPK = 0;
            this.UUID = Guid.Empty;
            this.DataGUID = Guid.Empty;
            this.TSequence = 0;
            this.FileType = "";
            this.FilePath = "";
            this.Title = "";
            this.Description = "";
            this.DataTypeFK = -1; // default value as in interface
            this.DateModified = DateTime.MinValue;
        }
    }
}

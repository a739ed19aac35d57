/*
 * Wraps one TTimesheet row as a public object that loads, saves and deletes it together with its
 * incident reports, DRS operative links and data rows. Load takes over the given TTimesheet and
 * rebuilds the Operative and the three child lists from the same Database. Save inserts when Token
 * is 0 or less and updates otherwise, stamping DateModified and writing OperativeFK from the
 * Operative, then saves incident reports and DRS operatives under the timesheet key. Remove
 * deletes the children before the timesheet row, and the GetList overloads wrap all rows, rows
 * from a key upward, or rows modified since a date.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Timesheet
    /// </summary>
    public class Timesheet : MobileAppObject
    {
        /// <summary>
        /// TMobileAppObject instance that holds the table-specific data
        /// </summary>
        private TTimesheet tTimesheet = new TTimesheet();

        #region Properties

        //Meest gebruikte eigenschappen zijn als properties aanwezig

        /// <summary>
        /// Primary Key
        /// </summary>
        public int Token
        {
            get
            {
                // Token is 0 until a Save inserts the row and copies the database key back, and
                // Save relies on Token <= 0 to choose insert over update.
                return tTimesheet.TimesheetPK;
            }
        }

        /// <summary>
        /// GUID to identify a related group of these objects
        /// </summary>
        public string TimesheetGUID
        {
            get
            {
                // The value is stored as a Guid in TTimesheet and passed through FromGuid and
                // ToGuid, so this property takes and returns strings.
                return FromGuid(tTimesheet.TimesheetGUID);
            }
            set
            {
                tTimesheet.TimesheetGUID = ToGuid(value);
            }
        }

        /// <summary>
        /// Sequence number to order a group of these objects
        /// </summary>
        public int TSequence
        {
            get
            {
                return tTimesheet.TSequence;
            }
            set
            {
                tTimesheet.TSequence = value;
            }
        }

        /// <summary>
        /// Operative for the timesheet
        /// </summary>
        private Operative _Operative = null;
        /// <summary>
        /// Held as an object rather than a key: Load builds it from OperativeFK when that is above
        /// 0, and Save writes its Token to OperativeFK, or 0 when null, so a change here reaches
        /// the row only on the next Save.
        /// </summary>
        public Operative Operative
        {
            get
            {
                return _Operative;
            }
            set
            {
                this._Operative = value;
            }
        }

        /// <summary>
        /// Timesheet Date
        /// </summary>
        public DateTime TimesheetDate
        {
            get
            {
                return tTimesheet.TimesheetDate;
            }
            set
            {
                tTimesheet.TimesheetDate = value;
            }
        }

        /// <summary>
        /// Total Hours
        /// </summary>
        public int TotalHours
        {
            get
            {
                return tTimesheet.TotalHours;
            }
            set
            {
                tTimesheet.TotalHours = value;
            }
        }

        /// <summary>
        /// Total Minutes
        /// </summary>
        public int TotalMinutes
        {
            get
            {
                return tTimesheet.TotalMinutes;
            }
            set
            {
                tTimesheet.TotalMinutes = value;
            }
        }

        /// <summary>
        /// Is Stopped By Police
        /// </summary>
        public bool IsStoppedByPolice
        {
            get
            {
                return tTimesheet.IsStoppedByPolice;
            }
            set
            {
                tTimesheet.IsStoppedByPolice = value;
            }
        }

        /// <summary>
        /// Stopped By Police
        /// </summary>
        public string StoppedByPolice
        {
            get
            {
                return tTimesheet.StoppedByPolice;
            }
            set
            {
                tTimesheet.StoppedByPolice = value;
            }
        }

        /// <summary>
        /// Is Cash Basis
        /// </summary>
        public bool IsCashBasis
        {
            get
            {
                return tTimesheet.IsCashBasis;
            }
            set
            {
                tTimesheet.IsCashBasis = value;
            }
        }

        /// <summary>
        /// Cash Basis
        /// </summary>
        public string CashBasis
        {
            get
            {
                return tTimesheet.CashBasis;
            }
            set
            {
                tTimesheet.CashBasis = value;
            }
        }

        /// <summary>
        /// Notes
        /// </summary>
        public string Notes
        {
            get
            {
                return tTimesheet.Notes;
            }
            set
            {
                tTimesheet.Notes = value;
            }
        }

        /// <summary>
        /// Is Claim Substance
        /// </summary>
        public bool IsClaimSubstance
        {
            get
            {
                return tTimesheet.IsClaimSubstance;
            }
            set
            {
                tTimesheet.IsClaimSubstance = value;
            }
        }

        /// <summary>
        /// Data U U I D
        /// </summary>
        public string DataUUID
        {
            get
            {
                // Uses the same string conversion as TimesheetGUID; Load only looks for DataInfo
                // rows when the stored DataUUID is not Guid.Empty.
                return FromGuid(tTimesheet.DataUUID);
            }
            set
            {
                tTimesheet.DataUUID = ToGuid(value);
            }
        }

        /// <summary>
        /// Date Modified
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                // There is no setter because Save stamps the saved row with DateTime.Now.
                return tTimesheet.DateModified;
            }
        }

        /// <summary>
        /// Is Rest Day
        /// </summary>
        public bool IsRestDay
        {
            get
            {
                return tTimesheet.IsRestDay;
            }
            set
            {
                tTimesheet.IsRestDay = value;
            }
        }

        /// <summary>
        /// Rest Day Reason
        /// </summary>
        public string RestDayReason
        {
            get
            {
                return tTimesheet.RestDayReason;
            }
            set
            {
                tTimesheet.RestDayReason = value;
            }
        }




        /// <summary>
        /// Lijst met onderliggende objecten
        /// </summary>
        private IList<IncidentReport> _IncidentReports = new List<IncidentReport>();
        public IList<IncidentReport> IncidentReports
        {
            // Load replaces this list with the reports whose TimesheetFK equals this key, and Save
            // gives each item this key before saving it.
            get { return _IncidentReports; }
            internal set { _IncidentReports = value; }
        }


        /// <summary>
        /// Lijst met onderliggende objecten
        /// </summary>
        private IList<DataInfo> _DataInfos = new List<DataInfo>();
        public IList<DataInfo> DataInfos
        {
            // DataInfos are matched by DataUUID rather than by a timesheet key; Load fills them
            // and Remove deletes them, but Save does not write them.
            get { return _DataInfos; }
            internal set { _DataInfos = value; }
        }


        /// <summary>
        /// Lijst met onderliggende objecten
        /// </summary>
        private IList<TimesheetDRSOperative> _TimesheetDRSOperatives = new List<TimesheetDRSOperative>();
        public IList<TimesheetDRSOperative> TimesheetDRSOperatives
        {
            // Handled like IncidentReports: loaded by TimesheetFK and saved under this timesheet's
            // key.
            get { return _TimesheetDRSOperatives; }
            internal set { _TimesheetDRSOperatives = value; }
        }

        #endregion

        internal override void SetDirection()
        {
            // Sets the base-class direction field to MobileToClient for this type.
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }


        #region Constructors
        public Timesheet() { }
        public Timesheet(int token) : base(token) { }
        public Timesheet(int token, DatabaseManager dbm) : base(token, dbm) { }
        /// <summary>
        /// The Database overloads work on a context the caller already holds; GetList uses the
        /// TTimesheet overload to build one Timesheet per row.
        /// </summary>
        internal Timesheet(Database db, TTimesheet tmao) : base(db, tmao) { }
        internal Timesheet(Database db, int token) : base(db, token) { }
        public Timesheet(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public Timesheet(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        public override string ToString()
        {
            // For example, Token 12 with TSequence 3 gives "12 - " followed by the GUID string and
            // "/3".
            return string.Format("{0} - {1}/{2}", Token, TimesheetGUID, TSequence);
        }
        #endregion


        #region Methods



        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The given row becomes the held instance instead of being copied, so later property
            // changes on this object alter that same row instance.
            tTimesheet = (TTimesheet)tmao;

            // Operative is reset first so that a row with OperativeFK 0 does not keep an operative
            // from an earlier Load.
            _Operative = null;
            if (tTimesheet.OperativeFK > 0)
                _Operative  = new Operative(db, tTimesheet.OperativeFK);

            // Each list is replaced with a new one before filling, so repeated Loads do not append
            // duplicates; the query runs as the foreach enumerates it, and each row becomes a
            // child bound to the same db.
            _IncidentReports = new List<IncidentReport>();
            IQueryable<TIncidentReport> llIncidentReport = null;

            llIncidentReport = from ttable in db.IncidentReportTable where ttable.TimesheetFK == tTimesheet.TimesheetPK select ttable;

            if (llIncidentReport != null)
            {
                foreach (TIncidentReport tIncidentReport in llIncidentReport)
                    _IncidentReports.Add(new IncidentReport(db, tIncidentReport));
            }

            _TimesheetDRSOperatives = new List<TimesheetDRSOperative>();
            IQueryable<TTimesheetDRSOperative> llTimesheetDRSOperative = null;

            llTimesheetDRSOperative = from ttable in db.TimesheetDRSOperativeTable where ttable.TimesheetFK == tTimesheet.TimesheetPK select ttable;

            if (llTimesheetDRSOperative != null)
            {
                foreach (TTimesheetDRSOperative tTimesheetDRSOperative in llTimesheetDRSOperative)
                    _TimesheetDRSOperatives.Add(new TimesheetDRSOperative(db, tTimesheetDRSOperative));
            }

            _DataInfos = new List<DataInfo>();
            IQueryable<TDataInfo> llDataInfo = null;

            // With an empty DataUUID no data rows are loaded.
            if (tTimesheet.DataUUID != Guid.Empty)
                llDataInfo = from ttable in db.DataInfoTable where ttable.UUID == tTimesheet.DataUUID select ttable;

            if (llDataInfo != null)
            {
                foreach (TDataInfo tDataInfo in llDataInfo)
                    _DataInfos.Add(new DataInfo(db, tDataInfo));
            }


        }


        /// <summary>
        /// The key is unique, so at most one row matches and is passed to the row Load; with no
        /// match the object keeps whatever it held before.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TTimesheet> ll;

            ll = null;

            ll = from ttable in db.TimesheetTable where ttable.TimesheetPK == token select ttable;

            if(ll != null) {
                foreach (TTimesheet tTimesheet in ll)
                    Load(db, tTimesheet);
            }
        }

        /// <summary>
        /// If several rows share the GUID and sequence, each is loaded in turn and the last one
        /// enumerated remains; with no match nothing changes.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TTimesheet> ll;

            ll = null; 
            ll = from ttable in db.TimesheetTable where ttable.TimesheetGUID == tGuid && ttable.TSequence == tSequence select ttable;

            if (ll != null)
            {
                foreach (TTimesheet tTimesheet in ll)
                    Load(db, tTimesheet);
            }
        }

        /// <summary>
        /// Returns Token, which after an insert is the new database key and after an update is
        /// unchanged.
        /// </summary>
        internal override int Save(Database db)
        {
            TTimesheet tTimToSave;

            ///Als het token niet positief is dan gaat deze insert doen anders update.
            if (Token <= 0)
            {
                // A new TTimesheet built from the held one is inserted, so the held instance is
                // never passed to InsertOnSubmit, and DateModified and OperativeFK are set only on
                // the new one.
                tTimToSave = new TTimesheet(tTimesheet);
                tTimToSave.DateModified = DateTime.Now;

                tTimToSave.OperativeFK = (_Operative != null ? _Operative.Token : 0);

                db.TimesheetTable.InsertOnSubmit(tTimToSave);
                // SubmitChanges runs the insert, after which the database-generated TimesheetPK is
                // on tTimToSave; the child saves below need that key, so they must come after this
                // call.
                db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, tTimToSave);

                // Copying the key back makes Token positive, so the next Save on this object takes
                // the update path; a new row given key 41 makes Token 41.
                tTimesheet.TimesheetPK = tTimToSave.TimesheetPK;
            }
            else
            {
                tTimToSave = null;
                IQueryable<TTimesheet> ll = null;

                // The row is fetched by key and kept in tTimToSave; with no matching row
                // tTimToSave stays null and no field is copied.
                ll = from ttable in db.TimesheetTable where ttable.TimesheetPK == Token select ttable;
                if (ll != null)
                    foreach (TTimesheet trec in ll) tTimToSave = trec;

                if (tTimToSave != null)
                {
                    // Copy runs first and OperativeFK and DateModified are set after it, because
                    // otherwise Copy would overwrite them with the held values.
                    tTimToSave.Copy(tTimesheet);

                    tTimToSave.OperativeFK = (_Operative != null ? _Operative.Token : 0);

                    tTimToSave.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, tTimToSave);
            }
            return Token;
        }


        /// <summary>
        /// Each child must either have no parent yet (TimesheetFK 0) or already belong to this
        /// timesheet. Saving timesheet 9 sets a child with TimesheetFK 0 to 9 and saves it, while a
        /// child with TimesheetFK 7 throws and stops the loop, leaving the children before it
        /// already saved.
        /// </summary>
        private void SetListObjectsForSave(Database db, TTimesheet tSave)
        {
            ///Als er een lijst met onderliggende records aanwezig is dan worden deze hier opgeslagen
            foreach (var item in _IncidentReports)
            {
                if (item.TimesheetFK != 0 && item.TimesheetFK != tSave.TimesheetPK)
                    throw new Exception("object IncidentReport already has a parent object");

                item.TimesheetFK = tSave.TimesheetPK;
                item.Save(db);
            }

            // DRS operative links follow the same parent rule; DataInfos are not saved here.
            foreach (var item in _TimesheetDRSOperatives)
            {
                if (item.TimesheetFK != 0 && item.TimesheetFK != tSave.TimesheetPK)
                    throw new Exception("object IncidentReport already has a parent object");

                item.TimesheetFK = tSave.TimesheetPK;
                item.Save(db);
            }
        }

        /// <summary>
        /// Each child is removed through its own Remove before the timesheet row itself, and only
        /// then is the held TTimesheet deleted and submitted.
        /// </summary>
        internal override void Remove(Database db)
        {
            ///Als er lagere objecten zijn dan zullen eerst deze objecten worden verwijderd
            foreach (IncidentReport item in _IncidentReports)
                item.Remove(db);

            ///Als er lagere objecten zijn dan zullen eerst deze objecten worden verwijderd
            foreach (DataInfo item in _DataInfos)
                item.Remove(db);

            ///Als er lagere objecten zijn dan zullen eerst deze objecten worden verwijderd
            foreach (TimesheetDRSOperative item in _TimesheetDRSOperatives)
                item.Remove(db);

            db.TimesheetTable.DeleteOnSubmit(tTimesheet);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Wraps every row of the table, with no filter.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> io = new List<MobileAppObject>(); 
            IQueryable<TTimesheet> ll = null;
            ll = from ttable in db.TimesheetTable select ttable;

            if (ll != null)
            {
                foreach (TTimesheet t in ll)
                    io.Add(new Timesheet(db, t));
            }

            return io;
        }

        /// <summary>
        /// The comparison is inclusive: sinceToken 100 returns the rows with keys 100, 101 and up.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> io = new List<MobileAppObject>(); 
            IQueryable<TTimesheet> ll = null;
            ll = from ttable in db.TimesheetTable where ttable.TimesheetPK >= sinceToken select ttable;

            if (ll != null)
            {
                foreach (TTimesheet t in ll)
                    io.Add(new Timesheet(db, t));
            }

            return io;

        }

        /// <summary>
        /// Also inclusive, so a row whose DateModified equals sinceModifiedDate is returned;
        /// because Save stamps DateModified with DateTime.Now, this finds rows inserted or updated
        /// from that moment on.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> io = new List<MobileAppObject>();
            IQueryable<TTimesheet> ll = null;
            ll = from ttable in db.TimesheetTable where ttable.DateModified >= sinceModifiedDate select ttable;

            if (ll != null)
            {
                foreach (TTimesheet t in ll)
                    io.Add(new Timesheet(db, t));
            }

            return io;
        }

        internal override void SetProcessed(Database db)
        {
            throw new Exception("To Do");
        }

        #endregion
    }
}

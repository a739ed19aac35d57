/*
 * Maps rows of the tblJob table through LINQ to SQL and exposes them as Job mobile-app objects.
 * TJob holds the raw column values. Job wraps one TJob, forwards most properties to it, and also
 * keeps a schedule-of-rates list and a non-productive flag, both read from other tables. Load
 * fills the wrapper from a row and then reads those child rows. Save inserts or updates the row
 * and submits it so the key exists, then saves the children against that key and adds or archives
 * the non-productive record. The GetList family runs filtered queries and wraps each matching row
 * in a new Job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Row class for tblJob; each property maps one column, and the database fills in JobPK and
    /// TStamp on insert.
    /// </summary>
    [TableAttribute(Name = "tblJob")]
    internal class TJob : TMobileAppObject
    {
        public TJob() { }

        public TJob(TMobileAppObject mo) : base(mo)
        {
          
        }

        private int _jobpk;
        private DateTime _jobdate;
        private int _customerfk;
        private string _customername;
        private string _orderno;
        private string _site;
        private string _jobcode;
        private decimal _fixedbonusrate;
        private bool _iscomplete;
        private int _jobtypefk;
        private bool _isarchived;
        private Int64 _sequencenumber;
        private DateTime _datemodified;
        private Byte[] _tstamp;
       
        /// <summary>
        /// The database generates the key, so a new object keeps 0 here until its insert is
        /// submitted; Job treats 0 or less as not yet saved.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "JobPK", IsDbGenerated = true)]
        public int JobPK
        {
            get { return _jobpk; }
            set { _jobpk = value; }
        }

        [Column(Name = "JobDate")]
        public DateTime JobDate
        {
            get { return _jobdate; }
            set { _jobdate = value; }
        }

        [Column(Name = "CustomerFK")]
        public int CustomerFK
        {
            get { return _customerfk; }
            set { _customerfk = value; }
        }

        [Column(Name = "CustomerName")]
        public string CustomerName
        {
            get { return _customername; }
            set { _customername = value; }
        }

        [Column(Name = "OrderNo")]
        public string OrderNo
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        [Column(Name = "Site")]
        public string Site
        {
            get { return _site; }
            set { _site = value; }
        }

        [Column(Name = "JobCode")]
        public string JobCode
        {
            get { return _jobcode; }
            set { _jobcode = value; }
        }

        [Column(Name = "FixedBonusRate")]
        public decimal FixedBonusRate
        {
            get { return _fixedbonusrate; }
            set { _fixedbonusrate = value; }
        }

        [Column(Name = "IsComplete")]
        public bool IsComplete
        {
            get { return _iscomplete; }
            set { _iscomplete = value; }
        }

        [Column(Name = "JobTypeFK")]
        public int JobTypeFK
        {
            get { return _jobtypefk; }
            set { _jobtypefk = value; }
        }

        [Column(Name = "IsArchived")]
        public bool IsArchived
        {
            get { return _isarchived; }
            set { _isarchived = value; }
        }

        /// <summary>
        /// Ordering key that GetCMListSinceSequenceNumber and its Ex form filter and page on.
        /// </summary>
        [Column(Name = "SequenceNumber")]
        public Int64 SequenceNumber
        {
            get { return _sequencenumber; }
            set { _sequencenumber = value; }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _datemodified; }
            set { _datemodified = value; }
        }

        /// <summary>
        /// Database-generated value; Copy leaves it out, so a row updated through Copy keeps the
        /// value it was read with.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public Byte[] TStamp 
        {
            get { return _tstamp; }
            set { _tstamp = value; }
        }

        /// <summary>
        /// Overwrites this row with every mapped column of mo except TStamp, including JobPK; mo
        /// must be a TJob or the cast throws InvalidCastException.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            JobPK = ((TJob)mo).JobPK;
            JobDate = ((TJob)mo).JobDate;
            CustomerFK = ((TJob)mo).CustomerFK;
            CustomerName = ((TJob)mo).CustomerName;
            OrderNo = ((TJob)mo).OrderNo;
            Site = ((TJob)mo).Site;
            JobCode = ((TJob)mo).JobCode;
            FixedBonusRate = ((TJob)mo).FixedBonusRate;
            IsComplete = ((TJob)mo).IsComplete;
            JobTypeFK = ((TJob)mo).JobTypeFK;
            IsArchived = ((TJob)mo).IsArchived;
            SequenceNumber = ((TJob)mo).SequenceNumber;
            DateModified = ((TJob)mo).DateModified;

        }

        /// <summary>
        /// Resets every column to a default: numbers to 0, dates to DateTime.MinValue, strings to
        /// empty rather than null, and TStamp to null.
        /// </summary>
        public override void Clear()
        {
            JobPK = 0;
            JobDate = DateTime.MinValue;
            CustomerFK = 0;
            CustomerName = "";
            OrderNo = "";
            Site = "";
            JobCode = "";
            FixedBonusRate = 0;
            IsComplete = false;
            JobTypeFK = 0;
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
    }

        /// <summary>
        /// Mobile-app wrapper around one TJob row, plus a schedule-of-rates list and a
        /// non-productive flag read from other tables.
        /// </summary>
        public class Job : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }
            
        #region Variables and Properties
        /// <summary>
        /// Current row; Load and Save replace this reference, so the properties read whichever row
        /// was loaded or saved last.
        /// </summary>
        private TJob tJob = new TJob();

        /// <summary>
        /// Not a column of tblJob. LoadNonProductiveJob sets it from the non-productive table, and
        /// Save reads it to add or archive those records.
        /// </summary>
        public bool IsNonProductive
        {
            get { return isNonProductive; }
            set { isNonProductive = value; }
        }

        /// <summary>
        /// Read-only key of the wrapped row; it stays 0 until the job is first saved.
        /// </summary>
        public int Token
        {
            get { return tJob.JobPK; }
        }

        public DateTime JobDate
        {
            get { return tJob.JobDate; }
            set { tJob.JobDate = value; }
        }

        public int CustomerId
        {
            get { return tJob.CustomerFK; }
            set { tJob.CustomerFK = value; }
        }

        public string CustomerName
        {
            get { return tJob.CustomerName; }
            set { tJob.CustomerName = value; }
        }

        public string OrderNo
        {
            get { return tJob.OrderNo; }
            set { tJob.OrderNo = value; }
        }

        public string Site
        {
            get { return tJob.Site; }
            set { tJob.Site = value; }
        }

        public string JobCode
        {
            get { return tJob.JobCode; }
            set { tJob.JobCode = value; }
        }

        public decimal FixedBonusRate
        {
            get { return tJob.FixedBonusRate; }
            set { tJob.FixedBonusRate = value; }
        }

        public bool IsComplete
        {
            get { return tJob.IsComplete; }
            set { tJob.IsComplete = value; }
        }

        public bool IsArchived
        {
            get { return tJob.IsArchived; }
            set { tJob.IsArchived = value; }
        }
        
        public int JobType
        {
            get { return tJob.JobTypeFK; }
            set { tJob.JobTypeFK = value; }
        }

        public Int64 SequenceNumber
        {
            get { return tJob.SequenceNumber; }
            set { tJob.SequenceNumber = value; }
        }

        /// <summary>
        /// Read-only because Save stamps it with DateTime.Now on every insert and update.
        /// </summary>
        public DateTime DateModified
        {
            get { return tJob.DateModified; }
        }

        public Byte[] TStamp
        {
            get { return tJob.TStamp; }
        }

        /// <summary>
        /// Callers may add items to this list; Save writes each one with this job's key.
        /// </summary>
        public IList<ScheduleOfRates> ScheduleOfRates
        {
            get { return _ScheduleOfRatess; }
        }

        private IList<ScheduleOfRates> _ScheduleOfRatess = new List<ScheduleOfRates>();
        private IList<NonProductiveJob> _NonProductiveJobs = new List<NonProductiveJob>();
        private bool isNonProductive = false;

        #endregion Variables and Properties

        #region Public Constructors
        public Job() { }

        public Job(int token) : base(token)
        {

        }

        public Job(int token, DatabaseManager dbm) : base(token, dbm)
        {
        }

        #endregion Public Constructors

        #region Internal Constructors
        internal Job(Database db, TJob tmao) : base(db, tmao) { }
        internal Job(Database db, int token) : base(db, token) { }
        #endregion Internal Constructors

        #region Overloads
        /// <summary>
        /// Gives the key, then the customer name; for example, saved job 42 for customer X formats
        /// as "42 - X".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, CustomerName);
        }
        #endregion Overloads

        #region Load, Save, Remove
        /// <summary>
        /// Adopts the given row, which must be a TJob, and rebuilds both pieces of child state from
        /// its key.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tJob = (TJob)tmao;
            // A fresh list replaces the old reference, so a list obtained earlier through
            // ScheduleOfRates no longer tracks this job.
            _ScheduleOfRatess = new List<ScheduleOfRates>();
            LoadScheduleOfRatess(db, _ScheduleOfRatess);
            LoadNonProductiveJob(db);
        }

        /// <summary>
        /// Refills list in place with the job's non-archived schedule-of-rates rows, matched on
        /// tJob.JobPK, so tJob must be set before this is called.
        /// </summary>
        private void LoadScheduleOfRatess(Database db, IList<ScheduleOfRates> list)
        {
            list.Clear();

            IQueryable<TScheduleOfRates> ttable = null;
            ttable = from dtable in db.ScheduleOfRatesTable
                     where dtable.JobFK == tJob.JobPK && dtable.IsArchived == false
                     select dtable;
            if (ttable != null)
            {
                foreach (TScheduleOfRates ttableItem in ttable)
                    list.Add(new ScheduleOfRates(db, ttableItem));
            }
        }

        /// <summary>
        /// Sets IsNonProductive to true when at least one non-archived non-productive row points at
        /// this job; when no row is found, the flag keeps its current value.
        /// </summary>
        private void LoadNonProductiveJob(Database db)
        {
            IQueryable<TNonProductiveJob> dtable = null;
            dtable = from ttable in db.NonProductiveJobTable
                     where ttable.JobFK == tJob.JobPK && ttable.IsArchived == false
                     select ttable;
            if (dtable != null)
            {
                foreach (TNonProductiveJob dtableItem in dtable)
                    isNonProductive = true;
            }
        }

        /// <summary>
        /// Looks up the row by key and passes it to the row-based Load; if no row matches, the
        /// object is left unchanged.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TJob> ttable;

            ttable = null;
            ttable = from dtable in db.JobTable
                     where dtable.JobPK == token
                     select dtable;
            if (ttable != null)
            {
                foreach (TJob ttableItem in ttable)
                    Load(db, ttableItem);
            }
        }

        /// <summary>
        /// Writes the job and its children and returns the key. A Token of 0 or less inserts a new
        /// row; otherwise the existing row with that key is updated.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // A separate TJob is inserted; after the submit it carries the generated JobPK,
                // which the schedule-of-rates items and the non-productive record then use.
                TJob tSave = new TJob(tJob);
                tSave.DateModified = DateTime.Now;
                db.JobTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges(); //PK needed for list objects 
                SetListObjectsForSave(db, tSave);
                // A newly inserted job has no non-productive rows yet, so one is created without a
                // check.
                if (isNonProductive == true)
                {
                    NonProductiveJob tnpj = new NonProductiveJob();
                    tnpj.JobFK = tSave.JobPK;
                    tnpj.Save(db);
                }
                tJob = tSave;
            }
            else
            {
                // Update path: find the row for Token, copy the current values onto it and submit.
                TJob tSave = null;
                IQueryable<TJob> ttable = null;
                
                ttable = from dtable in db.JobTable
                         where dtable.JobPK == Token
                         select dtable;
                if (ttable != null)
                {
                    foreach (TJob ttableItem in ttable)
                        tSave = ttableItem;
                }
                // When no row has this JobPK nothing is saved and an exception is thrown.
                if (tSave == null)
                    throw new Exception("Cannot save Job: no row matches its Token");
                if (tSave != null)
                {
                    // Copying onto the queried row, rather than submitting tJob itself, lets the
                    // data context see the changed columns when SubmitChanges runs.
                    tSave.Copy(tJob);
                    tSave.DateModified = DateTime.Now;
                }
                
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tSave);

                // A record is added only when no live one exists, so repeated saves of a
                // non-productive job do not add more.
                if (isNonProductive == true)
                {
                    IQueryable<TNonProductiveJob> dtable = null;
                    dtable = from ntable in db.NonProductiveJobTable
                             where ntable.JobFK == tJob.JobPK && ntable.IsArchived == false
                             select ntable;
                    if (dtable != null)
                    {
                        int count = dtable.Count();
                        if (count < 1)
                        {
                            NonProductiveJob tnpj = new NonProductiveJob();
                            tnpj.JobFK = tSave.JobPK;
                            tnpj.Save(db);
                        }
                    }
                }
                else
                {
                    // archive it
                    IQueryable<TNonProductiveJob> dtable = null;
                    // Clearing the flag archives each live non-productive record through
                    // MobileAppAPI, loading and saving each one by its own key, rather than
                    // deleting it.
                    dtable = from ntable in db.NonProductiveJobTable
                             where ntable.JobFK == tJob.JobPK && ntable.IsArchived == false
                             select ntable;
                    if (dtable != null)
                    {
                        foreach (TNonProductiveJob tableItem in dtable )
                        {
                            NonProductiveJob nj = (NonProductiveJob)MobileAppAPI.GetMobileObject(typeof(NonProductiveJob), tableItem.NonProductiveJobPK);
                            nj.IsArchived = true;
                            MobileAppAPI.SetMobileObject(nj);
                        }
                    }
                }

                 // From here Token reads from tSave.
                 tJob = tSave;
            }

            // Token now reads the saved row, so a new job returns its generated key.
            return Token;
        }

        /// <summary>
        /// Stamps each schedule-of-rates item with the saved job's key and saves the items in list
        /// order.
        /// </summary>
        private void SetListObjectsForSave(Database db, TJob tSave)
        {
            foreach (ScheduleOfRates tss in _ScheduleOfRatess)
            {
                if (tss.JobFK == 0 || tss.JobFK != tSave.JobPK )
                    tss.JobFK = tSave.JobPK;
                // The check runs inside the loop, so any items ahead of a failing one have already
                // been saved when the exception is thrown.
                if (tss.RoadliningItem == null || tss .RoadliningItem .Token <= 0)
                    throw new Exception ("Cannot save ScheduleOfRates with empty RoadliningItem");
                if (tSave.IsArchived == true )
                    tss.IsArchived = true; //cascade archive
                tss.Save(db);
            }

            // Reloads from the database so the list holds saved state, with keys and with archived
            // rows removed, looked up by the saved row's key.
            tJob = tSave;
            LoadScheduleOfRatess(db, _ScheduleOfRatess);
        }

        /// <summary>
        /// Removes the child schedule-of-rates rows first, then queues the job row for deletion and
        /// submits.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (ScheduleOfRates tss in _ScheduleOfRatess)
                tss.Remove(db);

            // then remove job

            db.JobTable.DeleteOnSubmit(tJob);
            db.WS_DRS.SubmitChanges();

        }
        #endregion Load, Save, Remove

        #region Get internal Lists
        /// <summary>
        /// Returns jobs last modified on or before the cutoff that are archived or complete; for
        /// example, a completed job modified an hour before the cutoff is included, but an open one
        /// is not.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate )
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TJob> dbTable = null;

            dbTable = from ttable in db.JobTable
                      where ttable.DateModified <= olderThanModifiedDate
                      && (ttable.IsArchived == true || ttable.IsComplete == true)
                      select ttable;

            if (dbTable != null)
            {
                foreach (TJob tJob in dbTable)
                    list.Add(new Job(db,tJob));
            }
            return list;
        }

        /// <summary>
        /// All open jobs, meaning neither archived nor complete.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TJob> dbTable = null;

            dbTable = from ttable in db.JobTable
                      where ttable.IsArchived == false && ttable.IsComplete == false
                   select ttable;
            if (dbTable != null)
            {
                foreach (TJob tJob in dbTable)
                    list.Add(new Job(db, tJob));
            }
            return list;
        }


        /// <summary>
        /// Open jobs whose key is at least sinceToken, so the job with key sinceToken is itself
        /// included.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, Int32 sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TJob> dbTable = null;

            dbTable = from ttable in db.JobTable
                      where ttable.JobPK >= sinceToken 
                      && ttable.IsArchived == false && ttable.IsComplete == false
                      select ttable;
            if (dbTable != null)
            {
                foreach (TJob tJob in dbTable)
                    list.Add(new Job(db, tJob));
            }
            return list;
        }

        /// <summary>
        /// Open jobs modified at or after the given moment.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TJob> dbTable = null;

            dbTable = from ttable in db.JobTable
                      where ttable.DateModified >= sinceModifiedDate 
                      && ttable.IsArchived == false && ttable.IsComplete == false
                      select ttable;
            if (dbTable != null)
            {
                foreach (TJob tjob in dbTable)
                    list.Add(new Job(db, tjob));
            }
            return list;
        }
        /// <summary>
        /// A positive sinceSequenceNumber returns every row with a higher sequence number, archived
        /// and complete rows included. A value of 0 or less returns only open rows from that number
        /// upward. For example, 120 returns rows numbered 121 and above, whatever their state.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TJob> dbTable = null;
            if (sinceSequenceNumber > 0)
            {
                dbTable = from ttable in db.JobTable
                          where ttable.SequenceNumber > sinceSequenceNumber
                          select ttable;
            }
            else
            {
                dbTable = from ttable in db.JobTable
                          where ttable.SequenceNumber >= sinceSequenceNumber
                          && ttable.IsArchived == false && ttable.IsComplete == false
                          select ttable;
            }
            if (dbTable != null)
            {
                foreach (TJob tJob in dbTable)
                    list.Add(new Job(db, tJob));
            }
            return list;
        }
        
        /// <summary>
        /// Paged form: rows come in ascending sequence order, capped at maxResultCount, and
        /// topReturnedSequenceNumber gives the last sequence number returned, or
        /// sinceSequenceNumber when nothing comes back. For example, since 100 with a cap of 50,
        /// and rows numbered 101 to 300 present, returns 101 to 150 and reports 150.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber,
            Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TJob> dbTable = null;
            if (sinceSequenceNumber > 0)
            {
                dbTable = from ttable in db.JobTable
                          where ttable.SequenceNumber > sinceSequenceNumber
                          orderby ttable.SequenceNumber ascending
                          select ttable;
                // The cap is applied after ordering, so it keeps the lowest sequence numbers, and
                // no row below the reported top is left out of the page.
                dbTable = dbTable.Take((int)maxResultCount);
            }
            else
            {
                dbTable = from ttable in db.JobTable
                          where ttable.SequenceNumber >= sinceSequenceNumber
                          && ttable.IsArchived == false && ttable.IsComplete == false
                          orderby ttable.SequenceNumber ascending
                          select ttable;
                dbTable = dbTable.Take((int)maxResultCount);
            }
            if (dbTable != null)
            {
                foreach (TJob tJob in dbTable)
                    list.Add(new Job(db, tJob));
                // The last item holds the highest sequence number because of the ascending order.
                if (list.Count > 0)
                    topReturnedSequenceNumber = ((Job)list[list.Count-1]).SequenceNumber;
            }
            return list;
        }
        #endregion Get internal Lists

    }
}

/*
 * Maps rows of the tblWeatherCondition table onto TWeatherCondition through LINQ to SQL
 * attributes, and wraps one such row in WeatherCondition, whose properties read and write it.
 * Load, Save, Remove and the list methods all work through the Database object's
 * WeatherConditionTable and commit with WS_DRS.SubmitChanges. The list methods leave archived rows
 * out, except the deletion list and the sequence-number lists when they start above zero. The
 * sequence-number lists let a caller page through changes by passing back the highest sequence
 * number it has already received.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Row type for tblWeatherCondition; each property carries a Column attribute naming its
    /// column, so renaming a property does not change the table mapping.
    /// </summary>
    [Table(Name = "tblWeatherCondition")]
    internal class TWeatherCondition : TMobileAppObject
    {
        private int _WeatherConditionPK;
        private System.String _WeatherConditionName;
        private bool _IsArchived;
        private long _SequenceNumber;
        private System.DateTime _DateModified;
        private System.Byte[] _TStamp;

        /// <summary>
        /// Generated by the database on insert, so it stays 0 on a row that has not been saved yet;
        /// WeatherCondition.Save relies on that to choose between insert and update.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "WeatherConditionPK", IsDbGenerated = true)]
        public int WeatherConditionPK { get { return _WeatherConditionPK; } set { _WeatherConditionPK = value; } }

        [Column(Name = "WeatherConditionName")]
        public System.String WeatherConditionName { get { return _WeatherConditionName; } set { _WeatherConditionName = value; } }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get { return _IsArchived; } set { _IsArchived = value; } }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get { return _SequenceNumber; } set { _SequenceNumber = value; } }

        [Column(Name = "DateModified")]
        public System.DateTime DateModified { get { return _DateModified; } set { _DateModified = value; } }

        /// <summary>
        /// Filled by the database; Copy leaves it out, so a row updated through Copy keeps its own
        /// stamp.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public System.Byte[] TStamp { get { return _TStamp; } set { _TStamp = value; } }

        public TWeatherCondition()
        {
        }

        public TWeatherCondition(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Casts the argument to TWeatherCondition on every line, so passing any other
        /// TMobileAppObject throws InvalidCastException. The primary key is copied along with the
        /// data columns.
        /// </summary>
        public override void Copy(Valtelix.Mobile.WSMobileAppAPI.TMobileAppObject mo)
        {
            WeatherConditionPK = ((TWeatherCondition)mo).WeatherConditionPK;
            WeatherConditionName = ((TWeatherCondition)mo).WeatherConditionName;
            IsArchived = ((TWeatherCondition)mo).IsArchived;
            SequenceNumber = ((TWeatherCondition)mo).SequenceNumber;
            DateModified = ((TWeatherCondition)mo).DateModified;
        }

        /// <summary>
        /// Resets every field, TStamp included; the name becomes an empty string rather than null.
        /// </summary>
        public override void Clear()
        {
            WeatherConditionPK = 0;
            WeatherConditionName = "";
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = System.DateTime.MinValue;
            TStamp = null;

        }
    }

    /// <summary>
    /// Public wrapper around a single TWeatherCondition row that exposes its columns as properties
    /// and implements the MobileAppObject load, save, remove and list operations for this table.
    /// </summary>
    public class WeatherCondition : MobileAppObject
    {
        #region Properties
        internal override void SetDirection()
        {
            // Marks weather conditions as flowing from the client to the mobile side, the opposite
            // of Data and DataInfo.
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// A token is the simple data type by which an integration partner uniquely identifies an 
        /// object, does not work well across two client installations.
        /// In the database this is the TAPPOBJECT.MOBILEAPPPK
        /// </summary>
        public int Token
        {
            get
            {
                // Read-only, because it is the database-generated key; it reads 0 until the object
                // is loaded or saved.
                return tWeatherCondition.WeatherConditionPK;
            }
        }

        /// <summary>
        /// This property is to be the text that is displayed in Mobile Apps
        /// </summary>
        public string WeatherConditionName
        {
            get
            {
                return tWeatherCondition.WeatherConditionName;
            }
            set
            {
                tWeatherCondition.WeatherConditionName = value;
            }
        }

        /// <summary>
        /// If a WeatherCondition is archived then it is not listed during a GetList.
        /// </summary>
        public bool IsArchived
        {
            get
            {
                return tWeatherCondition.IsArchived;
            }
            set
            {
                tWeatherCondition.IsArchived = value;
            }
        }

        /// <summary>
        /// Drives the sequence-number list methods below; Save never assigns it, so it keeps
        /// whatever value the caller gave it.
        /// </summary>
        public long SequenceNumber
        {
            get
            {
                return tWeatherCondition.SequenceNumber;
            }
            set
            {
                tWeatherCondition.SequenceNumber = value;
            }
        }

        /// <summary>
        /// Last modified date and time for the object.
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                return tWeatherCondition.DateModified;
            }
        }

        public byte[] TStamp
        {
            get
            {
                return tWeatherCondition.TStamp;
            }
        }

        /// <summary>
        /// Replaced by Load and by Save, so any reference taken to the old row no longer reflects
        /// this object afterwards.
        /// </summary>
        private TWeatherCondition tWeatherCondition = new TWeatherCondition();

        #endregion
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public WeatherCondition()
        { }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="token">token</param>
        public WeatherCondition(int token)
            : base(token)
        { }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="dbm">Database manager</param>
        public WeatherCondition(int token, DatabaseManager dbm)
            : base(token, dbm)
        { }

        /// <summary>
        /// Internal constructor 
        /// </summary>
        /// <param name="db">Database object</param>
        /// <param name="tmao">TMobileObject</param>
        internal WeatherCondition(Database db, TWeatherCondition tmao)
            : base(db, tmao)
        { }

        /// <summary>
        /// Internal constructor 
        /// </summary>
        /// <param name="db">Database object</param>
        /// <param name="token">token</param>
        internal WeatherCondition(Database db, int token)
            : base(db, token)
        { }

        #endregion
        #region methods
        /// <summary>
        /// Textual representation of mobile object.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, WeatherConditionName);
        }
        #endregion methods
        #region Override Methods
        /// <summary>
        /// Keeps the given row object itself rather than a copy, so setting a property afterwards
        /// changes that row.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tWeatherCondition = (TWeatherCondition)tmao;
        }

        /// <summary>
        /// Leaves the current row in place when no row has this token; if the query matched more
        /// than one row, the last one would win.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            var x = from ttable in db.WeatherConditionTable
                    where ttable.WeatherConditionPK == token
                    select ttable;

            foreach (TWeatherCondition tmao in x)
                Load(db, tmao);
        }


        /// <summary>
        /// Inserts when Token is 0 or negative and updates the row with that key otherwise,
        /// committing right away in both cases; it returns the key the row has afterwards.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // Inserts a new row built from the current one, not the held row itself.
                TWeatherCondition createTRow = new TWeatherCondition(tWeatherCondition);
                createTRow.DateModified = DateTime.Now;
                db.WeatherConditionTable.InsertOnSubmit(createTRow);
                db.WS_DRS.SubmitChanges();

                // After SubmitChanges the new row carries its generated key, so once it becomes
                // the held row Token returns the new key.
                tWeatherCondition = createTRow;
            }
            else
            {
                TWeatherCondition updateTRow = null;

                var x = from ttable in db.WeatherConditionTable
                        where ttable.WeatherConditionPK == Token
                        select ttable;
                // The key is unique, so the loop finds at most one row; if none matches,
                // updateTRow stays null.
                foreach (TWeatherCondition tmao in x)
                    updateTRow = tmao;

                if (updateTRow != null)
                {
                    // Copy also writes the key, which is equal to Token here; DateModified is set
                    // afterwards so the copied value does not override the save time.
                    updateTRow.Copy(tWeatherCondition);
                    updateTRow.DateModified = DateTime.Now;
                }
                // Runs even when no row matched, in which case nothing changes in the table.
                db.WS_DRS.SubmitChanges();

                // Stays as it was when no row has this token, so Token and the other properties
                // still work.
                if (updateTRow != null)
                    tWeatherCondition = updateTRow;
            }
            // For an insert this is the newly generated key; for an update it is the unchanged
            // key.
            return Token;
        }

        /// <summary>
        /// Remove this object from the database.
        /// </summary>
        /// <param name="db">An open database object</param>
        internal override void Remove(Database db)
        {
            // Deletes the row held by this object and commits at once.
            db.WeatherConditionTable.DeleteOnSubmit(tWeatherCondition);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Returns only archived rows whose DateModified is on or before the given date, inclusive;
        /// a row archived exactly at olderThanModifiedDate is included.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

            var x = from ttable in db.WeatherConditionTable
                    where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                    select ttable;
            foreach (TWeatherCondition tmao in x)
                tMobileAppObjectList.Add(new WeatherCondition(db, tmao));

            return tMobileAppObjectList;
        }

        /// <summary>
        /// Returns every row that is not archived, in no specific order.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

            var x = from ttable in db.WeatherConditionTable
                    where ttable.IsArchived == false
                    select ttable;
            foreach (TWeatherCondition tmao in x)
                tMobileAppObjectList.Add(new WeatherCondition(db, tmao));

            return tMobileAppObjectList;
        }

        /// <summary>
        /// Inclusive lower bound: a sinceToken of 5 returns keys 5, 6 and up, not archived.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

            var x = from ttable in db.WeatherConditionTable
                    where ttable.WeatherConditionPK >= sinceToken && ttable.IsArchived == false
                    select ttable;

            foreach (TWeatherCondition tmao in x)
                tMobileAppObjectList.Add(new WeatherCondition(db, tmao));

            return tMobileAppObjectList;
        }

        /// <summary>
        /// Inclusive lower bound on DateModified, archived rows excluded.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

            var x = from ttable in db.WeatherConditionTable
                    where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false 
                    select ttable;

            foreach (TWeatherCondition tmao in x)
                tMobileAppObjectList.Add(new WeatherCondition(db, tmao));

            return tMobileAppObjectList;
        }

        /// <summary>
        /// With a positive start it returns rows whose sequence number is strictly greater,
        /// archived ones included; with 0 or less it returns non-archived rows at or above the
        /// start. For rows numbered 4, 6 and 7, a start of 5 returns 6 and 7, and a start of 0
        /// returns every non-archived one.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> wcMAOList = new List<MobileAppObject>();

            IQueryable<TWeatherCondition> x = null;

            if (sinceSequenceNumber > 0)
            {
                x = from ttable in db.WeatherConditionTable
                        where ttable.SequenceNumber > sinceSequenceNumber
                        select ttable;
            }
            else
            {
                x = from ttable in db.WeatherConditionTable
                        where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                        select ttable;
            }

            if (x != null)
            {
                foreach (TWeatherCondition mo in x)
                    wcMAOList.Add(new WeatherCondition(db, mo));
            }

            return wcMAOList;
        }

        /// <summary>
        /// Paged form of the list above: the rows are ordered by sequence number ascending and cut
        /// to maxResultCount. For rows 11, 12, 15 and 20, a start of 10 and a maximum of 3 return
        /// 11, 12 and 15 and set topReturnedSequenceNumber to 15.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> wcMAOList = new List<MobileAppObject>();

            // Stays at the start value when nothing is returned, so a caller that passes it back
            // asks for the same range again.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IQueryable<TWeatherCondition> x = null;

            if (sinceSequenceNumber > 0)
            {
                x = (from ttable in db.WeatherConditionTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    orderby ttable.SequenceNumber ascending
                         select ttable).Take((int)maxResultCount);
                }
                else
                {
                x = (from ttable in db.WeatherConditionTable
                         where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                    orderby ttable.SequenceNumber ascending
                    select ttable).Take((int)maxResultCount);
                      }

            if (x != null)
            {
                foreach (TWeatherCondition mo in x)
                    wcMAOList.Add(new WeatherCondition(db, mo));

                // The ascending order makes the last element the highest sequence number returned,
                // which the caller passes back as the next start.
                if (wcMAOList.Count > 0)
                    topReturnedSequenceNumber = ((WeatherCondition)wcMAOList[wcMAOList.Count - 1]).SequenceNumber;
            }

            return wcMAOList;
        }

        #endregion
    }
}

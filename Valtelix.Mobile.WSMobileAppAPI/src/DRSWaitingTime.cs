/*
 * Keeps one DRS waiting-time row in a private TDRSWaitingTime record and persists it through the
 * MobileAppObject overrides. Load by token or by GUID plus sequence queries the table and hands
 * each matching row to Load(db, record), which adopts that record and rebuilds the linked
 * WaitingTimeReason from its nullable foreign key. Save inserts when Token is not positive and
 * copies the generated key back; otherwise it finds the stored row by key and overwrites it. Each
 * GetList overload wraps rows in new objects: all rows, rows from a key upward, or rows modified
 * since a date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// DRS
    /// </summary>
    public class DRSWaitingTime : MobileAppObject
    {
        #region fields

        /// <summary>
        /// Backs every scalar property. Load replaces it with the row read from the database, and
        /// Save writes its values out from it.
        /// </summary>
        private TDRSWaitingTime tDRSWaitingTime = new TDRSWaitingTime();
        /// <summary>
        /// The reason is held as an object, not a key. Save turns it into WaitingTimeReasonFK,
        /// storing null when the reason is null or has a token of 0 or less, that is, when it has
        /// not been saved.
        /// </summary>
        private WaitingTimeReason _WaitingTimeReason = null;

        #endregion fields

        #region public methods

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #endregion public methods

        #region Properties

        /// <summary>
        /// The token for this object. 
        /// <para> Only used for transport, could be different for each WebService</para>
        /// <para> =0 on creation, object is saved on database after save()</para>
        /// </summary>
        public int Token 
        {
            // The primary key doubles as the token, so it reads 0 until Save inserts the row and
            // copies the generated key back.
            get { return tDRSWaitingTime.DRSWaitingTimePK; }
        }

        /// <summary>
        /// Guid is used in combination with TSequence to identify objects on the device and on the server.
        /// </summary>
        public string DRSWaitingTimeGUID
        {
            // The record stores a Guid, while callers see a string converted by the base
            // FromGuid/ToGuid helpers.
            get { return FromGuid(tDRSWaitingTime.DRSWaitingTimeGUID); }
            set { tDRSWaitingTime.DRSWaitingTimeGUID = ToGuid(value); }
        }

        /// <summary>
        /// TSequence is used in combination with Guid to identify objects on the device and on the server.
        /// </summary>
        public int TSequence
        {
            get { return tDRSWaitingTime.TSequence; }
            set { tDRSWaitingTime.TSequence = value; }
        }

        /// <summary>
        /// DRS DRS2 and DRS3 each have their own Waiting Times
        /// </summary>
        internal int DRSFK
        {
            get { return tDRSWaitingTime.DRSFK; }
            set { tDRSWaitingTime.DRSFK = value; }
        }


        public WaitingTimeReason WaitingTimeReason
        {
            get { return _WaitingTimeReason; }
            set { _WaitingTimeReason = value; }
        }

        public string OtherWaitingTimeReason
        {
            get { return tDRSWaitingTime.OtherWaitingTimeReason; }
            set { tDRSWaitingTime.OtherWaitingTimeReason = value; }
        }

        public int Hours
        {
            get { return tDRSWaitingTime.Hours; }
            set { tDRSWaitingTime.Hours = value; }
        }
        public int Minutes
        {
            get { return tDRSWaitingTime.Minutes; }
            set { tDRSWaitingTime.Minutes = value; }
        }

        /// <summary>
        /// this is set in the database and cannot be set
        /// </summary>
        public DateTime DateModified
        {
            // Save stamps DateTime.Now on the stored row, not on this record on insert, so this
            // keeps its old value until the object is loaded again.
            get { return tDRSWaitingTime.DateModified; }
        }

        #endregion Properties

        #region constructors/destructor

        public DRSWaitingTime()
        {
        }

        public DRSWaitingTime(int token)
            : base(token)
        {
        }

        public DRSWaitingTime(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal DRSWaitingTime(Database db, TDRSWaitingTime tmao)
            : base(db, tmao)
        {
        }

        internal DRSWaitingTime(Database db, int token)
            : base(db, token)
        {
        }

        public DRSWaitingTime(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public DRSWaitingTime(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }

        #endregion constructors/destructor

        #region internal methods

        public override string ToString()
        {
            // Formats token, GUID and sequence, for example token 12 and sequence 3 give "12 -
            // {guid}/3".
            return String.Format("{0} - {1}/{2}", Token, DRSWaitingTimeGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast throws InvalidCastException if a record of another type is passed.
            tDRSWaitingTime = (TDRSWaitingTime)tmao;

            // Cleared first so a reused object does not keep a previous reason. A null or
            // non-positive foreign key leaves it null.
            _WaitingTimeReason = null;
            if (tDRSWaitingTime.WaitingTimeReasonFK != null &&
                tDRSWaitingTime.WaitingTimeReasonFK > 0)
                _WaitingTimeReason = new WaitingTimeReason(db, (int)tDRSWaitingTime.WaitingTimeReasonFK);
        }

        internal override void Load(Database db, int token)
        {
            // If no row matches, the loop never runs and the object is unchanged. If several
            // match, the last one loaded wins.
            var tran = (from ttable in db.DRSWaitingTimeTable
                        where ttable.DRSWaitingTimePK == token
                        select ttable);

            if (tran != null)
            {
                foreach (TDRSWaitingTime tdrswaitingtime in tran)
                    Load(db, tdrswaitingtime);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            var tran = (from ttable in db.DRSWaitingTimeTable
                        where ttable.DRSWaitingTimeGUID == tGuid && ttable.TSequence == tSequence
                        select ttable);

            if (tran != null)
            {
                foreach (TDRSWaitingTime tdrswaitingtime in tran)
                    Load(db, tdrswaitingtime);
            }
        }

        internal override int Save(Database db)
        {
            // A token of 0 or less means the row was never stored, so it is inserted.
            if (Token <= 0)   
            {
                // A copy is inserted, and only its generated key is copied back afterwards. The
                // in-memory DateModified and foreign key stay as they were.
                TDRSWaitingTime tsave = new TDRSWaitingTime(tDRSWaitingTime);
                tsave.DateModified = DateTime.Now;
                if (_WaitingTimeReason == null || _WaitingTimeReason.Token <= 0)
                    tsave.WaitingTimeReasonFK = null;
                else
                    tsave.WaitingTimeReasonFK = _WaitingTimeReason.Token;

                db.DRSWaitingTimeTable.InsertOnSubmit(tsave);
                db.WS_DRS.SubmitChanges();

                this.tDRSWaitingTime.DRSWaitingTimePK = tsave.DRSWaitingTimePK;
            }
            else
            {
                // Update path. If no row has this key, nothing is copied, but SubmitChanges still
                // runs and the old Token is returned.
                TDRSWaitingTime tupdate = null;
                var tran = (from ttable in db.DRSWaitingTimeTable
                            where ttable.DRSWaitingTimePK == Token
                            select ttable);

                if (tran != null)
                {
                    foreach (TDRSWaitingTime t in tran)
                        tupdate = t;
                }

                if (tupdate != null)
                {
                    // Copy brings over the in-memory values. The foreign key and DateModified are
                    // assigned after it so the copied ones do not stand.
                    tupdate.Copy(tDRSWaitingTime);
                    if (_WaitingTimeReason == null || _WaitingTimeReason.Token <= 0)
                        tupdate.WaitingTimeReasonFK = null;
                    else
                        tupdate.WaitingTimeReasonFK = _WaitingTimeReason.Token;
                    tupdate.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
            }
            // After an insert this is the newly generated key.
            return Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes only this row. The linked WaitingTimeReason is left in place.
            db.DRSWaitingTimeTable.DeleteOnSubmit(this.tDRSWaitingTime);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            var tran = from ttable in db.DRSWaitingTimeTable
                       select ttable;

            if (tran != null)
            {
                foreach (TDRSWaitingTime t in tran)
                    tlist.Add(new DRSWaitingTime(db, t));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // Inclusive: a sinceToken of 10 returns keys 10, 11 and up.
            var tran = from ttable in db.DRSWaitingTimeTable
                       where ttable.DRSWaitingTimePK >= sinceToken
                       select ttable;

            if (tran != null)
            {
                foreach (TDRSWaitingTime t in tran)
                    tlist.Add(new DRSWaitingTime(db, t));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // Inclusive, so a row modified exactly at sinceModifiedDate is returned.
            var tran = from ttable in db.DRSWaitingTimeTable
                       where ttable.DateModified >= sinceModifiedDate
                       select ttable;

            if (tran != null)
            {
                foreach (TDRSWaitingTime t in tran)
                    tlist.Add(new DRSWaitingTime(db, t));
            }

            return tlist;
        }

        #endregion internal methods
    }
}

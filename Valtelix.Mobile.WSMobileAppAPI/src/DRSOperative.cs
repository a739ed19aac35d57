/*
 * Wraps one row of the DRSOperativeTable (a TDRSOperative) as a MobileAppObject, exposing its
 * columns as properties and holding a LabourVariationReason and an Operative resolved from the
 * row's foreign keys. Load by token, or by GUID plus sequence, queries the table and hands each
 * match to Load(db, row), which replaces the held row and rebuilds both related objects. Save
 * inserts when Token is zero or less and updates the matching row otherwise, writing the related
 * objects' tokens into the foreign keys. The GetList overloads return every row, rows from a key
 * upward, or rows modified since a time, each wrapped in a new DRSOperative.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Xml.Serialization;
using Valtelix.Mobile.WSMobileAppAPI;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DRSOperative
            : MobileAppObject
    {
        /// <summary>
        /// Sets the base's mobileAppDirection field to MobileToClient; VehiclePlant sets
        /// ClientToMobile instead.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #region MobileProperties

        /// <summary>
        /// Token is the table's primary key; a value of zero or less makes Save insert a new row
        /// rather than update one.
        /// </summary>
        public int Token
        {
            get { return tDRSOperative.DRSOperativePK; }
            set { tDRSOperative.DRSOperativePK = value; }
        }
        /// <summary>
        /// The GUID is exposed as a string, converted through the base helpers FromGuid and ToGuid;
        /// together with TSequence it is the alternate lookup key used by Load(db, tGuid,
        /// tSequence).
        /// </summary>
        public string DRSOperativeGUID
        {
            get { return FromGuid(tDRSOperative.DRSOperativeGUID); }
            set { tDRSOperative.DRSOperativeGUID = ToGuid(value); }
        }
        public int TSequence
        {
            get { return tDRSOperative.TSequence; }
            set { tDRSOperative.TSequence = value; }
        }

        /// <summary>
        /// Internal and settable, while DRSToken below exposes the same column read-only to public
        /// callers.
        /// </summary>
        internal int DRSFK
        {
            get { return tDRSOperative.DRSFK; }
            set { tDRSOperative.DRSFK = value; }
        }

        public DateTime StartTime
        {
            get { return tDRSOperative.StartTime; }
            set { tDRSOperative.StartTime = value; }
        }
        public DateTime FinishTime
        {
            get { return tDRSOperative.FinishTime; }
            set { tDRSOperative.FinishTime = value; }
        }
        public int Hours
        {
            get { return tDRSOperative.Hours; }
            set { tDRSOperative.Hours = value; }
        }
        public int Minutes
        {
            get { return tDRSOperative.Minutes; }
            set { tDRSOperative.Minutes = value; }
        }
        /// <summary>
        /// Held apart from the row; Save writes its Token into LabourVariationReasonFK only when
        /// that Token is above zero.
        /// </summary>
        public LabourVariationReason LabourVariationReason
        {
            get { return _LabourVariationReason; }
            set { _LabourVariationReason = value; }
        }
        public string VariationReason
        {
            get { return tDRSOperative.VariationReason; }
            set { tDRSOperative.VariationReason = value; }
        }
        public decimal Bonus
        {
            get { return tDRSOperative.Bonus; }
            set { tDRSOperative.Bonus = value; }
        }
        public DateTime DateModified
        {
            get { return tDRSOperative.DateModified; }
            set { tDRSOperative.DateModified = value; }
        }
        /// <summary>
        /// Held apart from the row; Save stores its Token as OperativeFK, or 0 when it is null.
        /// </summary>
        public Operative Operative
        {
            get { return _Operative; }
            set { _Operative = value; }
        }

        #endregion MobileProperties

        #region Private Data   

        /// <summary>
        /// The mapped row that every column property reads and writes; Load replaces it wholesale
        /// with the row it is given.
        /// </summary>
        private TDRSOperative tDRSOperative = new TDRSOperative();
        private LabourVariationReason _LabourVariationReason = null;
        private Operative _Operative = null;

        #endregion PrivateData

        #region Construction

        public DRSOperative() : base() { }
        public DRSOperative(int token) : base(token) { }
        public DRSOperative(int token, DatabaseManager dbm) : base(token, dbm) { }
        /// <summary>
        /// Builds a wrapper around a row already fetched, as the GetList overloads do for each
        /// result.
        /// </summary>
        internal DRSOperative(Database db, TDRSOperative tmao) : base(db, tmao) { }
        internal DRSOperative(Database db, int token) : base(db, token) { }
        public DRSOperative(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public DRSOperative(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        #endregion Construction

        public override string ToString()
        {
            // Example: key 12 and sequence 3 give "12 - <guid text>/3".
            return String.Format("{0} - {1}/{2}", Token, DRSOperativeGUID, this.TSequence);
        }

        public int DRSToken
        {
            get { return this.DRSFK; }
        }
        #region Database Functions - Read

        /// <summary>
        /// Both related objects are reset to null before the foreign keys are checked, so a row
        /// with no reason or operative never keeps those of a previously loaded row. The reason key
        /// is nullable and is followed only when present and above zero; an OperativeFK of 0 leaves
        /// Operative null.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSOperative = (TDRSOperative)tmao;
            _LabourVariationReason = null;
            _Operative = null;

            if (tDRSOperative.LabourVariationReasonFK != null && tDRSOperative.LabourVariationReasonFK > 0) _LabourVariationReason = new LabourVariationReason(db, (int)tDRSOperative.LabourVariationReasonFK);
            if (tDRSOperative.OperativeFK > 0) _Operative = new Operative(db, tDRSOperative.OperativeFK);
        }
        internal override void Load(Database db, int token)
        {
            // If no row matches, nothing is loaded and the previously held row stays in place;
            // should several match, each is loaded in turn and the last one wins.
            var query = from ttable in db.DRSOperativeTable
                        where ttable.DRSOperativePK == token
                        select ttable;
            if (query != null) foreach (TDRSOperative ttable in query) Load(db, ttable);
        }
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            // Looks up by GUID and sequence instead of by key, with the same no-match and
            // last-match behaviour as the key lookup.
            var query = from ttable in db.DRSOperativeTable
                        where ttable.DRSOperativeGUID == tGuid &&
                        ttable.TSequence == tSequence
                        select ttable;
            if (query != null) foreach (TDRSOperative ttable in query) Load(db, ttable);
        }

        #endregion Database Functions - Read

        #region Database Functions - Write       
        /// <summary>
        /// Returns Token after the write; on insert that is the key the database generated, which
        /// is copied back into the held row.
        /// </summary>
        internal override int Save(Database db)
        {
            TDRSOperative ttable;
            if (Token <= 0)
            {
                // Inserts a new row built from the held one rather than the held row itself, so
                // only the generated key is carried back; the held row's DateModified and foreign
                // keys stay as they were before Save.
                ttable = new TDRSOperative(tDRSOperative);
                ttable.DateModified = DateTime.Now;

                // When no reason with a positive Token is held, the LabourVariationReasonFK taken
                // from the held row is left as it is rather than cleared.
                if (_LabourVariationReason != null && _LabourVariationReason.Token > 0) ttable.LabourVariationReasonFK = _LabourVariationReason.Token;
                ttable.OperativeFK = (_Operative != null) ? _Operative.Token : 0;

                db.DRSOperativeTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();
                // Runs after SubmitChanges, once the database-generated key has been written into
                // the inserted row.
                tDRSOperative.DRSOperativePK = ttable.DRSOperativePK;
            }
            else
            {
                // Update path: finds the tracked row with this key, copies the held values onto
                // it, then sets the foreign keys from the related objects and stamps DateModified
                // with the current time.
                ttable = null;
                var query = from xtable in db.DRSOperativeTable
                            where xtable.DRSOperativePK == Token
                            select xtable;
                if (query != null) foreach (var xtable in query) ttable = xtable;
                if (ttable != null)
                {
                    ttable.Copy(tDRSOperative);
                    if (_LabourVariationReason != null && _LabourVariationReason.Token > 0) ttable.LabourVariationReasonFK = _LabourVariationReason.Token;
                    ttable.OperativeFK = (_Operative != null) ? _Operative.Token : 0;
                    ttable.DateModified = DateTime.Now;
                }
                // Submitted even when no row matched, in which case there is nothing to write and
                // Token is returned unchanged.
                db.WS_DRS.SubmitChanges();
            }
            return Token;
        }
        internal override void Remove(Database db)
        {
            // Deletes the held row itself; LINQ to SQL deletes only entities its context tracks,
            // so the held row should come from a query on this same db.
            db.DRSOperativeTable.DeleteOnSubmit(tDRSOperative);
            db.WS_DRS.SubmitChanges();
        }
        /// <summary>
        /// Returns every row, unfiltered, each wrapped in its own DRSOperative; an empty table
        /// gives an empty list.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> statusList = new List<MobileAppObject>();
            IQueryable<TDRSOperative> statuses = null;

            statuses = from ttable in db.DRSOperativeTable
                       select ttable;

            if (statuses != null)
            {
                foreach (var ttable in statuses)
                {
                    statusList.Add(new DRSOperative(db, ttable));
                }
            }
            return statusList;
        }

        /// <summary>
        /// The comparison is inclusive: a sinceToken of 40 returns the row keyed 40 along with
        /// every higher key.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> statusList = new List<MobileAppObject>();
            IQueryable<TDRSOperative> statuses = null;

            statuses = from ttable in db.DRSOperativeTable
                       where ttable.DRSOperativePK >= sinceToken
                       select ttable;

            if (statuses != null)
            {
                foreach (var ttable in statuses)
                {
                    statusList.Add(new DRSOperative(db, ttable));
                }
            }
            return statusList;
        }

        /// <summary>
        /// Inclusive as well: a row whose DateModified equals sinceModifiedDate is returned. Save
        /// stamps DateModified with DateTime.Now, so the cutoff is compared in the server's local
        /// time.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> statusList = new List<MobileAppObject>();
            IQueryable<TDRSOperative> statuses = null;

            statuses = from ttable in db.DRSOperativeTable
                       where ttable.DateModified >= sinceModifiedDate
                       select ttable;

            if (statuses != null)
            {
                foreach (var ttable in statuses)
                {
                    statusList.Add(new DRSOperative(db, ttable));
                }
            }
            return statusList;
        }

        #endregion Database Functions - Write            
    }
}

/*
 * Wraps one row of the DRS operative table as a mobile app object. The field properties read and
 * write straight through to the held TDRSOperative record, while the labour variation reason and
 * the operative are held as separate objects. The Load overloads find a row by primary key, or by
 * GUID plus sequence, and hand it to the record-level Load, which rebuilds both child objects from
 * their foreign keys. Save turns the child objects back into foreign keys and stamps DateModified
 * with the current local time; it inserts a new row when Token is zero or less and otherwise
 * updates the matching row. The GetList overloads return every row, the rows from a key upward, or
 * the rows modified since a given time, each wrapped in a new DRSOperative.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// DRSOperative class that manages a class object
    /// </summary>
    public class DRSOperative : MobileAppObject
    {
        /// <summary>
        /// Marks this type's direction as MobileToClient in the inherited direction field.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #region Properties
        #region Table
        /// <summary>
        /// Backing record for every field property. Load replaces it with a record from the
        /// database, so any values set before a Load are lost.
        /// </summary>
        private TDRSOperative tDRSOperative = new TDRSOperative();
        #endregion

        #region Objects
        /// <summary>
        /// Child objects that Load builds from the record's foreign keys and that Save turns back
        /// into keys. Null means there is no linked row.
        /// </summary>
        private LabourVariationReason _LabourVariationReason = null;
        private Operative _Operative = null;
        #endregion

        #region Fields
        /// <summary>
        /// Token is the primary key. A value of zero or less makes Save insert a new row instead of
        /// updating one.
        /// </summary>
        public int Token { get { return tDRSOperative.DRSOperativePK; } set { tDRSOperative.DRSOperativePK = value; } }
        /// <summary>
        /// The GUID is exposed as a string through the inherited FromGuid and ToGuid helpers.
        /// Together with TSequence it forms the alternate key used by Load(db, tGuid, tSequence).
        /// </summary>
        public string DRSOperativeGUID { get { return FromGuid(tDRSOperative.DRSOperativeGUID); } set { tDRSOperative.DRSOperativeGUID = ToGuid(value); } }
        public int TSequence { get { return tDRSOperative.TSequence; } set { tDRSOperative.TSequence = value; } }
        /// <summary>
        /// Key of the parent DRS row. Only code inside this assembly can set it, and DRSToken gives
        /// public read-only access to it.
        /// </summary>
        internal int DRSFK { get { return tDRSOperative.DRSFK; } set { tDRSOperative.DRSFK = value; } }
        public DateTime StartTime { get { return tDRSOperative.StartTime; } set { tDRSOperative.StartTime = value; } }
        public DateTime FinishTime { get { return tDRSOperative.FinishTime; } set { tDRSOperative.FinishTime = value; } }
        public int Hours { get { return tDRSOperative.Hours; } set { tDRSOperative.Hours = value; } }
        public int Minutes { get { return tDRSOperative.Minutes; } set { tDRSOperative.Minutes = value; } }
        /// <summary>
        /// Unlike the other properties, the two object properties live outside the record. Save
        /// writes their Token values into the record's foreign keys.
        /// </summary>
        public LabourVariationReason LabourVariationReason { get { return _LabourVariationReason; } set { _LabourVariationReason = value; } }
        public string VariationReason { get { return tDRSOperative.VariationReason; } set { tDRSOperative.VariationReason = value; } }
        public decimal Bonus { get { return tDRSOperative.Bonus; } set { tDRSOperative.Bonus = value; } }
        public DateTime DateModified { get { return tDRSOperative.DateModified; } set { tDRSOperative.DateModified = value; } }
        public Operative Operative { get { return _Operative; } set { _Operative = value; } }
        #endregion
        #endregion

        #region Keys
        public int DRSToken { get { return DRSFK; } }
        #endregion

        #region Constructor
        /// <summary>
        /// DRSOperative constructor.
        /// </summary>
        public DRSOperative()
        {

        }

        /// <summary>
        /// DRSOperative constructor.
        /// </summary>
        public DRSOperative(int token)
            : base(token)
        {

        }

        /// <summary>
        /// DRSOperative constructor.
        /// </summary>
        public DRSOperative(int token, DatabaseManager dbm)
            : base(token, dbm)
        {

        }

        /// <summary>
        /// Wraps a record that has already been fetched. GetList uses it to turn each row into an
        /// object.
        /// </summary>
        internal DRSOperative(Database db, TDRSOperative tmao)
            : base(db, tmao)
        {
        }

        /// <summary>
        /// Internal counterpart of the public token constructor; it takes an open Database.
        /// </summary>
        internal DRSOperative(Database db, int token) 
            : base(db, token)
        {
            
        }

        /// <summary>
        /// DRSOperative constructor.
        /// </summary>
        public DRSOperative(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {

        }

        /// <summary>
        /// DRSOperative constructor.
        /// </summary>
        public DRSOperative(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {

        }
        #endregion

        /// <summary>
        /// Formats the key, the GUID text and the sequence. For example, Token 12 and TSequence 3
        /// give "12 - &lt;guid text&gt;/3".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} - {1}/{2}", Token, DRSOperativeGUID, TSequence);
        }

        /// <summary>
        /// Adopts the given record as the backing record and rebuilds the child objects. The cast
        /// throws InvalidCastException if tmao is not a TDRSOperative.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSOperative = (TDRSOperative)tmao;

            // Reset
            _LabourVariationReason = null;
            // Both children are cleared first, so a record without a key leaves null rather than
            // the previous object.
            _Operative = null;

            // Create objects
            if (tDRSOperative.LabourVariationReasonFK != null && tDRSOperative.LabourVariationReasonFK > 0)
                _LabourVariationReason = new LabourVariationReason(db, (int)tDRSOperative.LabourVariationReasonFK);
            // A LabourVariationReasonFK that is null, zero or negative means there is no reason.
            // An OperativeFK of zero or less means there is no operative. For example, OperativeFK
            // 7 gives new Operative(db, 7).
            if (tDRSOperative.OperativeFK > 0)
                _Operative = new Operative(db, tDRSOperative.OperativeFK);
        }

        /// <summary>
        /// Loads by primary key. With no match the object keeps its current state. If several rows
        /// matched, each would be loaded in turn and the last one would win.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSOperative> ttables = null;
            ttables = from ttable in db.DRSOperativeTable where ttable.DRSOperativePK == token select ttable;
            if (ttables != null)
            {
                foreach (TDRSOperative ttable in ttables)
                {
                    Load(db, ttable);
                }
            }
        }
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSOperative> ttables = null;
            // Alternate lookup by GUID plus sequence, following the same rules as the key lookup.
            ttables = from ttable in db.DRSOperativeTable where ttable.DRSOperativeGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (ttables != null)
            {
                foreach (TDRSOperative ttable in ttables)
                {
                    Load(db, ttable);
                }
            }
        }

        /// <summary>
        /// Writes the object to the database and returns its primary key. For a new row this is the
        /// key read back after the insert.
        /// </summary>
        internal override int Save(Database db)
        {
            // Insert path. A new record is built from the held one and given the current time. The
            // labour variation reason key becomes null when the object is null or its Token is
            // zero or less, so a reason with Token 0 is stored as null.
            if (Token <= 0)
            {
                // From Table Parent
                var inserttDRSOperative = new TDRSOperative(tDRSOperative)
                {
                    DateModified = DateTime.Now
                };

                // From Objects
                if (_LabourVariationReason == null || _LabourVariationReason.Token <= 0)
                    inserttDRSOperative.LabourVariationReasonFK = null;
                else
                    inserttDRSOperative.LabourVariationReasonFK = _LabourVariationReason.Token;
                // A missing operative is stored as key 0, not as null.
                inserttDRSOperative.OperativeFK = _Operative != null ? _Operative.Token : 0;

                // Save
                db.DRSOperativeTable.InsertOnSubmit(inserttDRSOperative);

                // After submitting, the key is read from the inserted record back into the held
                // one. Without that step Token would keep its old value and a later Save would
                // insert another row.
                db.WS_DRS.SubmitChanges();

                // Maintain Key Copy
                tDRSOperative.DRSOperativePK = inserttDRSOperative.DRSOperativePK;
            }
            else
            {
                // Update Database
                TDRSOperative updatetDRSOperative = null;
                IQueryable<TDRSOperative> ttables = null;
                // Update path. Fetches the stored row by Token so the changes go through the
                // entity that the context tracks.
                ttables = from ttable in db.DRSOperativeTable where ttable.DRSOperativePK == Token select ttable;
                if (ttables != null)
                {
                    foreach (TDRSOperative ttable in ttables)
                        updatetDRSOperative = ttable;
                }
                // When no row has this key, nothing is changed. SubmitChanges still runs and Token
                // is returned as it is.
                if (updatetDRSOperative != null)
                {
                    // Copies the held record's values onto the stored row. The foreign keys and
                    // DateModified are then set from the child objects and the clock, the same way
                    // as on insert.
                    updatetDRSOperative.Copy(tDRSOperative);

                    // From Objects
                    if (_LabourVariationReason == null || _LabourVariationReason.Token <= 0)
                        updatetDRSOperative.LabourVariationReasonFK = null;
                    else
                        updatetDRSOperative.LabourVariationReasonFK = _LabourVariationReason.Token;
                    updatetDRSOperative.OperativeFK = _Operative != null ? _Operative.Token : 0;
                    updatetDRSOperative.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();
            }

            // Return key
            return Token;
        }

        /// <summary>
        /// Deletes the held record, so it should be one this context loaded through Load or
        /// GetList. The child objects are not removed.
        /// </summary>
        internal override void Remove(Database db)
        {
            db.DRSOperativeTable.DeleteOnSubmit(tDRSOperative);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Wraps every row of the table, with no filter and no order.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tmaos = new List<MobileAppObject>();

            IQueryable<TDRSOperative> ttables = null;
            ttables = from ttable in db.DRSOperativeTable select ttable;
            if (ttables != null)
            {
                foreach (TDRSOperative ttable in ttables)
                    tmaos.Add(new DRSOperative(db, ttable));
            }

            return tmaos;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tmaos = new List<MobileAppObject>();

            IQueryable<TDRSOperative> ttables = null;
            // The comparison is inclusive: sinceToken 50 returns the rows with keys 50 and above.
            ttables = from ttable in db.DRSOperativeTable where ttable.DRSOperativePK >= sinceToken select ttable;
            if (ttables != null)
            {
                foreach (TDRSOperative ttable in ttables)
                    tmaos.Add(new DRSOperative(db, ttable));
            }

            return tmaos;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tmaos = new List<MobileAppObject>();

            IQueryable<TDRSOperative> ttables = null;
            // Also inclusive, so a row modified exactly at sinceModifiedDate is returned again.
            ttables = from ttable in db.DRSOperativeTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (ttables != null)
            {
                foreach (TDRSOperative ttable in ttables)
                    tmaos.Add(new DRSOperative(db, ttable));
            }

            return tmaos;
        }

    }
}

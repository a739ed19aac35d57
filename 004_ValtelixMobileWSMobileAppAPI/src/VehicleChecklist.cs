/*
 * Maps the tables tblVehicleChecklist and tblVehicleChecklistCheck to LINQ to SQL row classes, and
 * wraps the checklist row in the public VehicleChecklist object, which loads, saves, removes and
 * lists rows through a Database context. VehicleChecklist keeps a TVehicleChecklist row as its
 * state and a Vehicle built from the row's VehicleFK when loaded. On save, VehicleFK is rewritten
 * from that Vehicle's Token. The list methods filter by archive flag, key, modified date or
 * sequence number, and the paged variant reports the last sequence number it returned so the
 * caller can pass it into the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Both the key and TStamp are marked database-generated, so an insert leaves them to the
    /// database.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "tblVehicleChecklist")]
    internal class TVehicleChecklist : TMobileAppObject
    {

        /// <summary>
        /// Holds 0 until the row is inserted; VehicleChecklist.Token reads it, and Save treats a
        /// value of 0 or less as a new row to insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, Name = "VehicleChecklistPK", IsDbGenerated = true)]
        public int VehicleChecklistPK { get; set; }

        /// <summary>
        /// A value of 0 means no vehicle: Load builds a Vehicle only when this is greater than 0,
        /// and Save writes 0 when no Vehicle is set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VehicleFK")]
        public int VehicleFK { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "CheckName")]
        public string CheckName { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "CheckDescription")]
        public string CheckDescription { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        /// <summary>
        /// The sequence-number list methods compare against this column, with a strict greater-than
        /// once the caller passes a positive starting value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "SequenceNumber")]
        public Int64 SequenceNumber { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "TStamp", IsDbGenerated = true)]
        public Byte[] TStamp { get; set; }

        #region Constructors
        public TVehicleChecklist()
        {
        }

        public TVehicleChecklist(TMobileAppObject mo)
            : base(mo)
        {
        }
        #endregion

        /// <summary>
        /// Casts mo to TVehicleChecklist, so a row of any other type throws InvalidCastException.
        /// It copies seven columns, the key included, but not TStamp, so the target keeps its own
        /// database timestamp. Save uses it to write the in-memory values onto the row the context
        /// tracks.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.VehicleChecklistPK = ((TVehicleChecklist)mo).VehicleChecklistPK;
            this.VehicleFK = ((TVehicleChecklist)mo).VehicleFK;
            this.CheckName = ((TVehicleChecklist)mo).CheckName;
            this.CheckDescription = ((TVehicleChecklist)mo).CheckDescription;
            this.IsArchived = ((TVehicleChecklist)mo).IsArchived;
            this.SequenceNumber = ((TVehicleChecklist)mo).SequenceNumber;
            this.DateModified = ((TVehicleChecklist)mo).DateModified;
        }

        /// <summary>
        /// Resets the strings to empty strings rather than null, the date to DateTime.MinValue and
        /// TStamp to null.
        /// </summary>
        public override void Clear()
        {
            this.VehicleChecklistPK = 0;
            this.VehicleFK = 0;
            this.CheckName = "";
            this.CheckDescription = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = System.DateTime.MinValue;
            this.TStamp = null;
        }
    }

    /// <summary>
    /// Public interface to set the properties and call the operations for a mobile app object
    /// </summary>
    public class VehicleChecklist : MobileAppObject
    {
        // MTM object
        private TVehicleChecklist tVehicleChecklist = new TVehicleChecklist();
        // Related objects
        private Vehicle _Vehicle = null;

        /// <summary>
        /// Sets the data direction to ClientToMobile for the object to be exchanged
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// Returns the PK for the object
        /// </summary>
        public int Token
        {
            get { return tVehicleChecklist.VehicleChecklistPK; }
        }

        /// <summary>
        /// Associated Vehicle object
        /// </summary>
        public Vehicle Vehicle
        {
            // Save reads this object's Token into VehicleFK, so the Vehicle should already be
            // saved for the link to point at a stored row; setting null stores 0.
            get { return _Vehicle; }
            set { _Vehicle = value; }
        }

        /// <summary>
        /// String data for object
        /// </summary>
        public string CheckName
        {
            get { return tVehicleChecklist.CheckName; }
            set { tVehicleChecklist.CheckName = value; }
        }

        /// <summary>
        /// String data for object
        /// </summary>
        public string CheckDescription
        {
            get { return tVehicleChecklist.CheckDescription; }
            set { tVehicleChecklist.CheckDescription = value; }
        }

        /// <summary>
        /// Boolean data for object
        /// </summary>
        public bool IsArchived
        {
            get { return tVehicleChecklist.IsArchived; }
            set { tVehicleChecklist.IsArchived = value; }
        }

        /// <summary>
        /// CM Sequence Number for object 
        /// </summary>
        public Int64 SequenceNumber
        {
            // Settable by callers, and Save's Copy carries the value onto the stored row
            // unchanged.
            get { return tVehicleChecklist.SequenceNumber; }
            set { tVehicleChecklist.SequenceNumber = value; }
        }

        /// <summary>
        /// DateTime modified of transaction data for object
        /// </summary>
        public DateTime DateModified
        {
            // Read-only here; only Save sets it, to DateTime.Now, on both insert and update.
            get { return tVehicleChecklist.DateModified; }
        }

        /// <summary>
        /// TimeStamp for last modifcation of object
        /// </summary>
        public Byte[] TStamp
        {
            get { return tVehicleChecklist.TStamp; }
        }

        #region Constructors

        /// <summary>
        /// Public constructor - do not remove
        /// </summary>
        public VehicleChecklist()
        {
        }

        /// <summary>
        /// Public constructor - do not remove
        /// </summary>
        public VehicleChecklist(int token)
            : base(token)
        {
        }

        /// <summary>
        /// Public constructor - do not remove
        /// </summary>
        public VehicleChecklist(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        /// <summary>
        /// Internal constructor used when POCO object has already been populated
        /// </summary>
        internal VehicleChecklist(Database db, TVehicleChecklist tmao)
            : base(db, tmao)
        {
        }

        /// <summary>
        /// Internal constructor used to initialise the POCO and database objects
        /// </summary>
        internal VehicleChecklist(Database db, int token)
            : base(db, token)
        {
        }

        #endregion


        /// <summary>
        /// Public ToString override
        /// </summary>
        public override string ToString()
        {
            // Example: Token 7, a Vehicle named "Van A" and description "Tyres" give "7 - Van
            // A:Tyres"; with no Vehicle the result is "7 - :Tyres". CheckName is not shown.
            return string.Format("{0} - {1}:{2}", this.Token, this.Vehicle != null ? this.Vehicle.VehicleName : "", this.CheckDescription);
        }

        /// <summary>
        /// MTM helper to load MTM + any POCO related tables
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The old Vehicle is cleared first, so reloading a row that has no vehicle does not
            // keep a stale link.
            tVehicleChecklist = (TVehicleChecklist)tmao;
            _Vehicle = null;

            // Keys of 0 or less leave Vehicle null; otherwise a Vehicle is built from the key
            // through its (Database, int) constructor.
            if (tVehicleChecklist.VehicleFK > 0)
                _Vehicle = new Vehicle(db, tVehicleChecklist.VehicleFK);
        }


        /// <summary>
        /// MTM helper to load MTM + any POCO related tables
        /// </summary>
        internal override void Load(Database db, int token)
        {
            // If no row has this key, the loop never runs and the object keeps whatever state it
            // already had.
            IQueryable<TVehicleChecklist> q = null;

            q = from ttable in db.VehicleChecklistTable
				where ttable.VehicleChecklistPK == token
				select ttable;

            if (q != null)
            {
                foreach (TVehicleChecklist t in q)
                    Load (db, t);
            }
        }

        /// <summary>
        /// MTM helper to save MTM + any POCO related tables
        /// </summary>
        internal override int Save (Database db)
        {
            TVehicleChecklist tSave, dbtSave;
            IQueryable<TVehicleChecklist> q;

            // A Token of 0 or less means the row was never stored, so it is inserted; otherwise
            // the stored row is updated.
            if (this.Token <= 0)
            {
                // Generate new record
                tSave = new TVehicleChecklist(tVehicleChecklist);
                // DateModified takes the local server clock at save time, and the date-based list
                // methods compare against this value.
                tSave.DateModified = DateTime.Now;
                // The key is taken from the Vehicle property and not from the in-memory row, so
                // changing Vehicle before saving is what moves the link.
                tSave.VehicleFK = _Vehicle != null ? _Vehicle.Token : 0;
				db.VehicleChecklistTable.InsertOnSubmit (tSave);
				// The insert runs here, and LINQ to SQL fills the database-generated key back into
				// tSave after it.
				db.WS_DRS.SubmitChanges();
                // After this swap, Token returns the new key, and a later Save takes the update
                // path.
                tVehicleChecklist = tSave;
            }
            else
            {
                // Existing record - retreive current record first
                dbtSave = null;
                q = null;
                // Fetches the row through the context so that the changes below are tracked and
                // written by SubmitChanges.
                q = from ttable in db.VehicleChecklistTable
                    where ttable.VehicleChecklistPK == Token
                    select ttable;

                if (q != null)
                {
                    // The key is unique, so at most one row is kept.
                    foreach (TVehicleChecklist dc in q)
                        dbtSave = dc;
                }

                // If the row has gone, nothing is updated and the in-memory row is kept.
                if (dbtSave != null)
                {
                    dbtSave.Copy (tVehicleChecklist);
                    // VehicleFK is set again after Copy, because Copy brought over the in-memory
                    // VehicleFK, which the Vehicle property may have changed.
                    dbtSave.VehicleFK = _Vehicle != null ? _Vehicle.Token : 0;
                    dbtSave.DateModified = DateTime.Now;
                }

				db.WS_DRS.SubmitChanges();
                // Holding the tracked row lets later saves and Remove act on the instance the
                // context knows.
                if (dbtSave != null)
                    tVehicleChecklist = dbtSave;
            }
            // Returns the new key after an insert, or the unchanged key after an update.
            return Token;
        }

        /// <summary>
        /// MTM helper to delete all records for the object - ASSUMES object has just been loaded from database
        /// </summary>
        internal override void Remove(Database db)
        {

            // Only this row is deleted; the linked Vehicle is left in place.
            db.VehicleChecklistTable.DeleteOnSubmit(tVehicleChecklist);
			db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// MTM helper to pick up list for deletion
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion (Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> q = null;


            // Both bounds are inclusive of archived state: only archived rows whose DateModified
            // is at or before the cutoff are returned.
            q = from ttable in db.VehicleChecklistTable
                where ttable.DateModified <= olderThanModifiedDate
                && ttable.IsArchived == true
                select ttable;

            if (q != null)
            {
                foreach (TVehicleChecklist dc in q)
                    list.Add(new VehicleChecklist(db, dc));
            }
            return list;
        }

		/// <summary>
        /// MTM helper to pick up list
		/// </summary>
        internal override IList<MobileAppObject> GetList (Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> q = null;


            // Returns every unarchived row, in no set order.
            q = from ttable in db.VehicleChecklistTable
                where ttable.IsArchived == false 
				select 	ttable;

            if (q != null)
            {
                foreach (TVehicleChecklist dc in q)
                    list.Add(new VehicleChecklist(db, dc));
            }
            return list;
        }

        /// <summary>
        /// MTM helper to pick up list
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> q = null;


            // The bound is inclusive, so a sinceToken of 10 returns keys 10 and above.
            q = from ttable in db.VehicleChecklistTable
                where ttable.VehicleChecklistPK >= sinceToken
                && ttable.IsArchived == false
                select ttable;

            if (q != null)
            {
                foreach (TVehicleChecklist dc in q)
                    list.Add(new VehicleChecklist(db, dc));
            }
            return list;
        }

        /// <summary>
        /// MTM helper to pick up list
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> q = null;


            // Inclusive bound: a row modified exactly at sinceModifiedDate is returned.
            q = from ttable in db.VehicleChecklistTable
                where ttable.DateModified >= sinceModifiedDate
                && ttable.IsArchived == false
                select ttable;

            if (q != null)
            {
                foreach (TVehicleChecklist dc in q)
                    list.Add(new VehicleChecklist(db, dc));
            }
            return list;
        }

		/// <summary>
        /// MTM helper to get list with changes since token
		/// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber (Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> q = null;

            // With a positive starting value, archived rows are included, so a row archived after
            // the last fetch comes back with IsArchived true. With 0 or less, only unarchived rows
            // are returned.
            if (sinceSequenceNumber > 0)
            {
                q = from ttable in db.VehicleChecklistTable
                    where ttable.SequenceNumber > sinceSequenceNumber 
                    select 	ttable;
            }
            else
            {
                q = from ttable in db.VehicleChecklistTable
                    where ttable.SequenceNumber >= sinceSequenceNumber 
                    && ttable.IsArchived == false
                    select 	ttable;
            }

            if (q != null)
            {
                foreach (TVehicleChecklist dc in q)
                    list.Add(new VehicleChecklist(db, dc));
            }
            return list;
        }


        /// <summary>
        /// MTM helper to get list with changes since token
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // Starts at the caller's value, so an empty result leaves the caller's marker
            // unchanged.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> q = null;

            if (sinceSequenceNumber > 0)
            {
                // The ordering makes Take return the lowest sequence numbers first and makes the
                // last item the highest one returned.
                q = from ttable in db.VehicleChecklistTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    orderby ttable.SequenceNumber
                    select ttable;
            }
            else
            {
                q = from ttable in db.VehicleChecklistTable
                    where ttable.SequenceNumber >= sinceSequenceNumber
                    && ttable.IsArchived == false
                    orderby ttable.SequenceNumber
                    select ttable;
            }

            // Example: since 100 and max 3, with rows at 101, 105, 110 and 120, returns 101, 105
            // and 110 and sets the top to 110; the next call with 110 returns 120. The count is
            // cast to int, so it has to fit in int's range.
            q = q.Take((int)maxResultCount);

            if (q != null)
            {
                foreach (TVehicleChecklist dc in q)
                    list.Add(new VehicleChecklist(db, dc));

                // The top value moves only when rows were returned, and it is read from the last
                // item, which the ordering makes the highest.
                if (list.Count > 0)
                    topReturnedSequenceNumber = ((VehicleChecklist)list[list.Count - 1]).SequenceNumber;
            }
            return list;
        }
    }

    /// <summary>
    /// Only the key is database-generated here, and this table has no TStamp, IsArchived or
    /// SequenceNumber columns.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "tblVehicleChecklistCheck")]
    internal class TVehicleChecklistCheck : TMobileAppObject
    {

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, Name = "VehicleChecklistCheckPK", IsDbGenerated = true)]
        public int VehicleChecklistCheckPK { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VehicleChecklistCheckGUID")]
        public Guid VehicleChecklistCheckGUID { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "TSequence")]
        public int TSequence { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "EndOfDayFK")]
        public int EndOfDayFK { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VehicleFK")]
        public int VehicleFK { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "OperativeFK")]
        public int OperativeFK { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VehicleChecklistDate")]
        public DateTime VehicleChecklistDate { get; set; }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        #region Constructors
        public TVehicleChecklistCheck()
        {
        }

        public TVehicleChecklistCheck(TMobileAppObject mo)
            : base(mo)
        {
        }
        #endregion

        /// <summary>
        /// Copies all eight columns, the key included, and throws InvalidCastException if mo is
        /// another row type.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.VehicleChecklistCheckPK = ((TVehicleChecklistCheck)mo).VehicleChecklistCheckPK;
            this.VehicleChecklistCheckGUID = ((TVehicleChecklistCheck)mo).VehicleChecklistCheckGUID;
            this.TSequence = ((TVehicleChecklistCheck)mo).TSequence;
            this.VehicleFK = ((TVehicleChecklistCheck)mo).VehicleFK;
            this.OperativeFK = ((TVehicleChecklistCheck)mo).OperativeFK;
            this.EndOfDayFK = ((TVehicleChecklistCheck)mo).EndOfDayFK;
            this.VehicleChecklistDate = ((TVehicleChecklistCheck)mo).VehicleChecklistDate;
            this.DateModified = ((TVehicleChecklistCheck)mo).DateModified;
        }

        /// <summary>
        /// Sets the GUID to Guid.Empty and both dates to DateTime.MinValue, along with zeroing the
        /// key and the foreign keys.
        /// </summary>
        public override void Clear()
        {
            this.VehicleChecklistCheckPK = 0;
            this.VehicleChecklistCheckGUID = System.Guid.Empty;
            this.TSequence = 0;
            this.VehicleFK = 0;
            this.OperativeFK = 0;
            this.EndOfDayFK = 0;
            this.VehicleChecklistDate = System.DateTime.MinValue;
            this.DateModified = System.DateTime.MinValue;
        }
    }
}

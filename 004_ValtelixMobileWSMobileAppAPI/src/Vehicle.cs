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
    /// Public interface to set the properties and call the operations for a mobile app object
    /// </summary>
    public class Vehicle : MobileAppObject
    {
        // MTM object
        private TVehicle tVehicle = new TVehicle();
        // Related objects
        private IList<VehiclePlant> _VehiclePlants = new List<VehiclePlant>();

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
            // Zero until the record has been saved, because Save treats any value of zero or less
            // as a new record and inserts it.
            get { return tVehicle.VehiclePK; }
        }

        /// <summary>
        /// String data for object
        /// </summary>
        public string VehicleName
        {
            get { return tVehicle.VehicleName; }
            set { tVehicle.VehicleName = value; }
        }

        /// <summary>
        /// String data for object
        /// </summary>
        public string RegistrationNumber
        {
            get { return tVehicle.RegistrationNumber; }
            set { tVehicle.RegistrationNumber = value; }
        }

        /// <summary>
        /// Boolean data for object
        /// </summary>
        public bool IsArchived
        {
            get { return tVehicle.IsArchived; }
            set { tVehicle.IsArchived = value; }
        }

        /// <summary>
        /// CM Sequence Number for object 
        /// </summary>
        public long SequenceNumber
        {
            // Casts between long and the stored sequence number; the mobile app compares this
            // value to its last sync point.
            get { return (long)tVehicle.SequenceNumber; }
            set { tVehicle.SequenceNumber = (long)value; }
        }

        /// <summary>
        /// DateTime modified of transaction data for object
        /// </summary>
        public DateTime DateModified
        {
            get { return tVehicle.DateModified; }
        }

        /// <summary>
        /// TimeStamp for last modifcation of object
        /// </summary>
        public byte[] TStamp
        {
            get { return tVehicle.TStamp; }
        }


        /// <summary>
        /// Holds only the non-archived plant links; Load and SaveVehiclePlants refill it from the
        /// database, so items added here persist only through Save.
        /// </summary>
        public IList<VehiclePlant> VehiclePlants
        {
            get { return _VehiclePlants; }
        }

        #region Constructors

        /// <summary>
        /// Public constructor - do not remove
        /// </summary>
        public Vehicle()
        {
        }

        /// <summary>
        /// Public constructor - do not remove
        /// </summary>
        public Vehicle(int token) : base(token)
        {
        }

        /// <summary>
        /// Public constructor - do not remove
        /// </summary>
        public Vehicle(int token, DatabaseManager dbm) : base(token, dbm)
        {
        }

        /// <summary>
        /// Internal constructor used when POCO object has already been populated
        /// </summary>
        internal Vehicle(Database db, TVehicle tmao) : base(db, tmao)
        {
        }

        /// <summary>
        /// Internal constructor used to initialise the POCO and database objects
        /// </summary>
        internal Vehicle(Database db, int token) : base(db, token)
        {
        }

        #endregion


        /// <summary>
        /// Public ToString override
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", this.Token, this.VehicleName);
        }

        /// <summary>
        /// MTM helper to load MTM + any POCO related tables
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The vehicle row must be assigned before the plant query runs, because that query
            // filters on its VehiclePK.
            tVehicle = (TVehicle) tmao;

            LoadVehiclePlants(db, _VehiclePlants);
        }

        private void LoadVehiclePlants(Database db, IList<VehiclePlant> list)
        {
            // Cleared first so a reload replaces the list instead of adding a second copy of each
            // link.
            list.Clear();
            IQueryable<TVehiclePlant> qList = null;

            // Archived plant links are left out, so archiving a vehicle drops its links from this
            // list at the next load.
            qList = from ttable in db.VehiclePlantTable
                    where ttable.VehicleFK == tVehicle.VehiclePK 
                    && ttable.IsArchived  == false 
                    select ttable;

            if (qList != null)
            {
                foreach (TVehiclePlant dc in qList)
                    list.Add ( new VehiclePlant(db, dc) );
            }
        }


        /// <summary>
        /// MTM helper to load MTM + any POCO related tables
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TVehicle> q = null;

            q = from ttable in db.VehicleTable
				where ttable.VehiclePK == token
				select ttable;

            if (q != null)
            {
                // VehiclePK is the primary key, so this runs at most once; if the key is not
                // found, the vehicle stays blank with Token 0.
                foreach (TVehicle dc in q)
                    Load (db, dc);
            }
        }

        /// <summary>
        /// MTM helper to save MTM + any POCO related tables
        /// </summary>
        internal override int Save (Database db)
        {
            TVehicle tSave, dbtSave;
            IQueryable<TVehicle> q;

            // A Token of zero or less means the vehicle has no row yet; otherwise the existing row
            // is found and updated.
            if (this.Token <= 0)
            {
                // Generate new record
                tSave = new TVehicle(tVehicle);
                tSave.DateModified = DateTime.Now;
				// The insert has to be submitted before the plant links are saved, because the new
				// VehiclePK comes from the database and each link needs it as VehicleFK.
				db.VehicleTable.InsertOnSubmit (tSave);
				db.WS_DRS.SubmitChanges();
				SetListObjectsForSave (db, tSave);
                tVehicle = tSave;
            }
            else
            {
                // Existing record - retreive current record first
                dbtSave = null;
                q = null;
                q = from ttable in db.VehicleTable
                    where ttable.VehiclePK == Token
                    select ttable;

                if (q != null)
                {
                    foreach (TVehicle dc in q)
                        dbtSave = dc;
                }

                // If the row has gone, nothing is saved and an exception is thrown.
                if (dbtSave == null)
                    throw new Exception("Cannot save Vehicle: no row matches its Token");
                if (dbtSave != null)
                {
                    // Copy takes the values from the in-memory row onto the tracked row, so
                    // SubmitChanges writes them; DateModified is stamped after Copy so the copy
                    // cannot overwrite it.
                    dbtSave.Copy (tVehicle);
                    dbtSave.DateModified = DateTime.Now;
                }

				db.WS_DRS.SubmitChanges();
				SetListObjectsForSave (db, dbtSave);
                tVehicle = dbtSave;
            }
            return Token;
        }

        private void SetListObjectsForSave(Database db, TVehicle tSave)
        {
            foreach (VehiclePlant to in _VehiclePlants)
            {
                // Each link is pointed at the saved vehicle, including links that were built
                // before the vehicle had a key.
                if (to.VehicleFK == 0 || to.VehicleFK != tSave.VehiclePK )
                    to.VehicleFK = tSave.VehiclePK;

				// The whole save stops at the first link with no saved Plant; the vehicle and any
				// earlier links are already submitted at that point.
				if (to.Plant == null || to.Plant.Token <= 0)
					throw new Exception("Cannot save VehiclePlant with empty Plant");

                // Archiving spreads from the vehicle to every link; un-archiving the vehicle does
                // not un-archive links.
                if (tSave.IsArchived)
                    to.IsArchived = true;

                to.Save(db);
            }
            // Reloaded by the saved row's key so the list holds the keys from the database and
            // drops any link that was archived in this save.
            tVehicle = tSave;
            LoadVehiclePlants (db, _VehiclePlants);
        }

        /// <summary>
        /// MTM helper to delete all records for the object - ASSUMES object has just been loaded from database
        /// </summary>
        internal override void Remove(Database db)
        {
            // Links are removed before the vehicle so no plant row is left pointing at a deleted
            // VehicleFK.
            foreach (VehiclePlant to in _VehiclePlants)
                to.Remove (db);

            db.VehicleTable.DeleteOnSubmit(tVehicle);
			db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// MTM helper to pick up list for deletion
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion (Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> q = null;


            // Only archived rows whose DateModified is on or before the cutoff are picked up for
            // the purge.
            q = from ttable in db.VehicleTable
                where ttable.DateModified <= olderThanModifiedDate
                && ttable.IsArchived == true
                select ttable;

            if (q != null)
            {
                foreach (TVehicle dc in q)
                    list.Add(new Vehicle(db, dc));
            }
            return list;
        }

		/// <summary>
        /// MTM helper to pick up list
		/// </summary>
        internal override IList<MobileAppObject> GetList (Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> q = null;


            q = from ttable in db.VehicleTable
                where ttable.IsArchived == false 
				select 	ttable;

            if (q != null)
            {
                foreach (TVehicle dc in q)
                    list.Add(new Vehicle(db, dc));
            }
            return list;
        }

        /// <summary>
        /// MTM helper to pick up list
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> q = null;


            q = from ttable in db.VehicleTable
                where ttable.VehiclePK >= sinceToken
                && ttable.IsArchived == false
                select ttable;

            if (q != null)
            {
                foreach (TVehicle dc in q)
                    list.Add(new Vehicle(db, dc));
            }
            return list;
        }

        /// <summary>
        /// MTM helper to pick up list
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> q = null;


            q = from ttable in db.VehicleTable
                where ttable.DateModified >= sinceModifiedDate
                && ttable.IsArchived == false
                select ttable;

            if (q != null)
            {
                foreach (TVehicle dc in q)
                    list.Add(new Vehicle(db, dc));
            }
            return list;
        }

		/// <summary>
        /// MTM helper to get list with changes since token
		/// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber (Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> q = null;

            // After the first sync, archived rows are sent as well, so the app learns of archives;
            // a start from zero or less skips them.
            if (sinceSequenceNumber > 0)
            {
                q = from ttable in db.VehicleTable
                    where ttable.SequenceNumber > sinceSequenceNumber 
                    select 	ttable;
            }
            else
            {
                q = from ttable in db.VehicleTable
                    where ttable.SequenceNumber >= sinceSequenceNumber 
                    && ttable.IsArchived == false
                    select 	ttable;
            }

            if (q != null)
            {
                foreach (TVehicle dc in q)
                    list.Add(new Vehicle(db, dc));
            }
            return list;
        }


        /// <summary>
        /// MTM helper to get list with changes since token
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // If nothing comes back, the caller gets its own starting number, so the next call
            // asks again from the same point.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicle> q = null;

            if (sinceSequenceNumber > 0)
            {
                q = from ttable in db.VehicleTable
                    where ttable.SequenceNumber > sinceSequenceNumber
                    orderby ttable.SequenceNumber
                    select ttable;
            }
            else
            {
                q = from ttable in db.VehicleTable
                    where ttable.SequenceNumber >= sinceSequenceNumber
                    && ttable.IsArchived == false
                    orderby ttable.SequenceNumber
                    select ttable;
            }

            // The Take limit is applied after ordering, so each page holds the lowest sequence
            // numbers; for example, after 100 with a limit of 50 the page might hold 101 to 150,
            // and 150 is passed back.
            q = q.Take((int)maxResultCount);

            if (q != null)
            {
                foreach (TVehicle dc in q)
                    list.Add(new Vehicle(db, dc));

                // The list is in ascending order, so the last item has the highest sequence number
                // in the page.
                if (list.Count > 0)
                    topReturnedSequenceNumber = ((Vehicle)list[list.Count - 1]).SequenceNumber;
            }
            return list;
        }
    }
}

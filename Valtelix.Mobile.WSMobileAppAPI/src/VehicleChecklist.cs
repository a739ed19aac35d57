/*
 * Represents one vehicle checklist entry that flows from client to mobile, wrapping a mapped
 * checklist row together with the Vehicle it points to. Loading adopts a row and resolves its
 * vehicle foreign key into a Vehicle object. Saving either inserts a new entry or copies edited
 * values onto the stored row, stamping DateModified and rewriting the foreign key from the Vehicle
 * property each time. The list methods serve synchronisation: by key, by modification date, by
 * sequence number with optional paging, and archived entries past a cutoff for deletion.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Xml.Serialization;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class VehicleChecklist : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }
        public int Token { get { return tVehicleChecklist.VehicleChecklistPK; } }
        /// <summary>
        /// Held apart from the row; Save turns it into VehicleFK, so setting this property is how
        /// the link is changed.
        /// </summary>
        public Vehicle Vehicle { get { return _Vehicle; } set { _Vehicle = value; } }
        public string CheckName
        {
            get { return tVehicleChecklist.CheckName; }
            set { tVehicleChecklist.CheckName = value; }
        }
        public string CheckDescription
        {
            get { return tVehicleChecklist.CheckDescription; }
            set { tVehicleChecklist.CheckDescription = value; }
        }
        public bool IsArchived
        {
            get { return tVehicleChecklist.IsArchived; }
            set { tVehicleChecklist.IsArchived = value; }
        }
        public long SequenceNumber
        {
            get { return tVehicleChecklist.SequenceNumber; }
            set { tVehicleChecklist.SequenceNumber = value; }
        }
        /// <summary>
        /// DateModified and TStamp are read-only and change only when Load or Save adopts a row.
        /// </summary>
        public DateTime DateModified { get { return tVehicleChecklist.DateModified; } }
        public byte[] TStamp { get { return tVehicleChecklist.TStamp; } }
        #region Fields
        private TVehicleChecklist tVehicleChecklist = new TVehicleChecklist();
        private Vehicle _Vehicle = null;
        #endregion
        #region CTORS
        public VehicleChecklist() : base() { }
        public VehicleChecklist(int token) : base(token) { }
        public VehicleChecklist(int token, DatabaseManager dbm) : base(token, dbm) { }
        internal VehicleChecklist(Database db, TVehicleChecklist tmao) : base(db, tmao) { }
        internal VehicleChecklist(Database db, int token) : base(db, token) { }
        #endregion
        #region Public Methods
        public override string ToString()
        {
            // With no vehicle the name part is empty; for example, token 7 with description
            // "Tyres" gives "7 - :Tyres".
            return String.Format("{0} - {1}:{2}",Token,Vehicle!=null? Vehicle.VehicleName:"" ,CheckDescription);
        }
        #endregion
        #region Internal Populate
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tVehicleChecklist = (TVehicleChecklist)tmao;
            // Reset first so that a row without a vehicle (VehicleFK of 0 or less) never keeps the
            // previous vehicle; otherwise a Vehicle is loaded from the same database.
            _Vehicle = null;
            if (tVehicleChecklist.VehicleFK > 0)
                _Vehicle = new Vehicle(db, tVehicleChecklist.VehicleFK);
        }
        internal override void Load(Database db, int token)
        {
            IQueryable<TVehicleChecklist> tt = null;
            // A unique key gives at most one row; with no match, the held row and vehicle stay as
            // they were.
            tt = from ttable in db.VehicleChecklistTable where ttable.VehicleChecklistPK == token select ttable;
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) this.Load(db, tVehicleChecklist);
            }
        }
        #endregion

        #region internal save
        internal override int Save(Database db)
        {
            TVehicleChecklist tSave;
            IQueryable<TVehicleChecklist> tt;
            if (Token <= 0)
            {
                // Insert path for entries with no key yet: the held values are copied into a new
                // entity, which becomes the held row after submission so that Token reads the key
                // from it.
                tSave = new TVehicleChecklist(tVehicleChecklist);

                tSave.DateModified = DateTime.Now;
                tSave.VehicleFK = (_Vehicle != null ? _Vehicle.Token : 0);
                db.VehicleChecklistTable.InsertOnSubmit(tSave);
                db.WS_DRS.SubmitChanges();
                tVehicleChecklist = tSave;
            }
            else
            {
                tSave = null;
                tt = null;
                tt = from ttable in db.VehicleChecklistTable where ttable.VehicleChecklistPK == Token select ttable;
                if (tt != null)
                {
                    // Keys are unique, so at most one row is taken; if none matches, tSave
                    // stays null.
                    foreach (TVehicleChecklist vc in tt)
                        tSave = vc;
                }
                // When no stored row matches Token, nothing is changed, but SubmitChanges still
                // runs and the held row is kept.
                if (tSave != null)
                {
                    tSave.Copy(tVehicleChecklist);
                    // VehicleFK is set after Copy so the link always follows the Vehicle property,
                    // with 0 when it is null.
                    tSave.VehicleFK = (_Vehicle != null ? _Vehicle.Token : 0);
                    
                    tSave.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                if (tSave != null)
                    tVehicleChecklist = tSave;
            }
            // Returns the key of the held row in both paths.
            return Token;
        }
        #endregion
        #region Remove

        internal override void Remove(Database db)
        {
            db.VehicleChecklistTable.DeleteOnSubmit(tVehicleChecklist);
            db.WS_DRS.SubmitChanges();
        }

        #region Internal GetList
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> tt = null;
            // Only archived entries last modified on or before the cutoff qualify; active entries
            // are never returned here.
            tt = from ttable in db.VehicleChecklistTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) list.Add(new VehicleChecklist(db, tVehicleChecklist));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> tt = null;
            tt = from ttable in db.VehicleChecklistTable where ttable.IsArchived==false select ttable;
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) list.Add(new VehicleChecklist(db, tVehicleChecklist));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> tt = null;
            // Like the other GetList overloads, this one leaves archived entries out; the key
            // bound is inclusive.
            tt = from ttable in db.VehicleChecklistTable where ttable.VehicleChecklistPK >= sinceToken && ttable.IsArchived == false select ttable;
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) list.Add(new VehicleChecklist(db, tVehicleChecklist));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> tt = null;
            tt = from ttable in db.VehicleChecklistTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) list.Add(new VehicleChecklist(db, tVehicleChecklist));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> tt = null;
            // A positive sequence number returns every later entry, archived or not, using a
            // strict bound; a value of 0 or less returns only non-archived entries from that
            // number up.
            if (sinceSequenceNumber > 0)
            {
                tt = from ttable in db.VehicleChecklistTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            }
            else
            {
                tt = from ttable in db.VehicleChecklistTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived==false select ttable;
            }
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) list.Add(new VehicleChecklist(db, tVehicleChecklist));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TVehicleChecklist> tt = null;
            if (sinceSequenceNumber > 0)
            {
                // Rows are ordered by SequenceNumber before Take so that each page continues where
                // the last one ended; maxResultCount is cast to int.
                tt = (from ttable in db.VehicleChecklistTable where ttable.SequenceNumber > sinceSequenceNumber select ttable).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                tt = (from ttable in db.VehicleChecklistTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            if (tt != null)
            {
                foreach (var tVehicleChecklist in tt) list.Add(new VehicleChecklist(db, tVehicleChecklist));
                // The out value is the highest sequence number returned, or the input when the
                // page is empty. Example: since 100 and max 2, rows 101, 105 and 110 give 101 and
                // 105 with 105 out, and the next call from 105 returns 110.
                if (list.Count > 0) topReturnedSequenceNumber = ((VehicleChecklist)list[list.Count - 1]).SequenceNumber;
            }
            return list;
        }
        #endregion        
        #endregion
    }
}

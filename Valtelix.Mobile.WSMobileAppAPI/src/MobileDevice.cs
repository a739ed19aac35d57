/*
 * Wraps one row of the OMC white-list table as a MobileAppObject, describing a device by its ID,
 * details, whitelisted flag and archived flag. All values live in a single TWhiteList record that
 * Load swaps in. Save replaces that record with the stored row once it has been written. On
 * insert, Save fills in the dates, user IDs and ApplicationID; on update it refreshes UpdatedDate.
 * On both paths it clears Whitelisted for an archived device. The GetList overloads leave out
 * archived rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class MobileDevice : MobileAppObject
    {
        /// <summary>
        /// Token has no setter and reads _id from the held record, so it only changes when Load or
        /// Save swaps that record. A value of zero or less sends Save down the insert path.
        /// </summary>
        public int Token
        {
            get => (int)tWhiteList._id;
        }
        public string DeviceID
        {
            get => tWhiteList.DeviceID;
            set => tWhiteList.DeviceID = value;
        }
        public string DeviceDetails
        {
            get => tWhiteList.DeviceDetails;
            set => tWhiteList.DeviceDetails = value;
        }
        public bool Whitelisted
        {
            get => tWhiteList.Whitelisted;
            set => tWhiteList.Whitelisted = value;
        }
        /// <summary>
        /// DateAdded and DateModified are read-only here, and Save sets both. DateModified maps to
        /// UpdatedDate, the column that the date-based GetList filters on.
        /// </summary>
        public DateTime DateAdded
        {
            get => tWhiteList.DateAdded;
        }
        public bool IsArchived
        {
            get => tWhiteList.IsArchived;
            set => tWhiteList.IsArchived = value;
        }
        public DateTime DateModified
        {
            get => tWhiteList.UpdatedDate;
        }

        /// <summary>
        /// Starts empty so the settable properties work before any Load.
        /// </summary>
        private TWhiteList tWhiteList = new TWhiteList();

        public MobileDevice() : base() { }

        public MobileDevice(int token) : base(token) { }

        public MobileDevice(int token, DatabaseManager dbm) : base(token, dbm) { }

        internal MobileDevice(Database db, TWhiteList tmao) : base(db, tmao) { }

        internal MobileDevice(Database db, int token) : base(db, token) { }

        public override string ToString()
        {
            return $"{Token} - {DeviceID}";
        }

        internal override void SetDirection()
        {
            // Sets the direction to ClientToMobile, the opposite of what DRSMaterial sets.
            this.mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Takes the given record as it is, since there are no related objects to rebuild.
            this.tWhiteList = (TWhiteList)tmao;
        }

        internal override void Load(Database db, int token)
        {
            // Each match replaces the held record. No match leaves it unchanged, and several
            // matches leave the last one.
            var query = from ttable in db.OMC_WhiteListTable where ttable._id == token select ttable;
            if (query != null)
            {
                foreach (var item in query)
                    this.Load(db, item);
            }
        }

        internal override int Save(Database db)
        {
            TWhiteList tmao;
            if (this.Token <= 0)
            {
                tmao = new TWhiteList(this.tWhiteList);
                // One timestamp is taken and reused, so DateAdded, UpdatedDate and InsertedDate
                // all hold the same value for a new row.
                tmao.UpdatedDate = System.DateTime.Now;
                tmao.DateAdded = tmao.UpdatedDate;
                tmao.UpdatedDate = tmao.UpdatedDate;
                tmao.InsertedDate = tmao.UpdatedDate;
                tmao.UpdatedBy = 0;
                tmao.InsertedBy = 0;
                // ApplicationID comes from the application settings, whose default setting value
                // is 3.
                tmao.ApplicationID = Properties.Settings.Default.ApplicationID;
                // Save does not store an archived device as whitelisted, and the update path
                // applies the same rule.
                if (tmao.IsArchived) tmao.Whitelisted = false;

                db.OMC_WhiteListTable.InsertOnSubmit(tmao);
                db.OMC.SubmitChanges();

                // The held record becomes the inserted row, so Token now reads that row's _id and
                // a later Save takes the update path.
                this.tWhiteList = tmao;
            } else
            {
                tmao = null;

                var query = from ttable in db.OMC_WhiteListTable where ttable._id == this.Token select ttable;
                if (query != null)
                {
                    foreach (var item in query)
                        tmao = item;
                }

                // If no row has this id, nothing is changed and tWhiteList is left as it was.
                if (tmao != null)
                {
                    // Copy brings the current values onto the stored row first. The archive rule
                    // and the new UpdatedDate are applied after it, so they override whatever was
                    // copied.
                    tmao.Copy(this.tWhiteList);
                    if (tmao.IsArchived) tmao.Whitelisted = false;
                    tmao.UpdatedDate = DateTime.Now;
                }

                db.OMC.SubmitChanges();

                // Swapping in the stored row makes DateModified report the new UpdatedDate, and it
                // makes Remove pass that same row instance to DeleteOnSubmit.
                if (tmao != null) this.tWhiteList = tmao;
            }

            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes whatever record is held and commits through db.OMC at once.
            db.OMC_WhiteListTable.DeleteOnSubmit(this.tWhiteList);
            db.OMC.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            // Archived devices are left out of the list, so a device saved with IsArchived set
            // drops out of later results.
            var query = from ttable in db.OMC_WhiteListTable where ttable.IsArchived == false select ttable;
            if (query != null)
            {
                foreach (var item in query)
                    list.Add(new MobileDevice(db, item));
            }

            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            // The bound is inclusive: sinceToken 5 returns the unarchived rows with _id 5 and
            // above.
            var query = from ttable in db.OMC_WhiteListTable where ttable._id >= sinceToken && ttable.IsArchived == false select ttable;

            if (query != null)
            {
                foreach (var item in query)
                    list.Add(new MobileDevice(db, item));
            }

            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            // Returns the unarchived rows whose UpdatedDate is at or after sinceModifiedDate.
            var query = from ttable in db.OMC_WhiteListTable where ttable.UpdatedDate >= sinceModifiedDate && ttable.IsArchived == false select ttable;

            if (query != null)
            {
                foreach (var item in query)
                    list.Add(new MobileDevice(db, item));
            }

            return list;
        }
    }
}

/*
 * Wraps one mobile-user record (TMobileUser) and its matching OMC user record (TUsers), exposing
 * both through one set of properties; UserName and IsArchived are written to both records. Load
 * fetches the mobile row by key, then the OMC user whose UserID equals MobileUserPK. Save writes
 * the mobile row through the WS_DRS context first, so a new row gets its generated key, and then
 * SaveOMCUser mirrors the data into the OMC user and application-user tables under that key. The
 * list and sequence-number queries return new MobileUser wrappers for matching mobile rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class MobileUser : MobileAppObject
    {
        /// <summary>
        /// Mobile-side record. Its MobileUserPK is both the Token and the key used to find the OMC
        /// user, so it must be set before any OMC lookup or save.
        /// </summary>
        private TMobileUser tMobileUser = new TMobileUser();
        /// <summary>
        /// OMC-side record. It starts empty and is replaced by Load or refreshed by SaveOMCUser, so
        /// Password can hold either a value a caller assigned or the stored hash.
        /// </summary>
        private TUsers tUsers = new TUsers();

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// Returns MobileUserPK, which is 0 until the row is first saved; Save treats any value of
        /// 0 or below as a new record.
        /// </summary>
        public int Token
        {
            get
            {
                return tMobileUser.MobileUserPK;
            }
        }

        public string FirstName
        {
            get { return tUsers.UserFirstName; }
            set { tUsers.UserFirstName = value; }
        }

        public string LastName
        {
            get { return tUsers.UserLastName; }
            set { tUsers.UserLastName = value; }
        }

        public string UserName
        {
            get { return tUsers.UserName; }
            // Writing to both records keeps the same user name on the mobile row and the OMC user.
            set { tUsers.UserName = tMobileUser.UserName = value; }
        }

        /// <summary>
        /// After a load or save this returns the stored hash. A value assigned here is hashed by
        /// SaveOMCUser only when it differs from the stored hash.
        /// </summary>
        public string Password
        {
            get { return tUsers.UserPasswordHash; }
            set { tUsers.UserPasswordHash = value; }
        }

        public bool IsUserEnabled
        {
            get { return tUsers.UserEnabled; }
            set { tUsers.UserEnabled = value; }
        }

        public bool IsArchived
        {
            get { return tUsers.IsArchived; }
            // Written to both records. SaveOMCUser also turns UserEnabled off for an archived
            // user.
            set { tUsers.IsArchived = tMobileUser.IsArchived = value; }
        }

        public long SequenceNumber
        {
            get { return tMobileUser.SequenceNumber; }
            set { tMobileUser.SequenceNumber = value; }
        }

        public DateTime DateModified
        {
            get { return tMobileUser.DateModified; }
        }

        public byte[] TStamp
        {
            get
            {
                return tMobileUser.TStamp;
            }
        }

        public MobileUser()
            : base()
        {
        
        }

		public MobileUser(int token)
			: base(token)
		{
        
		}

        public MobileUser(int token, DatabaseManager dbm)
            : base(token, dbm)
        {

        }

        internal MobileUser(Database db, TMobileUser tmao)
            : base(db, tmao)
        {

        }

        internal MobileUser(Database db, int token)
            : base(db, token)
        {

        }

        public override string ToString()
        {
            // Produces the token and user name, for example "7 - user1".
            return string.Format("{0} - {1}", this.Token, UserName);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast throws InvalidCastException if a different record type is passed in.
            tMobileUser = (TMobileUser)tmao;
            IQueryable<TUsers> table = null;

            //Get the OMC User from the MobileUser object
            table = (from ttable in db.OMC_UsersTable where ttable.UserID == tMobileUser.MobileUserPK select ttable);
            if (table != null)
            {
                // If several OMC rows match, the last one enumerated wins. If none match, tUsers
                // keeps its previous contents.
                foreach (TUsers tu in table)
                {
                    tUsers = tu;
                }
            }
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TMobileUser> table;

            table = (from ttable in db.MobileUserTable where ttable.MobileUserPK == token select ttable);
            if (table != null)
            {
                // Hands each row with this key to the record overload. When no row matches, the
                // object is left unchanged.
                foreach (TMobileUser tl in table)
                {
                    Load(db, tl);
                }
            }
        }

        /// <summary>
        /// Creates or updates the OMC user whose UserID equals MobileUserPK, plus its
        /// application-user entry for the configured ApplicationID. Both changes go out in one
        /// submit on the OMC context; the saved user is then copied back into tUsers and its UserID
        /// is returned. tMobileUser.MobileUserPK must already hold the final key.
        /// </summary>
        internal long SaveOMCUser(Database db)
        {
            TUsers tusers = null;
            bool isnew = false;
            IQueryable<TUsers> table = null;
            TApplicationUsers tauser = null;
            IQueryable<TApplicationUsers> table2 = null;
            string hash;
            string shash;

            //Get from OMC user
            table = (from ttable in db.OMC_UsersTable where ttable.UserID == tMobileUser.MobileUserPK select ttable);
            if (table != null)
            {
                // The last match wins. tusers stays null when no OMC user exists yet, which
                // selects the insert branch below.
                foreach (TUsers tu in table)
                {
                    tusers = tu;
                }
            }

            if (tusers == null)
            {
                // For a new user the in-memory values are copied and the password is hashed with
                // the md5 helper. UserID is forced to the mobile key so the two records stay
                // linked.
                tusers = new TUsers(tUsers);
                tusers.UserPasswordHash = ValtelixHash.md5(tusers.UserPasswordHash);
                tusers.UserID = tMobileUser.MobileUserPK;
                isnew = true;
                tusers.InsertedDate = DateTime.Now;
                tusers.UpdatedDate = tusers.InsertedDate;
            }
            else
            {
                // hash is the in-memory value and shash the database value. Both are read before
                // Copy runs, so the comparison sees what the row held.
                hash = tUsers.UserPasswordHash;
                shash = tusers.UserPasswordHash;
                tusers.Copy(tUsers);
                // The password is rehashed only when the values differ. After a load both hold the
                // same stored hash and nothing changes; if a caller set "abc", the row gets
                // md5("abc"). Without this check an unchanged hash would be hashed a second time.
                if (hash != shash)
                    tusers.UserPasswordHash = ValtelixHash.md5(hash);
                tusers.UpdatedDate = DateTime.Now;
            }

            // An archived user is saved as disabled, whatever IsUserEnabled holds.
            if (tusers.IsArchived)
                tusers.UserEnabled = false;

            // The insert is only queued; nothing is written until the SubmitChanges below.
            if (isnew)
                db.OMC_UsersTable.InsertOnSubmit(tusers);

            //Get the user's application entry - create it if it doesn't exist.
            tauser = null;
            table2 = (from ttable in db.OMC_ApplicationUsersTable where ttable.UserID == tMobileUser.MobileUserPK && ttable.ApplicationID == Properties.Settings.Default.ApplicationID select ttable);
            // Every existing entry for this user and application takes its enabled flag from the
            // user record. Disabling or archiving the user therefore sets ApplicationUserEnabled
            // to false here too.
            if (table2 != null && table2.Count() > 0)
            {
                foreach (TApplicationUsers ta in table2)
                {
                    tauser = ta;
                    tauser.ApplicationUserEnabled = tusers.UserEnabled;
                }
            }
            else
            {
                // When no entry exists, one is queued with the same enabled flag.
                tauser = new TApplicationUsers();
                tauser.ApplicationID = Properties.Settings.Default.ApplicationID;
                tauser.UserID = tMobileUser.MobileUserPK;
                tauser.ApplicationUserEnabled = tusers.UserEnabled;
                db.OMC_ApplicationUsersTable.InsertOnSubmit(tauser);
            }

            // A single submit writes the user insert or update together with the application-user
            // change.
            db.OMC.SubmitChanges();
            // Copying back leaves Password holding the stored hash. A later save with no password
            // change then finds the two equal and does not hash again.
            tUsers.Copy(tusers);
            return tusers.UserID;
        }

        /// <summary>
        /// A Token of 0 or below means a new record: a copy is inserted, and submitting it makes
        /// the database assign MobileUserPK before the OMC user is saved under that key. Any other
        /// Token updates the tracked row and then the OMC user. Returns the resulting Token.
        /// </summary>
        internal override int Save(Database db)
        {
            TMobileUser tobj;
            IQueryable<TMobileUser> table;

            if (this.Token <= 0)
            {
                //Add new tobj
                tobj = new TMobileUser(tMobileUser);
                tobj.DateModified = DateTime.Now;

                db.MobileUserTable.InsertOnSubmit(tobj);
                // This submit must come before SaveOMCUser, because the generated key exists only
                // afterwards and becomes the OMC UserID.
                db.WS_DRS.SubmitChanges();

                // SaveOMCUser reads tMobileUser.MobileUserPK, so the new key is copied in before
                // the call. tMobileUser is swapped for the tracked tobj only afterwards.
                tMobileUser.MobileUserPK = tobj.MobileUserPK;

                SaveOMCUser(db);

                tMobileUser = tobj;
            }
            else
            {
                tobj = null;

                //Try and get the existing object from the token
                table = (from ttable in db.MobileUserTable where ttable.MobileUserPK == this.Token select ttable);
                if (table != null)
                {
                    foreach (TMobileUser ot in table)
                        tobj = ot;
                }

                //Now update.
                if (tobj != null)
                {
                    // Copy also writes the key, user name, archive flag and sequence number.
                    // DateModified is then overwritten with the current time.
                    tobj.Copy(tMobileUser);
                    tobj.DateModified = DateTime.Now;
                }

                // This runs even when no row matched the token, and SaveOMCUser still creates or
                // updates the OMC user under that token.
                db.WS_DRS.SubmitChanges();

                SaveOMCUser(db);

                if (tobj != null)
                    tMobileUser = tobj;
            }

            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the mobile row through the WS_DRS context and submits at once; the OMC user
            // and application entry are not touched here.
            db.MobileUserTable.DeleteOnSubmit(tMobileUser);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TMobileUser> table = null;

            // Returns only non-archived rows, in no explicit order.
            table = (from ttable in db.MobileUserTable where ttable.IsArchived == false select ttable);
            if (table != null)
            {
                foreach (TMobileUser tl in table)
                    tlist.Add(new MobileUser(db, tl));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TMobileUser> table;

            // The filter is inclusive: a sinceToken of 10 returns key 10 and above, non-archived
            // only.
            table = (from ttable in db.MobileUserTable where ttable.MobileUserPK >= sinceToken && ttable.IsArchived == false select ttable);
            if (table != null)
            {
                foreach (TMobileUser tl in table)
                    tlist.Add(new MobileUser(db, tl));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TMobileUser> table;

            // Inclusive on DateModified, so a row modified exactly at the cutoff is returned.
            table = (from ttable in db.MobileUserTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable);
            if (table != null)
            {
                foreach (TMobileUser tl in table)
                    tlist.Add(new MobileUser(db, tl));
            }

            return tlist;
        }

        /// <summary>
        /// A positive sinceSequenceNumber returns every row strictly above it, archived rows
        /// included. A value of 0 or less returns only non-archived rows at or above it. No order
        /// or limit is applied.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TMobileUser> table;

            table = null;
            if (sinceSequenceNumber > 0)
            {
                table = (from ttable in db.MobileUserTable
                            where ttable.SequenceNumber > sinceSequenceNumber
                            select ttable);
            }
            else
            {
                table = (from ttable in db.MobileUserTable
                            where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                            select ttable);
            }

            if (table != null)
            {
                foreach (TMobileUser tl in table)
                    tlist.Add(new MobileUser(db, tl));
            }

            return tlist;
        }

        /// <summary>
        /// Uses the same filters as GetCMListSinceSequenceNumber, but orders rows by SequenceNumber
        /// and keeps at most maxResultCount. The last returned SequenceNumber is passed out for the
        /// next call.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();
            IQueryable<TMobileUser> table;

            // The out value stays at the input when nothing is returned.
            topReturnedSequenceNumber = sinceSequenceNumber;

            table = null;
            if (sinceSequenceNumber > 0)
            {
                table = ((from ttable in db.MobileUserTable
                            where ttable.SequenceNumber > sinceSequenceNumber
                            orderby ttable.SequenceNumber
                            select ttable)
                            .Take((int)maxResultCount));
            }
            else
            {
                table = ((from ttable in db.MobileUserTable
                            where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false
                            orderby ttable.SequenceNumber
                            select ttable)
                            .Take((int)maxResultCount));
            }
                            
            if (table != null)
            {
                foreach (TMobileUser tl in table)
                    tlist.Add(new MobileUser(db, tl));

                // Rows are ordered, so the last item has the highest number. For example, since
                // 100 with a limit of 2 over rows 101, 105 and 107 returns 101 and 105 and sets
                // the top to 105.
                if (tlist.Count > 0) topReturnedSequenceNumber = ((MobileUser)tlist[tlist.Count - 1]).SequenceNumber;
            }

            return tlist;
        }
    }
}

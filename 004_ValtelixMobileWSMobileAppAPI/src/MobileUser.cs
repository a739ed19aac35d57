/*
 * Joins a tblMobileUser row, saved through db.WS_DRS, with the user record in db.OMC_UsersTable
 * that uses the same key as its UserID and is saved through db.OMC; names, password and enabled
 * state live in that second record. Load reads the mobile row, then finds the user record by that
 * key. Save writes the mobile row first so its generated MobileUserPK exists. SaveOMCUser then
 * inserts or updates the user record, hashes the password when needed, and keeps the
 * application-user link for Settings.Default.ApplicationID in step with the enabled flag. The list
 * queries filter only tblMobileUser rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Valtelix.Mobile.WSMobileAppAPI.Properties;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// 	Table Name: tblMobileUser
	/// 	Table PK: MobileUserPK
	/// </summary>
	public class MobileUser : MobileAppObject
	{
		/// <summary>
		/// Mobile-side row; its MobileUserPK is the Token and the key that links the user record.
		/// </summary>
		private TMobileUser tMobileUser = new TMobileUser();

		/// <summary>
		/// User record holding names, password, enabled and archived state; after a save it holds
		/// the stored, hashed password.
		/// </summary>
		private TUsers tUsers = new TUsers();

		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.ClientToMobile;
		}

		public MobileUser() : base() { }
		public MobileUser(int token) : base(token) { }
		public MobileUser(int token, DatabaseManager dbm) : base(token, dbm) { }

		internal MobileUser(Database db, TMobileUser tmao) : base(db, (TMobileAppObject)tmao) { }
		internal MobileUser(Database db, int token) : base(db, token) { }

		#region Properties

		public int Token
		{
			get { return tMobileUser.MobileUserPK; }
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
			// Written to both records so the mobile row and the user record carry the same name.
			set { tUsers.UserName = tMobileUser.UserName = value; }
		}

		public string Password
		{
			// Returns the value held in memory: the stored hash after Load or Save, or the plain
			// value just assigned.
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
			// Read from the user record but written to both records, so archiving flags the mobile
			// row as well; SaveOMCUser then also disables the user.
			get { return tUsers.IsArchived; }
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
			get { return tMobileUser.TStamp; }
		}
		#endregion

		public override string ToString()
		{
			return string.Format("{0} - {1}",Token, UserName);
		}

		internal override void Load(Database db, TMobileAppObject tmao)
		{
			// Finds the user record whose UserID equals MobileUserPK; the last match wins, and
			// with no match tUsers keeps its previous value.
			tMobileUser = (TMobileUser)tmao;

			IQueryable<TUsers> tlist = null;
			tlist = from ttable in db.OMC_UsersTable
					where ttable.UserID == tMobileUser.MobileUserPK
					select ttable;
			if (tlist != null)
			{
				foreach (TUsers t in tlist)
				{
					tUsers = t;
				}
			}
		}

		/// <summary>
		/// Looks the mobile row up by key; with no match nothing loads.
		/// </summary>
		internal override void Load(Database db, int token)
		{
			IQueryable<TMobileUser> tlist = null;
			tlist = from ttable in db.MobileUserTable
					where ttable.MobileUserPK == token
					select ttable;
			if (tlist != null)
			{
				foreach (TMobileUser t in tlist)
				{
					Load(db, t);
				}
			}
		}

		/// <summary>
		/// Must run after MobileUserPK is known, since it keys both the user record and the
		/// application link by it; returns the UserID of the saved record.
		/// </summary>
		internal long SaveOMCUser(Database db)
		{
			TUsers tSave = null;

			bool isNewMobileUser = false;

			IQueryable<TUsers> tlist = null;
			tlist = from ttable in db.OMC_UsersTable
					where ttable.UserID == tMobileUser.MobileUserPK
					select ttable;
			if (tlist != null)
			{
				foreach (TUsers t in tlist)
				{
					tSave = t;
				}
			}
			// No stored record means a new user, so the in-memory password is taken as plain text
			// and hashed, and both dates are set to the same moment.
			if (tSave == null)
			{
				tSave = new TUsers(tUsers);
				tSave.UserPasswordHash = ValtelixHash.md5(tSave.UserPasswordHash); // Hash Password when User is entered from the field

				tSave.UserID = tMobileUser.MobileUserPK;

				isNewMobileUser = true;
				tSave.InsertedDate = DateTime.Now;
				tSave.UpdatedDate = tSave.InsertedDate;
			}
			else
			{
				// Check if password changed and Hash Password if changed
				string origPassword, newPassword;
				// The in-memory value is compared with the stored hash. If they are equal, the
				// password was not reassigned and the copied hash stays; if they differ, a new
				// plain value was set and is hashed. For example, stored H with memory H keeps H,
				// while memory 'xyz' stores the hash of 'xyz'.
				origPassword = tUsers.UserPasswordHash;
				newPassword = tSave.UserPasswordHash;

				tSave.Copy(tUsers);

				if (origPassword != newPassword)
					tSave.UserPasswordHash = ValtelixHash.md5(origPassword);

				tSave.UpdatedDate = DateTime.Now;
			}

			// An archived user is always stored as disabled, whatever IsUserEnabled says.
			if (tSave.IsArchived == true)
				tSave.UserEnabled = false;

			if (isNewMobileUser == true)
				db.OMC_UsersTable.InsertOnSubmit(tSave);

			TApplicationUsers tAppUserSave = null;
			// The link for Settings.Default.ApplicationID follows the user's enabled flag: every
			// existing link gets the flag, and one link is inserted when none exists.
			var tAppUserlist = (from ttable in db.OMC_ApplicationUsersTable
											   where ttable.UserID == tMobileUser.MobileUserPK &&
											   ttable.ApplicationID == Settings.Default.ApplicationID
											   select ttable);
			if (tAppUserlist != null && tAppUserlist.Count() > 0)
			{
				foreach (TApplicationUsers t in tAppUserlist)
				{
					tAppUserSave = t;
					tAppUserSave.ApplicationUserEnabled = tSave.UserEnabled;
				}
			}
			else
			{
				tAppUserSave = new TApplicationUsers();
				tAppUserSave.ApplicationID = Settings.Default.ApplicationID;
				tAppUserSave.UserID = tMobileUser.MobileUserPK;
				tAppUserSave.ApplicationUserEnabled = tSave.UserEnabled;
				db.OMC_ApplicationUsersTable.InsertOnSubmit(tAppUserSave);
			}

			// One submit writes the user record and the link through the OMC context, apart from
			// the WS_DRS submit in Save.
			db.OMC.SubmitChanges();

			// Copying back puts the hashed password in memory, so a later save without a new
			// password compares equal and does not hash again.
			tUsers.Copy(tSave);

			return tSave.UserID;
		}

		internal override int Save(Database db)
		{
			//Save mobile user first
			if (Token <= 0)
			{
				// The new row is submitted before SaveOMCUser because MobileUserPK is generated by
				// the database on insert.
				TMobileUser toSave = new TMobileUser(tMobileUser);
				toSave.DateModified = DateTime.Now;

				db.MobileUserTable.InsertOnSubmit(toSave);
				db.WS_DRS.SubmitChanges();
				// SaveOMCUser reads tMobileUser, not toSave, so the generated key is copied there
				// first; without it the user record would get UserID 0.
				tMobileUser.MobileUserPK = toSave.MobileUserPK;

				SaveOMCUser(db);

				tMobileUser = toSave;
			}
			else
			{
				TMobileUser toSave = null;
				IQueryable<TMobileUser> tlist = null;
				tlist = from ttable in db.MobileUserTable
						where ttable.MobileUserPK == Token
						select ttable;
				if (tlist != null)
				{
					foreach (TMobileUser t in tlist)
						toSave = t;
				}
				// Copy writes every mapped value but TStamp onto the tracked row, and the submit
				// updates it; the user record is saved after this whether or not a row matched.
				if (toSave != null)
				{
					toSave.Copy(tMobileUser);
					toSave.DateModified = DateTime.Now;
				}

				db.WS_DRS.SubmitChanges();

				SaveOMCUser(db);

				if (toSave != null)
					tMobileUser = toSave;
			}

			return Token;
		}

		/// <summary>
		/// Deletes only the mobile row; the user record and its application link are not touched
		/// here.
		/// </summary>
		internal override void Remove(Database db)
		{
			db.MobileUserTable.DeleteOnSubmit(tMobileUser);
			db.WS_DRS.SubmitChanges();
		}

		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMobileUser> tlist = null;
			tlist = from ttable in db.MobileUserTable
					where ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMobileUser t in tlist)
					list.Add(new MobileUser(db,t));
			}
			return list;
		}

		/// <summary>
		/// sinceToken is inclusive, so the user with exactly that key is returned when not
		/// archived.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMobileUser> tlist = null;
			tlist = from ttable in db.MobileUserTable
					where ttable.MobileUserPK >= sinceToken
					&& ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMobileUser t in tlist)
					list.Add(new MobileUser(db, t));
			}
			return list;
		}

		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMobileUser> tlist = null;
			tlist = from ttable in db.MobileUserTable
					where ttable.DateModified >= sinceModifiedDate
					&& ttable.IsArchived == false
					select ttable;
			if (tlist != null)
			{
				foreach (TMobileUser t in tlist)
					list.Add(new MobileUser(db, t));
			}
			return list;
		}

		/// <summary>
		/// A positive number returns every later row, archived ones included; zero or less returns
		/// only non-archived rows from that number up.
		/// </summary>
		internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
		{
			IList<MobileAppObject> list = new List<MobileAppObject>();

			IQueryable<TMobileUser> tlist = null;
			if (sinceSequenceNumber > 0)
			{
				tlist = from ttable in db.MobileUserTable
						where ttable.SequenceNumber > sinceSequenceNumber
						select ttable;
			}
			else
			{
				tlist = from ttable in db.MobileUserTable
						where ttable.SequenceNumber >= sinceSequenceNumber
						&& ttable.IsArchived == false
						select ttable;
			}

			if (tlist != null)
			{
				foreach (TMobileUser t in tlist)
					list.Add(new MobileUser(db, t));
			}

			return list;
		}

		/// <summary>
		/// Pages in ascending SequenceNumber order with at most maxResultCount rows, narrowed to
		/// int for Take; the out value is the last returned number, or the input when the page is
		/// empty.
		/// </summary>
		internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
		{
			topReturnedSequenceNumber = sinceSequenceNumber;

			IList<MobileAppObject> list = new List<MobileAppObject>();
			IQueryable<TMobileUser> tlist = null;
			if (sinceSequenceNumber > 0)
			{
				tlist = (from ttable in db.MobileUserTable
						 where ttable.SequenceNumber > sinceSequenceNumber
						 orderby ttable.SequenceNumber ascending
						 select ttable).Take((int)maxResultCount);
			}
			else
			{
				tlist = (from ttable in db.MobileUserTable
						 where ttable.SequenceNumber >= sinceSequenceNumber
						 && ttable.IsArchived == false
						 orderby ttable.SequenceNumber ascending
						 select ttable).Take((int)maxResultCount);
			}
			if (tlist != null)
			{
				foreach (TMobileUser t in tlist)
					list.Add(new MobileUser(db, t));

				if (list.Count > 0)
					topReturnedSequenceNumber = ((MobileUser)list[list.Count - 1]).SequenceNumber;
			}

			return list;
		}
	}
}

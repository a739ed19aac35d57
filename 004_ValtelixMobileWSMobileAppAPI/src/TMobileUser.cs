/*
 * Maps tblMobileUser for LINQ to SQL and copies or resets its values for the MobileUser wrapper;
 * names, password and enabled state are kept in the separate user record, not here.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// 	Table Name: tblMobileUser
	/// 	Table PK: MobileUserPK
	/// </summary>
    [Table(Name = "tblMobileUser")]
	internal class TMobileUser : TMobileAppObject
	{
        /// <summary>
        /// Generated on insert, and used by MobileUser as the UserID of the matching user record.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "MobileUserPK", IsDbGenerated = true)]
		public int MobileUserPK
		{
			get; set;
		}

		[Column(Name = "UserName")]
		public string UserName
		{
			get; set;
		}

		[Column(Name = "IsArchived")]
		public bool IsArchived
		{
			get; set;
		}

		[Column(Name = "SequenceNumber")]
		public long SequenceNumber
		{
			get; set;
		}

		[Column(Name = "DateModified")]
		public DateTime DateModified
		{
			get; set;
		}

		[Column(Name = "TStamp", IsDbGenerated = true)]
		public byte[] TStamp
		{
			get; set;
		}

		public TMobileUser() { }
		public TMobileUser(TMobileAppObject mo) : base(mo) { }

		/// <summary>
		/// Copies everything but TStamp, which the database generates; a source of another type
		/// throws InvalidCastException.
		/// </summary>
		public override void Copy(TMobileAppObject mo)
		{
			MobileUserPK = ((TMobileUser)mo).MobileUserPK;
			UserName = ((TMobileUser)mo).UserName;
			IsArchived = ((TMobileUser)mo).IsArchived;
			SequenceNumber = ((TMobileUser)mo).SequenceNumber;
			DateModified = ((TMobileUser)mo).DateModified;
		}

		public override void Clear()
		{
			MobileUserPK = 0;
			UserName = "";
			IsArchived = false;
			SequenceNumber = 0;
			DateModified = DateTime.MinValue;
			TStamp = null;
		}
	}
}

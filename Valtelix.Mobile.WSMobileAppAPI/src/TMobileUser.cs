/*
 * LINQ to SQL mapping of the tblMobileUser table, with one column per property and Copy and Clear
 * to move or reset the values.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	[Table(Name="tblMobileUser")]
	internal class TMobileUser : TMobileAppObject
	{
		private int _MobileUserPK;
		private string _UserName;
        private bool _IsArchived;
        private long _SequenceNumber;
        private DateTime _DateModified;
        private byte[] _TStamp;

		/// <summary>
		/// The database generates this key on insert, so a new object holds 0 until SubmitChanges
		/// returns.
		/// </summary>
		[Column(IsPrimaryKey=true, Name="MobileUserPK", IsDbGenerated=true)]
		public int MobileUserPK
		{
			get { return _MobileUserPK; }
			set { _MobileUserPK = value; }
		}

		[Column(Name="UserName")]
		public string UserName
		{
			get { return _UserName; }
			set { _UserName = value; }
		}

        [Column(Name = "IsArchived")]
        public bool IsArchived
        {
            get { return _IsArchived; }
            set { _IsArchived = value; }
        }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber
        {
            get { return _SequenceNumber; }
            set { _SequenceNumber = value; }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        /// <summary>
        /// Also generated by the database. Copy leaves it untouched, so a copy keeps its own stamp,
        /// while Clear sets it to null.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated=true)]
        public byte[] TStamp
        {
            get { return _TStamp; }
            set { _TStamp = value; }
        }

        public TMobileUser()
            : base()
        {

        }

        public TMobileUser(TMobileAppObject mo)
            : base(mo)
        {

        }

        public override void Copy(TMobileAppObject mo)
        {
            // The cast throws InvalidCastException for any other record type. The key is copied
            // along with the data fields.
            MobileUserPK = ((TMobileUser)(mo)).MobileUserPK;
            UserName = ((TMobileUser)(mo)).UserName;
            IsArchived = ((TMobileUser)(mo)).IsArchived;
            SequenceNumber = ((TMobileUser)(mo)).SequenceNumber;
            DateModified = ((TMobileUser)(mo)).DateModified;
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

/*
 * Maps one row of the tblIncident table to a LINQ to SQL entity through Column attributes on
 * private backing fields, and adds Copy and Clear so the TMobileAppObject base can transfer or
 * reset its values.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblIncident")]
    internal class TIncident : TMobileAppObject
    {
        #region Table Attribuutjes

        private int _IncidentPK;
        /// <summary>
        /// IncidentPK is the primary key and is filled in by the database on insert, so LINQ to SQL
        /// reads the stored value back rather than sending the one set here.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "IncidentPK", IsDbGenerated = true)]
        public int IncidentPK
        {
            get { return _IncidentPK; }
            set { _IncidentPK = value; }
        }

        private string _Incendent;
        [Column(Name = "Incendent")]
        public string Incendent
        {
            get { return _Incendent; }
            set { _Incendent = value; }
        }

        private bool _IsArchived;
        [Column(Name = "IsArchived")]
        public bool IsArchived
        {
            get { return _IsArchived; }
            set { _IsArchived = value; }
        }

        private long _SequenceNumber;
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber
        {
            get { return _SequenceNumber; }
            set { _SequenceNumber = value; }
        }

        private DateTime _DateModified;
        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        private byte[] _TStamp;
        /// <summary>
        /// TStamp is also database-generated, so LINQ to SQL reads it back after insert rather than
        /// writing it.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp
        {
            get { return _TStamp; }
            set { _TStamp = value; }
        }


        #endregion



        public TIncident() { }
        public TIncident(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
			// Every read casts mo to TIncident, so passing any other TMobileAppObject subtype
			// throws InvalidCastException on the first assignment; TStamp is left as it was on
			// this instance.
			IncidentPK = ((TIncident)mo).IncidentPK;
            Incendent = ((TIncident)mo).Incendent;
            IsArchived = ((TIncident)mo).IsArchived;
            SequenceNumber = ((TIncident)mo).SequenceNumber;
            DateModified = ((TIncident)mo).DateModified;
        }

        public override void Clear()
        {
			// Strings reset to "" rather than null and the date to DateTime.MinValue, while TStamp
			// goes back to null.
			IncidentPK = 0;
            Incendent = "";
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
    }
}

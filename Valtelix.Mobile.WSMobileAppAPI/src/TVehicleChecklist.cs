/*
 * Maps the tblVehicleChecklist table for LINQ to SQL, one instance per row, and overrides Copy and
 * Clear from TMobileAppObject to transfer or reset the column values.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.SqlClient;
    using System.Transactions;

    [Table(Name = "tblVehicleChecklist")]
	internal class TVehicleChecklist : TMobileAppObject
	{						
		/// <summary>
		/// The database assigns both the key and the TStamp value, so callers do not set either
		/// before an insert.
		/// </summary>
		[Column(IsPrimaryKey = true, Name = "VehicleChecklistPK", IsDbGenerated = true)]		
		public int VehicleChecklistPK { get; set; }
		[Column(Name = "VehicleFK")]		
		public int VehicleFK { get; set; }
		[Column(Name = "CheckName")]		
		public string CheckName { get; set; }
		[Column(Name = "CheckDescription")]		
		public string CheckDescription { get; set; }
		[Column(Name = "IsArchived")]		
		public bool IsArchived { get; set; }
		[Column(Name = "SequenceNumber")]		
		public Int64 SequenceNumber { get; set; }
		[Column(Name = "DateModified")]		
		public DateTime DateModified { get; set; }
		[Column(Name = "TStamp", IsDbGenerated = true)]		
		public byte[] TStamp { get; set; }
	
		public TVehicleChecklist()
		{

		}

		public TVehicleChecklist(TMobileAppObject mo)
            : base(mo) 
        {

		}

		/// <summary>
		/// mo must be a TVehicleChecklist, or the first cast gives null and the line throws; TStamp
		/// is not copied, so the target keeps its own.
		/// </summary>
		public override void Copy(TMobileAppObject mo)
		{
		    this.VehicleChecklistPK = (mo as TVehicleChecklist).VehicleChecklistPK;
		    this.VehicleFK = (mo as TVehicleChecklist).VehicleFK;
		    this.CheckName = (mo as TVehicleChecklist).CheckName;
		    this.CheckDescription = (mo as TVehicleChecklist).CheckDescription;
		    this.IsArchived = (mo as TVehicleChecklist).IsArchived;
		    this.SequenceNumber = (mo as TVehicleChecklist).SequenceNumber;
		    this.DateModified = (mo as TVehicleChecklist).DateModified;
		}

        /// <summary>
        /// Resets every column to an empty value, including TStamp, which Copy leaves alone.
        /// </summary>
        public override void Clear()
		{
		    this.VehicleChecklistPK = 0;
		    this.VehicleFK = 0;
		    this.CheckName = "";
		    this.CheckDescription = "";
		    this.IsArchived = false;
		    this.SequenceNumber = 0;
		    this.DateModified = DateTime.MinValue;
		    this.TStamp = null;
		}		
    }
}

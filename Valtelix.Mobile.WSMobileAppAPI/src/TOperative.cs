using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// Defines an MSSQLServer row in an Entity table.
	/// This defines how this entity is represented in the database.
	/// </summary>
	[Table(Name = "tblOperative")]
	internal class TOperative : TMobileAppObject
	{
		/// <summary>
		/// Filled in by the database on insert and 0 until then; Operative treats 0 as unsaved.
		/// </summary>
		private int OperativePKBacking;
		[Column(IsPrimaryKey = true, Name = "OperativePK", IsDbGenerated = true)]
		public int OperativePK
		{
			get { return OperativePKBacking; }
			set { OperativePKBacking = value; }
		}

		private string ForenameBacking;
		[Column(Name = "Forename")]
		public string Forename
		{
			get { return ForenameBacking; }
			set { ForenameBacking = value; }
		}

		private string SurnameBacking;
		[Column(Name = "Surname")]
		public string Surname
		{
			get { return SurnameBacking; }
			set { SurnameBacking = value; }
		}

		/// <summary>
		/// 0 means no mobile user; the column is not nullable.
		/// </summary>
		private int MobileUserFKBacking;
		[Column(Name = "MobileUserFK")]
		public int MobileUserFK
		{
			get { return MobileUserFKBacking; }
			set { MobileUserFKBacking = value; }
		}

		private decimal BonusRateBacking;
		[Column(Name = "BonusRate")]
		public decimal BonusRate
		{
			get { return BonusRateBacking; }
			set { BonusRateBacking = value; }
		}

		private bool IsArchivedBacking;
		[Column(Name = "IsArchived")]
		public bool IsArchived
		{
			get { return IsArchivedBacking; }
			set { IsArchivedBacking = value; }
		}

		/// <summary>
		/// This is the cursor for paged pulls. Callers pass back the highest value they received.
		/// </summary>
		private Int64 SequenceNumberBacking;
		[Column(Name = "SequenceNumber")]
		public Int64 SequenceNumber
		{
			get { return SequenceNumberBacking; }
			set { SequenceNumberBacking = value; }
		}

		private DateTime DateModifiedBacking;
		[Column(Name = "DateModified")]
		public DateTime DateModified
		{
			get { return DateModifiedBacking; }
			set { DateModifiedBacking = value; }
		}

		private byte[] TStampBacking;
		/// <summary>
		/// Generated by the database and read back after a submit; Copy and the insert path never
		/// set it.
		/// </summary>
		[Column(Name = "TStamp", IsDbGenerated = true)]
		public byte[] TStamp
		{
			get { return TStampBacking; }
			set { TStampBacking = value; }
		}


		#region methods implemented from Entity
		/// <summary>
		/// Creates an instance of this entity.
		/// </summary>
		public TOperative()
			: base()
        { }

		public TOperative(TMobileAppObject mo)
			: base(mo)
        { }

		/// <summary>
		/// Copy the values of an external instance of the same Entity. If no parameter has been
		/// specified then copy from the current instance.
		/// </summary>
		/// <param name="mo"></param>
		public override void Copy(TMobileAppObject mo)
		{
			// The key is copied too. Operative.Save copies only onto the row fetched by the same
			// key, so this leaves it unchanged there.
			OperativePK = ((TOperative)mo).OperativePK;
			Forename = ((TOperative)mo).Forename;
			Surname = ((TOperative)mo).Surname;
			MobileUserFK = ((TOperative)mo).MobileUserFK;
			BonusRate = ((TOperative)mo).BonusRate;
			IsArchived = ((TOperative)mo).IsArchived;
			SequenceNumber = ((TOperative)mo).SequenceNumber;
			// TStamp is not copied, so the target keeps its own database stamp.
			DateModified = ((TOperative)mo).DateModified;
		}

		/// <summary>
		/// Default the values of the entity.
		/// </summary>
		public override void Clear()
		{
			// Strings are reset to empty rather than null, and DateModified to MinValue.
			OperativePK = 0;
			Forename = "";
			Surname = "";
			MobileUserFK = 0;
			BonusRate = 0;
			IsArchived = false;
			SequenceNumber = 0;
			DateModified = DateTime.MinValue;
			TStamp = null;
		}
		#endregion
	}
}

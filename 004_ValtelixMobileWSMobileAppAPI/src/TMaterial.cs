/*
 * Maps tblMaterial for LINQ to SQL, one column per property, and copies or resets those values for
 * the Material wrapper. The parameterless constructor runs Clear through the base class, so
 * strings start empty and DateModified starts at DateTime.MinValue. The copy constructor runs Copy
 * instead of Clear.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// 	Table Name: tblMaterial
	/// 	Table PK: MaterialPK
	/// </summary>
    [Table(Name = "tblMaterial")]
	internal class TMaterial : TMobileAppObject
	{
        /// <summary>
        /// Filled by the database on insert; 0 marks a row not yet stored.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "MaterialPK", IsDbGenerated = true)]
		public int MaterialPK
		{
			get; set;
		}

		[Column(Name = "MaterialName")]
		public string MaterialName
		{
			get; set;
		}

		[Column(Name = "Unit")]
		public string Unit
		{
			get; set;
		}

		[Column(Name = "MaterialTypeFK")]
		public int MaterialTypeFK
		{
			get; set;
		}

		[Column(Name = "MaterialColourFK")]
		public int MaterialColourFK
		{
			get; set;
		}

		[Column(Name = "MaterialPaintCategoryFK")]
		public int MaterialPaintCategoryFK
		{
			get; set;
		}

		[Column(Name = "HasBoilerStock")]
		public bool HasBoilerStock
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

		/// <summary>
		/// Database-generated, so Copy leaves it out and a row built by the copy constructor starts
		/// with TStamp null.
		/// </summary>
		[Column(Name = "TStamp", IsDbGenerated = true)]
		public byte[] TStamp
		{
			get; set;
		}

		public TMaterial() { }
		public TMaterial(TMobileAppObject mo) : base(mo) { }

		/// <summary>
		/// Casts the source to TMaterial, so any other TMobileAppObject type throws
		/// InvalidCastException; the key is copied too, which leaves it unchanged when Save copies
		/// onto the tracked row.
		/// </summary>
		public override void Copy(TMobileAppObject mo)
		{
			MaterialPK = ((TMaterial)mo).MaterialPK;
			MaterialName = ((TMaterial)mo).MaterialName;
			Unit = ((TMaterial)mo).Unit;
			MaterialTypeFK = ((TMaterial)mo).MaterialTypeFK;
			MaterialColourFK = ((TMaterial)mo).MaterialColourFK;
			MaterialPaintCategoryFK = ((TMaterial)mo).MaterialPaintCategoryFK;
			HasBoilerStock = ((TMaterial)mo).HasBoilerStock;
			IsArchived = ((TMaterial)mo).IsArchived;
			SequenceNumber = ((TMaterial)mo).SequenceNumber;
			DateModified = ((TMaterial)mo).DateModified;
		}

		public override void Clear()
		{
			MaterialPK = 0;
			MaterialName = "";
			Unit = "";
			MaterialTypeFK = 0;
			MaterialColourFK = 0;
			MaterialPaintCategoryFK = 0;
			HasBoilerStock = false;
			IsArchived = false;
			SequenceNumber = 0;
			DateModified = DateTime.MinValue;
			TStamp = null;
		}
	}
}

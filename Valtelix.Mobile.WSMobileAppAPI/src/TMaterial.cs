/*
 * Maps rows of tblMaterial through LINQ to SQL attributes, with each column property wrapping a
 * private field. Material reads and writes these properties and hands instances to the data
 * context for insert, update and delete. Copy overwrites the mapped values from another TMaterial,
 * except the database-generated TStamp, and Clear resets them to defaults.
 */
using System.Data.Linq.Mapping;
using System;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	[Table(Name = "tblMaterial")]
    internal class TMaterial : TMobileAppObject
	{
        private int _MaterialPK;
        private string _MaterialName;
        private string _Unit;
        /// <summary>
        /// Material casts these three key integers straight to EMaterialType, EMaterialColour and
        /// EMaterialPaintCategory, so their stored values must line up with those enum members.
        /// </summary>
        private int _MaterialTypeFK;
        private int _MaterialColourFK;
        private int _MaterialPaintCategoryFK;
        private bool _HasBoilerStock;
        /// <summary>
        /// Material's queries depend on this flag: its lists leave archived rows out, and only
        /// archived rows become candidates for deletion.
        /// </summary>
        private bool _IsArchived;
        private bool _BatchNoRequired;
        /// <summary>
        /// Material sorts paged reads by this value and reports the last one returned as the
        /// caller's next starting point.
        /// </summary>
        private long _SequenceNumber;
        private DateTime _DateModified;
        private Byte[] _TStamp;

        /// <summary>
        /// The key is database-generated: once an insert is submitted, LINQ to SQL writes the new
        /// value into this property, and Material uses that value as its children's foreign key.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "MaterialPK", IsDbGenerated = true)]
        public int MaterialPK
        {
            get
            {
                return this._MaterialPK;
            }

            set
            {
                this._MaterialPK = value;
            }
        }

        [Column(Name = "MaterialName")]
        public string MaterialName
        {
            get
            {
                return this._MaterialName;
            }

            set
            {
                this._MaterialName = value;
            }
        }

        [Column(Name = "Unit")]
        public string Unit
        {
            get
            {
                return this._Unit;
            }

            set
            {
                this._Unit = value;
            }
        }

        [Column(Name = "MaterialTypeFK")]
        public int MaterialTypeFK
        {
            get
            {
                return this._MaterialTypeFK;
            }

            set
            {
                this._MaterialTypeFK = value;
            }
        }

        [Column(Name = "MaterialColourFK")]
        public int MaterialColourFK
        {
            get
            {
                return this._MaterialColourFK;
            }

            set
            {
                this._MaterialColourFK = value;
            }
        }

        [Column(Name = "MaterialPaintCategoryFK")]
        public int MaterialPaintCategoryFK
        {
            get
            {
                return this._MaterialPaintCategoryFK;
            }

            set
            {
                this._MaterialPaintCategoryFK = value;
            }
        }

        [Column(Name = "HasBoilerStock")]
        public bool HasBoilerStock
        {
            get
            {
                return this._HasBoilerStock;
            }

            set
            {
                this._HasBoilerStock = value;
            }
        }

        [Column(Name = "IsArchived")]
        public bool IsArchived
        {
            get
            {
                return this._IsArchived;
            }

            set
            {
                this._IsArchived = value;
            }
        }

        [Column(Name = "BatchNoRequired")]
        public bool BatchNoRequired
        {
            get
            {
                return this._BatchNoRequired;
            }

            set
            {
                this._BatchNoRequired = value;
            }
        }
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber
        {
            get
            {
                return this._SequenceNumber;
            }

            set
            {
                this._SequenceNumber = value;
            }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get
            {
                return this._DateModified;
            }

            set
            {
                this._DateModified = value;
            }
        }

        /// <summary>
        /// Also database-generated: the database produces this value and it is read back, and Copy
        /// does not transfer it.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public Byte[] TStamp
        {
            get
            {
                return this._TStamp;
            }
            set
            {
                this._TStamp = value;
            }
        }

        public TMaterial()
        {
        }

        /// <summary>
        /// Passes mo to the base constructor; none of this class's fields are assigned here.
        /// </summary>
        public TMaterial(TMobileAppObject mo) : base(mo)
        {
        }

        /// <summary>
        /// Casts mo to TMaterial for each value, so another type throws InvalidCastException, and
        /// null throws NullReferenceException, before any field changes. Every mapped value except
        /// TStamp comes from the source, including MaterialPK. Material's update relies on this,
        /// copying the in-memory row onto the tracked row it found by that same key.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.MaterialPK = ((TMaterial)mo).MaterialPK;
            this.MaterialName = ((TMaterial)mo).MaterialName;
            this.Unit = ((TMaterial)mo).Unit;
            this.MaterialTypeFK = ((TMaterial)mo).MaterialTypeFK;
            this.MaterialColourFK = ((TMaterial)mo).MaterialColourFK;
            this.MaterialPaintCategoryFK = ((TMaterial)mo).MaterialPaintCategoryFK;
            this.HasBoilerStock = ((TMaterial)mo).HasBoilerStock;
            this.IsArchived = ((TMaterial)mo).IsArchived;
            this.BatchNoRequired = ((TMaterial)mo).BatchNoRequired;
            this.SequenceNumber = ((TMaterial)mo).SequenceNumber;
            this.DateModified = ((TMaterial)mo).DateModified;
        }

        /// <summary>
        /// Strings become "", the keys and SequenceNumber 0, HasBoilerStock and IsArchived false,
        /// and TStamp null, while BatchNoRequired is set to true.
        /// </summary>
        public override void Clear()
        {
            this.MaterialPK = 0;
            this.MaterialName = "";
            this.Unit = "";
            this.MaterialTypeFK = 0;
            this.MaterialColourFK = 0;
            this.MaterialPaintCategoryFK = 0;
            this.HasBoilerStock = false;
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
            this.BatchNoRequired = true;
        }
    }
}

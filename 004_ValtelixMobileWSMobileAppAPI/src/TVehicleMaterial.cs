/*
 * Maps one row of tblVehicleMaterial for LINQ to SQL. The row ties a vehicle key to a material key
 * and carries two separate decimal quantities, a StartOfDay flag and an EODFK integer column. Each
 * setter assigns only when the value differs and raises no notification. Copy takes all seven
 * fields from another instance, including the key, and Clear resets them to zero or false.
 */
using System.Data.Linq.Mapping;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblVehicleMaterial")]
    internal class TVehicleMaterial : TMobileAppObject
    {

        private int _VehicleMaterialPK;

        private int _VehicleFK;

        private int _MaterialFK;

        private decimal _TruckQuantity;

        private decimal _BoilerQuantity;

        private bool _StartOfDay;

        private int _EODFK;

        public TVehicleMaterial()
        {
        }
        public TVehicleMaterial(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Generated by the database on insert, and 0 before that.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "VehicleMaterialPK", IsDbGenerated = true)]
        public int VehicleMaterialPK
        {
            get
            {
                return this._VehicleMaterialPK;
            }
            set
            {
                if ((this._VehicleMaterialPK != value))
                {
                    this._VehicleMaterialPK = value;
                }
            }
        }

        [Column(Name = "VehicleFK")]
        public int VehicleFK
        {
            get
            {
                return this._VehicleFK;
            }
            set
            {
                if ((this._VehicleFK != value))
                {
                    this._VehicleFK = value;
                }
            }
        }

        [Column(Name = "MaterialFK")]
        public int MaterialFK
        {
            get
            {
                return this._MaterialFK;
            }
            set
            {
                if ((this._MaterialFK != value))
                {
                    this._MaterialFK = value;
                }
            }
        }

        /// <summary>
        /// Stored apart from BoilerQuantity. Neither quantity is derived from the other.
        /// </summary>
        [Column(Name = "TruckQuantity")]
        public decimal TruckQuantity
        {
            get
            {
                return this._TruckQuantity;
            }
            set
            {
                // Decimal equality ignores trailing zeros, so 5.0 replacing 5.00 is skipped and
                // the stored scale stays. The same holds for BoilerQuantity.
                if ((this._TruckQuantity != value))
                {
                    this._TruckQuantity = value;
                }
            }
        }

        [Column(Name = "BoilerQuantity")]
        public decimal BoilerQuantity
        {
            get
            {
                return this._BoilerQuantity;
            }
            set
            {
                if ((this._BoilerQuantity != value))
                {
                    this._BoilerQuantity = value;
                }
            }
        }

        /// <summary>
        /// A plain flag column. Clear resets it to false.
        /// </summary>
        [Column(Name = "StartOfDay")]
        public bool StartOfDay
        {
            get
            {
                return this._StartOfDay;
            }
            set
            {
                if ((this._StartOfDay != value))
                {
                    this._StartOfDay = value;
                }
            }
        }

        /// <summary>
        /// An integer column. Clear resets it to 0.
        /// </summary>
        [Column(Name = "EODFK")]
        public int EODFK
        {
            get
            {
                return this._EODFK;
            }
            set
            {
                if ((this._EODFK != value))
                {
                    this._EODFK = value;
                }
            }
        }

        /// <summary>
        /// Copies all seven fields, including the primary key. The cast throws InvalidCastException
        /// if mo is a different row type.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this._VehicleMaterialPK = ((TVehicleMaterial)mo).VehicleMaterialPK;
            this._VehicleFK = ((TVehicleMaterial)mo).VehicleFK;
            this._MaterialFK = ((TVehicleMaterial)mo).MaterialFK;
            this._TruckQuantity = ((TVehicleMaterial)mo).TruckQuantity;
            this._BoilerQuantity = ((TVehicleMaterial)mo).BoilerQuantity;
            this._StartOfDay = ((TVehicleMaterial)mo).StartOfDay;
            this._EODFK = ((TVehicleMaterial)mo).EODFK;
        }
        /// <summary>
        /// Resets the key, both foreign keys, both quantities and EODFK to 0, and StartOfDay to
        /// false.
        /// </summary>
        public override void Clear()
        {
            this._VehicleMaterialPK = 0;
            this._VehicleFK = 0;
            this._MaterialFK = 0;
            this._TruckQuantity = 0;
            this._BoilerQuantity = 0;
            this._StartOfDay = false;
            this._EODFK = 0;
        }
    }

}

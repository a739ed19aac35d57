/*
 * Maps one row of tblDRSPlant for LINQ to SQL, linking a DRS (DRSFK) to a plant (PlantFK) with its
 * usage hours. Copy takes every column from another TDRSPlant, and Clear resets them all.
 */
using System;
using System.Linq.Expressions;
using System.Security.Cryptography;

using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSPlant")]
    class TDRSPlant : TMobileAppObject
    {
        private int _DRSPlantPK;
        private System.Guid _DRSPlantGUID;
        private int _TSequence;
        private int _DRSFK;
        private int _PlantFK;
        private decimal _UseageHours;
        private DateTime _DateModified;

        /// <summary>
        /// Database-generated. After an insert is submitted, LINQ to SQL writes the new key back
        /// here, and DRSPlant.Save reads it from there.
        /// </summary>
        [Column(Name = "DRSPlantPK", IsPrimaryKey = true, IsDbGenerated = true)]
        public int DRSPlantPK
        {
            get
            {
                return _DRSPlantPK;
            }
            set
            {
                _DRSPlantPK = value;
            }
        }

        [Column(Name = "DRSPlantGUID")]
        public Guid DRSPlantGUID
        {
            get
            {
                return _DRSPlantGUID;
            }
            set
            {
                _DRSPlantGUID = value;
            }
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get
            {
                return _TSequence;
            }
            set
            {
                _TSequence = value;
            }
        }

        [Column(Name = "DRSFK")]
        public int DRSFK
        {
            get
            {
                return _DRSFK;
            }
            set
            {
                _DRSFK = value;
            }
        }

        /// <summary>
        /// 0 means no plant: DRSPlant.Load builds a Plant only when this is above 0, and
        /// DRSPlant.Save writes 0 when no Plant is set.
        /// </summary>
        [Column(Name = "PlantFK")]
        public int PlantFK
        {
            get
            {
                return _PlantFK;
            }
            set
            {
                _PlantFK = value;
            }
        }

        [Column(Name = "UseageHours")]
        public decimal UseageHours
        {
            get
            {
                return _UseageHours;
            }
            set
            {
                _UseageHours = value;
            }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get
            {
                return _DateModified;
            }
            set
            {
                _DateModified = value;
            }
        }


        /// <summary>
        /// LINQ to SQL uses this constructor to materialise rows, and DRSPlant uses it for its
        /// initial empty row.
        /// </summary>
        public TDRSPlant () { }

        public TDRSPlant (TMobileAppObject mo)
            : base (mo)
        {
        }

        /// <summary>
        /// Because each line casts, an argument that is not a TDRSPlant throws on the first line
        /// with nothing changed. The key and DateModified are copied too, which is why
        /// DRSPlant.Save sets PlantFK and DateModified after calling it.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.DRSPlantPK = ((TDRSPlant)mo).DRSPlantPK;
            this.DRSPlantGUID = ((TDRSPlant)mo).DRSPlantGUID;
            this.TSequence = ((TDRSPlant)mo).TSequence;
            this.DRSFK = ((TDRSPlant)mo).DRSFK;
            this.PlantFK = ((TDRSPlant)mo).PlantFK;
            this.UseageHours = ((TDRSPlant)mo).UseageHours;
            this.DateModified = ((TDRSPlant)mo).DateModified;
        }

        /// <summary>
        /// Returns the row to the values a new instance has, so a cleared row has key 0 and
        /// DRSPlant.Save would insert it.
        /// </summary>
        public override void Clear()
        {
            this.DRSPlantPK = 0;
            this.DRSPlantGUID = System.Guid.Empty;
            this.TSequence = 0;
            this.DRSFK = 0;
            this.PlantFK = 0;
            this.UseageHours = 0;
            this.DateModified = DateTime.MinValue;
        }

    }

}

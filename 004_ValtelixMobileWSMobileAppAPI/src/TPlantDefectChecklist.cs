/*
 * Maps the tblPlantDefectChecklist table for LINQ to SQL, one property per column. The key and
 * TStamp are generated by the database. It has the same IsArchived, SequenceNumber and
 * DateModified columns as the plant and operative rows. Copy takes every column except TStamp from
 * another row of this type, and Clear resets all of them.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblPlantDefectChecklist")]
    class TPlantDefectChecklist : TMobileAppObject
    {
        /// <summary>
        /// Database-generated; 0 until an insert of this row is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "PlantDefectChecklistPK", IsDbGenerated = true)]
        public int PlantDefectChecklistPK { get; set; }

        /// <summary>
        /// Plain int column; this class does not check it or load anything from it.
        /// </summary>
        [Column(Name = "PlantFK")]
        public int PlantFK { get; set; }

        [Column(Name = "Defect")]
        public string Defect { get; set; }

        [Column(Name = "DefectDescription")]
        public string DefectDescription { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public Int64 SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Filled by the database; left alone by Copy, cleared by Clear.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TPlantDefectChecklist() { }

        public TPlantDefectChecklist(TMobileAppObject mo)
            : base(mo)
        {
        }


        /// <summary>
        /// Casting throws if the argument is another row type. PlantFK and the key are copied along
        /// with the data columns.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.PlantDefectChecklistPK = ((TPlantDefectChecklist)mo).PlantDefectChecklistPK;
            this.PlantFK = ((TPlantDefectChecklist)mo).PlantFK;
            this.Defect = ((TPlantDefectChecklist)mo).Defect;
            this.DefectDescription = ((TPlantDefectChecklist)mo).DefectDescription;
            this.IsArchived = ((TPlantDefectChecklist)mo).IsArchived;
            this.SequenceNumber = ((TPlantDefectChecklist)mo).SequenceNumber;
            this.DateModified = ((TPlantDefectChecklist)mo).DateModified;
        }

        /// <summary>
        /// Leaves the object as a blank row with key 0.
        /// </summary>
        public override void Clear()
        {
            this.PlantDefectChecklistPK = 0;
            this.PlantFK = 0;
            this.Defect = "";
            this.DefectDescription = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
    }
}

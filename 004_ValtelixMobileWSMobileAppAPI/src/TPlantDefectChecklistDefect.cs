/*
 * Maps one row of table tblPlantDefectChecklistDefect for LINQ to SQL, binding each property to a
 * column and letting the database generate the primary key. Copy and Clear implement the base
 * hooks by copying or resetting all seven mapped properties.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblPlantDefectChecklistDefect")]
    internal class TPlantDefectChecklistDefect : TMobileAppObject
    {
        /// <summary>
        /// Because the column is database-generated, LINQ to SQL reads the key back after an insert
        /// rather than sending the value held here.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "PlantDefectChecklistDefectPK", IsDbGenerated = true)]
        public Int32 PlantDefectChecklistDefectPK { get; set; }

        [Column(Name = "PlantDefectChecklistDefectGUID")]
        public Guid PlantDefectChecklistDefectGUID { get; set; }

        [Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [Column(Name = "PlantDefectChecklistCheckFK")]
        public int PlantDefectChecklistCheckFK { get; set; }

        /// <summary>
        /// Unlike PlantDefectChecklistCheckFK, this foreign key is nullable, and Clear sets it to
        /// null rather than 0.
        /// </summary>
        [Column(Name = "PlantDefectChecklistFK")]
        public int? PlantDefectChecklistFK { get; set; }

        [Column(Name = "PlantDefectOther")]
        public string PlantDefectOther { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        public TPlantDefectChecklistDefect() : base() {}

        public TPlantDefectChecklistDefect(TMobileAppObject mo) : base(mo) {}

        /// <summary>
        /// Copies every mapped property, primary key included. The cast throws InvalidCastException
        /// if mo is another row type.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            PlantDefectChecklistDefectPK = ((TPlantDefectChecklistDefect)mo).PlantDefectChecklistDefectPK;
            PlantDefectChecklistDefectGUID = ((TPlantDefectChecklistDefect)mo).PlantDefectChecklistDefectGUID;
            TSequence = ((TPlantDefectChecklistDefect)mo).TSequence;
            PlantDefectChecklistCheckFK = ((TPlantDefectChecklistDefect)mo).PlantDefectChecklistCheckFK;
            PlantDefectChecklistFK = ((TPlantDefectChecklistDefect)mo).PlantDefectChecklistFK;
            PlantDefectOther = ((TPlantDefectChecklistDefect)mo).PlantDefectOther;
            DateModified = ((TPlantDefectChecklistDefect)mo).DateModified;
        }

        /// <summary>
        /// Resets each property to its empty form: Guid.Empty, an empty string rather than null for
        /// PlantDefectOther, and DateTime.MinValue for the date.
        /// </summary>
        public override void Clear()
        {
            PlantDefectChecklistDefectPK = 0;
            PlantDefectChecklistDefectGUID = Guid.Empty;
            TSequence = 0;
            PlantDefectChecklistCheckFK = 0;
            PlantDefectChecklistFK = null;
            PlantDefectOther = "";
            DateModified = DateTime.MinValue;
        }
    }
}

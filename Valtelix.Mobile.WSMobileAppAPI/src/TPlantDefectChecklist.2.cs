using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// LINQ to SQL mapping for tblPlantDefectChecklist.
    /// </summary>
    [Table(Name="tblPlantDefectChecklist")]
	internal class TPlantDefectChecklist : TMobileAppObject
	{
        private int _PlantDefectChecklistPK;
        /// <summary>
        /// A value of 0 means no plant is linked; Load only builds a Plant when this is above zero.
        /// </summary>
        private int _PlantFK;
        private string _Defect;
        private string _DefectDescription;
        private bool _IsArchived;
        private long _SequenceNumber;
        private DateTime _DateModified;
        private byte[] _TStamp;

        /// <summary>
        /// The database assigns this key on insert; it stays 0 until the row is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "PlantDefectChecklistPK", IsDbGenerated = true)]
        public int PlantDefectChecklistPK
        {
            get { return _PlantDefectChecklistPK; }
            set { _PlantDefectChecklistPK = value; }
        }

        [Column(Name = "PlantFK")]
        public int PlantFK
        {
            get { return _PlantFK; }
            set { _PlantFK = value; }
        }

        [Column(Name = "Defect")]
        public string Defect
        {
            get { return _Defect; }
            set { _Defect = value; }
        }

        [Column(Name = "DefectDescription")]
        public string DefectDescription
        {
            get { return _DefectDescription; }
            set { _DefectDescription = value; }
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
        /// The database generates this value and it is refreshed on submit; it is never set from
        /// client data.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated=true)]
        public byte[] TStamp
        {
            get { return _TStamp; }
            set { _TStamp = value; }
        }

        public TPlantDefectChecklist()
            : base()
        {

        }

        public TPlantDefectChecklist(TMobileAppObject mo)
            : base(mo)
        {

        }

        /// <summary>
        /// Every mapped field except TStamp is copied, so the target keeps its own row version. A
        /// mo of another type throws InvalidCastException.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            PlantDefectChecklistPK = ((TPlantDefectChecklist)(mo)).PlantDefectChecklistPK;
            PlantFK = ((TPlantDefectChecklist)(mo)).PlantFK;
            Defect = ((TPlantDefectChecklist)(mo)).Defect;
            DefectDescription = ((TPlantDefectChecklist)(mo)).DefectDescription;
            IsArchived = ((TPlantDefectChecklist)(mo)).IsArchived;
            SequenceNumber = ((TPlantDefectChecklist)(mo)).SequenceNumber;
            DateModified = ((TPlantDefectChecklist)(mo)).DateModified;
        }

        /// <summary>
        /// Resets the record to its unsaved state. A key of 0 makes Save insert, and a PlantFK of 0
        /// means no plant.
        /// </summary>
        public override void Clear()
        {
            PlantDefectChecklistPK = 0;
            PlantFK = 0;
            Defect = "";
            DefectDescription = "";
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
	}
}

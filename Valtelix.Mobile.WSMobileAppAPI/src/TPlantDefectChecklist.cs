using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
#if USE_CM
    [Table(Name = "tblPlantDefectChecklist")]
#endif
    internal class TPlantDefectChecklist : TMobileAppObject
    {
        private int _PlantDefectChecklistPK;
#if USE_CM
        [Column(IsPrimaryKey = true, Name = "PlantDefectChecklistPK", IsDbGenerated = true)]
#endif
        public int PlantDefectChecklistPK
        {
            get { return _PlantDefectChecklistPK; }
            set { _PlantDefectChecklistPK = value; }
        }

        private int _PlantFK;
#if USE_CM
        [Column(Name = "PlantFK")]
#endif
        public int PlantFK
        {
            get { return _PlantFK; }
            set { _PlantFK = value; }
        }

        private string _Defect;
#if USE_CM
        [Column(Name = "Defect")]
#endif
        public string Defect
        {
            get { return _Defect; }
            set { _Defect = value; }
        }

        private string _DefectDescription;
#if USE_CM
        [Column(Name = "DefectDescription")]
#endif
        public string DefectDescription
        {
            get { return _DefectDescription; }
            set { _DefectDescription = value; }
        }

        private bool _IsArchived;
#if USE_CM
        [Column(Name = "IsArchived")]
#endif
        public bool IsArchived
        {
            get { return _IsArchived; }
            set { _IsArchived = value; }
        }

        private long _SequenceNumber;
#if USE_CM
        [Column(Name = "SequenceNumber")]
#endif
        public long SequenceNumber
        {
            get { return _SequenceNumber; }
            set { _SequenceNumber = value; }
        }

        private DateTime _DateModified;
#if USE_CM
        [Column(Name = "DateModified")]
#endif
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        private byte[] _TStamp;
#if USE_CM
        [Column(Name = "TStamp", IsDbGenerated = true)]
#endif
        public byte[] TStamp
        {
            get { return _TStamp; }
            set { _TStamp = value; }
        }

        #region Construtors
        public TPlantDefectChecklist()
            : base()
        {
        }

        public TPlantDefectChecklist(TMobileAppObject mo)
            : base(mo)
        {
        }
        #endregion

        public override void Copy(TMobileAppObject mo)
        {
            PlantDefectChecklistPK = ((TPlantDefectChecklist)mo).PlantDefectChecklistPK;
            PlantFK = ((TPlantDefectChecklist)mo).PlantFK;
            Defect = ((TPlantDefectChecklist)mo).Defect;
            DefectDescription = ((TPlantDefectChecklist)mo).DefectDescription;
            IsArchived = ((TPlantDefectChecklist)mo).IsArchived;
            SequenceNumber = ((TPlantDefectChecklist)mo).SequenceNumber;
            DateModified = ((TPlantDefectChecklist)mo).DateModified;
        }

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

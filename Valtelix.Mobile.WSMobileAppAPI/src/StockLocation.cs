using System;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;

namespace Valtelix.Mobile.WSMobileAppAPI
{
#if USE_CM
    [Table(Name = "tblStockLocation")]
#endif
    internal class TStockLocation : TMobileAppObject
    {
        private int _StockLocationPK;
#if USE_CM
        [Column(IsPrimaryKey = true, Name = "StockLocationPK", IsDbGenerated = true)]
#endif
        public int StockLocationPK
        {
            get { return _StockLocationPK; }
            set { _StockLocationPK = value; }
        }

        private string _StockLocationName;
#if USE_CM
        [Column(Name = "StockLocationName")]
#endif
        public string StockLocationName
        {
            get { return _StockLocationName; }
            set { _StockLocationName = value; }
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

        public TStockLocation()
            : base()
        {
        }

        public TStockLocation(TMobileAppObject mo)
            : base(mo)
        {
        }

        public override void Copy(TMobileAppObject mo)
        {
            StockLocationPK = ((TStockLocation)mo).StockLocationPK;
            StockLocationName = ((TStockLocation)mo).StockLocationName;
            IsArchived = ((TStockLocation)mo).IsArchived;
            SequenceNumber = ((TStockLocation)mo).SequenceNumber;
            DateModified = ((TStockLocation)mo).DateModified;
        }

        public override void Clear()
        {
            StockLocationPK = 0;
            StockLocationName = "";
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
    }

    public class StockLocation : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        //  [GET]
        public int Token
        {
            get
            {
                return tStockLocation.StockLocationPK;
            }
        }

        public String StockLocationName
        {
            get
            {
                return tStockLocation.StockLocationName;
            }
            set
            {
                tStockLocation.StockLocationName = value;
            }
        }

        public Boolean IsArchived
        {
            get
            {
                return tStockLocation.IsArchived;
            }
            set
            {
                tStockLocation.IsArchived = value;
            }
        }

        public long SequenceNumber
        {
            get
            {
                return tStockLocation.SequenceNumber;
            }
            set
            {
                tStockLocation.SequenceNumber = value;
            }
        }

        public DateTime DateModified
        {
            get
            {
                return tStockLocation.DateModified;
            }
        }

        public byte[] TStamp
        {
            get
            {
                return tStockLocation.TStamp;
            }
        }

        private TStockLocation tStockLocation = new TStockLocation();

        #region Constructors
        public StockLocation()
            : base()
        {
        }

        public StockLocation(int token)
            : base(token)
        {
        }

        public StockLocation(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal StockLocation(Database db, TStockLocation tmao)
            : base(db, tmao)
        {
        }

        internal StockLocation(Database db, int token)
            : base(db, token)
        {
        }
        #endregion

        public override String ToString()
        {
            return String.Format("{0} - {1}", Token, StockLocationName);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tStockLocation = (TStockLocation)tmao;
        }

        internal override void Load(Database db, int token)
        {
            var tblTStockLocation = from ttable in db.StockLocationTable where ttable.StockLocationPK == token select ttable;
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    Load(db, ttable);
            }
        }

        internal override int Save(Database db)
        {
            if (Token <= 0) // not in db
            {
                TStockLocation ttable = new TStockLocation(tStockLocation);
                ttable.DateModified = DateTime.Now;
                db.StockLocationTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();
                tStockLocation = ttable;
            }
            else    // already in db
            {
                TStockLocation ttable = null;
                var tblTStockLocation = from ttable2 in db.StockLocationTable where ttable2.StockLocationPK == Token select ttable2;
                if (tblTStockLocation != null)
                {
                    foreach (var ttable2 in tblTStockLocation)
                        ttable = ttable2;
                }
                if (ttable != null)
                {
                    ttable.Copy(tStockLocation);
                    ttable.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                if (ttable != null)
                    tStockLocation = ttable;
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            db.StockLocationTable.DeleteOnSubmit(tStockLocation);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            var tblTStockLocation = from ttable in db.StockLocationTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    tlist.Add(new StockLocation(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            var tblTStockLocation = from ttable in db.StockLocationTable where ttable.IsArchived == false select ttable;
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    tlist.Add(new StockLocation(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            var tblTStockLocation = from ttable in db.StockLocationTable where ttable.StockLocationPK >= sinceToken && ttable.IsArchived == false select ttable;
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    tlist.Add(new StockLocation(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            var tblTStockLocation = from ttable in db.StockLocationTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    tlist.Add(new StockLocation(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            IQueryable<TStockLocation> tblTStockLocation = null;
            if (sinceSequenceNumber > 0)
                tblTStockLocation = from ttable in db.StockLocationTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            else
                tblTStockLocation = from ttable in db.StockLocationTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable;
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    tlist.Add(new StockLocation(db, ttable));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            IQueryable<TStockLocation> tblTStockLocation = null;
            if (sinceSequenceNumber > 0)
                tblTStockLocation = (from ttable in db.StockLocationTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable).Take((int)maxResultCount);
            else
                tblTStockLocation = (from ttable in db.StockLocationTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false orderby ttable.SequenceNumber select ttable).Take((int)maxResultCount);
            if (tblTStockLocation != null)
            {
                foreach (var ttable in tblTStockLocation)
                    tlist.Add(new StockLocation(db, ttable));

                if (tlist.Count > 0)
                    topReturnedSequenceNumber = ((StockLocation)tlist[tlist.Count - 1]).SequenceNumber;
            }

            return tlist;
        }
    }
}

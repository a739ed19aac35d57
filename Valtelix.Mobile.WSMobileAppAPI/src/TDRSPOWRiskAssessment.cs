/*
 * Maps the table tblDRSPOWRiskAssessment onto the TDRSPOWRiskAssessment record through LINQ to SQL
 * attributes. DRSPOWRiskAssessment wraps that record and adds the linked Operative, the signature
 * DataInfos and the child result objects. Load(db, record) rebuilds these from OperativeFK, from
 * DataUUID and from the record's primary key; the token and GUID overloads query the table and
 * feed each match to it. Save writes the parent row first, then SetListObjectsForSave gives each
 * result the parent key and saves it. DataInfos are only read here, while Remove deletes the
 * DataInfos and results before the parent row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSPOWRiskAssessment")]
    internal class TDRSPOWRiskAssessment : TMobileAppObject
    {
        /// <summary>
        /// IsDbGenerated lets the database assign the key on insert, and LINQ to SQL fills it in
        /// after SubmitChanges. The parent's Save relies on that to link its results.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, Name = "DRSPOWRiskAssessmentPK")]
        public int DRSPOWRiskAssessmentPK
        {
            get;
            set;
        }

        [Column(Name = "DRSPOWRiskAssessmentGUID")]
        public Guid DRSPOWRiskAssessmentGUID
        {
            get;
            set;
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get;
            set;
        }

        /// <summary>
        /// Key of the owning location. The wrapper exposes it only internally.
        /// </summary>
        [Column(Name = "DRSLocationFK")]
        public int DRSLocationFK
        {
            get;
            set;
        }

        /// <summary>
        /// 0 stands for no operative: Save writes 0 when Operative is null, and Load skips the
        /// lookup for values of 0 or less.
        /// </summary>
        [Column(Name = "OperativeFK")]
        public int OperativeFK
        {
            get;
            set;
        }

        [Column(Name = "RiskAssessmentDate")]
        public DateTime RiskAssessmentDate
        {
            get;
            set;
        }

        /// <summary>
        /// Links this row to DataInfo rows by their UUID column, not by primary key.
        /// </summary>
        [Column(Name = "DataUUID")]
        public Guid DataUUID
        {
            get;
            set;
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get;
            set;
        }

        #region constructors

        public TDRSPOWRiskAssessment()
        { }

        public TDRSPOWRiskAssessment(TMobileAppObject mo)
            : base(mo)
        { }

        #endregion constructors

        /// <summary>
        /// Every field is cast from mo, so passing another record type throws InvalidCastException.
        /// The primary key is copied too, so an update writes the same key back.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSPOWRiskAssessmentPK = ((TDRSPOWRiskAssessment)mo).DRSPOWRiskAssessmentPK;
            DRSPOWRiskAssessmentGUID = ((TDRSPOWRiskAssessment)mo).DRSPOWRiskAssessmentGUID;
            TSequence = ((TDRSPOWRiskAssessment)mo).TSequence;
            DRSLocationFK = ((TDRSPOWRiskAssessment)mo).DRSLocationFK;
            OperativeFK = ((TDRSPOWRiskAssessment)mo).OperativeFK;
            RiskAssessmentDate = ((TDRSPOWRiskAssessment)mo).RiskAssessmentDate;
            DataUUID = ((TDRSPOWRiskAssessment)mo).DataUUID;
            DateModified = ((TDRSPOWRiskAssessment)mo).DateModified;
        }

        /// <summary>
        /// Resets to the state of a new record. A PK of 0 makes Token 0, so the next Save inserts.
        /// </summary>
        public override void Clear()
        {
            DRSPOWRiskAssessmentPK = 0;
            DRSPOWRiskAssessmentGUID = Guid.Empty;
            TSequence = 0;
            DRSLocationFK = 0;
            OperativeFK = 0;
            RiskAssessmentDate = DateTime.MinValue;
            DataUUID = Guid.Empty;
            DateModified = DateTime.MinValue;
        }
    }

    /// <summary>
    /// DRS
    /// </summary>
    public class DRSPOWRiskAssessment : MobileAppObject
    {
        #region fields

        /// <summary>
        /// Backs the scalar properties, and is replaced by Load with the row read from the
        /// database.
        /// </summary>
        private TDRSPOWRiskAssessment tDRSPOWRiskAssessment = new TDRSPOWRiskAssessment();
        /// <summary>
        /// Held as an object. Save converts it to OperativeFK using its Token.
        /// </summary>
        private Operative _Operative = null;
        /// <summary>
        /// Signature entries found through DataUUID. They are loaded and removed here but never
        /// saved.
        /// </summary>
        private IList<DataInfo> _DataInfos = new List<DataInfo>();
        /// <summary>
        /// Child results. Save stamps each with this row's key before saving it.
        /// </summary>
        private IList<DRSPOWRiskAssessmentResult> _DRSPOWRiskAssessmentResults = new List<DRSPOWRiskAssessmentResult>();
        #endregion fields

        #region public methods

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #endregion public methods

        #region Properties

        /// <summary>
        /// The token for this object. 
        /// <para> Only used for transport, could be different for each WebService</para>
        /// <para> =0 on creation, object is saved on database after save()</para>
        /// </summary>
        public int Token 
        {
            // The primary key: 0 until the first Save copies the generated key back.
            get { return tDRSPOWRiskAssessment.DRSPOWRiskAssessmentPK; }
        }

        /// <summary>
        /// Guid is used in combination with TSequence to identify objects on the device and on the server.
        /// </summary>
        public string DRSPOWRiskAssessmentGUID
        {
            get { return FromGuid(tDRSPOWRiskAssessment.DRSPOWRiskAssessmentGUID); }
            set { tDRSPOWRiskAssessment.DRSPOWRiskAssessmentGUID = ToGuid(value); }
        }

        /// <summary>
        /// TSequence is used in combination with Guid to identify objects on the device and on the server.
        /// </summary>
        public int TSequence
        {
            get { return tDRSPOWRiskAssessment.TSequence; }
            set { tDRSPOWRiskAssessment.TSequence = value; }
        }

        /// <summary>
        /// The location which owns this object.
        /// </summary>
        internal int DRSLocationFK
        {
            get { return tDRSPOWRiskAssessment.DRSLocationFK; }
            set { tDRSPOWRiskAssessment.DRSLocationFK = value; }
        }

        public Operative Operative
        {
            get { return _Operative; }
            set { _Operative = value; }
        }

        public DateTime RiskAssessmentDate
        {
            get { return tDRSPOWRiskAssessment.RiskAssessmentDate; }
            set { tDRSPOWRiskAssessment.RiskAssessmentDate = value; }
        }

        /// <summary>
        /// For UUID for DataInfo
        /// </summary>
        public string DataUUID
        {
            // String form of the Guid used to find the signature DataInfo rows.
            get { return FromGuid(tDRSPOWRiskAssessment.DataUUID); }
            set { tDRSPOWRiskAssessment.DataUUID = ToGuid(value); }
        }

        /// <summary>
        /// this is set in the database and cannot be set
        /// </summary>
        public DateTime DateModified
        {
            get { return tDRSPOWRiskAssessment.DateModified; }
        }

        public IList<DataInfo> DataInfos
        {
            get { return _DataInfos; }
            // Only code inside the assembly can replace the list. Callers can still add to or
            // remove from it.
            internal set { _DataInfos = value; }
        }

        public IList<DRSPOWRiskAssessmentResult> DRSPOWRiskAssessmentResults
        {
            get { return _DRSPOWRiskAssessmentResults; }
            set { _DRSPOWRiskAssessmentResults = value; }
        }

        #endregion Properties

        #region constructors/destructor

        public DRSPOWRiskAssessment()
            : base()
        { }

        public DRSPOWRiskAssessment(int token)
            : base(token)
        { }

        public DRSPOWRiskAssessment(int token, DatabaseManager dbm)
            : base(token, dbm)
        { }

        internal DRSPOWRiskAssessment(Database db, TDRSPOWRiskAssessment tmao)
            : base(db, tmao)
        { }

        internal DRSPOWRiskAssessment(Database db, int token)
            : base(db, token)
        { }

        public DRSPOWRiskAssessment(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        { }

        public DRSPOWRiskAssessment(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        { }

        #endregion constructors/destructor

        #region internal methods

        public override string ToString()
        {
            return String.Format("{0} - {1}/{2}", Token, DRSPOWRiskAssessmentGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast throws InvalidCastException if a record of another type is passed.
            tDRSPOWRiskAssessment = (TDRSPOWRiskAssessment)tmao;

            _Operative = null;
            // Only a positive key loads an Operative. Otherwise it stays null after the reset
            // above.
            if (tDRSPOWRiskAssessment.OperativeFK > 0)
                _Operative = new Operative(db, tDRSPOWRiskAssessment.OperativeFK);

            // Fresh lists replace the old ones, so loading again does not duplicate entries.
            _DataInfos = new List<DataInfo>();
            // A row matches only on this DataUUID with the signature data type. Rows whose UUID is
            // Guid.Empty never match, so a record with DataUUID left at Guid.Empty, as Clear
            // leaves it, gets no signatures.
            var tran1 = (from ttable in db.DataInfoTable
                         where ttable.UUID == tDRSPOWRiskAssessment.DataUUID
                         && ttable.UUID != Guid.Empty
                         && ttable.DataTypeFK == (int)EDataType.OperativeSignaturePOWChecklist
                         select ttable);
            if (tran1 != null)
            {
                foreach (TDataInfo t in tran1)
                    _DataInfos.Add(new DataInfo(db, t));
            }

            _DRSPOWRiskAssessmentResults = new List<DRSPOWRiskAssessmentResult>();
            // Results are found by the parent key. An unsaved record with key 0 matches only
            // results whose parent key is 0.
            var tran2 = (from ttable in db.DRSPOWRiskAssessmentResultTable
                        where ttable.DRSPOWRiskAssessmentFK == tDRSPOWRiskAssessment.DRSPOWRiskAssessmentPK
                        select ttable);

            if (tran2 != null)
            {
                foreach (TDRSPOWRiskAssessmentResult t in tran2)
                    _DRSPOWRiskAssessmentResults.Add(new DRSPOWRiskAssessmentResult(db, t));
            }
        }

        internal override void Load(Database db, int token)
        {
            // If no row matches, the object is unchanged. If several match, the last one loaded
            // wins.
            var tran = (from ttable in db.DRSPOWRiskAssessmentTable
                        where ttable.DRSPOWRiskAssessmentPK == token
                        select ttable);

            if (tran != null)
            {
                foreach (TDRSPOWRiskAssessment t in tran)
                    Load(db, t);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            var tran = (from ttable in db.DRSPOWRiskAssessmentTable
                        where ttable.DRSPOWRiskAssessmentGUID == tGuid && ttable.TSequence == tSequence
                        select ttable);

            if (tran != null)
            {
                foreach (TDRSPOWRiskAssessment t in tran)
                    Load(db, t);
            }
        }

        internal override int Save(Database db)
        {
            // A token of 0 or less means insert. Anything else is treated as an update of that
            // key.
            if (Token <= 0)
            {
                TDRSPOWRiskAssessment save = new TDRSPOWRiskAssessment(tDRSPOWRiskAssessment);
                save.DateModified = DateTime.Now;

                // An Operative that was never saved has Token 0 and so is stored as no operative.
                save.OperativeFK = _Operative != null ? _Operative.Token : 0;

                db.DRSPOWRiskAssessmentTable.InsertOnSubmit(save);
                db.WS_DRS.SubmitChanges();

                // This needs to me done after the original object is firstly saved to the database.
                SetListObjectsForSave(db, save);

                // Only the key comes back into the in-memory record. The results are already
                // linked through save, not through Token.
                tDRSPOWRiskAssessment.DRSPOWRiskAssessmentPK = save.DRSPOWRiskAssessmentPK;
            }
            else
            {
                // Update path: the stored row is located by Token and overwritten from the
                // in-memory record.
                TDRSPOWRiskAssessment tupdate = null;
                var tran = (from ttable in db.DRSPOWRiskAssessmentTable
                            where ttable.DRSPOWRiskAssessmentPK == Token
                            select ttable);

                if (tran != null)
                {
                    foreach (TDRSPOWRiskAssessment t in tran)
                        tupdate = t;
                }

                if (tupdate != null)
                {
                    tupdate.Copy(tDRSPOWRiskAssessment);

                    // Set after Copy so the current Operative, not the copied OperativeFK, is what
                    // gets stored.
                    tupdate.OperativeFK = _Operative != null ? _Operative.Token : 0; ;
                    tupdate.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, tupdate);
            }
            return Token;
        }

        private void SetListObjectsForSave(Database db, TDRSPOWRiskAssessment tSave)
        {
            // Each result may be unlinked (parent key 0) or already linked to this row. For
            // example, with a parent key of 9, a result holding 0 or 9 is saved, while one holding
            // 7 throws before anything else in the loop is saved.
            foreach (DRSPOWRiskAssessmentResult t in _DRSPOWRiskAssessmentResults)
            {
                if (t.DRSPOWRiskAssessmentFK != 0 && t.DRSPOWRiskAssessmentFK != tSave.DRSPOWRiskAssessmentPK)
                    throw new Exception("object DRSPOWRiskAssessmentResult already has a parent object");

                t.DRSPOWRiskAssessmentFK = tSave.DRSPOWRiskAssessmentPK;

                t.Save(db);
            }
            // no DataInfo save here
        }

        /// <summary>
        /// Children are removed first, each through its own Remove, and the parent row is deleted
        /// last.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (DataInfo t in _DataInfos)
            {
                t.Remove(db);
            }

            foreach (DRSPOWRiskAssessmentResult t in _DRSPOWRiskAssessmentResults)
            {
                t.Remove(db);
            }

            db.DRSPOWRiskAssessmentTable.DeleteOnSubmit(tDRSPOWRiskAssessment);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            var tran = from ttable in db.DRSPOWRiskAssessmentTable
                       select ttable;

            if (tran != null)
            {
                foreach (TDRSPOWRiskAssessment t in tran)
                    tlist.Add(new DRSPOWRiskAssessment(db, t));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // Inclusive: a sinceToken of 10 returns keys 10 and above, each with its operative,
            // signatures and results loaded.
            var tran = from ttable in db.DRSPOWRiskAssessmentTable
                       where ttable.DRSPOWRiskAssessmentPK >= sinceToken
                       select ttable;

            if (tran != null)
            {
                foreach (TDRSPOWRiskAssessment t in tran)
                    tlist.Add(new DRSPOWRiskAssessment(db, t));
            }

            return tlist;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tlist = new List<MobileAppObject>();

            // Inclusive date bound. Rows whose DateModified equals sinceModifiedDate are included.
            var tran = from ttable in db.DRSPOWRiskAssessmentTable
                       where ttable.DateModified >= sinceModifiedDate
                       select ttable;

            if (tran != null)
            {
                foreach (TDRSPOWRiskAssessment t in tran)
                    tlist.Add(new DRSPOWRiskAssessment(db, t));
            }

            return tlist;
        }

        #endregion internal methods
    }
}

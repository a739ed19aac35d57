/*
 * Maps one DRS location row (TDRSLocation) to an object whose properties read and write straight
 * through to the held row. The object also holds a SurfaceDressingType and two child lists, risk
 * assessments and roadlining items, which live outside the row. Load takes a row, resolves the
 * surface dressing type from its nullable key and queries both child tables by DRSLocationPK; the
 * token and GUID-plus-sequence overloads find the row first and hand it on. Save inserts when
 * Token is zero or less and otherwise updates, stamping the stored row's DateModified, then saves
 * each child under the parent's key. Remove deletes the children before the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DRSLocation : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }


        /// <summary>
        /// The mapped row behind nearly every property; Load replaces it wholesale, so the
        /// properties always reflect the latest loaded or assigned row.
        /// </summary>
        private TDRSLocation tDRSLocation = new TDRSLocation();

        /// <summary>
        /// Reads and writes the row's primary key; Save inserts when this is zero or below and
        /// treats any positive value as the key of an existing row to update.
        /// </summary>
        public int Token
        {
            get { return tDRSLocation.DRSLocationPK; }
            set { tDRSLocation.DRSLocationPK = value; }
        }

        /// <summary>
        /// Stored as a Guid on the row and exposed as a string through the inherited FromGuid and
        /// ToGuid; with TSequence it forms the key used by the Guid-and-sequence Load overload.
        /// </summary>
        public String DRSLocationGUID
        {
            get { return FromGuid(tDRSLocation.DRSLocationGUID); }
            set { tDRSLocation.DRSLocationGUID = ToGuid(value); }
        }

        public int TSequence
        {
            get { return tDRSLocation.TSequence; }
            set { tDRSLocation.TSequence = value; }
        }

        internal int DRSFK
        {
            get { return tDRSLocation.DRSFK; }
            set { tDRSLocation.DRSFK = value; }
        }

        public String Location
        {
            get { return tDRSLocation.Location; }
            set { tDRSLocation.Location = value; }
        }

        public String Junction
        {
            get { return tDRSLocation.Junction; }
            set { tDRSLocation.Junction = value; }
        }

        public String RoadNumber
        {
            get { return tDRSLocation.RoadNumber; }
            set { tDRSLocation.RoadNumber = value; }
        }

        public String Town
        {
            get { return tDRSLocation.Town; }
            set { tDRSLocation.Town = value; }
        }

        public String AdditionalInformation
        {
            get { return tDRSLocation.AdditionalInformation; }
            set { tDRSLocation.AdditionalInformation = value; }
        }

        public String LongitudeCoordinate
        {
            get { return tDRSLocation.LongitudeCoordinate; }
            set { tDRSLocation.LongitudeCoordinate = value; }
        }

        public String LatitudeCoordinate
        {
            get { return tDRSLocation.LatitudeCoordinate; }
            set { tDRSLocation.LatitudeCoordinate = value; }
        }

        /// <summary>
        /// Held as an object rather than on the row: Load builds it from SurfaceDressingTypeFK, and
        /// Save writes its Token back as that key, storing null when it is null or its Token is
        /// zero or less.
        /// </summary>
        private SurfaceDressingType _SurfaceDressingType = null;
        public SurfaceDressingType SurfaceDressingType
        {
            get { return _SurfaceDressingType; }
            set { _SurfaceDressingType = value; }
        }

        public bool IsNewSurface
        {
            get { return tDRSLocation.IsNewSurface; }
            set { tDRSLocation.IsNewSurface = value; }
        }

        public decimal ChippingSize
        {
            get { return tDRSLocation.ChippingSize; }
            set { tDRSLocation.ChippingSize = value; }
        }

        public bool IsComplete
        {
            get { return tDRSLocation.IsComplete; }
            set { tDRSLocation.IsComplete = value; }
        }


        public DateTime DateModified
        {
            get { return tDRSLocation.DateModified; }
            set { tDRSLocation.DateModified = value; }
        }

        // 1 to many - but not required

        private IList<DRSPOWRiskAssessment> _DRSPOWRiskAssessments = new List<DRSPOWRiskAssessment>();
        /// <summary>
        /// Kept internal; outside callers reach only its first entry through the
        /// DRSPOWRiskAssessment property.
        /// </summary>
        internal IList<DRSPOWRiskAssessment> DRSPOWRiskAssessments
        {
            get { return _DRSPOWRiskAssessments; }
            set { _DRSPOWRiskAssessments = value; }
        }

        private IList<DRSRoadliningItem> _DRSRoadliningItems = new List<DRSRoadliningItem>();
        public IList<DRSRoadliningItem> DRSRoadliningItems
        {
            get { return _DRSRoadliningItems; }
            set { _DRSRoadliningItems = value; }
        }

        /// <summary>
        /// Treats the list as a single slot: get returns entry 0 or null when empty, and set
        /// overwrites entry 0 or appends to an empty list, so setting twice leaves one entry.
        /// </summary>
        public DRSPOWRiskAssessment DRSPOWRiskAssessment
        {
            get { return _DRSPOWRiskAssessments.Count() > 0 ? _DRSPOWRiskAssessments[0] : null; }
            set { if (_DRSPOWRiskAssessments.Count() > 0) _DRSPOWRiskAssessments[0] = value; else _DRSPOWRiskAssessments.Add(value); }
        }

        // Construction

        public DRSLocation()
            : base()
        {
        }

        public DRSLocation(int token)
            : base(token)
        {
        }
        public DRSLocation(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        /// <summary>
        /// GetList uses this form to wrap each row it reads.
        /// </summary>
        internal DRSLocation(Database db, TDRSLocation tmao)
            : base(db, tmao)
        {
        }

        internal DRSLocation(Database db, int token)
            : base(db, token)
        {
        }

        public DRSLocation(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public DRSLocation(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }

        public override string ToString()
        {
            // Token 5 with TSequence 2 prints as "5 - G/2", where G is the DRSLocationGUID string.
            return String.Format("{0} - {1}/{2}", Token, DRSLocationGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Replaces the held row; the surface dressing type and both child lists are then
            // rebuilt from it, dropping whatever they held.
            tDRSLocation = (TDRSLocation)tmao;

            _SurfaceDressingType = null;                 // expected to be null
            // A key of 0 is treated the same as no key and leaves the surface dressing type null.
            if (tDRSLocation.SurfaceDressingTypeFK != null && tDRSLocation.SurfaceDressingTypeFK > 0) _SurfaceDressingType = new SurfaceDressingType(db, tDRSLocation.SurfaceDressingTypeFK.Value);

            // 1toN children

            _DRSPOWRiskAssessments = new List<DRSPOWRiskAssessment>();    // expected to be empty
            IQueryable<TDRSPOWRiskAssessment> s = null;
            // Both child queries select rows whose DRSLocationFK equals this location's primary
            // key.
            s = from ttable in db.DRSPOWRiskAssessmentTable
                where ttable.DRSLocationFK == tDRSLocation.DRSLocationPK
                select ttable;
            if (s != null)
            {
                foreach (TDRSPOWRiskAssessment t in s)
                    _DRSPOWRiskAssessments.Add(new DRSPOWRiskAssessment(db, t));
            }

            _DRSRoadliningItems = new List<DRSRoadliningItem>();    // expected to be empty
            IQueryable<TDRSRoadliningItem> r = null;
            r = from ttable in db.DRSRoadliningItemTable
                where ttable.DRSLocationFK == tDRSLocation.DRSLocationPK
                select ttable;
            if (r != null)
            {
                foreach (TDRSRoadliningItem tr in r)
                    _DRSRoadliningItems.Add(new DRSRoadliningItem(db, tr));
            }
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSLocation> s = null;
            // With no matching row nothing is loaded and the object keeps its state; with several,
            // the last one enumerated wins.
            s = from ttable in db.DRSLocationTable
                where ttable.DRSLocationPK == token
                select ttable;
            if (s != null)
            {
                foreach (TDRSLocation t in s)
                    Load(db, t);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSLocation> s = null;
            // Both the GUID and the sequence must match; no match leaves the object unchanged.
            s = from ttable in db.DRSLocationTable
                where ttable.DRSLocationGUID == tGuid && ttable.TSequence == tSequence
                select ttable;
            if (s != null)
            {
                foreach (TDRSLocation t in s)
                    Load(db, t);
            }
        }

        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // The insert goes through a new row built from the held one, so only the generated
                // key is written back to the held row below.
                TDRSLocation tSave = new TDRSLocation(tDRSLocation);

                tSave.DateModified = DateTime.Now;            // system sets for mobile to server updates

                if (_SurfaceDressingType != null && _SurfaceDressingType.Token > 0) tSave.SurfaceDressingTypeFK = _SurfaceDressingType.Token;
                else tSave.SurfaceDressingTypeFK = null;        // NULL value OK

                db.DRSLocationTable.InsertOnSubmit(tSave);
                // Submitting before the children are saved is needed because each child's
                // DRSLocationFK is taken from tSave's key, which is read after this call.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tSave);

                // With the key copied back, Token is positive, so the returned value is the new
                // key and a later Save takes the update path.
                tDRSLocation.DRSLocationPK = tSave.DRSLocationPK;
            }
            else
            {
                TDRSLocation tSave = null;
                IQueryable<TDRSLocation> s = null;
                s = from ttable in db.DRSLocationTable where ttable.DRSLocationPK == Token  select ttable;
                if (s != null)
                {
                    foreach (TDRSLocation t in s)
                        tSave = t;
                }

                if (tSave != null)
                {
                    // Copy moves the held values onto the tracked row; the surface dressing key
                    // and DateModified are then overwritten, so those assignments are what gets
                    // stored.
                    tSave.Copy(tDRSLocation);
                    if (_SurfaceDressingType != null && _SurfaceDressingType.Token > 0) tSave.SurfaceDressingTypeFK = _SurfaceDressingType.Token;
                    else tSave.SurfaceDressingTypeFK = null;        // NULL value OK

                    tSave.DateModified = DateTime.Now;        // system sets for mobile to server updates
                }

                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, tSave);
            }

            return Token;
        }

        /// <summary>
        /// Attaches each child to the parent's key and saves it, risk assessments first, then
        /// roadlining items. With parent key 12, a child holding 0 is adopted, one holding 12 is
        /// resaved, and one holding 7 throws; children saved before the throw stay saved.
        /// </summary>
        void SetListObjectsForSave(Database db, TDRSLocation tSave)
        {
            foreach (DRSPOWRiskAssessment mo in _DRSPOWRiskAssessments)       // assumed to be for 'this' parent, but to be sure
            {
                if (mo.DRSLocationFK != 0 && mo.DRSLocationFK != tSave.DRSLocationPK) throw new System.Exception(String.Format("object {0} already has a parent object", "DRSPOWRiskAssessment"));
                mo.DRSLocationFK = tSave.DRSLocationPK;
                mo.Save(db);
            }
            foreach (DRSRoadliningItem mo in _DRSRoadliningItems)       // assumed to be for 'this' parent, but to be sure
            {
                if (mo.DRSLocationFK != 0 && mo.DRSLocationFK != tSave.DRSLocationPK) throw new System.Exception(String.Format("object {0} already has a parent object", "DRSRoadliningItem"));
                mo.DRSLocationFK = tSave.DRSLocationPK;
                mo.Save(db);
            }

        }

        internal override void Remove(Database db)
        {
            // Children go before the parent row so none is left referring to a deleted location;
            // roadlining items are removed before risk assessments.
            foreach (DRSRoadliningItem mo in _DRSRoadliningItems) mo.Remove(db);
            foreach (DRSPOWRiskAssessment mo in _DRSPOWRiskAssessments) mo.Remove(db);
            db.DRSLocationTable.DeleteOnSubmit(tDRSLocation);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> ta = new List<MobileAppObject>();
            IQueryable<TDRSLocation> s = null;
            // Returns every row wrapped through the internal row constructor; an empty table gives
            // an empty list, never null.
            s = from ttable in db.DRSLocationTable select ttable;
            if (s != null)
            {
                foreach (TDRSLocation t in s) ta.Add(new DRSLocation(db, t));
            }
            return ta;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> ta = new List<MobileAppObject>();
            IQueryable<TDRSLocation> s = null;
            // Inclusive: sinceToken 10 returns rows with keys 10, 11 and upward.
            s = from ttable in db.DRSLocationTable where ttable.DRSLocationPK >= sinceToken select ttable;
            if (s != null)
            {
                foreach (TDRSLocation t in s) ta.Add(new DRSLocation(db, t));
            }
            return ta;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> ta = new List<MobileAppObject>();
            IQueryable<TDRSLocation> s = null;
            // Inclusive on the date, and because Save stamps DateTime.Now, rows saved at or after
            // the given moment are returned.
            s = from ttable in db.DRSLocationTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (s != null)
            {
                foreach (TDRSLocation t in s) ta.Add(new DRSLocation(db, t));
            }
            return ta;
        }


    }
}

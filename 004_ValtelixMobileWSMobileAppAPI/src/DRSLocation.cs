/*
 * DRSLocation wraps one TDRSLocation row, exposing its columns as properties, and also holds a
 * SurfaceDressingType reference and two child lists: POW risk assessments and roadlining items.
 * The Load overloads find a row by primary key or by GUID plus sequence, then hand it to Load(db,
 * row), which replaces the row, resolves the surface dressing type and rebuilds both child lists
 * from their tables. Save inserts when Token is zero or less and updates otherwise, writes the
 * surface dressing foreign key, submits, and then saves each child under this row's key. Remove
 * calls Remove on every child before deleting the row, and the GetList overloads wrap all rows,
 * rows from a key onward, or rows modified since a date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    #region Class DRSLocation

    public class DRSLocation : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }
        /// <summary>
        /// Backing row for every column property; Load swaps in the queried row wholesale, so
        /// values set before a Load are discarded.
        /// </summary>
        private TDRSLocation tDRSLocation = new TDRSLocation();
        /// <summary>
        /// Null means no surface dressing type, and Save then writes a null foreign key; a type
        /// whose Token is zero or less is treated the same way.
        /// </summary>
        private SurfaceDressingType _SurfaceDressingType = null;
        /// <summary>
        /// The DRSPOWRiskAssessment property below treats the first element of this list as the
        /// location's single assessment.
        /// </summary>
        private IList<DRSPOWRiskAssessment> _DRSPOWRiskAssessments = new List<DRSPOWRiskAssessment>();
        private IList<DRSRoadliningItem> _DRSRoadliningItems = new List<DRSRoadliningItem>();

        #region Accessor Properties

        /// <summary>
        /// Maps to the primary key; a value of zero or less makes Save insert a new row instead of
        /// updating.
        /// </summary>
        public int Token { get { return tDRSLocation.DRSLocationPK; } set { tDRSLocation.DRSLocationPK = value; } }
        public string DRSLocationGUID { get { return FromGuid(tDRSLocation.DRSLocationGUID); } set { tDRSLocation.DRSLocationGUID = ToGuid(value); } }
        public int TSequence { get { return tDRSLocation.TSequence; } set { tDRSLocation.TSequence = value; } }
        internal int DRSFK { get { return tDRSLocation.DRSFK; } set { tDRSLocation.DRSFK = value; } }
        public string Location { get { return tDRSLocation.Location; } set { tDRSLocation.Location = value; } }
        public string Junction { get { return tDRSLocation.Junction; } set { tDRSLocation.Junction = value; } }
        public string RoadNumber { get { return tDRSLocation.RoadNumber; } set { tDRSLocation.RoadNumber = value; } }
        public string Town { get { return tDRSLocation.Town; } set { tDRSLocation.Town = value; } }
        public string AdditionalInformation { get { return tDRSLocation.AdditionalInformation; } set { tDRSLocation.AdditionalInformation = value; } }
        public string LongitudeCoordinate { get { return tDRSLocation.LongitudeCoordinate; } set { tDRSLocation.LongitudeCoordinate = value; } }
        public string LatitudeCoordinate { get { return tDRSLocation.LatitudeCoordinate; } set { tDRSLocation.LatitudeCoordinate = value; } }
        public SurfaceDressingType SurfaceDressingType { get { return _SurfaceDressingType; } set { _SurfaceDressingType = value; } }
        public bool IsNewSurface { get { return tDRSLocation.IsNewSurface; } set { tDRSLocation.IsNewSurface = value; } }
        public decimal ChippingSize { get { return tDRSLocation.ChippingSize; } set { tDRSLocation.ChippingSize = value; } }
        public bool IsComplete { get { return tDRSLocation.IsComplete; } set { tDRSLocation.IsComplete = value; } }
        /// <summary>
        /// Save stamps the stored row with the local time, so a value set here is not what gets
        /// written.
        /// </summary>
        public DateTime DateModified { get { return tDRSLocation.DateModified; } set { tDRSLocation.DateModified = value; } }
        internal IList<DRSPOWRiskAssessment> DRSPOWRiskAssessments { get { return _DRSPOWRiskAssessments; } set { _DRSPOWRiskAssessments = value; } }
        public IList<DRSRoadliningItem> DRSRoadliningItems { get { return _DRSRoadliningItems; } set { _DRSRoadliningItems = value; } }

        // Utility Property
        public DRSPOWRiskAssessment DRSPOWRiskAssessment
        {
            // Returns the first assessment, or null when the list is empty.
            get
            {
                if (_DRSPOWRiskAssessments.Count() > 0)
                    return _DRSPOWRiskAssessments[0];
                return null;
            }
            // Replaces the first entry when one exists, otherwise appends; on an empty list even a
            // null value is appended.
            set
            {
                if (_DRSPOWRiskAssessments.Count() > 0)
                    _DRSPOWRiskAssessments[0] = value;
                else
                    _DRSPOWRiskAssessments.Add(value);
            }
        }

        #endregion Accessor Properties

        #region Constructors

        /// <summary>
        /// All constructors only forward to MobileAppObject; the internal (db, row) form is the one
        /// GetList uses to wrap query results.
        /// </summary>
        public DRSLocation() : base() { }
        public DRSLocation(int token) : base(token) { }
        public DRSLocation(int token, DatabaseManager dbm) : base(token, dbm) { }

        internal DRSLocation(Database db, TDRSLocation tmao) : base(db, tmao) { }
        internal DRSLocation(Database db, int token) : base(db, token) { }

        public DRSLocation(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public DRSLocation(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        #endregion Constructors

        public override string ToString()
        {
            // For example, key 57 with sequence 3 gives "57 - " followed by the GUID string, "/3".
            return string.Format("{0} - {1}/{2}", Token, DRSLocationGUID, TSequence);
        }

        #region Abstract Method Overrides

        /// <summary>
        /// The cast throws if tmao is not a TDRSLocation. Both child lists are replaced, not
        /// merged, so unsaved children added earlier are dropped.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSLocation = (TDRSLocation)tmao;
            _SurfaceDressingType = null;

            IQueryable<TDRSPOWRiskAssessment> tDRSPOWRiskAssessmentResult;
            IQueryable<TDRSRoadliningItem> tDRSRoadliningItemResult;

            // A foreign key that is null or not positive leaves the type null, matching how Save
            // writes it back.
            if (tDRSLocation.SurfaceDressingTypeFK != null && tDRSLocation.SurfaceDressingTypeFK > 0)
                _SurfaceDressingType = new SurfaceDressingType(db, (int)tDRSLocation.SurfaceDressingTypeFK);

            _DRSPOWRiskAssessments = new List<DRSPOWRiskAssessment>();
            tDRSPOWRiskAssessmentResult = null;
            // Children are matched by DRSLocationFK against this row's key; each matching row is
            // wrapped through the child's (db, row) constructor.
            tDRSPOWRiskAssessmentResult = from ttable in db.DRSPOWRiskAssessmentTable where ttable.DRSLocationFK == tDRSLocation.DRSLocationPK select ttable;
            if (tDRSPOWRiskAssessmentResult != null)  { foreach(TDRSPOWRiskAssessment tdrspowriskassessment in tDRSPOWRiskAssessmentResult) _DRSPOWRiskAssessments.Add(new DRSPOWRiskAssessment(db, tdrspowriskassessment)); }
            _DRSRoadliningItems = new List<DRSRoadliningItem>();
            tDRSRoadliningItemResult = null;
            tDRSRoadliningItemResult = from ttable in db.DRSRoadliningItemTable where ttable.DRSLocationFK == tDRSLocation.DRSLocationPK select ttable;
            if (tDRSRoadliningItemResult != null)  { foreach(TDRSRoadliningItem tdrsroadliningitem in tDRSRoadliningItemResult) _DRSRoadliningItems.Add(new DRSRoadliningItem(db, tdrsroadliningitem)); }

        }

        /// <summary>
        /// Every matching row is passed to Load(db, row); when none matches, the object keeps its
        /// previous state.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSLocation> queryResult = null;

            queryResult = from ttable in db.DRSLocationTable where ttable.DRSLocationPK == token select ttable;
            if (queryResult != null)
            {
                foreach (TDRSLocation tdrslocation in queryResult)
                {
                    Load(db, tdrslocation);
                }
            }
        }

        /// <summary>
        /// If several rows share the GUID and sequence, each is loaded in turn and the last one
        /// enumerated wins.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSLocation> queryResult = null;

            queryResult = from ttable in db.DRSLocationTable where ttable.DRSLocationGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (queryResult != null)
            {
                foreach (TDRSLocation tdrslocation in queryResult)
                {
                    Load(db, tdrslocation);
                }
            }
        }

        /// <summary>
        /// Returns Token, which on the insert path is the newly generated key: Token 0, the
        /// database assigns 57, children get DRSLocationFK 57, and 57 is returned.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // A separate entity is built from the current values and inserted, so tDRSLocation
                // itself is not added to the table.
                TDRSLocation newTDRSLocation = new TDRSLocation(tDRSLocation);
                newTDRSLocation.DateModified = System.DateTime.Now;
                if (_SurfaceDressingType != null && _SurfaceDressingType.Token > 0) newTDRSLocation.SurfaceDressingTypeFK = _SurfaceDressingType.Token; else newTDRSLocation.SurfaceDressingTypeFK = null;
                db.DRSLocationTable.InsertOnSubmit(newTDRSLocation);
                // Submitted before the children are saved, because they need the key the insert
                // produces.
                db.WS_DRS.SubmitChanges();

                // Children are saved before the key is copied back to tDRSLocation, so they take
                // the key from newTDRSLocation.
                SetListObjectsForSave(db, newTDRSLocation);
                // Copying the key back makes Token return it and sends later Save calls down the
                // update path.
                tDRSLocation.DRSLocationPK = newTDRSLocation.DRSLocationPK;
            }
            else
            {
                TDRSLocation existingTDRSLocation = null;

                IQueryable<TDRSLocation> queryResult = null;

                // If more than one row matched, the loop keeps the last one.
                queryResult = from ttable in db.DRSLocationTable where ttable.DRSLocationPK == (int)Token select ttable;
                if (queryResult != null)
                {
                    foreach (TDRSLocation ttable in queryResult)
                        existingTDRSLocation = ttable;
                }

                if (existingTDRSLocation != null)
                {
                    // Values are copied onto the queried entity so its change tracking records
                    // them; the foreign key and date are set after the copy so they override the
                    // copied values.
                    existingTDRSLocation.Copy(tDRSLocation);
                    if (_SurfaceDressingType != null && _SurfaceDressingType.Token > 0) existingTDRSLocation.SurfaceDressingTypeFK = _SurfaceDressingType.Token; else existingTDRSLocation.SurfaceDressingTypeFK = null;
                    existingTDRSLocation.DateModified = System.DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();

                SetListObjectsForSave(db, existingTDRSLocation);
            }

            return Token;
        }

        /// <summary>
        /// A child FK of 0 marks an unattached child and one equal to this row's key marks a child
        /// already owned here; any other value throws. For example, a child with FK 12 saved under
        /// location 57 throws. Assessments are handled before roadlining items, so a throw partway
        /// leaves the children already saved in place.
        /// </summary>
        private void SetListObjectsForSave(Database db, TDRSLocation tSave)
        {
            foreach(DRSPOWRiskAssessment drspowriskassessment in _DRSPOWRiskAssessments)
            {
                if (drspowriskassessment.DRSLocationFK != 0 && drspowriskassessment.DRSLocationFK != tSave.DRSLocationPK)
                    throw new Exception("object DRSPOWRiskAssessment already has a parent object");

                drspowriskassessment.DRSLocationFK = tSave.DRSLocationPK;
                drspowriskassessment.Save(db);
            }
            foreach(DRSRoadliningItem drsroadliningitem in _DRSRoadliningItems)
            {
                if (drsroadliningitem.DRSLocationFK != 0 && drsroadliningitem.DRSLocationFK != tSave.DRSLocationPK)
                    throw new Exception("object DRSRoadliningItem already has a parent object");

                drsroadliningitem.DRSLocationFK = tSave.DRSLocationPK;
                drsroadliningitem.Save(db);
            }
        }

        /// <summary>
        /// Children are removed first, roadlining items then assessments, and the row taken by Load
        /// is then deleted and submitted.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach(DRSRoadliningItem drsroadliningitem in _DRSRoadliningItems)
                drsroadliningitem.Remove(db);
            foreach(DRSPOWRiskAssessment drspowriskassessment in _DRSPOWRiskAssessments)
                drspowriskassessment.Remove(db);
            db.DRSLocationTable.DeleteOnSubmit(tDRSLocation);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Returns every row, each wrapped as a new DRSLocation through the internal (db, row)
        /// constructor.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TDRSLocation> queryResult = null;

            queryResult = from ttable in db.DRSLocationTable select ttable;
            if (queryResult != null)
            {
                foreach (TDRSLocation tdrslocation in queryResult)
                {
                    list.Add(new DRSLocation(db, tdrslocation));
                }
            }
            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TDRSLocation> queryResult = null;

            // The bound is inclusive: sinceToken 100 returns keys 100, 101 and so on.
            queryResult = from ttable in db.DRSLocationTable where ttable.DRSLocationPK >= sinceToken select ttable;
            if (queryResult != null)
            {
                foreach (TDRSLocation tdrslocation in queryResult)
                {
                    list.Add(new DRSLocation(db, tdrslocation));
                }
            }
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TDRSLocation> queryResult = null;

            // Inclusive comparison; Save stamps DateModified with DateTime.Now, so
            // sinceModifiedDate is compared against local times.
            queryResult = from ttable in db.DRSLocationTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (queryResult != null)
            {
                foreach (TDRSLocation tdrslocation in queryResult)
                {
                    list.Add(new DRSLocation(db, tdrslocation));
                }
            }
            return list;
        }

        #endregion Abstract Method Overrides
    }
    #endregion Class DRSLocation
}

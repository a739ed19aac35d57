/*
 * Maps one row of the incident report table to a mobile app object whose direction is set to
 * mobile-to-client, holding the row in tIncidentReport and the linked Incident as a separate
 * object. Constructors pass their arguments to the base class, and the Load overloads fill the
 * held row and rebuild the Incident from its foreign key. Save inserts or updates depending on
 * whether the row has a key yet, writing the Incident's token back as the foreign key. The GetList
 * overloads return every row, or those at or after a given key or modification date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class IncidentReport : MobileAppObject
    {
        /// <summary>
        /// Its key drives Token and whether Save inserts or updates; Load replaces it and the
        /// property setters write through to it.
        /// </summary>
        private TIncidentReport tIncidentReport = new TIncidentReport();
        private Incident _Incident = null;

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        public int Token { get { return tIncidentReport.IncidentReportPK; } }
        public string IncidentReportGUID { get { return FromGuid(tIncidentReport.IncidentReportGUID); } set { tIncidentReport.IncidentReportGUID = ToGuid(value); } }
        public int TSequence { get { return tIncidentReport.TSequence; } set { tIncidentReport.TSequence = value; } }
        internal int TimesheetFK { get { return tIncidentReport.TimesheetFK; } set { tIncidentReport.TimesheetFK = value; } }
        public Incident Incident { get { return _Incident; } set { _Incident = value; } }
        public DateTime IncidentDate { get { return tIncidentReport.IncidentDate; } set { tIncidentReport.IncidentDate = value; } }
        public string OtherIncident { get { return tIncidentReport.OtherIncident; } set { tIncidentReport.OtherIncident = value; } }
        public DateTime DateModified { get { return tIncidentReport.DateModified; } }

        public IncidentReport() 
			: base() 
		{ }

        public IncidentReport(int token)
            : base(token)
        { }

        public IncidentReport(int token, DatabaseManager dbm)
            : base(token, dbm)
        { }

		internal IncidentReport(Database db, TIncidentReport tmao)
			: base(db, tmao)
        { }

        internal IncidentReport(Database db, int token)
            : base(db, token)
        { }

        public IncidentReport(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        { }

        public IncidentReport(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        { }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", this.Token, this.IncidentReportGUID, this.TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tIncidentReport = (TIncidentReport)tmao;

            // Reset first so a row without an incident never keeps one loaded earlier. IncidentFK
            // is nullable, and both null and 0 fail the > 0 test, leaving _Incident null; a key of
            // 7 loads Incident 7.
            _Incident = null;
            if (tIncidentReport.IncidentFK > 0)
                _Incident = new Incident(db, (int)tIncidentReport.IncidentFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TIncidentReport> tResult = null;
            tResult = from ttable in db.IncidentReportTable where ttable.IncidentReportPK == token select ttable;
            // With no match the object keeps its current state; otherwise the matching row is
            // loaded.
            if (tResult != null)
                foreach (TIncidentReport tIncidentReport in tResult)
                    Load(db, tIncidentReport);
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TIncidentReport> tResult = null;
            tResult = from ttable in db.IncidentReportTable where ttable.IncidentReportGUID == tGuid && ttable.TSequence == tSequence select ttable;
            // Should several rows share the GUID and sequence pair, each is loaded in turn and the
            // last one stays.
            if (tResult != null)
                foreach (TIncidentReport tIncidentReport in tResult)
                    Load(db, tIncidentReport);
        }

		internal override int Save(Database db)
		{
			// A key of zero or less marks a row never saved, so it is inserted; otherwise the
			// stored row with this key is updated.
			if (Token <= 0)
			{
				TIncidentReport ttheIncidentReport = new TIncidentReport(tIncidentReport);
                ttheIncidentReport.DateModified = DateTime.Now;
                // An Incident that is null or has no positive token is stored as a null foreign
                // key.
                ttheIncidentReport.IncidentFK = (_Incident == null || _Incident.Token <= 0 ? (int?)null : _Incident.Token);

				db.IncidentReportTable.InsertOnSubmit(ttheIncidentReport);
				db.WS_DRS.SubmitChanges();
				// Only the generated key is written back to the held row after the insert.
				this.tIncidentReport.IncidentReportPK = ttheIncidentReport.IncidentReportPK;
			}
			else
			{
				TIncidentReport ttheIncidentReport = null;
				IQueryable<TIncidentReport> tResult = null;
				tResult = from ttable in db.IncidentReportTable where ttable.IncidentReportPK == this.Token select ttable;
				if (tResult != null)
					foreach (TIncidentReport t in tResult)
						ttheIncidentReport = t;
				// If no stored row has this key, nothing changes, SubmitChanges still runs and the
				// same Token is returned.
				if (ttheIncidentReport != null)
				{
					// Copy overwrites the columns from the held row, so the foreign key and date
					// are set after it.
					ttheIncidentReport.Copy(tIncidentReport);
                    ttheIncidentReport.IncidentFK = (_Incident == null || _Incident.Token <= 0 ? (int?)null : _Incident.Token);
                    ttheIncidentReport.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();
			}
			return this.Token;
		}

        internal override void Remove(Database db)
        {
            db.IncidentReportTable.DeleteOnSubmit(tIncidentReport);
			db.WS_DRS.SubmitChanges();
        }

		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> tItems = new List<MobileAppObject>();
			IQueryable<TIncidentReport> tResult = null;
			tResult = from ttable in db.IncidentReportTable select ttable;
			if (tResult != null)
				foreach (TIncidentReport tIncidentReport in tResult)
					tItems.Add(new IncidentReport(db, tIncidentReport));
			return tItems;
		}

		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> tItems = new List<MobileAppObject>();
			IQueryable<TIncidentReport> tResult = null;
			// Inclusive: a sinceToken of 10 returns key 10 and every higher key.
			tResult = from ttable in db.IncidentReportTable where ttable.IncidentReportPK >= sinceToken select ttable;
			if (tResult != null)
				foreach (TIncidentReport tIncidentReport in tResult)
					tItems.Add(new IncidentReport(db, tIncidentReport));
			return tItems;
		}
		
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> tItems = new List<MobileAppObject>();
			IQueryable<TIncidentReport> tResult = null;
			tResult = from ttable in db.IncidentReportTable where ttable.DateModified >= sinceModifiedDate select ttable;
			if (tResult != null)
				foreach (TIncidentReport tIncidentReport in tResult)
					tItems.Add(new IncidentReport(db, tIncidentReport));
			return tItems;
		}
    }
}

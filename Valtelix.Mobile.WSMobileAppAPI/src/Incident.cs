using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Wraps one row of the incident table; every property reads or writes the wrapped TIncident,
    /// which is replaced on load and after each save.
    /// </summary>
    public class Incident : MobileAppObject
    {

        #region -=[ private ]=-
        private TIncident tIncident = new TIncident();

        /// <summary>
        /// Incidents are marked as flowing from the office system to the mobile app.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        #endregion

        #region -=[ public ]=-

        /// <summary>
        /// The primary key of the row; zero or less means it has not been inserted yet, which Save
        /// uses to pick insert or update.
        /// </summary>
        public int Token
        {
            get { return tIncident.IncidentPK; }
        }


        public string Incendent
        {
            get { return tIncident.Incendent; }
            set { tIncident.Incendent = value; }
        }

        public bool IsArchived
        {
            get { return tIncident.IsArchived; }
            set { tIncident.IsArchived = value; }
        }

        /// <summary>
        /// Sequence Number
        /// </summary>
        public Int64 SequenceNumber
        {
            get { return tIncident.SequenceNumber; }
            set { tIncident.SequenceNumber = value; }
        }

        public DateTime DateModified
        {
            get { return tIncident.DateModified; }
        }

        public Byte[] TStamp
        {
            get { return tIncident.TStamp; }
        }

        #endregion

        #region -=[ constructors ]=-
        /// <summary>
        /// Constructs a new incident
        /// </summary>
        public Incident() : base() { }

        /// <summary>
        /// Constructs a new incident, and loads the data from 
        /// the database if a token is provided.
        /// </summary>
        /// <param name="token">token of existing incident</param>
        public Incident(int token)
            : base(token) { }

        /// <summary>
        /// Constructs a new incident, and loads the data from 
        /// the database if a token is provided.
        /// </summary>
        /// <param name="token">token of existing incident</param>
        public Incident(int token, DatabaseManager dbm)
            : base(token, dbm) { }

        internal Incident(Database db, TIncident tmao)
            : base(db, tmao) { }

        internal Incident(Database db, int token)
            : base(db, token) { }

        #endregion

        #region -=[ Internal methods ]=-

        /// <summary>
        /// Load data based on a provided internal DB object.
        /// This method is overidden by any child classes.
        /// </summary>
        /// <param name="db">Handle to our database</param>
        /// <param name="tmao">object to load data from</param>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Takes the loaded row itself, so later property sets change that tracked row.
            tIncident = (TIncident)tmao;
        }

        /// <summary>
        /// Convert object's content to a string
        /// </summary>
        /// <returns>Token - Incendent</returns>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, Incendent);
        }
        #endregion

        
        #region -=[ Database methods ]=-

        /// <summary>
        /// Load incident information from the database. This method is overidden
        /// by any child classes.
        /// </summary>
        /// <param name="db">Handle to our database</param>
        /// <param name="token">Token of incident to load</param>
        internal override void Load(Database db, Int32 token)
        {
            // The key is unique, so at most one row comes back; if none matches, the default empty
            // TIncident stays in place.
            var tm = from ttable in db.IncidentTable
                     where ttable.IncidentPK == token
                     select ttable;

            if (tm != null)
            {
                foreach (TIncident tori in tm)
                    Load(db, tori);
            }
        }

        /// <summary>
        /// Save incident information to the database.  This method is overidden
        /// by any child classes.
        /// </summary>
        /// <param name="db">Handle to our database</param>
        /// <returns>Token of incident object saved to database</returns>
        internal override Int32 Save(Database db)
        {
            // A token of zero or less means the row is new and must be inserted.
            if (Token <= 0)
            {
                // Inserting a new incident
                TIncident tIncident2 = new TIncident(tIncident);
                // The new row gets a fresh modified time so date-based listing and cleanup see it.
                tIncident2.DateModified = DateTime.Now;
                db.IncidentTable.InsertOnSubmit(tIncident2);

                // submit the change to the database.
                db.WS_DRS.SubmitChanges();
                // After SubmitChanges the inserted row holds the generated key, so Token returns
                // the new value.
                tIncident = tIncident2;

            }
            else
            {
                // Editing an existing incident
                TIncident t2 = null;
                // The edited values are copied onto the row the context tracks, so SubmitChanges
                // sees the change.
                var tm = from ttable in db.IncidentTable
                         where ttable.IncidentPK == Token
                         select ttable;

                if (tm != null)
                {
                    foreach (TIncident t in tm)
                        t2 = t;
                }

                if (t2 != null)
                {
                    t2.Copy(tIncident);
                    // The modified time is stamped on every edit, which moves the row forward for
                    // GetList by date and keeps it out of cleanup for longer.
                    t2.DateModified = DateTime.Now;

                }
                // submit the change to the database.
                db.WS_DRS.SubmitChanges();
                // If no row matched the token, tIncident is kept as it was.
                if (t2 != null)
                    tIncident = t2;
            }
            return Token;
        }


        internal override void Remove(Database db)
        {
            // The wrapped row must be one the context tracks, as it is after Load or Save on the
            // same Database.
            db.IncidentTable.DeleteOnSubmit(tIncident);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Returns only archived incidents last modified at or before the cutoff; rows that are not
        /// archived are never listed for deletion.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> vi = new List<MobileAppObject>();
            var tl = from ttable in db.IncidentTable
                     where ttable.DateModified <= olderThanModifiedDate &&
                        ttable.IsArchived == true
                     select ttable;

            if (tl != null)
            {
                foreach (TIncident tl2 in tl)
                    vi.Add(new Incident(db, tl2));
            }

            return vi;

        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> vi = new List<MobileAppObject>();
            var tl = from ttable in db.IncidentTable
                     where ttable.IsArchived == false
                     select ttable;

            if (tl != null)
            {
                foreach (TIncident tl2 in tl)
                    vi.Add(new Incident(db, tl2));
            }

            return vi;
        }

        /// <summary>
        /// Includes the row whose key equals sinceToken, so a caller passing the last key it has
        /// gets that row again.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> vi = new List<MobileAppObject>();
            var tl = from ttable in db.IncidentTable
                     where ttable.IncidentPK >= sinceToken &&
                       ttable.IsArchived == false
                     select ttable;

            if (tl != null)
            {
                foreach (TIncident tl2 in tl)
                    vi.Add(new Incident(db, tl2));
            }

            return vi;
        }

        /// <summary>
        /// Loads all the objects from the database that have a ModifiedDate later
        /// than the one specified in the parameters
        /// </summary>
        /// <param name="db">Handle to our database</param>
        /// <param name="sinceModifiedDate">Return only objects since this date and time</param>
        /// <returns>List of incident objects</returns>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> vi = new List<MobileAppObject>();
            var tl = from ttable in db.IncidentTable
                     where ttable.DateModified >= sinceModifiedDate &&
                        ttable.IsArchived == false
                     select ttable;

            if (tl != null)
            {
                foreach (TIncident tl2 in tl)
                    vi.Add(new Incident(db, tl2));
            }

            return vi;
        }

        /// <summary>
        /// A positive sequence number asks for changes since then, including archived rows so the
        /// mobile side learns of archiving; zero or less is a full load of live rows only.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> vi = new List<MobileAppObject>();
            IQueryable<TIncident> tl = null;
            if (sinceSequenceNumber > 0)
            {
                // Strictly greater, so the row at the given number is not sent again.
                tl = (from ttable in db.IncidentTable
                     where ttable.SequenceNumber > sinceSequenceNumber
                     select ttable);
            }
            else
            {
                tl = (from ttable in db.IncidentTable
                      where ttable.SequenceNumber >= sinceSequenceNumber &&
                        ttable.IsArchived == false
                      select ttable);
            }
            if (tl != null)
            {
                foreach (TIncident tl2 in tl)
                    vi.Add(new Incident(db, tl2));
            }

            return vi;
        }

        /// <summary>
        /// Same rules as GetCMListSinceSequenceNumber, in pages of at most maxResultCount rows
        /// ordered by sequence number.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            IList<MobileAppObject> vi = new List<MobileAppObject>();
            // With no rows returned, the caller gets its own number back and its position does not
            // move.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IQueryable<TIncident> tl = null;
            if (sinceSequenceNumber > 0)
            {
                // The ordering must come before Take so that each page holds the lowest pending
                // numbers and pages follow on without gaps.
                tl = (from ttable in db.IncidentTable
                      where ttable.SequenceNumber > sinceSequenceNumber
                      select ttable)
                      .OrderBy(ttable => ttable.SequenceNumber)
                      .Take((int)maxResultCount);
            }
            else
            {
                tl = (from ttable in db.IncidentTable
                      where ttable.SequenceNumber >= sinceSequenceNumber &&
                        ttable.IsArchived == false
                      select ttable)
                      .OrderBy(ttable => ttable.SequenceNumber)
                      .Take((int)maxResultCount);
            }
            if (tl != null)
            {
                foreach (TIncident tl2 in tl)
                    vi.Add(new Incident(db, tl2));
                // The last item has the highest number because of the ordering; passing it as the
                // next start fetches the next page, e.g. since 100 with max 50 returns 101 to 150
                // and 150 comes back.
                if (vi.Count > 0)
                    topReturnedSequenceNumber = ((Incident)vi[vi.Count - 1]).SequenceNumber;
            }

            return vi;
        }        
        #endregion
    }
}

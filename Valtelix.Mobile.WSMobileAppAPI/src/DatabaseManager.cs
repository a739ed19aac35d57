/*
 * Owns a Database built from a DatabaseCredentials and closes its databases when disposed, using
 * the usual two-method Dispose pattern.
 */
using System;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DatabaseManager : IDisposable
    {
        private Database _db;

        internal Database db
        {
            get
            {
                return _db;
            }

            set
            {
                _db = value;
            }
        }

        private bool disposed = false;

        public DatabaseManager(DatabaseCredentials dc)
        {
            db = new Database(dc);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. When disposing is false, no databases
        /// are closed and only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (db != null)
                    {
                        //we're disposing this adapter, close the databases (if needed, Close will determine that)
                        db.CloseDatabases();
                    }
                }

                this.disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already done the cleanup, so the finalizer is not run for this
            // object.
            GC.SuppressFinalize(this);
        }
    }
}

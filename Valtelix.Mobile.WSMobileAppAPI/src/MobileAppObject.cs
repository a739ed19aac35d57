/*
 * Defines the shared base for objects the mobile API loads from and saves to a database through
 * LINQ to SQL style tables. Every constructor first calls the abstract SetDirection so the
 * subclass fixes mobileAppDirection. All but the parameterless constructor then dispatch to one of
 * the virtual Load overloads by key type: an int or long token, a GUID plus sequence, or an
 * already-fetched row. The virtual data operations all throw unless a subclass overrides them, so
 * a subclass supports only the operations it overrides. The connection is either a DatabaseManager
 * made and disposed here, one supplied by the caller, or a raw Database.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Collections.Generic;

    public abstract class MobileAppObject
    {
        /// <summary>
        /// Set only by SetDirection overrides and read through MobileAppDirection.
        /// </summary>
        protected EMobileAppDirection mobileAppDirection;
        /// <summary>
        /// Called from every constructor before any Load, so overrides must not rely on state that
        /// Load fills in.
        /// </summary>
        internal abstract void SetDirection();

        protected MobileAppObject()
        {
            this.SetDirection();
        }
        /// <summary>
        /// Opens its own DatabaseManager with new credentials and disposes it in the finally block
        /// even when Load throws, so the connection does not outlive construction.
        /// </summary>
        protected MobileAppObject(int token)
        {
            this.SetDirection();
            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                this.Load(dbm.db, token);
            }
            finally
            {
                dbm.Dispose();
            }
        }
        protected MobileAppObject(long token)
        {
            this.SetDirection();
            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                this.Load(dbm.db, token);
            }
            finally
            {
                dbm.Dispose();
            }
        }
        protected MobileAppObject(Guid tGuid, int tSequence)
        {
            this.SetDirection();
            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                this.Load(dbm.db, tGuid, tSequence);
            }
            finally
            {
                dbm.Dispose();
            }
        }
        /// <summary>
        /// Uses the caller's DatabaseManager and leaves its disposal to the caller, so several
        /// objects can load over one connection.
        /// </summary>
        protected MobileAppObject(int token, DatabaseManager dbm)
        {
            this.SetDirection();
            this.Load(dbm.db, token);
        }
        protected MobileAppObject(long token, DatabaseManager dbm)
        {
            this.SetDirection();
            this.Load(dbm.db, token);
        }
        protected MobileAppObject(Guid tGuid, int tSequence, DatabaseManager dbm)
        {
            this.SetDirection();
            this.Load(dbm.db, tGuid, tSequence);
        }

        public EMobileAppDirection MobileAppDirection
        {
            get { return this.mobileAppDirection; }
        }
        
        /// <summary>
        /// Wraps a row already read from the database; the subclass override of Load decides how
        /// the row is adopted.
        /// </summary>
        internal MobileAppObject(Database db, TMobileAppObject tmao)
        {
            this.SetDirection();
            this.Load(db, tmao);
        }
        internal MobileAppObject(Database db, int token)
        {
            this.SetDirection();
            this.Load(db, token);
        }
        internal MobileAppObject(Database db, long token)
        {
            this.SetDirection();
            this.Load(db, token);
        }
        /// <summary>
        /// Each default implementation throws a plain Exception, so calling an operation the
        /// subclass does not override fails at run time, including when a constructor such as the
        /// long-token one reaches it.
        /// </summary>
        internal virtual void Load(Database db, TMobileAppObject tmao)
        {
            throw new Exception("Load (TMobileAppObject) not implemented for this type of object");
        }
        internal virtual void Load(Database db, Guid tGuid, int tSequence)
        {
            throw new Exception("Load (Guid) not implemented for this type of object");
        }
        internal virtual void Load(Database db, int token)
        {
            throw new Exception("Load (Token) not implemented for this type of object");
        }
        internal virtual void Load(Database db, long token)
        {
            throw new Exception("Load (Token) not implemented for this type of object");
        }
        internal virtual int Save(Database db)
        {
            throw new Exception("Save not implemented for this type of object");
        }
        internal virtual void SetProcessed(Database db)
        {
            throw new Exception("SetProcessed not implemented for this type of object");
        }
        internal virtual void Remove(Database db)
        {
            throw new Exception("Remove not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetList(Database db)
        {
            throw new Exception("GetList not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            throw new Exception("GetList not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            throw new Exception("GetList not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            throw new Exception("GetList not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            throw new Exception("GetCMListSinceSequenceNumber not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            throw new Exception("GetCMListSinceSequenceNumberEx not implemented for this type of object");
        }
        internal virtual IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            throw new Exception("GetListForDeletion not implemented for this type of object");
        }

        /// <summary>
        /// Guid.TryParse returns false for null, empty or malformed input, so any such string
        /// yields Guid.Empty instead of an exception.
        /// </summary>
        protected Guid ToGuid(string sGuid)
        {
            // return a blank Guid if a valid one could not be created
            Guid guid;
            if (!Guid.TryParse(sGuid, out guid))
                guid = Guid.Empty;
            return guid;
        }
        protected string FromGuid(Guid guid)
        {
            // Convert Guid to string with hyphens
            return guid.ToString();
        }
    }
}

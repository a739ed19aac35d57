/*
 * Defines the base for objects that the mobile app API reads from and writes to the database, each
 * object wrapping one mapped table row. Every constructor first calls the abstract SetDirection
 * and then, except the parameterless one, calls one of the virtual Load overloads. A derived class
 * overrides only the Load, Save, Remove and list members it supports. The list members are
 * instance methods, so a caller needs an instance, often an empty one, to fetch a list. The
 * constructors differ only in who supplies the database: a new DatabaseManager, a caller's
 * DatabaseManager, or a Database directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelix.Mobile.DB;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public abstract class MobileAppObject
    {
        /// <summary>
        /// Written only by the SetDirection overrides and read through MobileAppDirection; it stays
        /// at the enum's default until SetDirection runs.
        /// </summary>
        protected EMobileAppDirection mobileAppDirection;

        internal abstract void SetDirection();

        /// <summary>
        /// SetDirection runs first in every constructor, so the direction is set before any Load.
        /// Derived field initializers run before this base body in C#, so overrides called here can
        /// use them, but derived constructor bodies have not run yet.
        /// </summary>
        protected MobileAppObject()
        {
            SetDirection();
        }

        /// <summary>
        /// Opens its own DatabaseManager for this one load and disposes it in the finally block, so
        /// the connection is released even when Load throws.
        /// </summary>
        protected MobileAppObject(int token)
        {
            SetDirection();

            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                Load(dbm.db, token);
            }
            finally
            {
                dbm.Dispose();
            }
        }

        protected MobileAppObject(long token)
        {
            SetDirection();

            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                Load(dbm.db, token);
            }
            finally
            {
                dbm.Dispose();
            }

        }

        protected MobileAppObject(Guid tGuid, int tSequence)
        {
            SetDirection();

            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                Load(dbm.db, tGuid, tSequence);
            }
            finally
            {
                dbm.Dispose();
            }
        }

        /// <summary>
        /// Uses the caller's DatabaseManager and does not dispose it, so the caller owns its
        /// lifetime and can share it across several loads.
        /// </summary>
        protected MobileAppObject(int token, DatabaseManager dbm)
        {
            SetDirection();

            Load(dbm.db, token);
        }

        protected MobileAppObject(long token, DatabaseManager dbm)
        {
            SetDirection();

            Load(dbm.db, token);
        }

        protected MobileAppObject(Guid tGuid, int tSequence, DatabaseManager dbm)
        {
            SetDirection();

            Load(dbm.db, tGuid, tSequence);
        }

        public EMobileAppDirection MobileAppDirection
        {
            get { return this.mobileAppDirection; }
        }

        /// <summary>
        /// Used when building lists: the row has already been read, so Load only adopts it instead
        /// of querying again.
        /// </summary>
        internal MobileAppObject(Database db, TMobileAppObject tmao)
        {
            SetDirection();

            Load(db, tmao);
        }

        internal MobileAppObject(Database db, int token)
        {
            SetDirection();

            Load(db, token);
        }

        internal MobileAppObject(Database db, long token)
        {
            SetDirection();

            Load(db, token);
        }
        
        // Load by Table Object (internal use during arrays)
        internal virtual void Load(Database db, TMobileAppObject tmao)
        {
            // Each default below throws a plain Exception, so calling a member a subclass does not
            // override fails at run time rather than at compile time; for example, Operative and
            // Plant override neither the Guid nor the long Load, nor SetProcessed.
            throw new Exception("Load (TMobileAppObject) not implemented for this type of object");
        }

        // Load by GUID
        internal virtual void Load(Database db, Guid tGuid, int tSequence)
        {
            throw new Exception("Load (Guid) not implemented for this type of object");
        }

        // Load by Token (int)
        internal virtual void Load(Database db, int token)
        {
            throw new Exception("Load (Token) not implemented for this type of object");
        }

        // Load by Token (long)
        internal virtual void Load(Database db, long token)
        {
            throw new Exception("Load (Token) not implemented for this type of object");
        }

        // Saves current content to database
        internal virtual int Save(Database db)
        {
            throw new Exception("Save not implemented for this type of object");
        }

        internal virtual void SetProcessed(Database db)
        {
            throw new Exception("SetProcessed not implemented for this type of object");
        }

        // Removes current content from database
        internal virtual void Remove(Database db)
        {
            throw new Exception("Remove not implemented for this type of object");
        }

        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetList(Database db)
        {
            throw new Exception("GetList not implemented for this type of object");
        }

        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            throw new Exception("GetList not implemented for this type of object");
        }

        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            throw new Exception("GetList not implemented for this type of object");
        }
        
        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            throw new Exception("GetList not implemented for this type of object");
        }

        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            throw new Exception("GetCMListSinceSequenceNumber not implemented for this type of object");
        }

        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            throw new Exception("GetCMListSinceSequenceNumberEx not implemented for this type of object");
        }

        // Returns a simple List of all objects
        internal virtual IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            throw new Exception("GetListForDeletion not implemented for this type of object");
        }

        /// <summary>
        /// Turns an unparsable or null string into Guid.Empty instead of throwing, because TryParse
        /// returns false in those cases.
        /// </summary>
        protected Guid ToGuid(string sGuid)
        {
            Guid result;
            if (!Guid.TryParse(sGuid, out result))
                result = Guid.Empty;
            return result;
        }

        /// <summary>
        /// Guid.ToString uses the default "D" format: 32 lowercase hex digits in hyphenated groups.
        /// </summary>
        protected string FromGuid(Guid guid)
        {
            return guid.ToString();
        }
    }
}

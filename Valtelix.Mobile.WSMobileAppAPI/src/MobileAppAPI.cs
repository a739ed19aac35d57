/*
 * Gives static entry points for storing, archiving, hard-deleting, loading and listing mobile app
 * objects, for purging old records, and for keeping DRS numbers keyed by GUID. Most operations
 * come in pairs: one overload creates its own DatabaseManager from new DatabaseCredentials inside
 * a using block, and the other takes a caller's DatabaseManager and does the work. Write paths
 * open the WS_DRS connection if it is not open, begin a transaction and attach it to WS_DRS. They
 * run the object's own Save, Load or Remove, then commit, or roll back and rethrow the error
 * wrapped. They close the databases in a finally block in either case. The static IsMtoC flag is
 * shared by every caller in the process and decides whether MobileToClient objects may be saved.
 * ScheduleOfRates, MaterialStockLocation and VehiclePlant are refused for direct save, load and
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class MobileAppAPI
    {
        /// <summary>
        /// Backing field for IsMtoC. Because it is static, setting it affects every later call in
        /// the process. While it stays false, SetMobileObject refuses all MobileToClient objects.
        /// </summary>
        private static bool isMtoC = false;
        /// <summary>
        /// When true, SetMobileObject also accepts MobileToClient objects, but only the four exact
        /// types EndOfDay, DRS, StockTake and Data.
        /// </summary>
        public static bool IsMtoC
        {
            get { return MobileAppAPI.isMtoC; }
            set { MobileAppAPI.isMtoC = value; }
        }

        #region MAIN API
        #region MobileAppObject Methods
        /// <summary>
        /// Save MobileAppObject to the database
        /// </summary>
        /// <param name="mobileAppObject">Any MobileAppObject</param>
        /// <returns></returns>
        public static int SetMobileObject(MobileAppObject mobileAppObject)
        {
            // The manager lives only for this call and is disposed when the using block ends. The
            // token from the inner overload is returned unchanged.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.SetMobileObject(mobileAppObject, dbm);
            }
        }
        /// <summary>
        /// Save MobileAppObject to the database
        /// </summary>
        /// <param name="mobileAppObject">Any MobileAppObject</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns></returns>
        public static int SetMobileObject(MobileAppObject mobileAppObject, DatabaseManager dbm)
        {
            // Stays 0 unless Save returns a value. Every path that does not save throws, so a
            // caller never receives this initial 0 without a Save having run.
            int savedToken = 0;
            // Type checks run before any database work, so a refused object never opens a
            // connection or a transaction.
            if (mobileAppObject.MobileAppDirection == EMobileAppDirection.ClientToMobile)
            {
                // The checks compare the exact runtime type with ==, so a subclass of these types
                // would not be caught. These three types are reached only through the parent
                // objects named in the messages.
                if (mobileAppObject.GetType() == typeof(ScheduleOfRates)) throw new Exception("'ScheduleOfRates' cannot be saved directly, attach to 'Job' instead and save 'Job'");
                
                if (mobileAppObject.GetType() == typeof(MaterialStockLocation)) throw new Exception("'MaterialStockLocation' cannot be saved directly, attach to 'Material' instead and save 'MaterialStockLocation'");

                if (mobileAppObject.GetType() == typeof(VehiclePlant)) throw new Exception("'VehiclePlant' cannot be saved directly, attach to 'Vehicle' instead and save 'VehiclePlant'");
            }
            else if (MobileAppAPI.IsMtoC && mobileAppObject.MobileAppDirection == EMobileAppDirection.MobileToClient)
            {
                // An allow-list of exact runtime types, used only when IsMtoC is on. For example,
                // a MobileToClient StockTake passes, but any MobileToClient type outside the four
                // throws at the next statement.
                if (!(mobileAppObject.GetType() == typeof(EndOfDay) ||
                    mobileAppObject.GetType() == typeof(DRS) ||
                    mobileAppObject.GetType() == typeof(StockTake) ||
                    mobileAppObject.GetType() == typeof(Data)
                    ))
                {
                    throw new Exception("Only EndOfDay, DRS, StockTake or Data can be saved directly");
                }
            }

            // This repeats the direction test, so anything not handled above falls to the final
            // else. That includes every MobileToClient object while IsMtoC is false and any other
            // direction value.
            if (mobileAppObject.MobileAppDirection == EMobileAppDirection.ClientToMobile ||
                (MobileAppAPI.IsMtoC && mobileAppObject.MobileAppDirection == EMobileAppDirection.MobileToClient))
            {
                // DbConnection.BeginTransaction needs an open connection, so the connection is
                // opened only when it is not already in that state. A connection the caller left
                // open is reused.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction transaction = dbm.db.WS_DRS.Connection.BeginTransaction();
                // Attaching the transaction to WS_DRS makes the commands it sends during Save part
                // of this transaction. Without it, Commit and Rollback would not cover those
                // writes.
                dbm.db.WS_DRS.Transaction = transaction;
                try
                {
                    // Save does all the type-specific persistence against dbm.db, including any
                    // attached children, and returns the token recorded as the result.
                    savedToken = mobileAppObject.Save(dbm.db);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes every write Save made. The rethrow keeps the original
                    // message and stores the original exception as InnerException, so callers
                    // always catch the base Exception type.
                    transaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    // This runs after both commit and failure, so even a caller-supplied
                    // DatabaseManager comes back with its databases closed.
                    dbm.db.CloseDatabases();
                }
            }
            else
            {
                // Reached when the direction is MobileToClient while IsMtoC is false, or when the
                // direction is neither of the two handled values.
                throw new Exception("Only MobileAppObjects of type 'EMobileAppDirection.ClientToMobile' can be saved");
            }
            // Holds the token returned by Save.
            return savedToken;
        }
        /// <summary>
        /// Set IsArchived=True on the MobileAppObject in the Database
        /// </summary>
        /// <param name="mobileAppObject"></param>
        public static void RemoveMobileObject(MobileAppObject mobileAppObject)
        {
            // Convenience overload that archives using a DatabaseManager it creates itself.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                MobileAppAPI.RemoveMobileObject(mobileAppObject, dbm);
            }
        }
        /// <summary>
        /// Set IsArchived=True on the MobileAppObject in the Database
        /// </summary>
        /// <param name="mobileAppObject"></param>
        /// <param name="dbm"></param>
        public static void RemoveMobileObject(MobileAppObject mobileAppObject, DatabaseManager dbm)
        {
            // Because of the grouping, only EndOfDay needs the MobileToClient direction here. A
            // DRS or StockTake enters this branch whatever its direction, so it never reaches the
            // ClientToMobile chain below.
            if (
                (mobileAppObject.MobileAppDirection == EMobileAppDirection.MobileToClient && mobileAppObject is EndOfDay) ||
                    mobileAppObject is DRS || mobileAppObject is StockTake
                )
            {
                // Same transaction setup as SetMobileObject. It needs an open connection before
                // BeginTransaction.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction transaction = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = transaction;
                try
                {
                    // Archiving an EndOfDay cascades to the DRSs it holds in memory. Each DRS is
                    // flagged and saved, then the parent is saved, all in one transaction. For
                    // example, an EndOfDay with 3 DRSs makes 4 Save calls, and a failure on the
                    // third rolls back all of them.
                    if (mobileAppObject is EndOfDay)
                    {
                        ((EndOfDay)mobileAppObject).IsArchived = true;
                        // Only the DRSs already attached to the object are archived. Nothing is
                        // reloaded from the database first.
                        foreach (DRS drs in ((EndOfDay)mobileAppObject).DRSs)
                        {
                            drs.IsArchived = true;
                            drs.Save(dbm.db);
                        }
                        mobileAppObject.Save(dbm.db);
                    }
                    else if (mobileAppObject is DRS)
                    {
                        ((DRS)mobileAppObject).IsArchived = true;
                        // A DRS is archived on its own; no parent or sibling objects are touched.
                        mobileAppObject.Save(dbm.db);
                    }
                    else if (mobileAppObject is StockTake)
                    {
                        ((StockTake)mobileAppObject).IsArchived = true;
                        mobileAppObject.Save(dbm.db);
                    }
                    // Commit happens once, after every Save in the chosen branch has succeeded.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // On failure every archive flag written in this transaction is undone, and the
                    // error is rethrown wrapped with the same message.
                    transaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    // Closes the databases whether the archive committed or failed, including on a
                    // manager the caller passed in.
                    dbm.db.CloseDatabases();
                }
            }
            else if (mobileAppObject.MobileAppDirection == EMobileAppDirection.ClientToMobile)
            {
                // Any ClientToMobile object enters here. The type chain below decides whether
                // IsArchived is set before the save.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction transaction = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = transaction;
                try
                {
                    // The first matching type test sets that type's IsArchived flag. A
                    // ClientToMobile object of a type not in the chain skips every test and is
                    // saved with its flags unchanged.
                    if (mobileAppObject is Incident) ((Incident)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is Job) ((Job)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is LabourVariationReason) ((LabourVariationReason)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is Material) ((Material)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is MaterialStockLocation) ((MaterialStockLocation)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is MobileDevice) ((MobileDevice)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is MobileUser) ((MobileUser)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is Operative) ((Operative)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is Plant) ((Plant)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is PlantDefectChecklist) ((PlantDefectChecklist)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is POWRiskAssessment) ((POWRiskAssessment)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is RoadliningItem) ((RoadliningItem)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is ScheduleOfRates) ((ScheduleOfRates)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is StockLocation) ((StockLocation)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is SurfaceCondition) ((SurfaceCondition)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is SurfaceDressingType) ((SurfaceDressingType)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is SurfaceType) ((SurfaceType)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is Vehicle) ((Vehicle)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is VehicleChecklist) ((VehicleChecklist)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is VehicleChecklistReasonFailed) ((VehicleChecklistReasonFailed)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is VehiclePlant) ((VehiclePlant)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is WaitingTimeReason) ((WaitingTimeReason)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is WeatherCondition) ((WeatherCondition)mobileAppObject).IsArchived = true;
                    // The flag set above reaches the database only through this Save, inside the
                    // transaction begun above.
                    mobileAppObject.Save(dbm.db);
                    // Commit makes the archive flag visible to later reads.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // A failed Save leaves the stored row as it was. The error is rethrown with
                    // the original exception as InnerException.
                    transaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    // The connection is closed after every archive attempt, whether it succeeded
                    // or failed.
                    dbm.db.CloseDatabases();
                }
            }
            else
            {
                // Reached for MobileToClient objects other than EndOfDay, DRS and StockTake, for
                // example a MobileToClient Data object.
                throw new Exception("This type of MobileAppObject cannot be removed directly, either remove the parent or set the object as IsArchived=True.");
            }
        }
        /// <summary>
        /// Remove MobileAppObject from the Database
        /// </summary>
        /// <param name="mobileAppObject"></param>
        internal static void DeleteMobileObject(MobileAppObject mobileAppObject)
        {
            // Internal overload used by TidyUp's MobileToClient sweep. It opens one
            // DatabaseManager per object it deletes.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                MobileAppAPI.DeleteMobileObject(mobileAppObject, dbm);
            }
        }
        /// <summary>
        /// Remove MobileAppObject from the Database
        /// </summary>
        /// <param name="mobileAppObject"></param>
        /// <param name="dbm"></param>
        internal static void DeleteMobileObject(MobileAppObject mobileAppObject, DatabaseManager dbm)
        {
            // Hard deletion is limited to EndOfDay and DRS by type alone. Direction is not checked
            // here.
            if (mobileAppObject is EndOfDay || mobileAppObject is DRS)
            {
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction transaction = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = transaction;
                try
                {
                    // Reloading by Token before Remove means Remove acts on the stored state
                    // rather than on whatever fields the caller's instance holds, such as a list
                    // entry from GetListForDeletion.
                    if (mobileAppObject is EndOfDay) mobileAppObject.Load(dbm.db, ((EndOfDay)mobileAppObject).Token);
                    else if (mobileAppObject is DRS) mobileAppObject.Load(dbm.db, ((DRS)mobileAppObject).Token);
                    // Remove runs inside the transaction, so a partial delete is rolled back if it
                    // throws.
                    mobileAppObject.Remove(dbm.db);
                    // Commit makes the delete permanent; it runs only after Remove has returned.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    dbm.db.CloseDatabases();
                }
            }
            else
            {
                // Any other type, including StockTake, ends here, because this method never
                // hard-deletes them.
                throw new Exception("This type of MobileAppObject cannot be removed directly, either remove the parent or set the object as IsArchived=True.");
            }
        }
        /// <summary>
        /// Load MobileAppObject from the Database
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="token">Mobile ID of the object to load</param>
        /// <returns>Populated MobileAppObject</returns>
        public static MobileAppObject GetMobileObject(Type objectType, int token)
        {
            // Convenience overload that loads using a DatabaseManager it creates and disposes
            // itself.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetMobileObject(objectType, token, dbm);
            }
        }
        /// <summary>
        /// Load MobileAppObject from the Database
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="token">Mobile ID of the object to load</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>Populated MobileAppObject</returns>
        public static MobileAppObject GetMobileObject(Type objectType, int token, DatabaseManager dbm)
        {
            // Activator.CreateInstance needs a public parameterless constructor on objectType. If
            // the type does not derive from MobileAppObject, the as cast yields null and the Load
            // call below throws NullReferenceException. The instance is created before the type
            // checks, so a refused type is still constructed once.
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // These three child types are refused here just as they are for listing, but the
            // messages point the caller to the parent object to load instead.
            if (objectType == typeof(ScheduleOfRates)) throw new Exception("'ScheduleOfRates' cannot be loaded directly, attach to 'Job' instead");

            if (objectType == typeof(MaterialStockLocation)) throw new Exception("'MaterialStockLocation' cannot be loaded directly, attach to 'Material' instead");

            if (objectType == typeof(VehiclePlant)) throw new Exception("'VehiclePlant' cannot be loaded directly, attach to 'Vehicle' instead");

            // Load fills the new instance in place from the row identified by token. The same
            // instance is then returned.
            obj.Load(dbm.db, token);
            return obj;
        }
        /// <summary>
        /// Throws for the three child types and returns normally for every other type. Every
        /// listing method calls it first except GetMobileObjectListForDeletion, which TidyUp relies
        /// on to reach the child types.
        /// </summary>
        internal static void CheckObjectClientListable(Type objectType)
        {
            if (objectType == typeof(ScheduleOfRates)) throw new Exception("'ScheduleOfRates' cannot be listed directly, load the 'Job' object instead");

            if (objectType == typeof(MaterialStockLocation)) throw new Exception("'MaterialStockLocation' cannot be listed directly, load the 'Material' object instead");

            if (objectType == typeof(VehiclePlant)) throw new Exception("'VehiclePlant' cannot be listed directly, load the 'Vehicle' object instead");
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType)
        {
            // Unlike the other convenience overloads, this one also catches and rewraps errors. A
            // failure from the inner overload therefore gains one more level of InnerException.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                try
                {
                    return MobileAppAPI.GetMobileObjectList(objectType, dbm);
                }
                catch (Exception ex)
                {
                    // Keeps the message but changes the thrown type to Exception, with the
                    // original error nested inside it.
                    throw new Exception(ex.Message, ex);
                }
            }
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, DatabaseManager dbm)
        {
            // Refuses the child types before creating an instance, so a refused type is never
            // constructed here.
            MobileAppAPI.CheckObjectClientListable(objectType);
            // A throwaway instance of the requested type is used only to dispatch to that type's
            // own GetList.
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // Which rows come back, and how they are filtered, is decided by the type's GetList;
            // this method adds no filter.
            return obj.GetList(dbm.db);
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceToken">Mobile device token</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, int sinceToken)
        {
            // Overload resolution picks this int version for an int argument. For example,
            // GetMobileObjectList(typeof(Job), 5) comes here, while a long variable goes to the
            // long overload.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetMobileObjectList(objectType, sinceToken, dbm);
            }
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceToken">Mobile device token</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, int sinceToken, DatabaseManager dbm)
        {
            // The same listability check as the other list overloads runs before any instance is
            // created.
            MobileAppAPI.CheckObjectClientListable(objectType);
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // Passes the int token to the type's own GetList(db, int) overload; this method does
            // no comparison itself.
            return obj.GetList(dbm.db, sinceToken);
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceToken">Mobile device token</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, long sinceToken)
        {
            // Chosen when sinceToken is a long, for example a sequence value held in a long
            // variable.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetMobileObjectList(objectType, sinceToken, dbm);
            }
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceToken">Mobile device token</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, long sinceToken, DatabaseManager dbm)
        {
            // Child types are refused here as in every client list call.
            MobileAppAPI.CheckObjectClientListable(objectType);
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // Dispatches to GetList(db, long). Whether that means something different from the int
            // version is decided by the type, not here.
            return obj.GetList(dbm.db, sinceToken);
        }
        /// <summary>
        /// Load all archived MobileAppObjects for deletion, MobileToClient
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="olderThanModifiedDate">Date to load up to</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectListForDeletion(Type objectType, DateTime olderThanModifiedDate)
        {
            // Convenience overload used by TidyUp's MobileToClient loop. Each call opens and
            // disposes its own DatabaseManager.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetMobileObjectListForDeletion(objectType, olderThanModifiedDate, dbm);
            }
        }
        /// <summary>
        /// Load all archived MobileAppObjects for deletion, MobileToClient
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="olderThanModifiedDate">Date to load up to</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectListForDeletion(Type objectType, DateTime olderThanModifiedDate, DatabaseManager dbm)
        {
            // There is no CheckObjectClientListable here, so MaterialStockLocation and
            // VehiclePlant can be listed for deletion. TidyUp depends on this to purge those child
            // types.
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // The type's GetListForDeletion decides which rows count as deletable before
            // olderThanModifiedDate; this method only dispatches.
            return obj.GetListForDeletion(dbm.db, olderThanModifiedDate);
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile, since a Sequence Number
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceSequenceNumber">Sequence Number of object to load from (i.e. objects higher than this number will be returned, so send SeqNo-1 if you want to include SeqNo)</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumber(Type objectType, long sinceSequenceNumber)
        {
            // Convenience overload. It opens its own manager and returns the inner result
            // unchanged.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(objectType, sinceSequenceNumber, dbm);
            }
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile, since a Sequence Number
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceSequenceNumber">Sequence Number of object to load from (i.e. objects higher than this number will be returned, so send SeqNo-1 if you want to include SeqNo)</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumberEx(Type objectType, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // The out value is assigned by the inner overload before this method returns, so
            // callers always receive whatever the type's Ex method produced.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetCMMobileObjectListSinceSequenceNumberEx(objectType, sinceSequenceNumber, maxResultCount, out topReturnedSequenceNumber, dbm);
            }
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceModifiedDate">Date to load from</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, DateTime sinceModifiedDate)
        {
            // DateTime overload. It uses a manager created for this single call.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetMobileObjectList(objectType, sinceModifiedDate, dbm);
            }
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceModifiedDate">Date to load from</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetMobileObjectList(Type objectType, DateTime sinceModifiedDate, DatabaseManager dbm)
        {
            // Listability check first, so a child type throws before any query runs.
            MobileAppAPI.CheckObjectClientListable(objectType);
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // Filtering by sinceModifiedDate happens inside the type's GetList(db, DateTime).
            return obj.GetList(dbm.db, sinceModifiedDate);
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile, since a Sequence Number
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceSequenceNumber">Sequence Number of object to load from (i.e. objects higher than this number will be returned, so send SeqNo-1 if you want to include SeqNo)</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumber(Type objectType, long sinceSequenceNumber, DatabaseManager dbm)
        {
            // The checks run in a fixed order: child types, then MobileDevice by type, then the
            // direction of a fresh instance. A refused type therefore fails on the first check
            // that matches.
            MobileAppAPI.CheckObjectClientListable(objectType);
            // MobileDevice passes the general listability check, so it is refused separately for
            // sequence-number listing.
            if (objectType == typeof(MobileDevice)) throw new Exception("'MobileDevice' cannot be listed by SequenceNumber");
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            // The direction read here is the one a newly constructed instance of the type reports.
            // A type whose default direction is MobileToClient, such as the archived-record types,
            // is refused.
            if (obj.MobileAppDirection != EMobileAppDirection.ClientToMobile) throw new Exception("Only Client To Mobile objects can be listed by this method");
            // Sequence filtering is done by the type's GetCMListSinceSequenceNumber; this method
            // only validates and dispatches.
            return obj.GetCMListSinceSequenceNumber(dbm.db, sinceSequenceNumber);
        }
        /// <summary>
        /// Load all MobileAppObjects, ClientToMobile, since a Sequence Number
        /// </summary>
        /// <param name="objectType">Type of object to retrieve, must be derivative of MobileAppObject</param>
        /// <param name="sinceSequenceNumber">Sequence Number of object to load from (i.e. objects higher than this number will be returned, so send SeqNo-1 if you want to include SeqNo)</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumberEx(Type objectType, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber, DatabaseManager dbm)
        {
            // Same validation sequence as the non-Ex version, so the two methods accept and refuse
            // exactly the same types.
            MobileAppAPI.CheckObjectClientListable(objectType);
            if (objectType == typeof(MobileDevice)) throw new Exception("'MobileDevice' cannot be listed by SequenceNumber");
            MobileAppObject obj = Activator.CreateInstance(objectType) as MobileAppObject;
            if (obj.MobileAppDirection != EMobileAppDirection.ClientToMobile) throw new Exception("Only Client To Mobile objects can be listed by this method");
            // maxResultCount and topReturnedSequenceNumber pass straight through. How the result
            // is capped, and what value is reported back, is decided entirely by the type's Ex
            // method.
            return obj.GetCMListSinceSequenceNumberEx(dbm.db, sinceSequenceNumber, maxResultCount, out topReturnedSequenceNumber);
        }
        #endregion

        #region Special Methods
        /// <summary>
        /// Load all DRSs
        /// </summary>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetDRSList()
        {
            // Goes through the convenience overload, so it opens its own DatabaseManager. DRS
            // passes CheckObjectClientListable.
            return MobileAppAPI.GetMobileObjectList(typeof(DRS));
        }
        /// <summary>
        /// Load all EndOfDays
        /// </summary>
        /// <returns>List of populated MobileAppObject</returns>
        public static IList<MobileAppObject> GetEndOfDayList()
        {
            // Same route as GetDRSList, with EndOfDay as the type.
            return MobileAppAPI.GetMobileObjectList(typeof(EndOfDay));
        }
        /// <summary>
        /// Set IsArchived=True on the EndOfDay and its DRSs in the Database
        /// </summary>
        /// <param name="eod"></param>
        public static void RemoveEndOfDay(EndOfDay eod)
        {
            // The cascade that also archives the attached DRSs runs only when the EndOfDay's
            // direction is MobileToClient, which is the first branch of RemoveMobileObject.
            MobileAppAPI.RemoveMobileObject(eod);
        }
        /// <summary>
        /// Set IsArchived=True on the DRS in the Database
        /// </summary>
        /// <param name="drs"></param>
        public static void RemoveDRS(DRS drs)
        {
            // A DRS is accepted by RemoveMobileObject whatever its direction, and only that DRS is
            // archived.
            MobileAppAPI.RemoveMobileObject(drs);
        }
        /// <summary>
        /// Set IsArchived=True on the StockTake in the Database
        /// </summary>
        /// <param name="stocktake"></param>
        public static void RemoveStockTake(StockTake stocktake)
        {
            // A StockTake is likewise accepted whatever its direction, and is archived on its own
            // in one transaction.
            MobileAppAPI.RemoveMobileObject(stocktake);
        }
        /// <summary>
        /// Remove all deletable objects older than the given date from the Database
        /// </summary>
        /// <param name="direction">Direction of the objects to remove</param>
        /// <param name="olderThan">Date to remove up to</param>
        /// <returns>Exceptions raised while removing objects</returns>
        public static IList<Exception> TidyUp(EMobileAppDirection direction, DateTime olderThan)
        {
            // Failures are collected rather than thrown, so one bad record does not stop the
            // sweep. An empty list means every attempted delete succeeded.
            IList<Exception> exceptions = new List<Exception>();
            // One variable is reused across every loop to hold the current item.
            MobileAppObject moao;
            switch (direction)
            {
                // MobileToClient purge: every listed EndOfDay is hard-deleted first, then every
                // listed DRS. Each goes through DeleteMobileObject with its own manager and
                // transaction. For example, 2 EndOfDays and 5 DRSs mean 7 separate transactions,
                // and one failure rolls back only its own record.
                case EMobileAppDirection.MobileToClient:
                    // The list is fully fetched with its own manager before any deletion starts.
                    // The foreach then walks that returned list.
                    foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(EndOfDay), olderThan))
                    {
                        // Each item is already a MobileAppObject, so this cast never changes the
                        // reference.
                        moao = (mo as MobileAppObject);
                        try
                        {
                            // Any error from the delete, already wrapped by DeleteMobileObject, is
                            // recorded and the loop moves to the next record.
                            MobileAppAPI.DeleteMobileObject(moao);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(ex);
                        }
                    }
                    // The DRS list is queried only after the EndOfDay loop has finished, so it
                    // reflects whatever rows remain after those deletions.
                    foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(DRS), olderThan))
                    {
                        moao = (mo as MobileAppObject);
                        try
                        {
                            MobileAppAPI.DeleteMobileObject(moao);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(ex);
                        }
                    }
                    // The MobileToClient branch ends here without touching any ClientToMobile
                    // data.
                    break;
                // ClientToMobile purge: one DatabaseManager serves every step, and no transaction
                // is begun here. Each Remove below stands alone, and earlier successes are not
                // undone if a later item fails.
                case EMobileAppDirection.ClientToMobile:
                    using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
                    {
                        // clean up the sor's
                        dbm.db.WS_DRS.ExecuteCommand("DELETE FROM dbo.tblScheduleOfRates WHERE tblScheduleOfRates.IsArchived = 1", new Object[] { "" });
                        // Rows belonging to archived jobs go before the jobs themselves, because
                        // tblScheduleOfRates points at tblJob through JobFK. Like the statement
                        // above, this ignores olderThan and removes every matching row. An error
                        // from these statements is not collected; it propagates out of TidyUp.
                        dbm.db.WS_DRS.ExecuteCommand("DELETE FROM dbo.tblScheduleOfRates WHERE tblScheduleOfRates.JobFK IN (SELECT tblJob.JobPK FROM tblJob WHERE tblJob.IsArchived = 1)", new Object[] { "" });
                        // An archived job is kept while any tblDRS row still references it through
                        // JobFK. Only archived jobs no DRS points at are deleted, again regardless
                        // of olderThan.
                        dbm.db.WS_DRS.ExecuteCommand("DELETE FROM dbo.tblJob WHERE tblJob.IsArchived = 1 AND dbo.tblJob.JobPK NOT IN (SELECT dbo.tblDRS.JobFK FROM dbo.tblDRS)", new Object[] { "" });

                        // Each child type is swept before the parent named for it in
                        // SetMobileObject's messages: MaterialStockLocation before Material, and
                        // VehiclePlant before Vehicle. Keep that ordering when adding types.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(MaterialStockLocation), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                // Like DeleteMobileObject, each item is reloaded by Token before
                                // Remove. Here the shared manager is used without a transaction,
                                // and a failure is only recorded.
                                moao.Load(dbm.db, ((MaterialStockLocation)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Materials are swept only after the MaterialStockLocation loop above has
                        // finished.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Material), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((Material)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // VehicleChecklistReasonFailed is swept ahead of VehicleChecklist, keeping
                        // the same child-first pattern as the stock locations.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(VehicleChecklistReasonFailed), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((VehicleChecklistReasonFailed)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Vehicle checklists come after their failure reasons and before the
                        // vehicle types.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(VehicleChecklist), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((VehicleChecklist)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // VehiclePlant is swept before Vehicle, matching the parent relationship
                        // stated in SetMobileObject.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(VehiclePlant), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((VehiclePlant)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Vehicles are removed after their VehiclePlant links have been swept.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Vehicle), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((Vehicle)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // PlantDefectChecklist is swept before Plant, following the same
                        // child-then-parent order.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(PlantDefectChecklist), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((PlantDefectChecklist)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Plant comes after its defect checklists.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Plant), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((Plant)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // The remaining types are swept one after another with the same
                        // load-then-remove pattern. Job and ScheduleOfRates are handled only by
                        // the SQL above, and MobileDevice and MobileUser are not swept at all.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(WaitingTimeReason), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((WaitingTimeReason)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Each loop fetches its own deletion list through the shared manager
                        // before removing anything of that type.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(WeatherCondition), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((WeatherCondition)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // A failure on one SurfaceType is recorded and does not stop the loops
                        // that follow.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(SurfaceType), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((SurfaceType)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Same pattern: list deletable rows older than olderThan, then reload and
                        // remove each one.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(SurfaceDressingType), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((SurfaceDressingType)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Each lookup type is independent here, so a failure in one loop does not
                        // stop the rest.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(SurfaceCondition), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((SurfaceCondition)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Stock locations are swept after Material and MaterialStockLocation,
                        // which were handled at the start of this branch.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(StockLocation), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((StockLocation)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Load is needed before Remove because the listed item may carry only the
                        // fields the deletion query returns.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(RoadliningItem), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((RoadliningItem)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Same sequence for labour variation reasons: fetch the list, then reload
                        // and remove each.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(LabourVariationReason), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((LabourVariationReason)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Incidents are purged here by the same pattern.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Incident), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((Incident)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // Operatives follow the same per-item error capture.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Operative), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((Operative)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                        // This is the last type swept. After it the shared manager is disposed
                        // when the using block ends.
                        foreach (MobileAppObject mo in MobileAppAPI.GetMobileObjectListForDeletion(typeof(POWRiskAssessment), olderThan, dbm))
                        {
                            moao = (mo as MobileAppObject);
                            try
                            {
                                moao.Load(dbm.db, ((POWRiskAssessment)moao).Token);
                                moao.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                        }
                    }
                    // Any other direction value matches neither case and returns an empty list
                    // without touching the database.
                    break;
            }
            // Returns every error collected during the sweep, in the order the errors happened.
            return exceptions;
        }
        /// <summary>
        /// The default cutoff is 168 hours, which is 7 days, before DateTime.Now in local time. For
        /// example, a call at noon on a Monday purges records older than noon on the previous
        /// Monday.
        /// </summary>
        public static IList<Exception> TidyUp(EMobileAppDirection direction)
        {
            return MobileAppAPI.TidyUp(direction, DateTime.Now.Subtract(new TimeSpan(168, 0, 0)));
        }
        /// <summary>
        /// Load Unsent DRS Numbers
        /// </summary>
        /// <returns>List of DRS Guids and Numbers</returns>
        public static IDictionary<string, string> GetDRSNumbers(long sinceSequenceNumber)
        {
            // Convenience overload. It opens its own manager for the lookup.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.GetDRSNumbers(sinceSequenceNumber, dbm);
            }
        }
        /// <summary>
        /// Load Unsent DRS Numbers
        /// </summary>
        /// <returns>List of DRS Guids and Numbers</returns>
        public static IDictionary<string, string> GetDRSNumbers(long sinceSequenceNumber, DatabaseManager dbm)
        {
            // Keyed by the GUID string with the DRS number as the value. Dictionary.Add throws
            // ArgumentException if two rows share a GUID. SetDRSNumber keeps one row per GUID by
            // updating existing rows rather than inserting new ones.
            IDictionary<string, string> drsNoList = new Dictionary<string, string>();
            IQueryable<Valtelix.Mobile.WSMobileAppAPI.TDRSNumber> dRSNumberList = null;
            // The query is deferred. Count() sends one query, and the foreach below sends it again
            // to read the rows.
            dRSNumberList = from ttable in dbm.db.DRSNumberTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            // When no row has a SequenceNumber above sinceSequenceNumber, the empty dictionary is
            // returned.
            if ((dRSNumberList != null) && (dRSNumberList.Count() > 0))
            {
                foreach (Valtelix.Mobile.WSMobileAppAPI.TDRSNumber drsNoFromRow in dRSNumberList)
                {
                    // Guid.ToString() uses the hyphenated lowercase "D" format. Callers looking up
                    // a key must use that same format, not braces or uppercase.
                    drsNoList.Add(drsNoFromRow.DRSGUID.ToString(), drsNoFromRow.DRSNo);
                }
                dbm.db.WS_DRS.SubmitChanges();
            }
            // Holds one entry per row with a SequenceNumber strictly greater than the argument.
            return drsNoList;
        }
        /// <summary>
        /// Save DRS Number to the database (For future sending to Mobile App)
        /// </summary>
        /// <param name="sDRSGuid">DRSGuid to link the number to</param>
        /// <param name="DRSNo">The DRS Number</param>
        /// <returns>ID number for the DRSNumber just saved</returns>
        public static int SetDRSNumber(String sDRSGuid, String DRSNo)
        {
            // Convenience overload. The number is stored using a manager created for this call.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return MobileAppAPI.SetDRSNumber(sDRSGuid, DRSNo, dbm);
            }
        }
        /// <summary>
        /// Save DRS Number to the database (For future sending to Mobile App)
        /// </summary>
        /// <param name="sDRSGuid">DRSGuid to link the number to</param>
        /// <param name="DRSNo">The DRS Number</param>
        /// <param name="dbm">Database Manager object</param>
        /// <returns>ID number for the DRSNumber just saved</returns>
        public static int SetDRSNumber(String sDRSGuid, String DRSNo, DatabaseManager dbm)
        {
            // Set from the updated or inserted row before return. A malformed GUID throws before
            // any value is assigned.
            int drsNoPK = 0;
            Guid tGuid;
            IQueryable<Valtelix.Mobile.WSMobileAppAPI.TDRSNumber> dRSNumberList = null;
            Valtelix.Mobile.WSMobileAppAPI.TDRSNumber drsNoRow;
            // Guid.TryParse accepts the common GUID text forms, with or without hyphens or braces.
            // Text it cannot parse throws at the end without touching the database.
            if (Guid.TryParse(sDRSGuid, out tGuid))
            {
                // Looks for existing rows with this GUID, so a repeated call updates the stored
                // number instead of adding a second row.
                dRSNumberList = from ttable in dbm.db.DRSNumberTable where ttable.DRSGUID == tGuid select ttable;
                if ((dRSNumberList != null) && (dRSNumberList.Count() > 0))
                {
                    // Every matching row gets the new number and timestamp. If several rows share
                    // the GUID, the PK returned is that of the last row enumerated.
                    foreach (Valtelix.Mobile.WSMobileAppAPI.TDRSNumber drsNoRowInTable in dRSNumberList)
                    {
                        drsNoRow = drsNoRowInTable;
                        drsNoRow.DateModified = DateTime.Now;
                        drsNoRow.DRSNo = DRSNo;
                        drsNoPK = drsNoRow.DRSNumberPK;
                    }
                    // One SubmitChanges writes every update made in the loop.
                    dbm.db.WS_DRS.SubmitChanges();
                }
                else
                {
                    // No row exists yet for this GUID, so a new one is created with the current
                    // time as DateModified.
                    drsNoRow = new Valtelix.Mobile.WSMobileAppAPI.TDRSNumber(); ;
                    drsNoRow.DRSGUID = tGuid;
                    // New rows start with no device assigned.
                    drsNoRow.DeviceID = null;
                    drsNoRow.DRSNo = DRSNo;
                    drsNoRow.DateModified = DateTime.Now;
                    dbm.db.DRSNumberTable.InsertOnSubmit(drsNoRow);
                    // The insert is written here. The key is read only after this call so that a
                    // database-generated key written back to the row object is what gets returned.
                    dbm.db.WS_DRS.SubmitChanges();
                    drsNoPK = drsNoRow.DRSNumberPK;
                }
            }
            else
            {
                // Nothing is written when the GUID text cannot be parsed.
                throw new Exception("Guid is Malformed");
            }
            // Holds the key of the row that now carries this GUID's DRS number.
            return drsNoPK;
        }
        #endregion

        #endregion

    }
}

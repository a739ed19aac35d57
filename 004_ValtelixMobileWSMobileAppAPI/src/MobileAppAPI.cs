/*
 * Saves, archives, hard-deletes, loads and lists MobileAppObject instances, choosing which
 * operation is allowed from each object's MobileAppDirection and concrete type. Most public
 * methods come in pairs: one creates a DatabaseManager from new DatabaseCredentials inside a using
 * block and forwards to an overload that takes a DatabaseManager, so callers can share one manager
 * across calls. The write paths open the WS_DRS connection if it is closed and attach a new
 * transaction to WS_DRS. They then call the object's own Save or Remove, commit, or roll back and
 * rethrow, and finally call CloseDatabases. The static IsMtoC flag widens which MobileToClient
 * objects SetMobileObject accepts. TidyUp deletes aged rows and collects per-object failures,
 * while the DRS number methods read TDRSNumber rows by sequence number and update or insert them
 * by GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelix.Mobile.WSMobileAppAPI;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Holds no instance state; the only shared state is the static IsMtoC property, which all
    /// callers in the process see and which changes how SetMobileObject treats MobileToClient
    /// objects.
    /// </summary>
    public class MobileAppAPI
    {
        /// <summary>
        /// Get and set MtoC for backwards compatibility
        /// </summary>
        public static bool IsMtoC { get; set; }

        /// <summary>
        /// Saves a MobileAppObject that has CM direction   
        /// </summary>
        public static int SetMobileObject(MobileAppObject mobileAppObject)
        {
            // The using block disposes the manager whether the forwarded call returns or throws,
            // so the saved id is returned only after disposal has run.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return SetMobileObject(mobileAppObject, dbm);
            }
        }
        /// <summary>
        /// Saves a MobileAppObject that has CM direction
        /// </summary>
        public static int SetMobileObject(MobileAppObject mobileAppObject, DatabaseManager dbm)
        {
            // Every path that reaches the final return assigns this from Save, because all other
            // paths throw, so the caller gets whatever Save produced rather than this initial
            // zero.
            int iID = 0;

            // Check client objects are not lists of their children
            if (mobileAppObject.MobileAppDirection == EMobileAppDirection.ClientToMobile)
            {
                // These three types are rejected for ClientToMobile saves whatever their content;
                // the messages direct callers to save them through their parent objects instead.
                if (mobileAppObject.GetType() == typeof(ScheduleOfRates)) throw new Exception("'ScheduleOfRates' cannot be saved directly, attach to 'Job' instead and save 'Job'");
                if (mobileAppObject.GetType() == typeof(MaterialStockLocation)) throw new Exception("'MaterialStockLocation' cannot be saved directly, attach to 'Material' instead and save 'MaterialStockLocation'");
                if (mobileAppObject.GetType() == typeof(VehiclePlant)) throw new Exception("'VehiclePlant' cannot be saved directly, attach to 'Vehicle' instead and save 'VehiclePlant'");
            }
            else if (IsMtoC && mobileAppObject.MobileAppDirection == EMobileAppDirection.MobileToClient)
            {
                // GetType is compared for exact equality, so a subclass of EndOfDay, DRS,
                // StockTake or Data is rejected here even though it would pass an 'is' test.
                if ((mobileAppObject.GetType() != typeof(EndOfDay)) && (mobileAppObject.GetType() != typeof(DRS)) && (mobileAppObject.GetType() != typeof(StockTake)) && (mobileAppObject.GetType() != typeof(Data)))
                {
                    throw new Exception("Only EndOfDay, DRS, StockTake or Data can be saved directly");
                }
            }

            // Save or update client and MtoC existing ids update
            if (mobileAppObject.MobileAppDirection == EMobileAppDirection.ClientToMobile || (IsMtoC && mobileAppObject.MobileAppDirection == EMobileAppDirection.MobileToClient))
            {
                // The connection is opened only when it is not already open, so a connection that
                // a caller left open is reused rather than opened twice.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                // Assigning the new transaction to WS_DRS.Transaction is what ties work issued
                // through WS_DRS to this transaction, so the Save below commits or rolls back as
                // one unit.
                System.Data.Common.DbTransaction tranWSDRS = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = tranWSDRS;
                try
                {
                    // Save receives dbm.db, not the transaction object, and its return value
                    // becomes this method's result.
                    iID = mobileAppObject.Save(dbm.db);

                    tranWSDRS.Commit();
                }
                catch (Exception ex)
                {
                    // The rollback runs before the rethrow; the wrapper keeps the original message
                    // and sets the original as InnerException, so callers that catch by a specific
                    // exception type see only System.Exception.
                    tranWSDRS.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    // Runs after either the commit or the rollback; a caller that reuses the same
                    // dbm for a later write goes through the State check again before a new
                    // transaction is started.
                    dbm.db.CloseDatabases();
                }
            }
            else
                throw new Exception("Only MobileAppObjects of type 'EMobileAppDirection.ClientToMobile' can be saved");

            // Reached only after a successful commit, since every failure path rethrows from the
            // catch block.
            return iID;
        }

        /// <summary>
        /// Removes a MobileAppObject instance, will cascade any child objects if required, with archiving if direction is Client
        /// </summary>
        public static void RemoveMobileObject(MobileAppObject mobileAppObject)
        {
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                RemoveMobileObject(mobileAppObject, dbm);
            }
        }
        /// <summary>
        /// Removes a MobileAppObject instance, will cascade any child objects if required
        /// </summary>
        public static void RemoveMobileObject(MobileAppObject mobileAppObject, DatabaseManager dbm)
        {
            // Because && binds tighter than ||, only EndOfDay needs the MobileToClient direction
            // here, while DRS and StockTake enter this branch whatever their direction; for
            // example, a ClientToMobile EndOfDay skips this branch and falls to the ClientToMobile
            // test below.
            if ((mobileAppObject.MobileAppDirection == EMobileAppDirection.MobileToClient && mobileAppObject is EndOfDay)
                    || mobileAppObject is DRS
                    || mobileAppObject is StockTake)
            {
                // Same open-if-closed, begin-and-attach sequence as in SetMobileObject, so the
                // archive writes below share one transaction.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction tranWSDRS = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = tranWSDRS;
                try
                {
                    // An EndOfDay archives itself and every DRS in its DRSs inside one try, so an
                    // exception from any DRS save rolls back the whole transaction; the IsArchived
                    // flags already set in memory are not reset by that rollback.
                    if (mobileAppObject is EndOfDay)
                    {
                        ((EndOfDay)mobileAppObject).IsArchived = true;
                        // An empty DRSs collection leaves only the EndOfDay itself to save; a null
                        // collection makes the foreach throw, which is caught and triggers the
                        // rollback.
                        foreach (DRS drs in ((EndOfDay)mobileAppObject).DRSs)
                        {
                            drs.IsArchived = true;
                            drs.Save(dbm.db);
                        }
                        // The EndOfDay is saved after all of its DRSs have been saved.
                        mobileAppObject.Save(dbm.db);
                    }
                    else if(mobileAppObject is DRS)
                    {
                        ((DRS)mobileAppObject).IsArchived = true;
                        // A DRS is archived on its own here, without touching any EndOfDay that
                        // may hold it.
                        mobileAppObject.Save(dbm.db);
                    }
                    else if (mobileAppObject is StockTake)
                    {
                        ((StockTake)mobileAppObject).IsArchived = true;
                        // StockTake is archived the same way as DRS: set the flag and save the
                        // single object.
                        mobileAppObject.Save(dbm.db);                    
                    }      
        
                    // The archived rows remain in the database; archiving here only sets the flag,
                    // and removal of rows is done by DeleteMobileObject or TidyUp.
                    tranWSDRS.Commit();
                }
                catch (Exception ex)
                {
                    tranWSDRS.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    dbm.db.CloseDatabases();
                }
            }
            else if(mobileAppObject.MobileAppDirection == EMobileAppDirection.ClientToMobile)
            {
                // Any ClientToMobile object that did not match the first branch lands here,
                // including types that SetMobileObject refuses to save directly.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction tranWSDRS = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = tranWSDRS;
                try
                {
                    // The chain tests with 'is' in the listed order, so an object takes the first
                    // type it matches; an object of a type not listed gets no flag change but is
                    // still saved and committed below.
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
                    else if (mobileAppObject is ScheduleOfRates) ((ScheduleOfRates)mobileAppObject).IsArchived = true; // Shouldn't really be possible
                    else if (mobileAppObject is StockLocation) ((StockLocation)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is SurfaceCondition) ((SurfaceCondition)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is SurfaceDressingType) ((SurfaceDressingType)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is SurfaceType) ((SurfaceType)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is Vehicle) ((Vehicle)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is VehicleChecklist) ((VehicleChecklist)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is VehicleChecklistReasonFailed) ((VehicleChecklistReasonFailed)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is VehiclePlant) ((VehiclePlant)mobileAppObject).IsArchived = true; // Shouldn't really be possible
                    else if (mobileAppObject is WaitingTimeReason) ((WaitingTimeReason)mobileAppObject).IsArchived = true;
                    else if (mobileAppObject is WeatherCondition) ((WeatherCondition)mobileAppObject).IsArchived = true;
                    // Save persists whatever IsArchived value the chain set, inside the same
                    // transaction as the other write paths.
                    mobileAppObject.Save(dbm.db);
                    
                    // After this commit the object is archived rather than deleted; a
                    // MobileToClient object that is neither EndOfDay, DRS nor StockTake never
                    // reaches this point and gets the exception at the end instead.
                    tranWSDRS.Commit();
                }
                catch (Exception ex)
                {
                    tranWSDRS.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    dbm.db.CloseDatabases();
                }
            }
            else
                throw new Exception("This type of MobileAppObject cannot be removed directly, either remove the parent or set the object as IsArchived=True.");
        }

        /// <summary>
        /// Does a Remove, but no archiving
        /// </summary>
        internal static void DeleteMobileObject(MobileAppObject mobileAppObject)
        {
            // Internal and used by TidyUp's MobileToClient branch, where each call gets its own
            // manager and therefore its own transaction.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                DeleteMobileObject(mobileAppObject, dbm);
            }
        }

        /// <summary>
        /// Does a Remove, but no archiving
        /// </summary>
        internal static void DeleteMobileObject(MobileAppObject mobileAppObject, DatabaseManager dbm)
        {

            // Only EndOfDay and DRS can be hard-deleted here, whatever their direction; a
            // StockTake or any other type throws without opening a transaction.
            if (mobileAppObject is EndOfDay || mobileAppObject is DRS)
            {
                // Same transaction setup as the save and archive paths, so Load and Remove below
                // commit or roll back together.
                if (dbm.db.WS_DRS.Connection.State != System.Data.ConnectionState.Open) dbm.db.WS_DRS.Connection.Open();
                System.Data.Common.DbTransaction tranWSDRS = dbm.db.WS_DRS.Connection.BeginTransaction();
                dbm.db.WS_DRS.Transaction = tranWSDRS;
                try
                {
                    // The object is reloaded from dbm.db using its own Token before removal, so
                    // Remove acts on what Load fetched rather than only on the values the caller
                    // passed in.
                    if (mobileAppObject is EndOfDay)
                        mobileAppObject.Load(dbm.db, ((EndOfDay)mobileAppObject).Token);
                    else if (mobileAppObject is DRS)
                        mobileAppObject.Load(dbm.db, ((DRS)mobileAppObject).Token);

                    // Remove is the object's own delete operation; this method adds only the type
                    // check and the transaction around it.
                    mobileAppObject.Remove(dbm.db);

                    tranWSDRS.Commit();
                }
                catch (Exception ex)
                {
                    tranWSDRS.Rollback();
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    // Called after the commit or the rollback, mirroring the other write paths.
                    dbm.db.CloseDatabases();
                }
            }
            else
                throw new Exception("This type of MobileAppObject cannot be removed directly, either remove the parent or set the object as IsArchived=True.");
        }

        /// <summary>
        /// Get a MobileAppObject from the DB by loading it from the DB 
        /// </summary>
        public static MobileAppObject GetMobileObject(System.Type objectType, int token)
        {
            // Each call gets its own manager, which is disposed once the loaded object is
            // returned.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetMobileObject(objectType, token, dbm);
            }
        }
        /// <summary>
        /// Get a MobileAppObject from the DB by loading it from the DB 
        /// </summary>
        public static MobileAppObject GetMobileObject(System.Type objectType, int token, DatabaseManager dbm)
        {

            // The instance is created before the type checks below, so the constructor of a
            // rejected type still runs; if objectType is not a MobileAppObject, 'as' yields null
            // and the Load call throws NullReferenceException, and a type without a public
            // parameterless constructor makes CreateInstance throw.
            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // Check client objects are not lists of their children
            if (objectType == typeof(ScheduleOfRates)) throw new Exception("'ScheduleOfRates' cannot be loaded directly, attach to 'Job' instead");
            // These three checks match CheckObjectClientListable in type but carry load-specific
            // messages, which is why that helper is not reused here.
            if (objectType == typeof(MaterialStockLocation)) throw new Exception("'MaterialStockLocation' cannot be loaded directly, attach to 'Material' instead");
            if (objectType == typeof(VehiclePlant)) throw new Exception("'VehiclePlant' cannot be loaded directly, attach to 'Vehicle' instead");

            // Load fills the fresh instance from dbm.db using the token, and that same instance is
            // returned.
            mobileAppObject.Load(dbm.db, token);

            return mobileAppObject;
        }

        /// <summary>
        /// Check if object can be listed by client using GetList
        /// </summary>
        internal static void CheckObjectClientListable(System.Type objectType)
        {
            // Check client objects are not lists of their children
            if (objectType == typeof(ScheduleOfRates)) throw new Exception("'ScheduleOfRates' cannot be listed directly, load the 'Job' object instead");
            // Shared by the four GetMobileObjectList overloads and both sequence-number methods;
            // GetMobileObjectListForDeletion does not call it, which is what lets TidyUp list
            // MaterialStockLocation and VehiclePlant.
            if (objectType == typeof(MaterialStockLocation)) throw new Exception("'MaterialStockLocation' cannot be listed directly, load the 'Material' object instead");
            if (objectType == typeof(VehiclePlant)) throw new Exception("'VehiclePlant' cannot be listed directly, load the 'Vehicle' object instead");
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB 
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType)
        {
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                // Only this overload wraps the inner call in a catch, replacing any exception with
                // a System.Exception that has the same message and the original as InnerException.
                try
                {
                    return GetMobileObjectList(objectType, dbm);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB 
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, DatabaseManager dbm)
        {
            // The type check runs before CreateInstance, so a rejected type is never constructed
            // on this path.
            CheckObjectClientListable(objectType);

            // A throwaway instance is created only to reach the type's own GetList; which rows
            // come back is decided by that type.
            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // The list is built from dbm.db, so it reflects the database that the caller's manager
            // points at.
            return mobileAppObject.GetList(dbm.db);
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB that have been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, int sinceToken)
        {
            // An int argument binds to this overload at compile time; for example
            // GetMobileObjectList(typeof(Job), 5) comes here while passing 5L goes to the long
            // overload.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetMobileObjectList(objectType, sinceToken, dbm);
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB that have been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, int sinceToken, DatabaseManager dbm)
        {
            // Same listable check as the unfiltered overload, so the filter argument does not
            // change which types are allowed.
            CheckObjectClientListable(objectType);

            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // The int token is forwarded to the int overload of GetList, which is chosen
            // separately from the long one.
            return mobileAppObject.GetList(dbm.db, sinceToken);
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB that have been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, long sinceToken)
        {
            // A long argument resolves here, so the choice between the int and long GetList
            // overloads is fixed by the argument's declared type.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetMobileObjectList(objectType, sinceToken, dbm);
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB that have been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, long sinceToken, DatabaseManager dbm)
        {
            CheckObjectClientListable(objectType);

            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // Forwards the long token unchanged; any filtering by that value happens inside
            // GetList.
            return mobileAppObject.GetList(dbm.db, sinceToken);
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB for deletion if they havent been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectListForDeletion(System.Type objectType, DateTime olderThanModifiedDate)
        {
            // Each call creates its own manager, so TidyUp's MobileToClient branch lists
            // candidates through a different manager from the one each deletion uses.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetMobileObjectListForDeletion(objectType, olderThanModifiedDate, dbm);
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB for deletion if they havent been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectListForDeletion(System.Type objectType, DateTime olderThanModifiedDate, DatabaseManager dbm)
        {
            // Skips CheckObjectClientListable, so every type, including the child types blocked
            // elsewhere, can be listed for deletion.
            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // The cutoff is forwarded unchanged; which rows count as old enough is decided by the
            // type's GetListForDeletion.
            return mobileAppObject.GetListForDeletion(dbm.db, olderThanModifiedDate);
        }

        /// <summary>
        /// Get a list of MobileAppObjects that have been modified since a particular sequence number, used for updating client
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumber(System.Type objectType, long sinceSequenceNumber)
        {
            // Wraps the sequence-number overload below in a short-lived manager.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetCMMobileObjectListSinceSequenceNumber(objectType, sinceSequenceNumber, dbm);
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects that have been modified since a particular sequence number, with limit on number of results, used for updating client
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumberEx(System.Type objectType, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // The out value is assigned by the inner call before the manager is disposed, so the
            // caller receives it together with the list.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetCMMobileObjectListSinceSequenceNumberEx(objectType, sinceSequenceNumber, maxResultCount, out topReturnedSequenceNumber, dbm);
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB that have been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, DateTime sinceModifiedDate)
        {
            // A DateTime argument resolves to this overload rather than the token or
            // sequence-number ones.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetMobileObjectList(objectType, sinceModifiedDate, dbm);
            }
        }

        /// <summary>
        /// Get a list of MobileAppObjects from the DB that have been modified since a suggested date
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetMobileObjectList(System.Type objectType, DateTime sinceModifiedDate, DatabaseManager dbm)
        {
            // The same three child types are refused here as in the other listing overloads.
            CheckObjectClientListable(objectType);

            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // The date is forwarded unchanged to the DateTime overload of GetList.
            return mobileAppObject.GetList(dbm.db, sinceModifiedDate);
        }

        /// <summary>
        /// Get a list of MobileAppObjects that have been modified since a particular sequence number, used for updating client
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumber(System.Type objectType, long sinceSequenceNumber, DatabaseManager dbm)
        {
            CheckObjectClientListable(objectType);

            // MobileDevice can still be listed by the other overloads; only sequence-number
            // listing refuses it.
            if (objectType == typeof(MobileDevice)) throw new Exception("'MobileDevice' cannot be listed by SequenceNumber");

            // The direction is read from a freshly created, unloaded instance, so this check
            // depends on the direction that instance has right after construction.
            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            // A MobileToClient type such as DRS throws here even though it passes the listable
            // check above.
            if (mobileAppObject.MobileAppDirection != EMobileAppDirection.ClientToMobile)
                throw new Exception("Only Client To Mobile objects can be listed by this method");

            // Returns whatever the type's own GetCMListSinceSequenceNumber selects after
            // sinceSequenceNumber.
            return mobileAppObject.GetCMListSinceSequenceNumber(dbm.db, sinceSequenceNumber);
        }

        /// <summary>
        /// Get a list of MobileAppObjects that have been modified since a particular sequence number, with limit on number of results, used for updating client
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetCMMobileObjectListSinceSequenceNumberEx(System.Type objectType, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber, DatabaseManager dbm)
        {
            // Runs the same three checks as the unlimited version, in the same order, before
            // anything is forwarded.
            CheckObjectClientListable(objectType);

            if (objectType == typeof(MobileDevice)) throw new Exception("'MobileDevice' cannot be listed by SequenceNumber");

            MobileAppObject mobileAppObject = System.Activator.CreateInstance(objectType) as MobileAppObject;

            if (mobileAppObject.MobileAppDirection != EMobileAppDirection.ClientToMobile)
                throw new Exception("Only Client To Mobile objects can be listed by this method");

            // This method only validates and forwards; limiting the count and setting
            // topReturnedSequenceNumber both happen inside GetCMListSinceSequenceNumberEx.
            return mobileAppObject.GetCMListSinceSequenceNumberEx(dbm.db, sinceSequenceNumber, maxResultCount, out topReturnedSequenceNumber);
        }

        #region Convenience Methods, not really required if the above are used correctly

        /// <summary>
        /// Get a list of all DRSs in the DB
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetDRSList()
        {
            // Goes through the full listable check and creates its own manager, so it behaves
            // exactly like calling GetMobileObjectList(typeof(DRS)).
            return GetMobileObjectList(typeof(DRS));
        }

        /// <summary>
        /// Get a list of all EndOfDays in the DB
        /// </summary>
        public static System.Collections.Generic.IList<MobileAppObject> GetEndOfDayList()
        {
            // Same path as the DRS helper, with EndOfDay as the listed type.
            return GetMobileObjectList(typeof(EndOfDay));
        }

        /// <summary>
        /// Archives a EndOfDay instance and its DRSs
        /// </summary>
        public static void RemoveEndOfDay(EndOfDay eod)
        {
            // The cast is an upcast with no runtime effect; an EndOfDay is archived together with
            // its DRSs only when its direction is MobileToClient, otherwise it follows the
            // ClientToMobile branch or throws.
            RemoveMobileObject((MobileAppObject)eod);
        }

        /// <summary>
        /// Archives a DRS instance
        /// </summary>
        public static void RemoveDRS(DRS drs)
        {
            // A DRS always takes the first branch of RemoveMobileObject, whatever its direction.
            RemoveMobileObject((MobileAppObject)drs);
        }

        /// <summary>
        /// Removes a StockTake instance 
        /// </summary>
        public static void RemoveStockTake(StockTake stocktake)
        {
            // A StockTake also always takes the first branch, so it is archived, not deleted.
            RemoveMobileObject((MobileAppObject)stocktake);
        }

        #endregion /Convenience

        #region Housekeeping Method

        /// <summary>
        /// Deletes objects from DB that have been in the DB for a set period of time
        /// </summary>
        public static System.Collections.Generic.IList<System.Exception> TidyUp(EMobileAppDirection direction, System.DateTime olderThan)
        {
            // This list contains any Exceptions that were handled, to be returned at the end of the method
            System.Collections.Generic.IList<System.Exception> returnExceptionList = new System.Collections.Generic.List<System.Exception>();

            // Any direction other than the two handled cases returns an empty list without
            // touching the database.
            switch (direction)
            {
                // Deletes through DeleteMobileObject, so each object gets its own manager and
                // transaction and one failure does not undo the others.
                case EMobileAppDirection.MobileToClient:

                    #region EOD-DRS

                    // The candidate list is fetched in full before any deletion starts; an
                    // exception from fetching the list is not caught and leaves TidyUp.
                    foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(EndOfDay), olderThan))
                    {
                        try
                        {
                            // Failures are collected instead of rethrown, so the loop continues
                            // with the next EndOfDay.
                            MobileAppAPI.DeleteMobileObject(mobileObj);
                        }
                        catch (Exception ex)
                        {
                            returnExceptionList.Add(ex);
                        }
                    }

                    // The DRS list is fetched only after all EndOfDay deletions have finished, so
                    // it reflects the rows those deletions left in place.
                    foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(DRS), olderThan))
                    {
                        try
                        {
                            // Same per-object isolation as the EndOfDay loop; each failure is
                            // added to the returned list.
                            MobileAppAPI.DeleteMobileObject(mobileObj);
                        }
                        catch (Exception ex)
                        {
                            returnExceptionList.Add(ex);
                        }
                    }

                    #endregion /EOD-DRS

                    break;

                // Unlike the other write paths, this branch begins no transaction: the SQL deletes
                // and each Load and Remove pair below run directly on one shared manager.
                case EMobileAppDirection.ClientToMobile:

                    using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
                    {
                        // List specific exceptions
                        dbm.db.WS_DRS.ExecuteCommand("DELETE FROM dbo.tblScheduleOfRates WHERE tblScheduleOfRates.IsArchived = 1", new object[] { "" });
                        // These statements ignore olderThan and run in order: schedule-of-rates
                        // rows that are archived, or that belong to archived jobs, go first, then
                        // archived jobs. For example, an archived job still referenced by a
                        // tblDRS.JobFK row survives, although its schedule-of-rates rows were
                        // already deleted.
                        dbm.db.WS_DRS.ExecuteCommand("DELETE FROM dbo.tblScheduleOfRates WHERE tblScheduleOfRates.JobFK IN (SELECT tblJob.JobPK FROM tblJob WHERE tblJob.IsArchived = 1)", new object[] { "" });
                        // Jobs referenced by any tblDRS row are kept regardless of their age or
                        // archive flag.
                        dbm.db.WS_DRS.ExecuteCommand("DELETE FROM dbo.tblJob WHERE tblJob.IsArchived = 1 AND dbo.tblJob.JobPK NOT IN (SELECT dbo.tblDRS.JobFK FROM dbo.tblDRS)", new object[] { "" });

                        #region MaterialStockLocation-Material-VehicleChecklistReasonFailed-VehicleChecklist-VehiclePlant-Vehicle-PlantDefectChecklist-Plant-WaitingTimeReason-WeatherCondition-SurfaceType-SurfaceDressingType-SurfaceCondition-StockLocation-RoadliningItem-LabourVariationReason-Incident-Operative-POWRiskAssessment

                        // The loops follow the order in the region name, placing
                        // MaterialStockLocation before Material, the vehicle checklist types and
                        // VehiclePlant before Vehicle, and PlantDefectChecklist before Plant;
                        // reordering changes which rows still exist when each later type is listed
                        // and removed.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(MaterialStockLocation), olderThan, dbm))
                        {
                            try
                            {
                                // Each candidate is reloaded by its own Token before Remove, and
                                // any failure is collected so the remaining candidates are still
                                // processed.
                                mobileObj.Load(dbm.db, ((MaterialStockLocation)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        // Material is listed only after its stock-location rows have been handled
                        // by the loop above.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Material), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((Material)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // VehicleChecklistReasonFailed runs before VehicleChecklist, which in turn
                        // runs before VehiclePlant and Vehicle.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(VehicleChecklistReasonFailed), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((VehicleChecklistReasonFailed)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(VehicleChecklist), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((VehicleChecklist)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        // VehiclePlant is listed here even though the listing and load methods
                        // refuse it, because GetMobileObjectListForDeletion skips the listable
                        // check.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(VehiclePlant), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((VehiclePlant)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        // Vehicle comes after VehiclePlant, VehicleChecklist and
                        // VehicleChecklistReasonFailed have been processed.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Vehicle), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((Vehicle)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // PlantDefectChecklist runs before Plant.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(PlantDefectChecklist), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((PlantDefectChecklist)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // Plant is handled after both PlantDefectChecklist and VehiclePlant.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Plant), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((Plant)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // From here on each type is listed, reloaded and removed by the same
                        // pattern, with failures collected rather than stopping the sweep.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(WaitingTimeReason), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((WaitingTimeReason)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(WeatherCondition), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((WeatherCondition)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // The three surface types run one after another, in the order listed in
                        // the region name.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(SurfaceType), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((SurfaceType)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(SurfaceDressingType), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((SurfaceDressingType)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(SurfaceCondition), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((SurfaceCondition)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // StockLocation is handled after MaterialStockLocation, which ran at the
                        // start of this branch.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(StockLocation), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((StockLocation)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // Same reload-then-remove pattern; a failed candidate stays in the
                        // database and its exception is returned.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(RoadliningItem), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((RoadliningItem)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(LabourVariationReason), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((LabourVariationReason)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // Incident is processed with the same per-object error collection as the
                        // other types.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Incident), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((Incident)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(Operative), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((Operative)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        // The last type in the sweep; after this loop the using block disposes the
                        // shared manager.
                        foreach (MobileAppObject mobileObj in MobileAppAPI.GetMobileObjectListForDeletion(typeof(POWRiskAssessment), olderThan, dbm))
                        {
                            try
                            {
                                mobileObj.Load(dbm.db, ((POWRiskAssessment)mobileObj).Token);
                                mobileObj.Remove(dbm.db);
                            }
                            catch (Exception ex)
                            {
                                returnExceptionList.Add(ex);
                            }
                        }

                        #endregion
                    }

                    // Reached only after the using block has disposed the manager.
                    break;
            }

            // The list is empty when nothing failed; per-object failures never throw, but a
            // failure in an SQL statement or in fetching a candidate list leaves the method as an
            // exception.
            return returnExceptionList;
        }
        /// <summary>
        /// Deletes all objects from DB that have been in the DB for a week 
        /// </summary>
        public static System.Collections.Generic.IList<System.Exception> TidyUp(EMobileAppDirection direction)
        {
            // 168 hours is seven days, measured from DateTime.Now in local time; a call at 10:00
            // gives a cutoff of 10:00 seven days earlier.
            return TidyUp(direction, DateTime.Now.Subtract(new TimeSpan(168, 0, 0))); //7 days in hours
        }

        #endregion /TidyUp

        #region DRSNumber methods

        /// <summary>
        /// Get the DRSNumbers modified since the sequenceNumber.
        /// </summary>
        public static IDictionary<string, string> GetDRSNumbers(long sinceSequenceNumber)
        {
            // Wraps the shared-manager overload below in its own manager.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return GetDRSNumbers(sinceSequenceNumber, dbm);
            }
        }

        /// <summary>
        /// Get the DRSNumbers modified since the sequenceNumber.
        /// </summary>
        public static IDictionary<string, string> GetDRSNumbers(long sinceSequenceNumber, DatabaseManager dbm)
        {
            // Keys are DRSGUID.ToString(), the default hyphenated form, and values are the DRS
            // numbers; Dictionary.Add throws on a duplicate key, so two matching rows with the
            // same GUID make the whole call throw.
            IDictionary<string, string> DRSNumbers = new Dictionary<string, string>();

            IQueryable<TDRSNumber> lt = null;

            // The comparison is strictly greater than, so passing 100 returns rows from 101 upward
            // and excludes the row numbered exactly 100.
            lt = dbm.db.DRSNumberTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber);

            // The Count call runs as its own query before the foreach runs the query again, so the
            // two reads are separate.
            if (lt != null && lt.Count() > 0)
            {
                foreach (TDRSNumber ltable in lt)
                {
                    DRSNumbers.Add(ltable.DRSGUID.ToString(), ltable.DRSNo);
                }
               
                dbm.db.WS_DRS.SubmitChanges();
            }

            // An empty dictionary is returned when no row has a higher sequence number.
            return DRSNumbers;
        }

        /// <summary>
        /// Save outstanding DRSNumbers to DB
        /// </summary>
        public static int SetDRSNumber(string sDRSGuid, string DRSNo)
        {
            // Each call gets its own manager, disposed after the id is returned.
            using (DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials()))
            {
                return SetDRSNumber(sDRSGuid, DRSNo, dbm);
            }
        }

        /// <summary>
        /// Save outstanding DRSNumbers to DB
        /// </summary>
        public static int SetDRSNumber(string sDRSGuid, string DRSNo, DatabaseManager dbm)
        {
            // Ends up holding the DRSNumberPK of the updated or inserted row; the value is
            // returned only when the GUID parses.
            int iID = 0;

            Guid tGuid;

            // TryParse returns false for null or text that is not a GUID, which leads to the
            // exception below instead of a query.
            if (Guid.TryParse(sDRSGuid, out tGuid))
            {
                IQueryable<TDRSNumber> lt = null;

                // Every row with this GUID is matched, not just the first.
                lt = dbm.db.DRSNumberTable.Where(ttable => ttable.DRSGUID == tGuid);

                if (lt != null && lt.Count() > 0)
                {
                    // If several rows share the GUID, all are updated and the returned id is the
                    // key of the last one enumerated.
                    foreach (TDRSNumber ltable in lt)
                    {
                        // DateModified uses local time; SequenceNumber is not set by this code.
                        ltable.DateModified = DateTime.Now;
                        ltable.DRSNo = DRSNo;
                        iID = ltable.DRSNumberPK;
                    }

                    // One SubmitChanges writes the updates to every matched row together.
                    dbm.db.WS_DRS.SubmitChanges();
                }
                else
                {
                    //This shouldn't happen, but if it does.
                    TDRSNumber ltable = new TDRSNumber();
                    // A row created here gets a null DeviceID and no sequence number from this
                    // code.
                    ltable.DRSGUID = tGuid;
                    ltable.DeviceID = null;
                    ltable.DRSNo = DRSNo;
                    ltable.DateModified = DateTime.Now;
                    // The new row is queued for insertion; nothing is written until the
                    // SubmitChanges below.
                    dbm.db.DRSNumberTable.InsertOnSubmit(ltable);
                    dbm.db.WS_DRS.SubmitChanges();

                    // The key is read after SubmitChanges, because the inserted row is written
                    // only at that point.
                    iID = ltable.DRSNumberPK;
                }
            }
            else
            {
                // Raised before any database access, so a malformed GUID leaves the table
                // untouched.
                throw new Exception("Guid is Malformed");
            }

            // Reached only when the GUID parsed, either after the updates or after the insert.
            return iID;
        }

        #endregion /DRS And DRSNumber methods

    }
}

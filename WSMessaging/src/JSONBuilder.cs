/*
 * Converts between the mobile app's JSON messages and the server's record objects. Outbound, each
 * getAll method reads the caller's last sequence number from the request body and reads the
 * table's current sequence. It then fetches the records changed since the caller's value through
 * MobileAppAPI, flattens each record into a JsonObject, and wraps the array in a Message envelope.
 * Inbound, receiveDRS, receiveEndOfDay and receiveStockTake refuse a record whose GUID and
 * TSequence already match a stored one, then build the object graph from JSON and pass it to
 * MobileAppAPI.SetMobileObject. Every reply is one Message object holding a newly built Header and
 * a Body. The parse helpers turn unreadable text into default values instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Valtelix.Mobile.WSMobileAppAPI;
using WeldaVia;
using Jayrock.Json;

namespace WSMessaging
{
    /// <summary>
    /// Has only static members and no fields, so each call builds its result from its arguments and
    /// the database handles passed in. The DatabaseManager feeds record lookups and sequences, and
    /// the Database is used only for logging.
    /// </summary>
    public class JSONBuilder
    {
        #region Parsing Methods

        /// <summary>
        /// Cuts instr to at most length characters so it fits the field it is written to. For
        /// example, "abcdef" with length 3 gives "abc", and a string of length 3 or less comes back
        /// unchanged. A null instr throws NullReferenceException at the Length check. A negative
        /// length makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string parseString(string instr, int length)
        {
            if (instr.Length > length)
            {
                instr = instr.Substring(0, length);
            }

            return instr;
        }

        /// <summary>
        /// Parses with DateTime.TryParse under the server's current culture, so the accepted
        /// formats depend on that culture. On failure, and also for null, TryParse leaves
        /// DateTime.MinValue, so an unreadable date becomes MinValue rather than an exception.
        /// </summary>
        public static DateTime parseDateTime(string instr)
        {
            // TryParse always assigns its out argument, so this starting value never reaches the
            // return; MinValue comes back through TryParse itself on failure.
            DateTime dateOut = DateTime.MinValue;
            DateTime.TryParse(instr, out dateOut);
            return dateOut;
        }

        /// <summary>
        /// Accepts only "true" or "false" in any letter case, with surrounding whitespace allowed.
        /// Anything else, including "1", "yes", an empty string or null, returns false. So a
        /// missing or numeric flag reads as false.
        /// </summary>
        public static bool parseBoolean(string instr)
        {
            bool output = false;
            bool.TryParse(instr, out output);
            return output;
        }

        /// <summary>
        /// Returns 0 for text that is not a whole number in range: "12.5", "", null and a value
        /// past long.MaxValue all give 0. A rejected value therefore looks the same as a real 0 to
        /// the caller.
        /// </summary>
        public static long parseInt64(string instr)
        {
            long output = 0;
            long.TryParse(instr, out output);
            return output;
        }

        /// <summary>
        /// Same rule as parseInt64 at 32 bits. "2147483648" is one past int.MaxValue and comes back
        /// as 0, as does "7.0", because int.TryParse with default styles rejects a decimal point.
        /// </summary>
        public static int parseInt32(string instr)
        {
            int output = 0;
            int.TryParse(instr, out output);
            return output;
        }

        /// <summary>
        /// Uses the current culture's number format, so whether "1.5" or "1,5" is read as one and a
        /// half depends on the server's culture. Text that does not parse gives 0.
        /// </summary>
        public static decimal parseDecimal(string instr)
        {
            decimal output = 0;
            decimal.TryParse(instr, out output);
            return output;
        }
        #endregion


        #region Objects

        /// <summary>
        /// Reports the current value of every listed sequence in one reply, shaped as Message, then
        /// Header and Body, then TableSeqs holding name-to-value pairs. Each key is the same string
        /// passed to GetSequence, so the name the client sees and the sequence looked up cannot
        /// drift apart within an entry.
        /// </summary>
        public static JsonObject getSequenceNumbers(MessageHeader header, DatabaseManager dbm)
        {
            JsonObject messageJson = new JsonObject();
            JsonObject messageContentJson = new JsonObject();
            JsonObject bodyJson = new JsonObject();

            // The reply header is built new rather than copied from the request. It gets a fixed
            // application name, the current local time in ISO form and the request Type with
            // "Response" appended, so a request of Type "X" gets a reply of Type "XResponse".
            MessageHeader responseHeader = new MessageHeader();
            responseHeader.Application = "ValtelixWS";
            responseHeader.Timestamp = DateTimeConvert.DateTimeToISO(DateTime.Now);
            responseHeader.Type = header.Type + "Response";

            // One Sequence instance serves all 22 GetSequence calls below, one call per key, added
            // in this order.
            JsonObject jo = new JsonObject();
            Sequence seqUpdate = new Sequence(dbm);
            jo.Add("ALL_TABLES", seqUpdate.GetSequence("ALL_TABLES"));
            jo.Add("Incident", seqUpdate.GetSequence("Incident"));
            jo.Add("Job", seqUpdate.GetSequence("Job"));
            jo.Add("LabourVariationReason", seqUpdate.GetSequence("LabourVariationReason"));
            jo.Add("Material", seqUpdate.GetSequence("Material"));
            jo.Add("Operative", seqUpdate.GetSequence("Operative"));
            jo.Add("PersonInstructing", seqUpdate.GetSequence("PersonInstructing"));
            jo.Add("Plant", seqUpdate.GetSequence("Plant"));
            jo.Add("PlantDefectChecklist", seqUpdate.GetSequence("PlantDefectChecklist"));
            jo.Add("POWRiskAssessment", seqUpdate.GetSequence("POWRiskAssessment"));
            jo.Add("RoadliningItem", seqUpdate.GetSequence("RoadliningItem"));
            jo.Add("StockLocation", seqUpdate.GetSequence("StockLocation"));
            jo.Add("SurfaceCondition", seqUpdate.GetSequence("SurfaceCondition"));
            jo.Add("SurfaceDressingType", seqUpdate.GetSequence("SurfaceDressingType"));
            jo.Add("SurfaceType", seqUpdate.GetSequence("SurfaceType"));
            jo.Add("Vehicle", seqUpdate.GetSequence("Vehicle"));
            jo.Add("VehicleChecklist", seqUpdate.GetSequence("VehicleChecklist"));
            jo.Add("VehicleChecklistReasonFailed", seqUpdate.GetSequence("VehicleChecklistReasonFailed"));
            jo.Add("WaitingTimeReason", seqUpdate.GetSequence("WaitingTimeReason"));
            jo.Add("WeatherCondition", seqUpdate.GetSequence("WeatherCondition"));
            jo.Add("DRSNumber", seqUpdate.GetSequence("DRSNumber"));
            jo.Add("StockTakeDescription", seqUpdate.GetSequence("StockTakeDescription"));


            // Nesting goes from the inside out: TableSeqs into Body, Header and Body into the
            // message content, and that under the single Message key. This is the same envelope
            // that createJSONObjectAndPopulate produces for the lists.
            bodyJson.Add("TableSeqs", jo);
            messageContentJson.Add("Header", responseHeader.GetJSONForServer());
            messageContentJson.Add("Body", bodyJson);
            messageJson.Add("Message", messageContentJson);
            return messageJson;
        }

        /// <summary>
        /// Single-table form of getSequenceNumbers. sequenceName goes straight to GetSequence
        /// without a check against the list above. The value is returned under Body.TableSeq with
        /// the same header rules.
        /// </summary>
        public static JsonObject getSequenceNumber(String sequenceName, MessageHeader header, DatabaseManager dbm)
        {
            JsonObject messageJson = new JsonObject();
            JsonObject messageContentJson = new JsonObject();
            JsonObject bodyJson = new JsonObject();

            MessageHeader responseHeader = new MessageHeader();
            responseHeader.Application = "ValtelixWS";
            responseHeader.Timestamp = DateTimeConvert.DateTimeToISO(DateTime.Now);
            responseHeader.Type = header.Type + "Response";

            Sequence seqUpdate = new Sequence(dbm);

            bodyJson.Add("TableSeq", seqUpdate.GetSequence(sequenceName));
            messageContentJson.Add("Header", responseHeader.GetJSONForServer());
            messageContentJson.Add("Body", bodyJson);
            messageJson.Add("Message", messageContentJson);
            return messageJson;
        }

        /// <summary>
        /// Builds the status reply that the receive methods send. Body holds Success as the string
        /// "OK" or "NO", plus the Information text. The header Type is the type argument itself,
        /// not the request Type plus "Response", so each caller picks the reply name.
        /// </summary>
        public static JsonObject createJSONObjectForResponse(MessageHeader header, String type, bool success, String information)
        {
            JsonObject messageJson = new JsonObject();

            MessageHeader responseHeader = new MessageHeader();
            responseHeader.Application = "ValtelixWS";
            responseHeader.Timestamp = DateTimeConvert.DateTimeToISO(DateTime.Now);
            responseHeader.Type = type;

            JsonObject bodyJson = new JsonObject();
            // Success is sent as text rather than a JSON boolean: true gives "OK" and false gives
            // "NO".
            if (success) bodyJson.Add("Success", "OK");
            else bodyJson.Add("Success", "NO");
            bodyJson.Add("Information", information);

            messageJson.Add("Header", responseHeader.GetJSONForServer());
            messageJson.Add("Body", bodyJson);
            // The Message wrapper is added last through a separate container object, which gives
            // the same Message, Header, Body shape as the other builders.
            JsonObject container = new JsonObject();
            container.Add("Message", messageJson);
            return container;
        }

        /// <summary>
        /// Wraps an already built body in the standard envelope, with the header Type taken from
        /// the request plus "Response". The body is inserted by reference, not copied, so later
        /// changes the caller makes to jsonObject show in the returned message.
        /// </summary>
        public static JsonObject createJSONObjectAndPopulate(MessageHeader header, JsonObject jsonObject)
        {
            JsonObject messageJson = new JsonObject();
            JsonObject messageContentJson = new JsonObject();

            JsonObject bodyJson = jsonObject;

            MessageHeader responseHeader = new MessageHeader();
            responseHeader.Application = "ValtelixWS";
            responseHeader.Timestamp = DateTimeConvert.DateTimeToISO(DateTime.Now);
            responseHeader.Type = header.Type + "Response";

            messageContentJson.Add("Header", responseHeader.GetJSONForServer());
            messageContentJson.Add("Body", bodyJson);
            messageJson.Add("Message", messageContentJson);
            return messageJson;
        }

        /// <summary>
        /// Puts the list under the key named by type, next to UpdateSequence. For example, type
        /// "Plants" with sequence 42 gives Body {"UpdateSequence": 42, "Plants": [...]}. Every
        /// getAll method below returns through here.
        /// </summary>
        public static JsonObject createJSONObjectAndPopulateWithArray(MessageHeader header, JsonArray jsonArray, String type, long updateSequence)
        {
            JsonObject arrayBody = new JsonObject();
            arrayBody.Add("UpdateSequence", updateSequence);
            arrayBody.Add(type, jsonArray);
            return createJSONObjectAndPopulate(header, arrayBody);
        }

        /// <summary>
        /// Every getAll method follows the same four steps. It reads the caller's last sequence
        /// from body, reads the table's current sequence, fetches objects changed since the
        /// caller's value, and maps each object to a JsonObject. The current sequence is taken
        /// before the fetch and returned as UpdateSequence.
        /// </summary>
        public static JsonObject getAllIncident(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            // If body lacks Sequence.No, getSequenceFromBody logs an error and returns 0, which
            // asks for records since zero.
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("Incident");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Incident), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            // The foreach casts each MobileAppObject to Incident. An object of another type in the
            // list would throw InvalidCastException out of this method, which has no catch of its
            // own.
            foreach (Incident dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                // Id carries the object's Token. TStamp goes out as the string form of TStamp's
                // hash code, not the TStamp value itself. The same pattern repeats in the lists
                // below.
                data.Add("Id", dbObject.Token);
                data.Add("Incident", dbObject.Incendent);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "Incidents", sequenceToReturn);
        }

        /// <summary>
        /// Labour variation reasons carry their Reason text next to the common Id, IsArchived and
        /// TStamp fields. They are returned under the key LabourVariationReasons.
        /// </summary>
        public static JsonObject getAllLabourVariationReason(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("LabourVariationReason");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(LabourVariationReason), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (LabourVariationReason dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("Reason", dbObject.Reason);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "LabourVariationReasons", sequenceToReturn);
        }

        /// <summary>
        /// Materials are the richest list. Besides name and unit, they send three enum properties
        /// as ints, the BatchNoRequired and HasBoilerStock flags, and a nested array of linked
        /// stock locations.
        /// </summary>
        public static JsonObject getAllMaterial(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("Material");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Material), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (Material dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("MaterialName", dbObject.MaterialName);
                data.Add("Unit", dbObject.Unit);
                // The enums are cast to int, so the client receives their numeric values.
                // Reordering or renumbering MaterialType, MaterialColour or MaterialPaintCategory
                // changes what is sent for existing records.
                data.Add("MaterialType", (int)dbObject.MaterialType);
                data.Add("MaterialColour", (int)dbObject.MaterialColour);
                data.Add("MaterialPaintCategory", (int)dbObject.MaterialPaintCategory);
                data.Add("BatchNoRequired", dbObject.BatchNoRequired);

                // StockLocations lists only the Token of each linked stock location, as
                // {"StockLocationId": n}. A material with no MaterialStockLocations gets an empty
                // array. Each link must have a StockLocation, because a null one throws
                // NullReferenceException at .Token.
                JsonArray stocks = new JsonArray();
                foreach(MaterialStockLocation loc in dbObject.MaterialStockLocations)
                {
                    JsonObject work = new JsonObject();
                    work.Add("StockLocationId", loc.StockLocation.Token);
                    stocks.Add (work);
                }
                data.Add("StockLocations", stocks);

                data.Add("HasBoilerStock", dbObject.HasBoilerStock);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "Materials", sequenceToReturn);
        }

        /// <summary>
        /// Operatives send forename, surname, bonus rate and an optional link to a mobile user,
        /// under the key Operatives.
        /// </summary>
        public static JsonObject getAllOperative(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("Operative");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Operative), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (Operative dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("Forename", dbObject.Forename);
                data.Add("Surname", dbObject.Surname);
                // MobileUserId falls back to 0 when the operative has no MobileUser, so the key is
                // always present and 0 stands for "none".
                data.Add("MobileUserId", (dbObject.MobileUser == null ? 0 : dbObject.MobileUser.Token));
                data.Add("BonusRate", dbObject.BonusRate);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "Operatives", sequenceToReturn);
        }

        /// <summary>
        /// Plant entries send name, description and the IsUsageRequired flag. No linked records are
        /// read, so this is a flat list.
        /// </summary>
        public static JsonObject getAllPlant(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("Plant");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Plant), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (Plant dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("PlantName", dbObject.PlantName);
                data.Add("PlantDescription", dbObject.PlantDescription);
                data.Add("IsUsageRequired", dbObject.IsUsageRequired);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString()); 
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "Plants", sequenceToReturn);
        }

        /// <summary>
        /// Each defect checklist entry names its plant by Token together with the defect and its
        /// description.
        /// </summary>
        public static JsonObject getAllPlantDefectChecklist(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("PlantDefectChecklist");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(PlantDefectChecklist), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (PlantDefectChecklist dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                // PlantId is read through dbObject.Plant, so every checklist returned must have a
                // Plant set. A null Plant throws NullReferenceException and the whole reply fails,
                // because nothing here catches it.
                data.Add("PlantId", dbObject.Plant.Token);
                data.Add("Defect", dbObject.Defect);
                data.Add("DefectDescription", dbObject.DefectDescription);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "PlantDefectChecklists", sequenceToReturn);
        }

        /// <summary>
        /// Risk assessment entries send the RiskAssessment text under a key of the same name, plus
        /// the common fields.
        /// </summary>
        public static JsonObject getAllPOWRiskAssessment(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("POWRiskAssessment");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(POWRiskAssessment), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (POWRiskAssessment dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("RiskAssessment", dbObject.RiskAssessment);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "POWRiskAssessments", sequenceToReturn);
        }

        /// <summary>
        /// Roadlining items send the category, colour and type enums as ints, as the materials do,
        /// plus BonusRate and AreaM2 as they are typed on the object.
        /// </summary>
        public static JsonObject getAllRoadliningItem(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("RoadliningItem");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(RoadliningItem), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (RoadliningItem dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("RoadliningItemName", dbObject.RoadliningItemName);
                // Integer enum values again: the client's meaning for each number rests on the
                // server's enum order staying the same.
                data.Add("RoadliningItemCategory", (int)dbObject.RoadliningItemCategory);
                data.Add("RoadliningItemColour", (int)dbObject.RoadliningItemColour);
                data.Add("RoadliningItemType", (int)dbObject.RoadliningItemType);
                data.Add("BonusRate", dbObject.BonusRate);
                data.Add("AreaM2", dbObject.AreaM2);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "RoadliningItems", sequenceToReturn);
        }

        /// <summary>
        /// Stock locations send only their name with the common fields.
        /// </summary>
        public static JsonObject getAllStockLocation(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("StockLocation");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(StockLocation), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (StockLocation dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("StockLocationName", dbObject.StockLocationName);
                data.Add("IsArchived", dbObject.IsArchived);
                // Here TStamp is added as the hash code value itself, while the other lists add
                // its string form, so this list carries a JSON number in that field.
                data.Add("TStamp", dbObject.TStamp.GetHashCode());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "StockLocations", sequenceToReturn);
        }

        /// <summary>
        /// Surface conditions send their Condition text, returned under SurfaceConditions.
        /// </summary>
        public static JsonObject getAllSurfaceCondition(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("SurfaceCondition");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(SurfaceCondition), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (SurfaceCondition dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("Condition", dbObject.Condition);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "SurfaceConditions", sequenceToReturn);
        }

        /// <summary>
        /// Surface dressing types send their DressingType text, returned under
        /// SurfaceDressingTypes.
        /// </summary>
        public static JsonObject getAllSurfaceDressingType(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("SurfaceDressingType");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(SurfaceDressingType), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (SurfaceDressingType dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("DressingType", dbObject.DressingType);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "SurfaceDressingTypes", sequenceToReturn);
        }

        /// <summary>
        /// Surface types send their Surface text, returned under SurfaceTypes.
        /// </summary>
        public static JsonObject getAllSurfaceType(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("SurfaceType");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(SurfaceType), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (SurfaceType dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("Surface", dbObject.Surface);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "SurfaceTypes", sequenceToReturn);
        }

        /// <summary>
        /// Unlike the other lists, the records come from MobileAppAPI.GetDRSNumbers as key/value
        /// string pairs rather than MobileAppObjects. Each entry holds only DRSGUID and DRSNo, with
        /// no Id, IsArchived or TStamp.
        /// </summary>
        public static JsonObject getAllDRSNumber(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("DRSNumber");

            JsonArray contents = new JsonArray();
            foreach (KeyValuePair<string, string> kvp in MobileAppAPI.GetDRSNumbers(sequenceNumber, dbm))
            {
                JsonObject data = new JsonObject();
                data.Add("DRSGUID", kvp.Key);
                // The number is cut to 100 characters by parseString. A null value would throw
                // there and end the method.
                data.Add("DRSNo", parseString(kvp.Value, 100));
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "DRSNumbers", sequenceToReturn);
        }

        /// <summary>
        /// Vehicles send name, registration and the plants fitted to them, under the key Vehicles.
        /// </summary>
        public static JsonObject getAllVehicle(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("Vehicle");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Vehicle), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (Vehicle dbObject in dbObjects)
            {
                
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("VehicleName", dbObject.VehicleName);
                data.Add("RegistrationNumber", dbObject.RegistrationNumber);

                // Plants nests the Token of each VehiclePlant's Plant as {"PlantId": n}. Every
                // VehiclePlant needs a Plant, and a vehicle with no links gets an empty array.
                JsonArray plants = new JsonArray();
                foreach(VehiclePlant plant in dbObject.VehiclePlants)
                {
                    JsonObject work = new JsonObject();
                    work.Add("PlantId", plant.Plant.Token);
                    plants.Add(work);
                }
                data.Add("Plants", plants);

                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "Vehicles", sequenceToReturn);
        }

        /// <summary>
        /// Checklist entries name their vehicle by Token, so every VehicleChecklist returned must
        /// have a Vehicle set, or .Token throws.
        /// </summary>
        public static JsonObject getAllVehicleChecklist(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("VehicleChecklist");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(VehicleChecklist), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (VehicleChecklist dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("CheckName", dbObject.CheckName);
                data.Add("CheckDescription", dbObject.CheckDescription);
                data.Add("VehicleId", dbObject.Vehicle.Token);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "VehicleChecklists", sequenceToReturn);
        }

        /// <summary>
        /// Failure reasons for vehicle checks send their Reason text. The array key is the literal
        /// VehicleChecklistReasonFaileds.
        /// </summary>
        public static JsonObject getAllVehicleChecklistReasonFailed(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("VehicleChecklistReasonFailed");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(VehicleChecklistReasonFailed), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (VehicleChecklistReasonFailed dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("Reason", dbObject.Reason);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "VehicleChecklistReasonFaileds", sequenceToReturn);
        }

        /// <summary>
        /// Waiting time reasons carry IsPhotoRequired next to the name.
        /// </summary>
        public static JsonObject getAllWaitingTimeReason(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("WaitingTimeReason");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(WaitingTimeReason), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (WaitingTimeReason dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("WaitingTimeReasonName", dbObject.WaitingTimeReasonName);
                data.Add("IsPhotoRequired", dbObject.IsPhotoRequired);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "WaitingTimeReasons", sequenceToReturn);
        }

        /// <summary>
        /// Weather conditions send their name with the common fields.
        /// </summary>
        public static JsonObject getAllWeatherCondition(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("WeatherCondition");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(WeatherCondition), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (WeatherCondition dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("WeatherConditionName", dbObject.WeatherConditionName);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "WeatherConditions", sequenceToReturn);
        }

        /// <summary>
        /// Jobs carry customer, order, site and code details, the completion and non-productive
        /// flags, and the roadlining items in their schedule of rates.
        /// </summary>
        public static JsonObject getAllJob(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("Job");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Job), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (Job dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("CustomerId", dbObject.CustomerId);
                data.Add("CustomerName", dbObject.CustomerName);
                // JobDate goes out as ISO text through DateTimeConvert. It is the only record date
                // in these lists formatted that way.
                data.Add("JobDate", DateTimeConvert.DateTimeToISO(dbObject.JobDate));
                data.Add("OrderNo", dbObject.OrderNo);
                data.Add("Site", dbObject.Site);
                data.Add("JobCode", dbObject.JobCode);
                data.Add("FixedBonusRate", dbObject.FixedBonusRate);
                data.Add("IsComplete", dbObject.IsComplete);
                data.Add("IsNonProductive", dbObject.IsNonProductive);
                data.Add("JobType", dbObject.JobType);

                // ScheduleOfRates lists each rate's RoadliningItem Token as {"RoadliningItemId":
                // n}. Each rate needs a RoadliningItem, or .Token throws.
                JsonArray rates = new JsonArray();
                foreach(ScheduleOfRates rate in dbObject.ScheduleOfRates)
                {
                    JsonObject work = new JsonObject();
                    work.Add("RoadliningItemId", rate.RoadliningItem.Token);
                    rates.Add(work);
                }
                data.Add("ScheduleOfRates", rates);

                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "Jobs", sequenceToReturn);
        }

        /// <summary>
        /// People instructing send only their name with the common fields.
        /// </summary>
        public static JsonObject getAllPersonInstructing(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("PersonInstructing");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(PersonInstructing), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (PersonInstructing dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("PersonInstructingName", dbObject.PersonInstructingName);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "PersonInstructings", sequenceToReturn);
        }

         /// <summary>
         /// Stock take descriptions send only their name with the common fields, under
         /// StockTakeDescriptions.
         /// </summary>
         public static JsonObject getAllStockTakeDescription(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            long sequenceNumber = getSequenceFromBody(body, odb);
            long sequenceToReturn = new Sequence(dbm).GetSequence("StockTakeDescription");
            IList<MobileAppObject> dbObjects = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(StockTakeDescription), sequenceNumber, dbm);
            JsonArray contents = new JsonArray();
            foreach (StockTakeDescription dbObject in dbObjects)
            {
                JsonObject data = new JsonObject();
                data.Add("Id", dbObject.Token);
                data.Add("StockTakeDescriptionName", dbObject.StockTakeDescriptionName);
                data.Add("IsArchived", dbObject.IsArchived);
                data.Add("TStamp", dbObject.TStamp.GetHashCode().ToString());
                contents.Add(data);
            }

            return createJSONObjectAndPopulateWithArray(header, contents, "StockTakeDescriptions", sequenceToReturn);
        }

        #endregion

        #region Recieve Methods

        /// <summary>
        /// Retrieve the sequence number from the body of the request
        /// </summary>
        private static long getSequenceFromBody(JsonObject body, Database odb)
        {
            // Expects body to hold Sequence as an object with a No member. Any exception on the
            // way lands in the catch, is logged at error level and leaves 0. Causes include a null
            // body, a missing Sequence, a Sequence that is not an object (InvalidCastException)
            // and a missing No. A No that is present but not a whole number gives 0 through
            // parseInt64 without any log.
            long sequenceNumber = 0;
            try
            {
                JsonObject jSeq = (JsonObject)body["Sequence"];
                sequenceNumber = parseInt64(jSeq["No"].ToString());
            }
            catch(Exception exc)
            {
                // StackFrame(1, true) captures the frame of this method's caller, with file and
                // line data when debug symbols are present, so the log entry points at the getAll
                // method that asked.
                StackFrame frame = new StackFrame(1, true);
                Log.addLog("getSequenceFromBody failed, body does not contain correct sequence structure, sequence set to 0, all records will be returned", 
                                                exc.ToString(), Log.ErrorLevel_Error, DateTime.Now, frame, odb);
            }
            return sequenceNumber;
        }

        /// <summary>
        /// Creates the DRS Object from the JSON body
        /// </summary>
        private static DRS createDRSFromJSON(JsonObject joDRS, DatabaseManager dbm, Database odb)
        {

            // Builds the DRS and its child lists from JSON without saving anything. Every field is
            // set only when its key is present, so an absent key leaves the property at the new
            // DRS object's default. Text fields are cut by parseString to fixed maxima; for
            // example, a 250-character CustomerName keeps its first 200.
            DRS drsRecord = new DRS();
            // GUIDs are copied as raw text here. Only the receive methods parse DRSGUID as a Guid,
            // during their duplicate checks.
            if (joDRS.Contains("DRSGUID")) drsRecord.DRSGUID = joDRS["DRSGUID"].ToString();
            if (joDRS.Contains("TSequence")) drsRecord.TSequence = parseInt32(joDRS["TSequence"].ToString());
            if (joDRS.Contains("CustomerName")) drsRecord.CustomerName = parseString(joDRS["CustomerName"].ToString(), 200);
            if (joDRS.Contains("EODGUID")) drsRecord.EODGUID = joDRS["EODGUID"].ToString();
            if (joDRS.Contains("DRSNo")) drsRecord.DRSNo = parseString(joDRS["DRSNo"].ToString(), 100);
            // Reference ids follow one rule throughout. The value is parsed as int, and only a
            // positive id leads to a lookup object such as new Job(id, dbm). A 0, a negative
            // number, or text such as "abc" or "12.0" gives 0 and sets the reference to null.
            if (joDRS.Contains("JobId"))
            {
                int id = 0;
                int.TryParse(joDRS["JobId"].ToString(), out id);
                drsRecord.Job = id > 0 ? new Job(id, dbm) : null;
            }
            if (joDRS.Contains("OrderNo")) drsRecord.OrderNo = parseString(joDRS["OrderNo"].ToString(), 100);
            if (joDRS.Contains("JobCode")) drsRecord.JobCode = parseString(joDRS["JobCode"].ToString(), 100);
            if (joDRS.Contains("OperativeId"))
            {
                int id = 0;
                int.TryParse(joDRS["OperativeId"].ToString(), out id);
                drsRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
            }
            // Flags go through parseBoolean, so a client sending 1 or "yes" stores false.
            if (joDRS.Contains("IsWeekendWork")) drsRecord.IsWeekendWork = parseBoolean(joDRS["IsWeekendWork"].ToString());
            if (joDRS.Contains("IsNightWork")) drsRecord.IsNightWork = parseBoolean(joDRS["IsNightWork"].ToString());
            if (joDRS.Contains("IsSiteInstruction")) drsRecord.IsSiteInstruction = parseBoolean(joDRS["IsSiteInstruction"].ToString());
            if (joDRS.Contains("SiteInstructionNo")) drsRecord.SiteInstructionNo = joDRS["SiteInstructionNo"].ToString();
            if (joDRS.Contains("IsDrying")) drsRecord.IsDrying = parseBoolean(joDRS["IsDrying"].ToString());
            if (joDRS.Contains("PersonInstructing")) drsRecord.PersonInstructing = parseString(joDRS["PersonInstructing"].ToString(), 200);
            // Start and finish go through parseDateTime, so an unreadable date is stored as
            // DateTime.MinValue rather than rejected. Nothing here checks that the finish comes
            // after the start.
            if (joDRS.Contains("StartDateTime")) drsRecord.StartDateTime = parseDateTime(joDRS["StartDateTime"].ToString());
            if (joDRS.Contains("FinishDateTime")) drsRecord.FinishDateTime = parseDateTime(joDRS["FinishDateTime"].ToString());
            if (joDRS.Contains("WeatherConditionId"))
            {
                int id = 0;
                int.TryParse(joDRS["WeatherConditionId"].ToString(), out id);
                drsRecord.WeatherCondition = id > 0 ? new WeatherCondition(id, dbm) : null;
            }
            if (joDRS.Contains("SurfaceConditionId"))
            {
                int id = 0;
                int.TryParse(joDRS["SurfaceConditionId"].ToString(), out id);
                drsRecord.SurfaceCondition = id > 0 ? new SurfaceCondition(id, dbm) : null;
            }
            if (joDRS.Contains("SurfaceTypeId"))
            {
                int id = 0;
                int.TryParse(joDRS["SurfaceTypeId"].ToString(), out id);
                drsRecord.SurfaceType = id > 0 ? new SurfaceType(id, dbm) : null;
            }
            if (joDRS.Contains("WeatherConditionOther")) drsRecord.WeatherConditionOther = parseString(joDRS["WeatherConditionOther"].ToString(), 200);
            if (joDRS.Contains("SurfaceConditionOther")) drsRecord.SurfaceConditionOther = parseString(joDRS["SurfaceConditionOther"].ToString(), 200);
            if (joDRS.Contains("SurfaceTypeOther")) drsRecord.SurfaceTypeOther = parseString(joDRS["SurfaceTypeOther"].ToString(), 200);
            if (joDRS.Contains("InspectorName")) drsRecord.InspectorName = parseString(joDRS["InspectorName"].ToString(), 200);
            if (joDRS.Contains("IsJobComplete")) drsRecord.IsJobComplete = parseBoolean(joDRS["IsJobComplete"].ToString());
            // Hours and minutes on site are two separate integers, each 0 when missing or
            // unreadable.
            if (joDRS.Contains("HoursOnSite")) drsRecord.HoursOnSite = parseInt32(joDRS["HoursOnSite"].ToString());
            if (joDRS.Contains("MinutesOnSite")) drsRecord.MinutesOnSite = parseInt32(joDRS["MinutesOnSite"].ToString());
            if (joDRS.Contains("Notes")) drsRecord.Notes = parseString(joDRS["Notes"].ToString(), 5000);
            // Temperatures are kept as text of at most three characters, so "18.5" is stored as
            // "18." and "-12" fits exactly. DewPointTemperature allows five characters,
            // RelativeHumidity three and AdhesionTest ten.
            if (joDRS.Contains("AmbientTemperatureStart")) drsRecord.AmbientTemperatureStart = parseString(joDRS["AmbientTemperatureStart"].ToString(), 3);
            if (joDRS.Contains("AmbientTemperatureFinish")) drsRecord.AmbientTemperatureFinish = parseString(joDRS["AmbientTemperatureFinish"].ToString(), 3);
            if (joDRS.Contains("SurfaceTemperatureStart")) drsRecord.SurfaceTemperatureStart = parseString(joDRS["SurfaceTemperatureStart"].ToString(), 3);
            if (joDRS.Contains("SurfaceTemperatureFinish")) drsRecord.SurfaceTemperatureFinish = parseString(joDRS["SurfaceTemperatureFinish"].ToString(), 3);
            if (joDRS.Contains("ResinTemperatureStart")) drsRecord.ResinTemperatureStart = parseString(joDRS["ResinTemperatureStart"].ToString(), 3);
            if (joDRS.Contains("ResinTemperatureFinish")) drsRecord.ResinTemperatureFinish = parseString(joDRS["ResinTemperatureFinish"].ToString(), 3);
            if (joDRS.Contains("HotAntiskidTemperatureStart")) drsRecord.HotAntiskidTemperatureStart = parseString(joDRS["HotAntiskidTemperatureStart"].ToString(), 3);
            if (joDRS.Contains("HotAntiskidTemperatureFinish")) drsRecord.HotAntiskidTemperatureFinish = parseString(joDRS["HotAntiskidTemperatureFinish"].ToString(), 3);
            if (joDRS.Contains("DewPointTemperature")) drsRecord.DewPointTemperature = parseString(joDRS["DewPointTemperature"].ToString(), 5);
            if (joDRS.Contains("TrafficManagementSuppliedBy")) drsRecord.TrafficManagementSuppliedBy = parseString(joDRS["TrafficManagementSuppliedBy"].ToString(), 200);
            if (joDRS.Contains("IsLooseChippingSigns")) drsRecord.IsLooseChippingSigns = parseBoolean(joDRS["IsLooseChippingSigns"].ToString());
            if (joDRS.Contains("RelativeHumidity")) drsRecord.RelativeHumidity = parseString(joDRS["RelativeHumidity"].ToString(), 3);
            if (joDRS.Contains("AdhesionTest")) drsRecord.AdhesionTest = parseString(joDRS["AdhesionTest"].ToString(), 10);
            if (joDRS.Contains("DataUUID")) drsRecord.DataUUID = joDRS["DataUUID"].ToString();
            
            // DRSLocations must be a JSON array of objects. The cast throws InvalidCastException
            // otherwise, and foreach casts each element to JsonObject the same way. Any such
            // exception leaves this method and is caught by the calling receive method, so the DRS
            // is not saved.
            if (joDRS.Contains("DRSLocations"))
            {
                JsonArray joLocations = (JsonArray)joDRS["DRSLocations"];
                foreach (JsonObject joLocation in joLocations)
                {
                    // Each location is built completely, with its risk assessment and roadlining
                    // items, before it is appended to drsRecord.DRSLocations in array order.
                    DRSLocation drsLocationRecord = new DRSLocation();
                    if (joLocation.Contains("DRSLocationGUID")) drsLocationRecord.DRSLocationGUID = joLocation["DRSLocationGUID"].ToString();
                    if (joLocation.Contains("TSequence")) drsLocationRecord.TSequence = parseInt32(joLocation["TSequence"].ToString());
                    if (joLocation.Contains("Location")) drsLocationRecord.Location = parseString(joLocation["Location"].ToString(), 200);
                    if (joLocation.Contains("Junction")) drsLocationRecord.Junction = parseString(joLocation["Junction"].ToString(), 200);
                    if (joLocation.Contains("RoadNumber")) drsLocationRecord.RoadNumber = parseString(joLocation["RoadNumber"].ToString(), 200);
                    if (joLocation.Contains("Town")) drsLocationRecord.Town = parseString(joLocation["Town"].ToString(), 200);
                    if (joLocation.Contains("AdditionalInformation")) drsLocationRecord.AdditionalInformation = parseString(joLocation["AdditionalInformation"].ToString(), 5000);
                    // Coordinates are kept as text of up to 200 characters, not parsed as numbers.
                    if (joLocation.Contains("LongitudeCoordinate")) drsLocationRecord.LongitudeCoordinate = parseString(joLocation["LongitudeCoordinate"].ToString(), 200);
                    if (joLocation.Contains("LatitudeCoordinate")) drsLocationRecord.LatitudeCoordinate = parseString(joLocation["LatitudeCoordinate"].ToString(), 200);
                    if (joLocation.Contains("SurfaceDressingTypeId")) 
                    {
                        int id = 0;
                        int.TryParse(joLocation["SurfaceDressingTypeId"].ToString(), out id);
                        drsLocationRecord.SurfaceDressingType = id > 0 ? new SurfaceDressingType(id, dbm) : null;
                    }
                    if (joLocation.Contains("IsNewSurface")) drsLocationRecord.IsNewSurface = parseBoolean(joLocation["IsNewSurface"].ToString());
                    // ChippingSize is parsed with the server culture's decimal separator; text
                    // that does not parse gives 0.
                    if (joLocation.Contains("ChippingSize")) drsLocationRecord.ChippingSize = parseDecimal(joLocation["ChippingSize"].ToString());
                    if (joLocation.Contains("IsComplete")) drsLocationRecord.IsComplete = parseBoolean(joLocation["IsComplete"].ToString());

                    //DRSPOWRiskAssessment
                    if (joLocation.Contains("DRSPOWRiskAssessment"))
                    {
                        // A location holds at most one risk assessment, sent as an object rather
                        // than an array. Its results are nested inside, and the assessment is
                        // attached to the location only after all its results are added.
                        DRSPOWRiskAssessment drsPOWRiskAssessmentRecord = new DRSPOWRiskAssessment();
                        JsonObject joDRSPOWRiskAssessment = (JsonObject)joLocation["DRSPOWRiskAssessment"];
                        if (joDRSPOWRiskAssessment.Contains("DRSPOWRiskAssessmentGUID")) drsPOWRiskAssessmentRecord.DRSPOWRiskAssessmentGUID = joDRSPOWRiskAssessment["DRSPOWRiskAssessmentGUID"].ToString();
                        if (joDRSPOWRiskAssessment.Contains("TSequence")) drsPOWRiskAssessmentRecord.TSequence = parseInt32(joDRSPOWRiskAssessment["TSequence"].ToString());
                        if (joDRSPOWRiskAssessment.Contains("OperativeId"))
                        {
                            int id = 0;
                            int.TryParse(joDRSPOWRiskAssessment["OperativeId"].ToString(), out id);
                            drsPOWRiskAssessmentRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
                        }
                        if (joDRSPOWRiskAssessment.Contains("RiskAssessmentDate")) drsPOWRiskAssessmentRecord.RiskAssessmentDate = parseDateTime(joDRSPOWRiskAssessment["RiskAssessmentDate"].ToString());
                        if (joDRSPOWRiskAssessment.Contains("DataUUID")) drsPOWRiskAssessmentRecord.DataUUID = joDRSPOWRiskAssessment["DataUUID"].ToString();

                        if (joDRSPOWRiskAssessment.Contains("DRSPOWRiskAssessmentResults"))
                        {
                            JsonArray jrPOWResult = (JsonArray)joDRSPOWRiskAssessment["DRSPOWRiskAssessmentResults"];
                            foreach (JsonObject joPOWResult in jrPOWResult)
                            {
                                DRSPOWRiskAssessmentResult drsPOWRiskAssessmentResultRecord = new DRSPOWRiskAssessmentResult();
                                if (joPOWResult.Contains("DRSPOWRiskAssessmentResultGUID")) drsPOWRiskAssessmentResultRecord.DRSPOWRiskAssessmentResultGUID = joPOWResult["DRSPOWRiskAssessmentResultGUID"].ToString();
                                if (joPOWResult.Contains("TSequence")) drsPOWRiskAssessmentResultRecord.TSequence = parseInt32(joPOWResult["TSequence"].ToString());
                                if (joPOWResult.Contains("ReasonFailed")) drsPOWRiskAssessmentResultRecord.ReasonFailed = parseString(joPOWResult["ReasonFailed"].ToString(), 500);
                                if (joPOWResult.Contains("POWRiskAssessmentId")) 
                                {
                                    int id = 0;
                                    int.TryParse(joPOWResult["POWRiskAssessmentId"].ToString(), out id);
                                    drsPOWRiskAssessmentResultRecord.POWRiskAssessment = id > 0 ? new POWRiskAssessment(id, dbm) : null;
                                }
                                // The parsed int is cast to EPOWRiskAssessmentStatus without a
                                // range check, so an unknown number such as 99 is stored as that
                                // enum value, and unreadable text becomes the enum's 0 value.
                                if (joPOWResult.Contains("POWRiskAssessmentStatus")) drsPOWRiskAssessmentResultRecord.POWRiskAssessmentStatus = (EPOWRiskAssessmentStatus)parseInt32(joPOWResult["POWRiskAssessmentStatus"].ToString());

                                // Results are appended in the order the JSON array lists them.
                                drsPOWRiskAssessmentRecord.DRSPOWRiskAssessmentResults.Add(drsPOWRiskAssessmentResultRecord);
                            }
                        }

                        drsLocationRecord.DRSPOWRiskAssessment = drsPOWRiskAssessmentRecord;
                    }


                    //DRSRoadliningItems
                    if (joLocation.Contains("DRSRoadliningItems"))
                    {
                        // Roadlining items are read per location, each with a decimal Quantity and
                        // an optional item reference.
                        JsonArray jraRoadliningItems = (JsonArray)joLocation["DRSRoadliningItems"];
                        foreach (JsonObject joRoadliningItem in jraRoadliningItems)
                        {
                            DRSRoadliningItem drsRoadliningItemRecord = new DRSRoadliningItem();
                            if (joRoadliningItem.Contains("DRSRoadliningItemGUID")) drsRoadliningItemRecord.DRSRoadliningItemGUID = joRoadliningItem["DRSRoadliningItemGUID"].ToString();
                            if (joRoadliningItem.Contains("TSequence")) drsRoadliningItemRecord.TSequence = parseInt32(joRoadliningItem["TSequence"].ToString());
                            if (joRoadliningItem.Contains("Quantity")) drsRoadliningItemRecord.Quantity = parseDecimal(joRoadliningItem["Quantity"].ToString());
                            // RoadliningItemDescription is copied without passing through
                            // parseString, so no length limit is applied here.
                            if (joRoadliningItem.Contains("RoadliningItemDescription")) drsRoadliningItemRecord.RoadliningItemDescription = joRoadliningItem["RoadliningItemDescription"].ToString();
                            if (joRoadliningItem.Contains("RoadliningItemId")) 
                            {
                                int id = 0;
                                int.TryParse(joRoadliningItem["RoadliningItemId"].ToString(), out id);
                                drsRoadliningItemRecord.RoadliningItem = id > 0 ? new RoadliningItem(id, dbm) : null;
                            }
                            drsLocationRecord.DRSRoadliningItems.Add(drsRoadliningItemRecord);
                        }
                    }

                    drsRecord.DRSLocations.Add(drsLocationRecord);
                }
            }

            if (joDRS.Contains("DRSMaterials"))
            {
                // A material line may name a stocked Material by id and a NonStockedMaterial text.
                // Both keys are read independently, and either or both may be set.
                JsonArray joaRecords = (JsonArray)joDRS["DRSMaterials"];
                foreach (JsonObject joRecord in joaRecords)
                {
                    DRSMaterial drsMaterialRecord = new DRSMaterial();
                    if (joRecord.Contains("DRSMaterialGUID")) drsMaterialRecord.DRSMaterialGUID = joRecord["DRSMaterialGUID"].ToString();
                    if (joRecord.Contains("TSequence")) drsMaterialRecord.TSequence = parseInt32(joRecord["TSequence"].ToString());
                    if (joRecord.Contains("MaterialId"))
                    {
                        int materialId = 0;
                        int.TryParse(joRecord["MaterialId"].ToString(), out materialId);
                        drsMaterialRecord.Material = materialId > 0 ? new Material(materialId, dbm) : null;
                    }
                    if (joRecord.Contains("NonStockedMaterial")) drsMaterialRecord.NonStockedMaterial = parseString(joRecord["NonStockedMaterial"].ToString(), 200);
                    if (joRecord.Contains("Quantity")) drsMaterialRecord.Quantity = parseDecimal(joRecord["Quantity"].ToString());
                    if (joRecord.Contains("BatchNo")) drsMaterialRecord.BatchNo = parseString(joRecord["BatchNo"].ToString(), 200);
                    if (joRecord.Contains("StockLocationId"))
                    {
                        int doId = 0;
                        int.TryParse(joRecord["StockLocationId"].ToString(), out doId);
                        // The stock location the material came from resolves by the same
                        // positive-id rule as the other references.
                        drsMaterialRecord.StockLocation = doId > 0 ? new StockLocation(doId, dbm) : null;
                    }
                    drsRecord.DRSMaterials.Add(drsMaterialRecord);
                }
            }

            //DRSOperatives
            if (joDRS.Contains("DRSOperatives"))
            {
                // Operative lines read StartTime, FinishTime, Hours and Minutes separately.
                // Nothing here checks that the times and the duration agree.
                JsonArray jraOperatives = (JsonArray)joDRS["DRSOperatives"];
                foreach (JsonObject joOperative in jraOperatives)
                {
                    DRSOperative drsOperativeRecord = new DRSOperative();
                    if (joOperative.Contains("DRSOperativeGUID")) drsOperativeRecord.DRSOperativeGUID = joOperative["DRSOperativeGUID"].ToString();
                    if (joOperative.Contains("TSequence")) drsOperativeRecord.TSequence = parseInt32(joOperative["TSequence"].ToString());
                    if (joOperative.Contains("StartTime")) drsOperativeRecord.StartTime = parseDateTime(joOperative["StartTime"].ToString());
                    if (joOperative.Contains("FinishTime")) drsOperativeRecord.FinishTime = parseDateTime(joOperative["FinishTime"].ToString());
                    if (joOperative.Contains("Hours")) drsOperativeRecord.Hours = parseInt32(joOperative["Hours"].ToString());
                    if (joOperative.Contains("Minutes")) drsOperativeRecord.Minutes = parseInt32(joOperative["Minutes"].ToString());
                    if (joOperative.Contains("LabourVariationReasonId")) 
                    {
                        int id = 0;
                        int.TryParse(joOperative["LabourVariationReasonId"].ToString(), out id);
                        // The labour variation can be a listed reason by id, free text in
                        // VariationReason, or both. Each is read only when its key is present.
                        drsOperativeRecord.LabourVariationReason = id > 0 ? new LabourVariationReason(id, dbm) : null;
                    }
                    if (joOperative.Contains("OperativeId"))
                    {
                        int id = 0;
                        int.TryParse(joOperative["OperativeId"].ToString(), out id);
                        drsOperativeRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
                    }
                    if (joOperative.Contains("VariationReason")) drsOperativeRecord.VariationReason = parseString(joOperative["VariationReason"].ToString(), 200);
                    // Bonus is a culture-parsed decimal, 0 when missing or unreadable.
                    if (joOperative.Contains("Bonus")) drsOperativeRecord.Bonus = parseDecimal(joOperative["Bonus"].ToString());
                    drsRecord.DRSOperatives.Add(drsOperativeRecord);
                }
            }

            if (joDRS.Contains("DRSPlants"))
            {
                // Plant lines read usage hours from the key spelled UseageHours, which is also the
                // property name.
                JsonArray jraPlants = (JsonArray)joDRS["DRSPlants"];
                foreach (JsonObject joPlant in jraPlants)
                {
                    DRSPlant drsPlantRecord = new DRSPlant();
                    if (joPlant.Contains("DRSPlantGUID")) drsPlantRecord.DRSPlantGUID = joPlant["DRSPlantGUID"].ToString();
                    if (joPlant.Contains("TSequence")) drsPlantRecord.TSequence = parseInt32(joPlant["TSequence"].ToString());
                    if (joPlant.Contains("UseageHours")) drsPlantRecord.UseageHours = parseDecimal(joPlant["UseageHours"].ToString());
                    if (joPlant.Contains("PlantId"))
                    {
                        int id = 0;
                        int.TryParse(joPlant["PlantId"].ToString(), out id);
                        drsPlantRecord.Plant = id > 0 ? new Plant(id, dbm) : null;
                    }
                    drsRecord.DRSPlants.Add(drsPlantRecord);
                }
            }

            if (joDRS.Contains("DRSVehicles"))
            {
                // Vehicle lines record start and finish mileage as ints, so a mileage with a
                // fraction such as "1200.5" parses to 0.
                JsonArray jraVehicles = (JsonArray)joDRS["DRSVehicles"];
                foreach (JsonObject joVehicle in jraVehicles)
                {
                    DRSVehicle drsVehicleRecord = new DRSVehicle();
                    if (joVehicle.Contains("DRSVehicleGUID")) drsVehicleRecord.DRSVehicleGUID = joVehicle["DRSVehicleGUID"].ToString();
                    if (joVehicle.Contains("TSequence")) drsVehicleRecord.TSequence = parseInt32(joVehicle["TSequence"].ToString());
                    if (joVehicle.Contains("VehicleId"))
                    {
                        int id = 0;
                        int.TryParse(joVehicle["VehicleId"].ToString(), out id);
                        drsVehicleRecord.Vehicle = id > 0 ? new Vehicle(id, dbm) : null;
                    }
                    if (joVehicle.Contains("StartMileage")) drsVehicleRecord.StartMileage = parseInt32(joVehicle["StartMileage"].ToString());
                    if (joVehicle.Contains("FinishMileage")) drsVehicleRecord.FinishMileage = parseInt32(joVehicle["FinishMileage"].ToString());
                    drsRecord.DRSVehicles.Add(drsVehicleRecord);
                }
            }

            if (joDRS.Contains("DRSWaitingTimes"))
            {
                // Waiting time lines accept a listed reason by id, a free-text
                // OtherWaitingTimeReason, or both, plus a duration in hours and minutes.
                JsonArray jraWaitingTimes = (JsonArray)joDRS["DRSWaitingTimes"];
                foreach (JsonObject joWaitingTime in jraWaitingTimes)
                {
                    DRSWaitingTime drsWaitingTime = new DRSWaitingTime();
                    if (joWaitingTime.Contains("DRSWaitingTimeGUID")) drsWaitingTime.DRSWaitingTimeGUID = joWaitingTime["DRSWaitingTimeGUID"].ToString();
                    if (joWaitingTime.Contains("TSequence")) drsWaitingTime.TSequence = parseInt32(joWaitingTime["TSequence"].ToString());
                    if (joWaitingTime.Contains("WaitingTimeReasonId"))
                    {
                        int id = 0;
                        int.TryParse(joWaitingTime["WaitingTimeReasonId"].ToString(), out id);
                        drsWaitingTime.WaitingTimeReason = id > 0 ? new WaitingTimeReason(id, dbm) : null;
                    }
                    if (joWaitingTime.Contains("OtherWaitingTimeReason")) drsWaitingTime.OtherWaitingTimeReason = parseString(joWaitingTime["OtherWaitingTimeReason"].ToString(), 200);
                    if (joWaitingTime.Contains("Hours")) drsWaitingTime.Hours = parseInt32(joWaitingTime["Hours"].ToString());
                    if (joWaitingTime.Contains("Minutes")) drsWaitingTime.Minutes = parseInt32(joWaitingTime["Minutes"].ToString());
                    drsRecord.DRSWaitingTimes.Add(drsWaitingTime);
                }
            }

            // Child records are appended in the order of their JSON arrays. No child is
            // deduplicated, so the same GUID sent twice gives two entries.
            return drsRecord;
        }

        /// <summary>
        /// Processes the saving of a DRS
        /// </summary>
        public static JsonObject receiveDRS(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            JsonObject joReturn = null;
            // Every reply from this method uses Type "DRSResponse", whether it reports success, a
            // duplicate, a missing GUID or an exception.
            String msgType = "DRSResponse";
            try
            {
                // body must contain DRS as an object. If it does not, the cast or the following
                // Contains call throws, and the catch replies "NO" with the exception message.
                JsonObject joDRS = (JsonObject)body["DRS"];

                if (joDRS.Contains("DRSGUID"))
                {
                    // The duplicate check loads any stored DRS with the same GUID and TSequence.
                    // new Guid throws FormatException for text that is not a GUID, and a missing
                    // TSequence fails at its ToString. Both end in the catch.
                    DRS drsCheck = new DRS(new Guid(joDRS["DRSGUID"].ToString()), parseInt32(joDRS["TSequence"].ToString()), dbm);
                    // A non-zero Token means a stored match was found. The DRS is then refused
                    // with a warning rather than saved a second time.
                    if (drsCheck.Token != 0)
                    {
                        StackFrame frame = new StackFrame(1, true);
                        Log.addLog("This DRS has already been saved in the database", joDRS.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                        return createJSONObjectForResponse(header, msgType, false, "This DRS has already been saved in the database");
                    }
                }
                else 
                {
                    // A DRS without DRSGUID is refused outright, before any object is built or
                    // saved.
                    StackFrame frame = new StackFrame(1, true);
                    Log.addLog("This DRS is malformed, it has no GUID", joDRS.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                    return createJSONObjectForResponse(header, msgType, false, "This DRS is malformed, it has no GUID");
                }

                // The DRS is built and saved only after both checks pass. If building or saving
                // throws, the catch replies "NO" with the exception's message, and joReturn is
                // never set to the success reply.
                MobileAppAPI.SetMobileObject(createDRSFromJSON(joDRS, dbm, odb), dbm);

                joReturn = createJSONObjectForResponse(header, msgType, true, "Success");
            }
            catch (Exception exc)
            {
                // The client gets only exc.Message, while the log keeps exc.ToString with its
                // stack trace.
                StackFrame frame = new StackFrame(1, true);
                joReturn = createJSONObjectForResponse(header, msgType, false, exc.Message);
                Log.addLog("ERROR when saving DRS", exc.ToString(), Log.ErrorLevel_Error, DateTime.Now, frame, odb);
            }
            return joReturn;
        }

        /// <summary>
        /// Processes the saving of an EndOfDay and its accompanying records
        /// </summary>
        public static JsonObject receiveEndOfDay(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            JsonObject joReturn = null;
            // msgType here is "EndOfDay", so replies from this method repeat the request name
            // rather than adding "Response".
            String msgType = "EndOfDay";
            try
            {

                JsonObject joEOD = (JsonObject)body["EndOfDay"];

                // The same duplicate and GUID checks as receiveDRS, keyed on EODGUID and
                // TSequence. Either refusal returns before any contained DRS is saved.
                if (joEOD.Contains("EODGUID"))
                {
                    EndOfDay eodCheck = new EndOfDay(new Guid(joEOD["EODGUID"].ToString()), parseInt32(joEOD["TSequence"].ToString()), dbm);
                    if (eodCheck.Token != 0)
                    {
                        StackFrame frame = new StackFrame(1, true);
                        Log.addLog("This EndOfDay has already been saved in the database", joEOD.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                        return createJSONObjectForResponse(header, msgType, false, "This EndOfDay has already been saved in the database");
                    }
                }
                else
                {
                    StackFrame frame = new StackFrame(1, true);
                    Log.addLog("This EndOfDay is malformed, it has no GUID", joEOD.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                    return createJSONObjectForResponse(header, msgType, false, "This EndOfDay is malformed, it has no GUID");
                }

                // eodRecord is filled step by step below and saved once at the end, after the
                // contained DRSs.
                EndOfDay eodRecord = new EndOfDay();

                if (joEOD.Contains("EODGUID")) eodRecord.EODGUID = joEOD["EODGUID"].ToString();
                // MaterialMismatch is copied as raw text with no length limit.
                if (joEOD.Contains("MaterialMismatch")) eodRecord.MaterialMismatch = joEOD["MaterialMismatch"].ToString();
                if (joEOD.Contains("TSequence")) eodRecord.TSequence = parseInt32(joEOD["TSequence"].ToString());

                //DRSs

                if (joEOD.Contains("DRSs"))
                {
                    // Each contained DRS is saved by its own SetMobileObject call as it is read,
                    // before the EndOfDay record. An exception from one DRS jumps to the catch, so
                    // later DRSs in the array and the EndOfDay itself are not saved.
                    JsonArray joaDRSs = (JsonArray)joEOD["DRSs"];
                    foreach (JsonObject joDRS in joaDRSs)
                    {
                        // In this loop a duplicate DRS is logged and not saved again; a GUID-less
                        // one is logged only, and control still reaches the save below.
                        if (joDRS.Contains("DRSGUID"))
                        {
                            // A contained DRS needs TSequence alongside DRSGUID, because it is
                            // read here without a Contains check.
                            DRS drsCheck = new DRS(new Guid(joDRS["DRSGUID"].ToString()), parseInt32(joDRS["TSequence"].ToString()), dbm);
                            if (drsCheck.Token != 0)
                            {
                                StackFrame frame = new StackFrame(1, true);
                                Log.addLog("This DRS has already been saved in the database", joDRS.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                                continue;
                            }
                        }
                        else
                        {
                            StackFrame frame = new StackFrame(1, true);
                            Log.addLog("This DRS is malformed, it has no GUID", joDRS.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                        }

                        MobileAppAPI.SetMobileObject(createDRSFromJSON(joDRS, dbm, odb), dbm);
                    }
                }

                // EODDate and OperativeId are read after the DRS loop. Their position only affects
                // what is on eodRecord, because nothing is saved until the end.
                if (joEOD.Contains("EODDate")) eodRecord.EODDate = parseDateTime(joEOD["EODDate"].ToString());
                if (joEOD.Contains("OperativeId"))
                {
                    int id = 0;
                    int.TryParse(joEOD["OperativeId"].ToString(), out id);
                    // The operative follows the positive-id rule, so a missing or zero id leaves
                    // the EndOfDay without an Operative.
                    eodRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
                }

                //EndOfDayExpectedDRSs
                if (joEOD.Contains("ExpectedDRSs"))
                {
                    JsonArray jrDRS = (JsonArray)joEOD["ExpectedDRSs"];
                    foreach (JsonObject joDRS in jrDRS)
                    {
                        // Each expected DRS is stored as GUIDs and TSequence numbers only. No
                        // lookup checks that the referenced DRS exists, so it may name one that
                        // was never sent.
                        EndOfDayExpectedDRS endOfDayExpectedDRSRecord = new EndOfDayExpectedDRS();
                        if (joDRS.Contains("EndOfDayExpectedDRSGUID")) endOfDayExpectedDRSRecord.EndOfDayExpectedDRSGUID = joDRS["EndOfDayExpectedDRSGUID"].ToString();
                        if (joDRS.Contains("TSequence")) endOfDayExpectedDRSRecord.TSequence = parseInt32(joDRS["TSequence"].ToString());
                        if (joDRS.Contains("EODGUID")) endOfDayExpectedDRSRecord.DRSGUID = joDRS["EODGUID"].ToString();
                        if (joDRS.Contains("DRSTSequence")) endOfDayExpectedDRSRecord.DRSTSequence = parseInt32(joDRS["DRSTSequence"].ToString());
                        if (joDRS.Contains("DRSGUID")) endOfDayExpectedDRSRecord.EODGUID = joDRS["DRSGUID"].ToString();
                        if (joDRS.Contains("EODTSequence")) endOfDayExpectedDRSRecord.EODTSequence = parseInt32(joDRS["EODTSequence"].ToString());
                        eodRecord.ExpectedDRSs.Add(endOfDayExpectedDRSRecord);
                    }
                }

                //VehicleMaterials
                if (joEOD.Contains("VehicleMaterials"))
                {
                    JsonArray jrMaterial = (JsonArray)joEOD["VehicleMaterials"];
                    foreach (JsonObject joMaterial in jrMaterial)
                    {
                        VehicleMaterial vehicleMaterialRecord = new VehicleMaterial();
                        // Vehicle, material and EOD references are kept as raw integer keys here
                        // rather than resolved to objects, and a missing or unreadable number
                        // becomes 0.
                        if (joMaterial.Contains("VehicleFK")) vehicleMaterialRecord.VehicleFK = parseInt32(joMaterial["VehicleFK"].ToString());
                        if (joMaterial.Contains("MaterialFK")) vehicleMaterialRecord.MaterialFK = parseInt32(joMaterial["MaterialFK"].ToString());
                        // Truck and boiler quantities are separate culture-parsed decimals.
                        if (joMaterial.Contains("TruckQuantity")) vehicleMaterialRecord.TruckQuantity = parseDecimal(joMaterial["TruckQuantity"].ToString());
                        if (joMaterial.Contains("BoilerQuantity")) vehicleMaterialRecord.BoilerQuantity = parseDecimal(joMaterial["BoilerQuantity"].ToString());
                        // StartOfDay is true only when the value parses to exactly 1, so "true",
                        // "0" and "2" all give false.
                        if (joMaterial.Contains("StartOfDay")) vehicleMaterialRecord.StartOfDay = parseInt32(joMaterial["StartOfDay"].ToString()) == 1 ? true : false;
                        if (joMaterial.Contains("EODFK")) vehicleMaterialRecord.EODFK = parseInt32(joMaterial["EODFK"].ToString());
                        eodRecord.VehicleMaterials.Add(vehicleMaterialRecord);
                    }
                }

                //Timesheet
                if (joEOD.Contains("Timesheet"))
                {
                    Timesheet timesheetRecord = new Timesheet();
                    // The timesheet is a single object, not an array. Its incident reports and DRS
                    // operative links are nested inside, and it is attached to eodRecord only
                    // after they are all read.
                    JsonObject joTimesheet = (JsonObject)joEOD["Timesheet"];
                    if (joTimesheet.Contains("TimesheetGUID")) timesheetRecord.TimesheetGUID = joTimesheet["TimesheetGUID"].ToString();
                    if (joTimesheet.Contains("TSequence")) timesheetRecord.TSequence = parseInt32(joTimesheet["TSequence"].ToString());
                    if (joTimesheet.Contains("OperativeId"))
                    {
                        int id = 0;
                        int.TryParse(joTimesheet["OperativeId"].ToString(), out id);
                        timesheetRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
                    }
                    if (joTimesheet.Contains("TimesheetDate")) timesheetRecord.TimesheetDate = parseDateTime(joTimesheet["TimesheetDate"].ToString());
                    if (joTimesheet.Contains("TotalHours")) timesheetRecord.TotalHours = parseInt32(joTimesheet["TotalHours"].ToString());
                    if (joTimesheet.Contains("TotalMinutes")) timesheetRecord.TotalMinutes = parseInt32(joTimesheet["TotalMinutes"].ToString());
                    // Each yes/no flag and its matching explanation are read separately; the text
                    // is kept even when the flag reads false.
                    if (joTimesheet.Contains("IsStoppedByPolice")) timesheetRecord.IsStoppedByPolice = parseBoolean(joTimesheet["IsStoppedByPolice"].ToString());
                    if (joTimesheet.Contains("StoppedByPolice")) timesheetRecord.StoppedByPolice = parseString(joTimesheet["StoppedByPolice"].ToString(), 500);
                    if (joTimesheet.Contains("IsCashBasis")) timesheetRecord.IsCashBasis = parseBoolean(joTimesheet["IsCashBasis"].ToString());
                    if (joTimesheet.Contains("CashBasis")) timesheetRecord.CashBasis = parseString(joTimesheet["CashBasis"].ToString(), 500);
                    if (joTimesheet.Contains("Notes")) timesheetRecord.Notes = parseString(joTimesheet["Notes"].ToString(), 5000);
                    if (joTimesheet.Contains("DataUUID")) timesheetRecord.DataUUID = joTimesheet["DataUUID"].ToString();
                    if (joTimesheet.Contains("IsClaimSubstance")) timesheetRecord.IsClaimSubstance = parseBoolean(joTimesheet["IsClaimSubstance"].ToString());
                    if (joTimesheet.Contains("IsRestDay")) timesheetRecord.IsRestDay = parseBoolean(joTimesheet["IsRestDay"].ToString());
                    if (joTimesheet.Contains("RestDayReason")) timesheetRecord.RestDayReason = parseString(joTimesheet["RestDayReason"].ToString(), 500);

                    //IncidentReports
                    if (joTimesheet.Contains("IncidentReports"))
                    {
                        // Incident reports are appended to the timesheet in array order.
                        JsonArray jrIncidentReport = (JsonArray)joTimesheet["IncidentReports"];
                        foreach (JsonObject joIncidentReport in jrIncidentReport)
                        {
                            IncidentReport incidentReportRecord = new IncidentReport();
                            if (joIncidentReport.Contains("IncidentReportGUID")) incidentReportRecord.IncidentReportGUID = joIncidentReport["IncidentReportGUID"].ToString();
                            if (joIncidentReport.Contains("TSequence")) incidentReportRecord.TSequence = parseInt32(joIncidentReport["TSequence"].ToString());
                            if (joIncidentReport.Contains("IncidentId"))
                            {
                                int id = 0;
                                int.TryParse(joIncidentReport["IncidentId"].ToString(), out id);
                                incidentReportRecord.Incident = id > 0 ? new Incident(id, dbm) : null;
                            }
                            // IncidentDate and OtherIncident are read without a Contains check, so
                            // every incident report is expected to carry both keys. An exception
                            // reading either goes to the method's catch, and the EndOfDay is not
                            // saved.
                            incidentReportRecord.IncidentDate = parseDateTime(joIncidentReport["IncidentDate"].ToString());
                            incidentReportRecord.OtherIncident = parseString(joIncidentReport["OtherIncident"].ToString(), 500);
                            timesheetRecord.IncidentReports.Add(incidentReportRecord);
                        }
                    }

                    //TimesheetDRSOperatives
                    if (joTimesheet.Contains("TimesheetDRSOperatives"))
                    {
                        JsonArray jrTimesheetDRSOperative = (JsonArray)joTimesheet["TimesheetDRSOperatives"];
                        foreach (JsonObject joTimesheetDRSOperative in jrTimesheetDRSOperative)
                        {
                            TimesheetDRSOperative timesheetDRSOperativeRecord = new TimesheetDRSOperative();
                            // A link's own GUID, TSequence and IsClaimSubstance are set first. The
                            // DRSOperative it points at is resolved separately below.
                            if (joTimesheetDRSOperative.Contains("TimesheetDRSOperativeGUID")) timesheetDRSOperativeRecord.TimesheetDRSOperativeGUID = joTimesheetDRSOperative["TimesheetDRSOperativeGUID"].ToString();
                            if (joTimesheetDRSOperative.Contains("TSequence")) timesheetDRSOperativeRecord.TSequence = parseInt32(joTimesheetDRSOperative["TSequence"].ToString());
                            if (joTimesheetDRSOperative.Contains("IsClaimSubstance")) timesheetDRSOperativeRecord.IsClaimSubstance = parseBoolean(joTimesheetDRSOperative["IsClaimSubstance"].ToString());

                            //This DRSOperative may not yet exist in the database
                            if (joTimesheetDRSOperative.Contains("DRSOperativeGUID"))
                            {
                                Guid operativeGuid;
                                // Guid.TryParse leaves Guid.Empty for unreadable text, and the
                                // check below then skips the lookup without logging.
                                Guid.TryParse(joTimesheetDRSOperative["DRSOperativeGUID"].ToString(), out operativeGuid);

                                // The lookup uses the TSequence of this same JSON object. It is
                                // read without a Contains check, so an entry with DRSOperativeGUID
                                // but no TSequence throws here.
                                int operativeTSequence = parseInt32(joTimesheetDRSOperative["TSequence"].ToString());
                                // The DRSs array is handled earlier in this method, so their saves
                                // have already been issued when this lookup runs.
                                if (operativeGuid != Guid.Empty)
                                {
                                    DRSOperative drsOperative = new DRSOperative(operativeGuid, operativeTSequence, dbm);
                                    // Only a found operative, one with a non-zero Token, is
                                    // linked. Otherwise a warning is logged and the entry is still
                                    // added without a DRSOperative.
                                    if (drsOperative.Token != 0) timesheetDRSOperativeRecord.DRSOperative = drsOperative;
                                    else
                                    {
                                        StackFrame frameOperative = new StackFrame(1, true);
                                        Log.addLog("Warning: The TimesheetDRSOperative object does not exist in the database.", timesheetDRSOperativeRecord.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frameOperative, odb);
                                    }
                                }
                            }

                            // The link is added whether or not its DRSOperative was found.
                            timesheetRecord.TimesheetDRSOperatives.Add(timesheetDRSOperativeRecord);
                        }
                    }
                    eodRecord.Timesheet = timesheetRecord;
                }

                //VehicleChecklistChecks
                if (joEOD.Contains("VehicleChecklistChecks"))
                {
                    JsonArray jrVehicleChecklistCheck = (JsonArray)joEOD["VehicleChecklistChecks"];
                    foreach (JsonObject joVehicleChecklistCheck in jrVehicleChecklistCheck)
                    {
                        // Each vehicle check carries the operative and vehicle by id, a date, and
                        // its per-item results.
                        VehicleChecklistCheck vehicleChecklistCheckRecord = new VehicleChecklistCheck();
                        if (joVehicleChecklistCheck.Contains("VehicleChecklistCheckGUID")) vehicleChecklistCheckRecord.VehicleChecklistCheckGUID = joVehicleChecklistCheck["VehicleChecklistCheckGUID"].ToString();
                        if (joVehicleChecklistCheck.Contains("TSequence")) vehicleChecklistCheckRecord.TSequence = parseInt32(joVehicleChecklistCheck["TSequence"].ToString());
                        if (joVehicleChecklistCheck.Contains("OperativeId"))
                        {
                            int id = 0;
                            int.TryParse(joVehicleChecklistCheck["OperativeId"].ToString(), out id);
                            vehicleChecklistCheckRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
                        }
                        if (joVehicleChecklistCheck.Contains("VehicleId"))
                        {
                            int id = 0;
                            int.TryParse(joVehicleChecklistCheck["VehicleId"].ToString(), out id);
                            vehicleChecklistCheckRecord.Vehicle = id > 0 ? new Vehicle(id, dbm) : null;
                        }
                        // VehicleChecklistDate is read without a Contains check, so each check
                        // must include it; a missing key throws into the catch.
                        vehicleChecklistCheckRecord.VehicleChecklistDate = parseDateTime(joVehicleChecklistCheck["VehicleChecklistDate"].ToString());

                        //VehicleChecklistCheckResults
                        if (joVehicleChecklistCheck.Contains("VehicleChecklistCheckResults"))
                        {
                            JsonArray jrVehicleChecklistCheckResult = (JsonArray)joVehicleChecklistCheck["VehicleChecklistCheckResults"];
                            foreach (JsonObject joVehicleChecklistCheckResult in jrVehicleChecklistCheckResult)
                            {
                                VehicleChecklistCheckResult vehicleChecklistCheckResultRecord = new VehicleChecklistCheckResult();
                                if (joVehicleChecklistCheckResult.Contains("VehicleChecklistCheckResultGUID")) vehicleChecklistCheckResultRecord.VehicleChecklistCheckResultGUID = joVehicleChecklistCheckResult["VehicleChecklistCheckResultGUID"].ToString();
                                if (joVehicleChecklistCheckResult.Contains("TSequence")) vehicleChecklistCheckResultRecord.TSequence = parseInt32(joVehicleChecklistCheckResult["TSequence"].ToString());
                                // IsPass and OtherReasonFailed are required in every result.
                                // IsPass uses parseBoolean, so anything but "true" in some letter
                                // case counts as a fail.
                                vehicleChecklistCheckResultRecord.IsPass = parseBoolean(joVehicleChecklistCheckResult["IsPass"].ToString());
                                if (joVehicleChecklistCheckResult.Contains("VehicleChecklistReasonFailedId"))
                                {
                                    int id = 0;
                                    int.TryParse(joVehicleChecklistCheckResult["VehicleChecklistReasonFailedId"].ToString(), out id);
                                    vehicleChecklistCheckResultRecord.VehicleChecklistReasonFailed = id > 0 ? new VehicleChecklistReasonFailed(id, dbm) : null;
                                }
                                vehicleChecklistCheckResultRecord.OtherReasonFailed = parseString(joVehicleChecklistCheckResult["OtherReasonFailed"].ToString(), 500);
                                if (joVehicleChecklistCheckResult.Contains("VehicleChecklistId"))
                                {
                                    int id = 0;
                                    int.TryParse(joVehicleChecklistCheckResult["VehicleChecklistId"].ToString(), out id);
                                    // The checklist item this result answers is resolved by the
                                    // positive-id rule, like the failure reason above.
                                    vehicleChecklistCheckResultRecord.VehicleChecklist = id > 0 ? new VehicleChecklist(id, dbm) : null;
                                }
                                vehicleChecklistCheckRecord.VehicleChecklistCheckResults.Add(vehicleChecklistCheckResultRecord);
                            }
                        }
                        eodRecord.VehicleChecklistChecks.Add(vehicleChecklistCheckRecord);
                    }
                }

                //PlantDefectChecklistChecks
                if (joEOD.Contains("PlantDefectChecklistChecks"))
                {
                    JsonArray jrPlantDefectChecklistCheck = (JsonArray)joEOD["PlantDefectChecklistChecks"];
                    foreach (JsonObject joPlantDefectChecklistCheck in jrPlantDefectChecklistCheck)
                    {
                        // Plant defect checks can name an operative, a plant and a vehicle, each
                        // by id.
                        PlantDefectChecklistCheck plantDefectChecklistCheckRecord = new PlantDefectChecklistCheck();
                        if (joPlantDefectChecklistCheck.Contains("PlantDefectChecklistCheckGUID")) plantDefectChecklistCheckRecord.PlantDefectChecklistCheckGUID = joPlantDefectChecklistCheck["PlantDefectChecklistCheckGUID"].ToString();
                        if (joPlantDefectChecklistCheck.Contains("TSequence")) plantDefectChecklistCheckRecord.TSequence = parseInt32(joPlantDefectChecklistCheck["TSequence"].ToString());
                        if (joPlantDefectChecklistCheck.Contains("OperativeId"))
                        {
                            int id = 0;
                            int.TryParse(joPlantDefectChecklistCheck["OperativeId"].ToString(), out id);
                            plantDefectChecklistCheckRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
                        }
                        if (joPlantDefectChecklistCheck.Contains("PlantId"))
                        {
                            int id = 0;
                            int.TryParse(joPlantDefectChecklistCheck["PlantId"].ToString(), out id);
                            plantDefectChecklistCheckRecord.Plant = id > 0 ? new Plant(id, dbm) : null;
                        }
                        if (joPlantDefectChecklistCheck.Contains("VehicleId"))
                        {
                            int id = 0;
                            int.TryParse(joPlantDefectChecklistCheck["VehicleId"].ToString(), out id);
                            plantDefectChecklistCheckRecord.Vehicle = id > 0 ? new Vehicle(id, dbm) : null;
                        }
                        // PlantDefectChecklistDate is read without a Contains check and must be
                        // present in each check.
                        plantDefectChecklistCheckRecord.PlantDefectChecklistDate = parseDateTime(joPlantDefectChecklistCheck["PlantDefectChecklistDate"].ToString());

                        //PlantDefectChecklistDefects
                        if (joPlantDefectChecklistCheck.Contains("PlantDefectChecklistDefects"))
                        {
                            JsonArray jrPlantDefectChecklistDefect = (JsonArray)joPlantDefectChecklistCheck["PlantDefectChecklistDefects"];
                            foreach (JsonObject joPlantDefectChecklistDefect in jrPlantDefectChecklistDefect)
                            {
                                PlantDefectChecklistCheckDefect plantDefectChecklistDefectRecord = new PlantDefectChecklistCheckDefect();
                                // The defect GUID key is PlantDefectChecklistDefectGUID, while the
                                // record type is PlantDefectChecklistCheckDefect.
                                if (joPlantDefectChecklistDefect.Contains("PlantDefectChecklistDefectGUID")) plantDefectChecklistDefectRecord.PlantDefectChecklistDefectGUID = joPlantDefectChecklistDefect["PlantDefectChecklistDefectGUID"].ToString();
                                if (joPlantDefectChecklistDefect.Contains("TSequence")) plantDefectChecklistDefectRecord.TSequence = parseInt32(joPlantDefectChecklistDefect["TSequence"].ToString());
                                if (joPlantDefectChecklistDefect.Contains("PlantDefectChecklistId"))
                                {
                                    int id = 0;
                                    int.TryParse(joPlantDefectChecklistDefect["PlantDefectChecklistId"].ToString(), out id);
                                    plantDefectChecklistDefectRecord.PlantDefectChecklist = id > 0 ? new PlantDefectChecklist(id, dbm) : null;
                                }
                                // PlantDefectOther is read without a Contains check, so each
                                // defect entry must carry it, even when empty.
                                plantDefectChecklistDefectRecord.PlantDefectOther = parseString(joPlantDefectChecklistDefect["PlantDefectOther"].ToString(), 500);
                                // Defects go into the check's PlantVehicleDefects collection.
                                plantDefectChecklistCheckRecord.PlantVehicleDefects.Add(plantDefectChecklistDefectRecord);
                            }
                        }
                        eodRecord.PlantDefectChecklistChecks.Add(plantDefectChecklistCheckRecord);
                    }
                }

                // Saved last, with the expected DRSs, vehicle materials, timesheet and checklist
                // checks attached. The contained DRSs were saved separately above.
                MobileAppAPI.SetMobileObject(eodRecord, dbm);

                joReturn = createJSONObjectForResponse(header, msgType, true, "Success");
            }
            catch (Exception exc)
            {
                StackFrame frame = new StackFrame(1, true);
                // On any exception the reply is "NO" with exc.Message. DRSs saved earlier in the
                // loop are not touched by this path.
                joReturn = createJSONObjectForResponse(header, msgType, false, exc.Message);
                Log.addLog("ERROR when saving EndOfDay", exc.ToString(), Log.ErrorLevel_Error, DateTime.Now, frame, odb);
            }
            return joReturn;
        }

        /// <summary>
        /// Processes the saving of a StockTake
        /// </summary>
        public static JsonObject receiveStockTake(MessageHeader header, JsonObject body, DatabaseManager dbm, Database odb)
        {
            JsonObject joReturn = null;
            String msgType = "StockTakeResponse";
            try
            {
                // body must contain StockTake as an object; otherwise the cast or the following
                // Contains call throws into the catch.
                JsonObject joStockTake = (JsonObject)body["StockTake"];

                if (joStockTake.Contains("StockTakeGUID"))
                {
                    // The duplicate check matches on StockTakeGUID and TSequence. An unreadable
                    // GUID throws FormatException and ends in the catch.
                    StockTake stockTakeCheck = new StockTake(new Guid(joStockTake["StockTakeGUID"].ToString()), parseInt32(joStockTake["TSequence"].ToString()), dbm);
                    if (stockTakeCheck.Token != 0)
                    {
                        StackFrame frame = new StackFrame(1, true);
                        Log.addLog("This StockTake has already been saved in the database", joStockTake.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                        return createJSONObjectForResponse(header, msgType, false, "This StockTake has already been saved in the database");
                    }
                }
                else
                {
                    StackFrame frame = new StackFrame(1, true);
                    Log.addLog("This StockTake is malformed, it has no GUID", joStockTake.ToString(), Log.ErrorLevel_Warning, DateTime.Now, frame, odb);
                    // A stock take without StockTakeGUID is refused before any object is built.
                    return createJSONObjectForResponse(header, msgType, false, "This StockTake is malformed, it has no GUID");
                }

                // The stock take is built and saved only after both checks pass, in a single
                // SetMobileObject call that includes its lines.
                MobileAppAPI.SetMobileObject(createStockTakeFromJSON(joStockTake, dbm, odb), dbm);

                joReturn = createJSONObjectForResponse(header, msgType, true, "Success");
            }
            catch (Exception exc)
            {
                StackFrame frame = new StackFrame(1, true);
                joReturn = createJSONObjectForResponse(header, msgType, false, exc.Message);
                Log.addLog("ERROR when saving DRS", exc.ToString(), Log.ErrorLevel_Error, DateTime.Now, frame, odb);
            }
            return joReturn;
        }

        /// <summary>
        /// Creates the StockTake object from the JSON body
        /// </summary>
        private static StockTake createStockTakeFromJSON(JsonObject joStockTake, DatabaseManager dbm, Database odb)
        {
            // Each field is set only when its key is present. Text goes through parseString, and
            // references resolve by the positive-id rule.
            StockTake stockTakeRecord = new StockTake();
            if (joStockTake.Contains("StockTakeGUID")) stockTakeRecord.StockTakeGUID = joStockTake["StockTakeGUID"].ToString();
            if (joStockTake.Contains("TSequence")) stockTakeRecord.TSequence = parseInt32(joStockTake["TSequence"].ToString());
            if (joStockTake.Contains("Reference")) stockTakeRecord.Reference = parseString(joStockTake["Reference"].ToString(), 200);
            // DepotFK resolves to the StockLocation, and further down UserFK resolves to the
            // Operative; the JSON key names differ from the property names.
            if (joStockTake.Contains("DepotFK"))
            {
                int id = 0;
                int.TryParse(joStockTake["DepotFK"].ToString(), out id);
                stockTakeRecord.StockLocation = id > 0 ? new StockLocation(id, dbm) : null;
            }
            if (joStockTake.Contains("VehicleFK"))
            {
                int id = 0;
                int.TryParse(joStockTake["VehicleFK"].ToString(), out id);
                stockTakeRecord.Vehicle = id > 0 ? new Vehicle(id, dbm) : null;
            }
            if (joStockTake.Contains("StockTakeDescriptionFK"))
            {
                int id = 0;
                int.TryParse(joStockTake["StockTakeDescriptionFK"].ToString(), out id);
                stockTakeRecord.StockTakeDescription = id > 0 ? new StockTakeDescription(id, dbm) : null;
            }
            if (joStockTake.Contains("UserFK"))
            {
                int id = 0;
                int.TryParse(joStockTake["UserFK"].ToString(), out id);
                stockTakeRecord.Operative = id > 0 ? new Operative(id, dbm) : null;
            }
            // StockTakeDate goes through parseDateTime, so an unreadable date is stored as
            // DateTime.MinValue.
            if (joStockTake.Contains("StockTakeDate")) stockTakeRecord.StockTakeDate = parseDateTime(joStockTake["StockTakeDate"].ToString());
            
            //StockTakeLines
            if (joStockTake.Contains("StockTakeLine"))
            {
                // Lines come from the key StockTakeLine, which holds an array of objects and must
                // be an array, or the cast throws.
                JsonArray jaLineRecords = (JsonArray)joStockTake["StockTakeLine"];
                foreach (JsonObject joLineRecord in jaLineRecords)
                {
                    StockTakeLine stockTakeLineRecord = new StockTakeLine();
                    // The line GUID key is matched as StocktakeLineGUID with a lower-case t. A
                    // line that sends StockTakeLineGUID instead keeps no GUID.
                    if (joLineRecord.Contains("StocktakeLineGUID")) stockTakeLineRecord.StockTakeLineGUID = joLineRecord["StocktakeLineGUID"].ToString();
                    if (joLineRecord.Contains("TSequence")) stockTakeLineRecord.TSequence = parseInt32(joLineRecord["TSequence"].ToString());
                    if (joLineRecord.Contains("Quantity")) stockTakeLineRecord.Quantity = parseDecimal(joLineRecord["Quantity"].ToString());
                    if (joLineRecord.Contains("MaterialFK"))
                    {
                        int id = 0;
                        int.TryParse(joLineRecord["MaterialFK"].ToString(), out id);
                        // Each line's material resolves by the positive-id rule, and Quantity is a
                        // culture-parsed decimal.
                        stockTakeLineRecord.Material = id > 0 ? new Material(id, dbm) : null;
                    }
                    stockTakeRecord.StockTakeLine.Add(stockTakeLineRecord);
                }
            }
            // The result has not been saved yet; receiveStockTake hands it to SetMobileObject.
            return stockTakeRecord;
        }
        #endregion
    }
}

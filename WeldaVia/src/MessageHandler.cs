/*
 * Answers device requests over HTTP. ProcessRequest reads the whole request body, and the presence
 * of a DataGUID query field picks one of two paths: Upload for raw picture bytes, or Reply for a
 * JSON message. Both paths open their own Database and pass the header fields to Authenticate.
 * Authenticate builds a MessageHeader, records a GeoLocation row when GeoLoc is present, and loads
 * the IProcessor type from the loaded assembly named by Application. When no processor is found,
 * Refusal builds the answer instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Jayrock.Json;

namespace WeldaVia
{
    /// <summary>
    /// The devices' endpoint (Message.ashx). A POST of {"Message":{"Header":{...},"Body":{...}}} is
    /// authenticated and handed to the processor of the header's Application. A POST of raw bytes
    /// whose query string holds the header fields and the picture's metadata (DataGUID, TSequence,
    /// DataType, Title, UUID, Description, FileType) goes to that processor's WriteImageToDatabase.
    /// </summary>
    public class MessageHandler : IHttpHandler
    {
        /// <summary>
        /// The handler keeps no instance fields and each request opens its own Database, so one
        /// instance can serve many requests.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            MemoryStream body = new MemoryStream();
            // The body is copied into memory first because it is needed either as raw bytes for
            // Upload or decoded as UTF-8 text for Reply.
            context.Request.InputStream.CopyTo(body);

            // Only DataGUID decides the path. A request carrying "?DataGUID=...&DeviceID=..." goes
            // to Upload, while the same query without DataGUID is answered by decoding the body as
            // a JSON message.
            string reply = context.Request.QueryString["DataGUID"] != null
                ? Upload(context.Request.QueryString, body.ToArray())
                : Reply(Encoding.UTF8.GetString(body.ToArray()));

            // Both paths declare JSON, even when Reply gives an empty string because the processor
            // returned null.
            context.Response.ContentType = "application/json";
            context.Response.Write(reply);
        }

        public static string Reply(string request)
        {
            JsonObject message = (JsonObject)JsonObject.Parse(request)["Message"];
            Database db = new Database();
            // The connection must be set up before Authenticate, which writes GeoLocation rows
            // through db.db and builds the header with this db.
            db.SetupDatabaseConnection();

            MessageHeader header;
            // The header is filled even when authentication fails, so Refusal can echo it.
            IProcessor processor = Authenticate((JsonObject)message["Header"], db, out header);
            if (processor == null)
                return Refusal(header).ToString();

            JsonObject reply = processor.Process(header, (JsonObject)message["Body"], db);
            // A processor that returns null produces an empty reply body rather than JSON.
            return reply == null ? "" : reply.ToString();
        }

        public static string Upload(NameValueCollection fields, byte[] data)
        {
            JsonObject headerFields = new JsonObject();
            Dictionary<string, string> metaData = new Dictionary<string, string>();
            // Every query field goes into both collections, so header fields such as DeviceID also
            // reach WriteImageToDatabase as metadata next to the picture's fields.
            foreach (string key in fields.AllKeys)
            {
                headerFields.Add(key, fields[key]);
                metaData.Add(key, fields[key]);
            }

            Database db = new Database();
            db.SetupDatabaseConnection();

            MessageHeader header;
            IProcessor processor = Authenticate(headerFields, db, out header);
            if (processor == null)
                return Refusal(header).ToString();

            JsonObject reply = new JsonObject();
            // The upload reply holds only Success, "OK" or "NO", with no Header, unlike a refusal.
            reply.Add("Success", processor.WriteImageToDatabase(data, metaData, db) ? "OK" : "NO");
            return reply.ToString();
        }

        /// <summary>
        /// Stores the header's GeoLoc, then gives the processor of the header's Application, or
        /// null when the device or the user is not authenticated or no processor has that name.
        /// </summary>
        private static IProcessor Authenticate(JsonObject headerFields, Database db, out MessageHeader header)
        {
            header = new MessageHeader(headerFields, db);

            // The location is stored before the authentication check, so refused requests are
            // recorded too, with DeviceAuthStatus carrying the header's result.
            if (headerFields.Contains("GeoLoc"))
            {
                GeoLocation geoLoc = header.GeoLoc;
                geoLoc.DeviceID = header.DeviceID;
                geoLoc.DeviceAuthStatus = header.DeviceAuthenticated;
                geoLoc.UserID = (int)header.UserID;
                geoLoc.LocationDate = DateTime.Now;
                db.tGeoLocations = db.db.GetTable<GeoLocation>();
                db.tGeoLocations.InsertOnSubmit(geoLoc);
                // The location is submitted at once, apart from any work the processor does later.
                db.db.SubmitChanges();
            }

            if (!header.DeviceAuthenticated || !header.UserAuthenticated)
                return null;

            string application = header.Application;
            // The match on the header's Application is an exact, case-sensitive string comparison
            // against each loaded assembly's ApplicationName.
            ValtelixAssembly assembly = Global.assemblys.FirstOrDefault(assem => assem.ApplicationName == application);
            if (assembly == null)
                return null;

            // The first type in the assembly that is assignable to IProcessor is taken. First
            // throws when there is none, and a new processor instance is created for every
            // request.
            Type processorType = assembly.AssemblyRaw.GetTypes().First(type => typeof(IProcessor).IsAssignableFrom(type));
            return (IProcessor)Activator.CreateInstance(processorType);
        }

        private static JsonObject Refusal(MessageHeader header)
        {
            // This changes the caller's header, turning, for example, "GetGlobalSeqNumber" into
            // "GetGlobalSeqNumberResponse" in the echoed Header.
            header.Type = header.Type + "Response";
            JsonObject body = new JsonObject();
            body.Add("Success", "NO");
            // When both authentication flags are true, the refusal can only come from a missing
            // assembly, which is answered as "Unknown application".
            body.Add("Information", header.DeviceAuthenticated && header.UserAuthenticated ? "Unknown application" : "Not authenticated");

            JsonObject content = new JsonObject();
            content.Add("Header", header.GetJSONForServer());
            content.Add("Body", body);
            JsonObject message = new JsonObject();
            message.Add("Message", content);
            return message;
        }
    }
}

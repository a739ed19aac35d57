/*
 * Contract for handlers that turn a request message into a JSON reply and store image bytes with
 * metadata.
 */
using System;
using System.Collections.Generic;
using Jayrock.Json;

namespace WeldaVia { 
    public interface IProcessor
    {
        JsonObject Process(MessageHeader header, JsonObject JSONBundle, Database OriginDatabase);
        bool WriteImageToDatabase(Byte[] imageData, Dictionary<string, string> metaData, Database OriginDatabase);
    }
}

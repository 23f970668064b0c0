// Stand-in for App42's JSON storage service (headless vendor stand-in; see README): documents live
// in memory per database and collection, with generated ids; callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public enum Operator
    {
        EQUALS
    }

    public class Query
    {
        public readonly string key;
        public readonly string value;

        /// <summary>
        /// Here op is ignored, so every query is an equality test on the field's text, while
        /// App42's QueryBuilder also offers operators other than EQUALS.
        /// </summary>
        public Query(string key, string value, Operator op)
        {
            this.key = key;
            this.value = value;
        }

        // True when the document's value under key equals the query value (its text for a non-string value).
        public bool Matches(JsonObject doc)
        {
            JsonNode node;
            if (!doc.TryGetPropertyValue(key, out node) || node == null)
            {
                return false;
            }
            string text = node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            return text == value;
        }
    }

    public static class QueryBuilder
    {
        public static Query Build(string key, string value, Operator op)
        {
            return new Query(key, value, op);
        }
    }

    public class Storage : App42Response
    {
        public class JSONDocument
        {
            private readonly string _docId;
            private readonly string _jsonDoc;

            public JSONDocument(string docId, string jsonDoc)
            {
                _docId = docId;
                _jsonDoc = jsonDoc;
            }

            public string GetDocId()
            {
                return _docId;
            }

            public string GetJsonDoc()
            {
                return _jsonDoc;
            }
        }

        private readonly string _dbName;
        private readonly string _collectionName;
        private readonly List<JSONDocument> _docs = new List<JSONDocument>();

        public Storage(string dbName, string collectionName)
        {
            _dbName = dbName;
            _collectionName = collectionName;
        }

        public IList<JSONDocument> GetJsonDocList()
        {
            return _docs;
        }

        // jsonDoc is one object for one document, else an array; each carries its id as "_id":{"$oid":id}.
        protected override void Fill(JsonObject response)
        {
            JsonArray docs = new JsonArray();
            foreach (JSONDocument doc in _docs)
            {
                JsonObject json = JsonNode.Parse(doc.GetJsonDoc()).AsObject();
                json["_id"] = new JsonObject { ["$oid"] = doc.GetDocId() };
                docs.Add(json);
            }
            JsonNode jsonDoc = docs;
            if (docs.Count == 1)
            {
                jsonDoc = docs[0];
                docs.RemoveAt(0);
            }
            response["storage"] = new JsonObject
            {
                ["dbName"] = _dbName,
                ["collectionName"] = _collectionName,
                ["jsonDoc"] = jsonDoc
            };
        }
    }

    public class StorageService
    {
        // db + "/" + collection -> documents (id, JSON text) in insertion order.
        internal static readonly Dictionary<string, List<KeyValuePair<string, string>>> Collections =
            new Dictionary<string, List<KeyValuePair<string, string>>>();

        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callback)
        {
            if (!IsObject(json))
            {
                callback.OnException(new App42Exception(400, 1400, "Passed JSON string '" + json + "' is not valid."));
                return;
            }
            // Ids are made here from the first 24 hex digits of a new GUID rather than assigned by
            // the App42 service.
            string id = Guid.NewGuid().ToString("N").Substring(0, 24);
            Docs(dbName, collectionName).Add(new KeyValuePair<string, string>(id, json));
            Reply(dbName, collectionName, id, json, callback);
        }

        public void FindDocumentById(string dbName, string collectionName, string docId, App42CallBack callback)
        {
            List<KeyValuePair<string, string>> docs = Docs(dbName, collectionName);
            int i = IndexOf(docs, docId);
            if (i < 0)
            {
                callback.OnException(NotFound(dbName, collectionName, docId));
                return;
            }
            Reply(dbName, collectionName, docId, docs[i].Value, callback);
        }

        public void FindDocumentsByQuery(string dbName, string collectionName, Query query, App42CallBack callback)
        {
            Storage storage = new Storage(dbName, collectionName);
            foreach (KeyValuePair<string, string> doc in Docs(dbName, collectionName))
            {
                if (query.Matches(JsonNode.Parse(doc.Value).AsObject()))
                {
                    storage.GetJsonDocList().Add(new Storage.JSONDocument(doc.Key, doc.Value));
                }
            }
            if (storage.GetJsonDocList().Count == 0)
            {
                callback.OnException(new App42Exception(404, 2600, "No document in collection '" + collectionName + "' matches the query."));
                return;
            }
            callback.OnSuccess(storage);
        }

        public void UpdateDocumentByDocId(string dbName, string collectionName, string docId, string json, App42CallBack callback)
        {
            List<KeyValuePair<string, string>> docs = Docs(dbName, collectionName);
            int i = IndexOf(docs, docId);
            if (i < 0)
            {
                callback.OnException(NotFound(dbName, collectionName, docId));
                return;
            }
            if (!IsObject(json))
            {
                callback.OnException(new App42Exception(400, 1400, "Passed JSON string '" + json + "' is not valid."));
                return;
            }
            docs[i] = new KeyValuePair<string, string>(docId, json);
            Reply(dbName, collectionName, docId, json, callback);
        }

        public void DeleteDocumentById(string dbName, string collectionName, string docId, App42CallBack callback)
        {
            List<KeyValuePair<string, string>> docs = Docs(dbName, collectionName);
            int i = IndexOf(docs, docId);
            if (i < 0)
            {
                callback.OnException(NotFound(dbName, collectionName, docId));
                return;
            }
            docs.RemoveAt(i);
            callback.OnSuccess(new App42Response());
        }

        private static List<KeyValuePair<string, string>> Docs(string dbName, string collectionName)
        {
            string key = dbName + "/" + collectionName;
            List<KeyValuePair<string, string>> docs;
            if (!Collections.TryGetValue(key, out docs))
            {
                docs = new List<KeyValuePair<string, string>>();
                Collections[key] = docs;
            }
            return docs;
        }

        private static int IndexOf(List<KeyValuePair<string, string>> docs, string docId)
        {
            return docs.FindIndex(d => d.Key == docId);
        }

        private static App42Exception NotFound(string dbName, string collectionName, string docId)
        {
            return new App42Exception(404, 2600, "Document by id '" + docId + "' does not exist in '" + dbName + "/" + collectionName + "'.");
        }

        private static bool IsObject(string json)
        {
            try
            {
                return JsonNode.Parse(json ?? string.Empty) is JsonObject;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        private static void Reply(string dbName, string collectionName, string docId, string json, App42CallBack callback)
        {
            Storage storage = new Storage(dbName, collectionName);
            storage.GetJsonDocList().Add(new Storage.JSONDocument(docId, json));
            callback.OnSuccess(storage);
        }
    }
}

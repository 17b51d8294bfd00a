// Stands in for the Bmob cloud database SDK (cn.bmob.*): a small working table store kept in a JSON file under
// Application.persistentDataPath; finds, creates and updates are answered on the main thread in a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using cn.bmob.io;
using cn.bmob.response;
using cn.bmob.v3;
using UnityEngine;

namespace cn.bmob.api
{
    public class BmobUnity : MonoBehaviour
    {
        readonly List<Action> _answers = new List<Action>();
        JsonObject _tables;

        string FilePath => Path.Combine(Application.persistentDataPath, "bmob.json");

        JsonArray Table(string name)
        {
            if (_tables == null)
                _tables = File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();
            if (!(_tables[name] is JsonArray table))
                _tables[name] = table = new JsonArray();
            return table;
        }

        void Save() => File.WriteAllText(FilePath, _tables.ToJsonString());

        static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

        public void Find<T>(string tableName, BmobQuery query, Action<QueryCallbackData<T>, Exception> callback) where T : BmobTable, new()
        {
            var results = query.Apply(Table(tableName).Select(n => (JsonObject)n)).Select(row =>
            {
                var item = new T();
                item.readFields(new BmobInput(row));
                return item;
            }).ToList();
            _answers.Add(() => callback(new QueryCallbackData<T> { results = results }, null));
        }

        public void Count<T>(string tableName, BmobQuery query, Action<CountCallbackData, Exception> callback) where T : BmobTable, new()
        {
            int count = query.Apply(Table(tableName).Select(n => (JsonObject)n), true).Count();
            _answers.Add(() => callback(new CountCallbackData { count = count }, null));
        }

        public void Create(string tableName, BmobTable data, Action<CreateCallbackData, Exception> callback)
        {
            var row = new JsonObject();
            data.write(new BmobOutput(row), true);
            string objectId = Guid.NewGuid().ToString("N").Substring(0, 10), createdAt = Now();
            row["objectId"] = objectId;
            row["createdAt"] = createdAt;
            Table(tableName).Add(row);
            Save();
            _answers.Add(() => callback(new CreateCallbackData { objectId = objectId, createdAt = createdAt }, null));
        }

        public void Update(string tableName, string objectId, BmobTable data, Action<UpdateCallbackData, Exception> callback)
        {
            var row = Table(tableName).Select(n => (JsonObject)n).FirstOrDefault(r => (string)r["objectId"] == objectId);
            if (row == null)
            {
                _answers.Add(() => callback(null, new Exception("object not found: " + objectId)));
                return;
            }
            data.write(new BmobOutput(row), false);
            string updatedAt = Now();
            row["updatedAt"] = updatedAt;
            Save();
            _answers.Add(() => callback(new UpdateCallbackData { updatedAt = updatedAt }, null));
        }

        void Update()
        {
            var answers = _answers.ToArray();
            _answers.Clear();
            foreach (var answer in answers)
                answer();
        }
    }
}

namespace cn.bmob.v3
{
    public class BmobQuery
    {
        readonly List<(string key, JsonNode value)> _equals = new List<(string, JsonNode)>();
        readonly List<(string key, double value)> _atLeast = new List<(string, double)>();
        string _descending;
        int _limit = 100;

        public BmobQuery WhereEqualTo(string key, object value)
        {
            _equals.Add((key, BmobOutput.ToNode(value)));
            return this;
        }

        public BmobQuery WhereGreaterThanOrEqualTo(string key, object value)
        {
            _atLeast.Add((key, Convert.ToDouble(value)));
            return this;
        }

        public BmobQuery OrderByDescending(string key)
        {
            _descending = key;
            return this;
        }

        public BmobQuery Limit(int limit)
        {
            _limit = limit;
            return this;
        }

        internal IEnumerable<JsonObject> Apply(IEnumerable<JsonObject> rows, bool all = false)
        {
            rows = rows.Where(r => _equals.All(e => JsonNode.DeepEquals(r[e.key], e.value)) && _atLeast.All(a => r[a.key] != null && r[a.key].GetValue<double>() >= a.value));
            // Ordering here is numeric only: a string in the sort field makes GetValue<double>
            // throw, whereas the Bmob service can also sort by text and date fields such as
            // createdAt.
            if (_descending != null)
                rows = rows.OrderByDescending(r => r[_descending] == null ? double.MinValue : r[_descending].GetValue<double>());
            return all ? rows : rows.Take(_limit);
        }
    }
}

namespace cn.bmob.response
{
    public class QueryCallbackData<T> { public List<T> results; }
    public class CreateCallbackData { public string objectId; public string createdAt; }
    public class UpdateCallbackData { public string updatedAt; }
    public class CountCallbackData { public int count; }
}

namespace cn.bmob.io
{
    public class BmobDouble
    {
        readonly double _value;
        public BmobDouble(double value) { _value = value; }
        public double Get() => _value;
        public static implicit operator BmobDouble(double value) => new BmobDouble(value);
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class BmobInput
    {
        readonly JsonObject _row;
        internal BmobInput(JsonObject row) { _row = row; }
        public string getString(string key) => _row[key]?.GetValue<string>();
        public BmobDouble getDouble(string key) => new BmobDouble(_row[key]?.GetValue<double>() ?? 0);
    }

    public class BmobOutput
    {
        readonly JsonObject _row;
        internal BmobOutput(JsonObject row) { _row = row; }
        public void Put(string key, object value) => _row[key] = ToNode(value);

        internal static JsonNode ToNode(object value)
        {
            if (value is BmobDouble d) return JsonValue.Create(d.Get());
            if (value is string s) return JsonValue.Create(s);
            return value == null ? null : JsonValue.Create(Convert.ToDouble(value));
        }
    }

    public class BmobTable
    {
        public string objectId { get; set; }
        public string createdAt { get; set; }

        public virtual void readFields(BmobInput input)
        {
            objectId = input.getString("objectId");
            createdAt = input.getString("createdAt");
        }

        public virtual void write(BmobOutput output, bool all) { }
    }
}

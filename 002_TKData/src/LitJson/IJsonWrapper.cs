using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;

namespace LitJson
{
    /// <summary>
    /// IsField tells whether Info holds a field or a property, which decides how the member is read
    /// and written.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }

    /// <summary>
    /// Implements both list and dictionary interfaces so one wrapper can hold a JSON array or
    /// object. The Is* properties tell which one it holds.
    /// </summary>
    public interface IJsonWrapper : IList, ICollection, IEnumerable, IOrderedDictionary, IDictionary
    {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }
        bool GetBoolean();
        double GetDouble();
        int GetInt();
        JsonType GetJsonType();
        long GetLong();
        string GetString();
        void SetBoolean(bool val);
        void SetDouble(double val);
        void SetInt(int val);
        void SetJsonType(JsonType type);
        void SetLong(long val);
        void SetString(string val);
        string ToJson();
        void ToJson(JsonWriter writer);
    }
}

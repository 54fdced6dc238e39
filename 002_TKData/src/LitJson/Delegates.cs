using System;
using LitJson;

namespace LitJson
{
	public delegate IJsonWrapper WrapperFactory ();
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
	/// <summary>
	/// Internal non-generic counterparts that take and return object instead of typed values.
	/// </summary>
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
	internal delegate object ImporterFunc (object input);
}

namespace TKData
{
    /// <summary>
    /// 解析网络数据的委托
    /// </summary>
    public delegate System.Object NetResponseAnalyze<T>(LitJson.JsonData data, T value);

}

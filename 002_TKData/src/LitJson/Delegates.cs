using System;
using LitJson;

namespace TKData
{
    /// <summary>
    /// 解析网络数据的委托
    /// </summary>
    public delegate System.Object NetResponseAnalyze<T>(LitJson.JsonData data, T value);

}

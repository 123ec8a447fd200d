/*
 * Deep-copies an object graph by serializing it with BinaryFormatter into memory and reading it
 * back, so the result shares no references with the source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


/// <summary>
/// 赋值复制的帮助类
/// </summary>
public class Clone
{

    /// <summary>
    /// 对象的深拷贝
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source"></param>
    /// <returns></returns>
    public static T DeepCopy<T>(T source)
    {
        // This checks the static type T before the null check, so even a null source of a
        // non-serializable type throws. Nested field types must be serializable too, or Serialize
        // throws.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException(" 数据应该可序列化~~~~~~~~~~~~~~~~~~~", "source");
        }
        if (object.ReferenceEquals(source, null))
        {
            return default(T);
        }
        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            // Rewinds to the start so Deserialize reads what was just written.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }
}

/*
 * Holds a path, a base URL and query pairs, percent-encoding every UTF-8 byte of each key and
 * value.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class URL
{
    public string baseUrl;
    public string path;
    public Dictionary<string, string> query;

    public URL(string path, string baseUrl)
    {
        this.path = path;
        this.baseUrl = baseUrl;
        query = new Dictionary<string, string>();
    }

    public void setQuery(string key, string val)
    {
        // Dictionary.Add throws on a repeated encoded key.
        query.Add(encodeURI(key), encodeURI(val));
    }

    public static string encodeURI(string str)
    {
      StringBuilder stringBuilder = new StringBuilder();
      byte[] bytes = Encoding.UTF8.GetBytes(str);
      for (int i = 0; i < bytes.Length; i++)
      {
        // Every byte is escaped, letters too, in lowercase hex, so "a b" becomes "%61%20%62".
        stringBuilder.Append("%" + Convert.ToString(bytes[i], 16).PadLeft(2, '0'));
      }
      return Convert.ToString(stringBuilder);
    }
}

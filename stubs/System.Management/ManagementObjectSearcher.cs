// スタンドイン: Windows の WMI (System.Management) の代わりです。
// Mono の System.Management は NotImplementedException を投げるため、FMain が呼ぶメンバーだけをもちます。
// インスタンスは環境変数 WMI_INSTANCES が指すテキストファイルから読みます。1行に1インスタンスで、
// クラス名、続いて「プロパティ名=値」をタブ区切りで並べます。
namespace System.Management
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// 「SELECT a, b FROM Class」のクエリに答えるクラスです。
    /// </summary>
    public class ManagementObjectSearcher
    {
        private string mQuery;

        public ManagementObjectSearcher(string queryString)
        {
            this.mQuery = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match query = Regex.Match(this.mQuery, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            HashSet<string> props = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string prop in query.Groups[1].Value.Split(','))
            {
                props.Add(prop.Trim());
            }

            List<ManagementObject> list = new List<ManagementObject>();
            string path = Environment.GetEnvironmentVariable("WMI_INSTANCES");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new ManagementObjectCollection(list);
            }

            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split('\t');
                if (!string.Equals(fields[0], query.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // 選択されたプロパティだけをもつインスタンス
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 1; i < fields.Length; i++)
                {
                    int eq = fields[i].IndexOf('=');
                    if ((eq > 0) && props.Contains(fields[i].Substring(0, eq)))
                    {
                        // Values here are always strings, whereas WMI gives properties typed
                        // values such as integers or booleans.
                        values[fields[i].Substring(0, eq)] = fields[i].Substring(eq + 1);
                    }
                }
                list.Add(new ManagementObject(values));
            }
            return new ManagementObjectCollection(list);
        }
    }

    /// <summary>
    /// クエリの結果です。
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> mList;

        internal ManagementObjectCollection(List<ManagementObject> list)
        {
            this.mList = list;
        }

        public IEnumerator GetEnumerator()
        {
            return this.mList.GetEnumerator();
        }
    }

    /// <summary>
    /// WMI のインスタンス1つです。
    /// </summary>
    public class ManagementObject
    {
        private Dictionary<string, object> mValues;

        internal ManagementObject(Dictionary<string, object> values)
        {
            this.mValues = values;
        }

        // 無いプロパティは null
        public object GetPropertyValue(string propertyName)
        {
            object value;
            // A name that is not among the stored properties gives null in this stub, whereas the
            // real ManagementObject throws a ManagementException when the object has no such
            // property.
            this.mValues.TryGetValue(propertyName, out value);
            return value;
        }
    }
}

// Stands in for the Bmob cloud: the tables behind the REST API, kept as files under BMOB_DATA_PATH
// (default "BmobData" under the working folder), one JSON file of columns per row at table/objectId.
// An empty store starts from the rows shipped in stubs/cn/bmob/BmobData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using cn.bmob.exception;
using cn.bmob.io;
using cn.bmob.json;

namespace cn.bmob.http
{
    public class BmobCloud
    {
        private const string SEED_PREFIX = "stubs.cn.bmob.BmobData.";

        /// <summary>
        /// Adds a row with a new objectId; answers objectId and createdAt.
        /// </summary>
        public static Dictionary<string, object> Create(string table, Dictionary<string, object> columns)
        {
            string root = Root();
            string objectId;
            do
            {
                objectId = Guid.NewGuid().ToString("N").Substring(0, 10);
            } while (File.Exists(RowPath(root, table, objectId)));

            string now = Now();
            Dictionary<string, object> row = new Dictionary<string, object>();
            row["objectId"] = objectId;
            row["createdAt"] = now;
            row["updatedAt"] = now;
            foreach (KeyValuePair<string, object> column in columns)
            {
                row[column.Key] = column.Value;
            }
            Directory.CreateDirectory(Path.Combine(root, table));
            File.WriteAllText(RowPath(root, table, objectId), BmobJson.ToJson(row));

            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["objectId"] = objectId;
            reply["createdAt"] = now;
            return reply;
        }

        /// <summary>
        /// Sets the given columns of an existing row; answers updatedAt.
        /// </summary>
        public static Dictionary<string, object> Update(string table, string objectId, Dictionary<string, object> columns)
        {
            string root = Root();
            Dictionary<string, object> row = Read(root, table, objectId);
            string now = Now();
            foreach (KeyValuePair<string, object> column in columns)
            {
                row[column.Key] = column.Value;
            }
            row["updatedAt"] = now;
            File.WriteAllText(RowPath(root, table, objectId), BmobJson.ToJson(row));

            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["updatedAt"] = now;
            return reply;
        }

        /// <summary>
        /// All columns of a row, with objectId, createdAt and updatedAt.
        /// </summary>
        public static Dictionary<string, object> Get(string table, string objectId)
        {
            return Read(Root(), table, objectId);
        }

        private static Dictionary<string, object> Read(string root, string table, string objectId)
        {
            if (!IsId(objectId) || !File.Exists(RowPath(root, table, objectId)))
            {
                throw new BmobException(new Status(101, "object not found for " + objectId + "."));
            }
            return BmobJson.ToColumns(File.ReadAllText(RowPath(root, table, objectId)));
        }

        /// <summary>
        /// Ids are letters and digits only, so a typed id never leaves its table's folder.
        /// </summary>
        private static bool IsId(string objectId)
        {
            if (string.IsNullOrEmpty(objectId))
                return false;
            foreach (char c in objectId)
            {
                if (!char.IsAsciiLetterOrDigit(c))
                    return false;
            }
            return true;
        }

        private static string RowPath(string root, string table, string objectId)
        {
            return Path.Combine(root, table, objectId);
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// The store's folder, read from the environment on each request; seeded when missing or empty.
        /// </summary>
        private static string Root()
        {
            string root = Environment.GetEnvironmentVariable("BMOB_DATA_PATH");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Directory.GetCurrentDirectory(), "BmobData");
            }
            if (!Directory.Exists(root) || Directory.GetFileSystemEntries(root).Length == 0)
            {
                Assembly assembly = typeof(BmobCloud).Assembly;
                foreach (string name in assembly.GetManifestResourceNames())
                {
                    if (!name.StartsWith(SEED_PREFIX))
                        continue;
                    // "<table>.<objectId>": neither part holds a dot.
                    string[] parts = name.Substring(SEED_PREFIX.Length).Split('.');
                    Directory.CreateDirectory(Path.Combine(root, parts[0]));
                    using (Stream seed = assembly.GetManifestResourceStream(name))
                    using (FileStream file = File.Create(RowPath(root, parts[0], parts[1])))
                    {
                        seed.CopyTo(file);
                    }
                }
            }
            return root;
        }
    }
}

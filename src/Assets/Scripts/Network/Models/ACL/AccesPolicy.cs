/*
 * One access rule: an id with read and write flags, taken either from a JSON key-value pair or
 * given directly. In the pair form the key becomes the id and the "read" and "write" fields of the
 * value become the flags.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Network.Models.ACL
{
    public class AccesPolicy
    {
        public AccesPolicy(System.Collections.Generic.KeyValuePair<string, JSONObject> rootKv)
        {
            Id = rootKv.Key;
            Read = MyJsonHelper.GetBoolField(rootKv.Value, "read");
            Write = MyJsonHelper.GetBoolField(rootKv.Value, "write");
        }

        public AccesPolicy(string id, bool read, bool write)
        {
            Id = id;
            Read = read;
            Write = write;
        }
        public string Id { get; private set; }
        public bool Read { get; private set; }
        public bool Write { get; private set; }
    }
}

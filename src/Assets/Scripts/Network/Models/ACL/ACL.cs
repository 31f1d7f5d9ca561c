/*
 * Access control list built either from a JSON map of ids to read/write objects or from a ready
 * list of policies. Serialize writes it back in that same map shape.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Network.Models.ACL
{
    public class ACL
    {
        
        /// <summary>
        /// Each key becomes one policy's Id, and its value supplies the read and write flags.
        /// </summary>
        public ACL(Dictionary<string, JSONObject> dict)
        {
            Policies = new List<AccesPolicy>();
            foreach (KeyValuePair<string , JSONObject> kv in dict)
            {
                Policies.Add(new AccesPolicy(kv));
            }

        }

        /// <summary>
        /// Stores the given list as is; Serialize copes with it being null.
        /// </summary>
        public ACL(List<AccesPolicy> policies)
        {
            Policies = policies;
        }

        public List<AccesPolicy> Policies { get; private set; }

        public JSONObject Serialize()
        {
            // A null or empty policy list both serialize to an empty JSONObject. Otherwise each
            // policy adds a field named by its Id, holding a "read" and a "write" boolean.
            if (Policies != null && Policies.Count > 0)
            {
                JSONObject json = new JSONObject();
                foreach (var policy in Policies)
                {
                    json.AddField(policy.Id, new JSONObject(
                        new Dictionary<string, JSONObject>()
                        {
                            {"read", new JSONObject(policy.Read)},
                            {"write", new JSONObject(policy.Write)}
                        }
                    ));
                }
                return json;
            }

            return new JSONObject();
        }
    }
}

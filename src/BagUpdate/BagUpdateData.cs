/*
 * Holds the settings for a BAG update run: the service URL and token endpoint from app settings,
 * fixed credential values, and a password and secret. The password and secret are decoded from
 * encrypted app settings by StringFunctions.GetString, keyed by the string form of ClassGuid.
 * FromArguments sets only the XML path.
 */
using CYTETEC.Utility;
using System;
using System.Configuration;

namespace CYTETEC.BagUpdate
{
    public class BagUpdateData
    {
        private static readonly System.Guid ClassGuid = new System.Guid("00000000-0000-0000-0000-000000000000");

        public readonly string GeoServiceUrl;
        public readonly string TokenServiceEndpoint;
        public readonly string VastgoeddataUser;
        public readonly string VastgoeddataPassword;

        public readonly string VastgoeddataId;
        public readonly string VastgoeddataSecret;
        public readonly string VastgoeddataScopes;

        public string XmlPath { get; private set; }

        public static BagUpdateData FromArguments(string[] args)
        {
            // Takes the XML path from the second argument; with fewer than two arguments this
            // throws IndexOutOfRangeException.
            return new BagUpdateData
            {
                XmlPath = args[1],
            };
        }

        public BagUpdateData()
        {
            GeoServiceUrl = ConfigurationManager.AppSettings["GeoServiceUrl"];
            TokenServiceEndpoint = ConfigurationManager.AppSettings["TokenServiceEndpoint"];
            VastgoeddataUser = "sync.user@mail.example";
            // A missing or malformed encrypted setting makes decoding throw, so construction
            // fails.
            VastgoeddataPassword = StringFunctions.GetString(ConfigurationManager.AppSettings["VastgoeddataPassword"], ClassGuid.ToString());
            VastgoeddataId = "<CLIENT_ID>";
            VastgoeddataSecret = StringFunctions.GetString(ConfigurationManager.AppSettings["VastgoeddataSecret"], ClassGuid.ToString());
            VastgoeddataScopes = "2dgeoservice";
        }
    }
}

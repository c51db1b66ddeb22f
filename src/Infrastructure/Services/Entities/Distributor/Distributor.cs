/*
 * Json.NET shapes for distributor records and a counted list of them; properties whose JSON keys
 * contain underscores get explicit mappings, and the rest bind by matching name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QualaFen.Portable.Infrastructure.Services.Entities.Distributor
{
    public class Distributor
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Maps the JSON key short_name, which would not bind to ShortName by name matching alone
        /// because of the underscore.
        /// </summary>
        [JsonProperty(PropertyName = "short_name")]
        public string ShortName { get; set; }

        public string Address { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }

        [JsonProperty(PropertyName = "phone_nr")]
        public string PhoneNr { get; set; }

        [JsonProperty(PropertyName = "fax_nr")]
        public string FaxNr { get; set; }

        public string Website { get; set; }
        public string Email { get; set; }
        
        [JsonProperty(PropertyName = "logo_url")]
        public string LogoUrl { get; set; }
    }

    public class DistributorCollection
    {
        public int Count { get; set; }
        public List<Distributor> Items { get; set; }
    }
}

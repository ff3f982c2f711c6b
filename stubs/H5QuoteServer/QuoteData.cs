// Data of the quote-server stand-in, read from a JSON file (quotedata.json): app keys, users, and the
// message template (fields and functions) sent to the SDK at login. New kinds of data are new
// properties here and new arrays in the file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace H5QuoteServer
{
    internal sealed class AppKeyData
    {
        public string Key { get; set; }
        public string Secret { get; set; }
    }

    internal sealed class UserData
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
        public string AuthId { get; set; }
        public string Auth { get; set; }
    }

    /// <summary>A field of the template; Type is one type name, or several joined by commas for a field of several members.</summary>
    internal sealed class FieldData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    internal sealed class FunctionData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
    }

    internal sealed class QuoteData
    {
        public string ServerName { get; set; }
        public List<AppKeyData> AppKeys { get; set; } = new List<AppKeyData>();
        public List<UserData> Users { get; set; } = new List<UserData>();
        public List<FieldData> Fields { get; set; } = new List<FieldData>();
        public List<FunctionData> Functions { get; set; } = new List<FunctionData>();
        public List<MarketData> Markets { get; set; } = new List<MarketData>();
        public List<ProductData> Products { get; set; } = new List<ProductData>();
        /// <summary>Milliseconds between price moves of each product.</summary>
        public int TickMs { get; set; } = 500;

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true
        };

        public static T Load<T>(string path)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), Json);
        }
    }

    /// <summary>H5QuoteServer.json: the port to listen on (0 takes a free one) and the data file.</summary>
    internal sealed class ServerSettings
    {
        public int Port { get; set; }
        public string DataFile { get; set; } = "quotedata.json";
    }
}

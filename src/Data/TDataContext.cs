/*
 * Opens the LINQ to SQL database named by connection string "yyt", choosing the ADO.NET provider
 * from that entry's providerName, and exposes the sensitive-word table for queries.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;

namespace Selravan.YouYTube.Data
{
    /// <summary>
    /// The database of connection string "yyt", through the provider its providerName names.
    /// </summary>
    public class TDataContext : DataContext
    {
        public TDataContext()
            : base(CreateConnection(ConfigurationManager.ConnectionStrings["yyt"]))
        {
        }

        public Table<TSensitiveWord> TSensitiveWords
        {
            get { return GetTable<TSensitiveWord>(); }
        }

        private static DbConnection CreateConnection(ConnectionStringSettings settings)
        {
            // A missing "yyt" entry gives null settings and so a NullReferenceException here, and
            // a provider name that is not registered makes GetFactory throw.
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }
    }
}

/*
 * Makes Entity Framework 6 use SQLite. A DbConfiguration subclass adds a resolver that answers
 * EF's requests for the provider invariant name, the provider factory and the factory resolver
 * with SQLite singletons. Any other service type goes to the SQLite EF6 provider factory.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite.EF6;

namespace Database.Model.Config
{
    public class GTDbConfiguration : DbConfiguration
    {
        public GTDbConfiguration()
        {
            // Registers the resolver for every context that uses this configuration.
            AddDependencyResolver(new GTSQLiteDbDependencyResolver());
        }
    }

    public class GTSQLiteDbDependencyResolver : IDbDependencyResolver
    {
        /// <summary>
        /// The key is ignored, so the answer depends only on the requested type.
        /// </summary>
        public object GetService(Type type, object key)
        {
            if (type == typeof(IProviderInvariantName))
                return GTSQLiteProviderInvariantName.Instance;

            if (type == typeof(global::System.Data.Common.DbProviderFactory))
                return SQLiteProviderFactory.Instance;

            if (type == typeof(IDbProviderFactoryResolver))
                return GTSQLiteDbProviderFactoryResolver.Instance;

            // Any other type goes to the SQLite factory's own GetService, which may return null.
            return SQLiteProviderFactory.Instance.GetService(type);
        }

        public IEnumerable<object> GetServices(Type type, object key)
        {
            // Yields zero or one service, and nothing when GetService returned null.
            var service = GetService(type, key);
            if (service != null)
                yield return service;
        }
    }

    public class GTSQLiteProviderInvariantName : IProviderInvariantName
    {
        /// <summary>
        /// The invariant name by which EF identifies this provider.
        /// </summary>
        public const string ProviderName = "System.Data.SQLite.EF6";

        public static readonly GTSQLiteProviderInvariantName Instance = new GTSQLiteProviderInvariantName();

        public string Name => ProviderName;

        private GTSQLiteProviderInvariantName()
        {
        }
    }

    /// <summary>
    /// Gives EF the provider factory of a connection: SQLite for the database files, EF's own
    /// for entity connections.
    /// </summary>
    public sealed class GTSQLiteDbProviderFactoryResolver : IDbProviderFactoryResolver
    {
        public static readonly GTSQLiteDbProviderFactoryResolver Instance = new GTSQLiteDbProviderFactoryResolver();

        private GTSQLiteDbProviderFactoryResolver()
        {
        }

        /// <summary>
        /// Plain SQLite connections get the SQLite EF6 factory and entity connections get EF's own
        /// factory; any other connection type gets null.
        /// </summary>
        public global::System.Data.Common.DbProviderFactory ResolveProviderFactory(global::System.Data.Common.DbConnection connection) =>
            connection switch
            {
                global::System.Data.SQLite.SQLiteConnection => SQLiteProviderFactory.Instance,
                EntityConnection => EntityProviderFactory.Instance,
                _ => null
            };
    }
}

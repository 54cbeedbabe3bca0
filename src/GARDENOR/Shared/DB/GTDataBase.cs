/*
 * Provides a single shared database object that writes entity records through Entity Framework and
 * resolves system environment records from cached tables. Save and Delete run only when the
 * command-line arguments contain the "gardenor:admin" key. Each write holds the semaphore from
 * GTDataBaseRead, finds the matching DbSet by reflection in GetEntity, resets that type's cache
 * and locates the stored row with FindEntity before changing and saving it. The environment
 * lookups go from a computer or user name to its group, then to the group's IntSystemEnvId, then
 * to GetSystemEnv.
 */
using System;
using System.Collections;
using System.Data.Entity;
using System.Linq;
using Shared;
using Shared.DB.Model;


namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// The private constructor leaves the static Instance field as the only object of this class,
    /// and GetInstance returns it.
    /// </summary>
    public sealed class GTDataBase : GTDataBaseDelete
    {
        // Static holder for the single instance
        private static readonly GTAbstractDataBase Instance = new GTDataBase();

        // To prevent instantiation from other classes, implement private constructor
        private GTDataBase()
        {
        }

        //----------------------------------------------------------------------------------
        public override void Delete<I>(I content)
        //----------------------------------------------------------------------------------
        {
            // Without the admin key the delete is skipped silently and throws no exception.
            if (!GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:admin"))
                return;

            try
            {
                // Taking the semaphore shared with GTDataBaseRead keeps this delete from running
                // at the same time as other code that uses it. The finally block releases it on
                // every path, including the early return below.
                GTDataBaseRead.Semaphore.Wait();

                //  Create table object from given database object
                IEnumerable table = GetEntity<I>(content.GetType());

                // Flush any previously read database, this will ensure
                // cache synchronization with database is stable.
                ResetCache<I>(content.GetType());

                //  Find previously existing record entity in  associated database entity table  
                object finditem = FindEntity(table, content);

                // When no row equals the content, nothing is marked and SaveChanges is not called.
                if (finditem == null)
                {
                    return;
                }

                // Change Entity state
                Entities.Entry(finditem).State = EntityState.Deleted;
                // Any exception here is caught below and logged, not rethrown, so the caller
                // cannot tell whether the delete happened.
                Entities.SaveChanges();

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                GTDataBaseRead.Semaphore.Release();
            }
        }
        //----------------------------------------------------------------------------------
        public static IGTDataBaseCache GetCacheCreate()
        //----------------------------------------------------------------------------------
        {
            return GTDataBaseCacheQuery.CacheManager;
        }

        //----------------------------------------------------------------------------------
        public static IGTDataBase GetInstance()
        //----------------------------------------------------------------------------------
        {
            return Instance;

        }
        
        //----------------------------------------------------------------------------------
        public override I GetSystemEnv<I>(long id)
        //----------------------------------------------------------------------------------
        {
            // Reads from the cache, not the database, and returns null when no cached record has
            // this Id.
            return GetCache<I>().FirstOrDefault(x => x.Id == id);
        }
        
        //----------------------------------------------------------------------------------
        public override I GetSystemEnvForComputer<I>(string machineName)
        //----------------------------------------------------------------------------------
        {
            // The name match ignores case, so "pc01" matches "PC01". If more than one name
            // matches, the first in cache order is used.
            GTComputerEntity cmp = (from x in Cache.TblComputerDto where string.Equals(x.TxtComputerName , machineName, StringComparison.OrdinalIgnoreCase) select x).FirstOrDefault();
            if (cmp == null)
                return null;

            // The ?. operator makes a missing group and a group with no IntSystemEnvId both end in
            // null.
            long? CmpGrpId = (from x in Cache.TblComputergroupDto where x.IntComputerGroupId == cmp.IntComputerGroupId select x).FirstOrDefault()?.IntSystemEnvId;
            if (!CmpGrpId.HasValue)
                return null;

            return GetSystemEnv<I>(CmpGrpId.Value);
        }

        //----------------------------------------------------------------------------------
        public override I GetSystemEnvForUser<I>(string userName)
        //----------------------------------------------------------------------------------
        {
            // Works like the computer lookup, going from user to user group to system environment,
            // with the same case-insensitive name match.
            GTUserEntity usr = (from x in Cache.TblUserDto where string.Equals(x.TxtUserName, userName, StringComparison.OrdinalIgnoreCase) select x).FirstOrDefault();
            if (usr == null) 
                return null;

            long? UsrGrpId = (from x in Cache.TblUsergroupDto where x.IntUserGroupId == usr.IntUserGroupId select x).FirstOrDefault()?.IntSystemEnvId;
            if (!UsrGrpId.HasValue) 
                return null;

            return GetSystemEnv<I>(UsrGrpId.Value);
        }

        //----------------------------------------------------------------------------------
        public override I Save<I>(I content)
        //----------------------------------------------------------------------------------
        {
                // Returning content unchanged here, and also after a logged failure, means the
                // return value never shows whether anything was written.
                if (!GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:admin"))
                    return content;

                try
                {
                    GTDataBaseRead.Semaphore.Wait();

                    //  Create table object from given database object
                    IEnumerable table = GetEntity<I>(content.GetType());

                    // Flush any previously read database, this will ensure
                    // cache synchronization with database is stable.
                    ResetCache<I>(content.GetType());

                    //  Find previously existing record entity in  associated database entity table  
                    object finditem = FindEntity<I>(table, content);

                    // Not found, so add new
                    if (finditem == null)
                    {
                        // Uses the runtime type, not I, so a derived entity is added to the set
                        // for its concrete class.
                        Type t = content.GetType();
                        Entities.Set(t).Add(content);
                        Entities.SaveChanges();
                        return content;
                    }

                    // Update from given record
                    Entities.Entry(finditem).CurrentValues.SetValues(content);
                    Entities.SaveChanges();
                    return content;

                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    return content;
                }
                finally
                {
                    GTDataBaseRead.Semaphore.Release();
                }
        }

        //----------------------------------------------------------------------------------
        private object FindEntity<I>(IEnumerable table, I content) where I : class
        //----------------------------------------------------------------------------------
        {
            // Enumerates the set until the first row for which content.Equals returns true. A
            // match therefore depends on how the entity type defines Equals.
            foreach (var row in table)
            {
                if (content.Equals(row))
                    return row;
            }
            return null;
        }

        //----------------------------------------------------------------------------------
        private IEnumerable GetEntity<T>(Type type) where T : class
        //----------------------------------------------------------------------------------
        {
            // Scans the properties of the context object for the one that exposes the wanted
            // table.
            var PropertyInfos = Entities.GetType().GetProperties();
            IEnumerable table = null;
            foreach (var property in PropertyInfos)
            {
                var firstGenericeType = property.PropertyType.GenericTypeArguments.FirstOrDefault();
                // Takes the first property whose type accepts DbSet<T>, or whose first generic
                // argument accepts the runtime type. For example, a DbSet<GTUserEntity> property
                // matches for GTUserEntity content.
                if (((property.PropertyType.IsAssignableFrom(typeof(DbSet<T>)) || ((firstGenericeType != null) && (firstGenericeType.IsAssignableFrom(type))))))
                {
                    try
                    {
                        table = (IEnumerable)property.GetValue(Entities);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                        // If reading this property fails, the search goes on to the next candidate
                        // instead of stopping.
                        continue;
                    }
                    break;
                }
            }

            //Try searching once again. Here instead of comparing generic type, the interfaces of the DbSet's element type are compared
            if (table == null)
            {
                // The second pass picks a set whose element type implements T. This covers T being
                // an interface rather than the entity class.
                foreach (var prop in PropertyInfos)
                {
                    var firstGenericeType = prop.PropertyType.GenericTypeArguments.FirstOrDefault();
                    var interfaces = firstGenericeType?.GetInterfaces() ?? Array.Empty<Type>();
                    if (!interfaces.Contains(typeof(T)))
                        continue;

                    try
                    {
                        table = (IEnumerable)prop.GetValue(Entities);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                        continue;
                    }
                    break;
                }
            }
            // Returns null when neither pass finds a readable matching property.
            return table;
        }
    }
}

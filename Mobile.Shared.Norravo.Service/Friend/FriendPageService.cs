/*
 * Supplies only the favorite phone contacts, reading the PhoneContactEntity table through the
 * shared SQLite connection, with a retry after CreateTable.
 */
using System;
using System.Collections.Generic;

using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.Friend
{
    public class FriendPageService : IFriendPageService
    {
        public ISqlService SqlService { get; set; }

        public FriendPageService(ISqlService sqlService)
        {
            SqlService = sqlService;
        }

        /// <summary>
        /// Filters on IsFavorite = 1, the integer sqlite-net stores for true; if the query throws,
        /// it creates the table and retries, then falls back to an empty list.
        /// </summary>
        public List<PhoneContactEntity> GetPhoneContactEntities()
        {
            try
            {
                return SqlService.DbContext.Query<PhoneContactEntity>("SELECT * FROM PhoneContactEntity WHERE IsFavorite = 1");
            }
            catch (Exception)
            {
                try
                {
                    SqlService.DbContext.CreateTable<PhoneContactEntity>();
                    return SqlService.DbContext.Query<PhoneContactEntity>("SELECT * FROM PhoneContactEntity WHERE IsFavorite = 1");
                }
                catch (Exception)
                {
                    // swallow
                }
            }

            return new List<PhoneContactEntity>();
        }
    }
}

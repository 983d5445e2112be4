/*
 * Supplies every stored phone contact for the contact selection step, reading the
 * PhoneContactEntity table through the shared SQLite connection.
 */
using System;
using System.Collections.Generic;

using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Entry;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.Entry
{
    public class SelectionPhoneContactService : ISelectionPhoneContactService
    {
        public ISqlService SqlService { get; set; }

        public SelectionPhoneContactService(ISqlService sqlService)
        {
            SqlService = sqlService;
        }

        /// <summary>
        /// Returns all rows with no filter; if the query throws, it creates the table and queries
        /// again, and falls back to an empty list when that also throws.
        /// </summary>
        public List<PhoneContactEntity> GetPhoneContactEntities()
        {
            try
            {
                return SqlService.DbContext.Query<PhoneContactEntity>("SELECT * FROM PhoneContactEntity");
            }
            catch (Exception)
            {
                try
                {
                    SqlService.DbContext.CreateTable<PhoneContactEntity>();
                    return SqlService.DbContext.Query<PhoneContactEntity>("SELECT * FROM PhoneContactEntity");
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

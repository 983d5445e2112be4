/*
 * Lists, saves and deletes phone contacts in the PhoneContactEntity table through the shared
 * SQLite connection. Reads and saves retry once after CreateTable when the first attempt throws,
 * so they work before the table exists; delete does not retry. Every write runs inside
 * InvokeSafety, which reports failure as false instead of throwing.
 */
using System;
using System.Collections.Generic;

using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.PhoneCall
{
    public class PhoneCallPageService : IPhoneCallPageService
    {
        public ISqlService SqlService { get; set; }

        public PhoneCallPageService(ISqlService sqlService)
        {
            SqlService = sqlService;
        }

        /// <summary>
        /// Returns all contacts with no filter, or an empty list when both query attempts throw.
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

        /// <summary>
        /// Id 0 is inserted as a new contact, and any other Id updates the existing row; returns
        /// true if the first attempt or the retry succeeds.
        /// </summary>
        public bool SavePhoneContactEntity(PhoneContactEntity item)
        {
            if (InvokeSafety(() =>
            {
                if (item.Id == 0)
                {
                    SqlService.DbContext.Insert(item);
                }
                else
                {
                    SqlService.DbContext.Update(item);
                }
            }))
            {
                return true;
            }

            // Reached only after the first attempt threw; creates the table, then repeats the
            // insert or update.
            return InvokeSafety(() =>
            {
                SqlService.DbContext.CreateTable<PhoneContactEntity>();

                if (item.Id == 0)
                {
                    SqlService.DbContext.Insert(item);
                }
                else
                {
                    SqlService.DbContext.Update(item);
                }
            });
        }

        /// <summary>
        /// Deletes the row with no table-creation retry; returns false if sqlite-net throws.
        /// </summary>
        public bool DeletePhoneContactEntity(PhoneContactEntity item)
        {
            return InvokeSafety(() => { SqlService.DbContext.Delete(item); });
        }

        /// <summary>
        /// Converts any exception from the action into false.
        /// </summary>
        bool InvokeSafety(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }
    }
}

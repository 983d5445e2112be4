/*
 * Reads and stores the single inactivity rule in the InactivityPhoneRule table through the shared
 * SqlService connection. The read and the save each try once, and on any exception call
 * CreateTable and try again, so a first run on a database without the table still works; a second
 * failure is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.Activity
{
    public class ActivityPageService : IActivityPageService
    {
        public ISqlService SqlService { get; set; }
        
        public ActivityPageService(ISqlService sqlService)
        {
            SqlService = sqlService;
        }
        
        /// <summary>
        /// Returns the first stored row, or a new default InactivityPhoneRule when the table is
        /// empty or both query attempts fail, so it never returns null.
        /// </summary>
        public InactivityPhoneRule GetInactivityPhoneRule()
        {
            var data = new List<InactivityPhoneRule>();

            try
            {
                data = SqlService.DbContext.Query<InactivityPhoneRule>("SELECT * FROM InactivityPhoneRule");
            }
            catch (Exception)
            {
                try
                {
                    // Runs only after the first query threw; creates the table from the
                    // InactivityPhoneRule mapping, then queries again.
                    SqlService.DbContext.CreateTable<InactivityPhoneRule>();
                    data = SqlService.DbContext.Query<InactivityPhoneRule>("SELECT * FROM InactivityPhoneRule");
                }
                catch (Exception)
                {
                    // swallow
                }
            }

            return data?.FirstOrDefault() ?? new InactivityPhoneRule();
        }

        /// <summary>
        /// Inserts when Id is 0 and updates otherwise; returns true if either the first attempt or
        /// the retry after CreateTable succeeds.
        /// </summary>
        public bool SaveInactivityPhoneRule(InactivityPhoneRule item)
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

            return InvokeSafety(() =>
            {
                SqlService.DbContext.CreateTable<InactivityPhoneRule>();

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
        /// Runs the action and turns any exception into false, so callers see the outcome only as a
        /// bool.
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

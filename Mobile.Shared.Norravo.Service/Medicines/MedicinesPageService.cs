/*
 * Stores medicine reminder rules in SQLite and keeps the alarm schedule in step with each change.
 * Saves and deletes write the row first and then call IAlarmScheduleService, all inside
 * InvokeSafety, so an exception from either step becomes a false result. Reads and saves retry
 * once after CreateTable when the first attempt throws, so they work before the table exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.Medicines
{
    public class MedicinesPageService : IMedicinesPageService
    {
        public IAlarmScheduleService AlarmScheduleService { get; set; }
        public ISqlService SqlService { get; set; }

        public MedicinesPageService(ISqlService sqlService, IAlarmScheduleService alarmScheduleService)
        {
            SqlService = sqlService;
            AlarmScheduleService = alarmScheduleService;
        }

        /// <summary>
        /// Returns all rows, or an empty list when both query attempts throw.
        /// </summary>
        public List<MedicineRemindRule> GetMedicineRemindRules()
        {
            try
            {
                return SqlService.DbContext.Query<MedicineRemindRule>("SELECT * FROM MedicineRemindRule");
            }
            catch (Exception)
            {
                try
                {
                    SqlService.DbContext.CreateTable<MedicineRemindRule>();
                    return SqlService.DbContext.Query<MedicineRemindRule>("SELECT * FROM MedicineRemindRule");
                }
                catch (Exception)
                {
                    // swallow
                }
            }

            return new List<MedicineRemindRule>();
        }

        /// <summary>
        /// Id 0 means a new row and is inserted; any other Id is updated and the schedule is first
        /// called with true. Both paths end with a call passing false, so an update makes two
        /// schedule calls and an insert makes one.
        /// </summary>
        public bool SaveMedicineRemindRule(MedicineRemindRule item)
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
                    AlarmScheduleService.ScheduleMedicineRemindRule(item, true);
                }

                AlarmScheduleService.ScheduleMedicineRemindRule(item, false);
            }))
            {
                return true;
            }

            // Reached only when the first attempt threw; repeats the same steps after creating the
            // table.
            return InvokeSafety(() =>
            {
                SqlService.DbContext.CreateTable<MedicineRemindRule>();

                if (item.Id == 0)
                {
                    SqlService.DbContext.Insert(item);
                }
                else
                {
                    SqlService.DbContext.Update(item);
                    AlarmScheduleService.ScheduleMedicineRemindRule(item, true);
                }

                AlarmScheduleService.ScheduleMedicineRemindRule(item, false);
            });
        }

        /// <summary>
        /// Deletes the row, then calls the schedule with true, as an update does before
        /// rescheduling; there is no table-creation retry.
        /// </summary>
        public bool DeleteMedicineRemindRule(MedicineRemindRule item)
        {
            return InvokeSafety(() =>
            {
                SqlService.DbContext.Delete(item);
                AlarmScheduleService.ScheduleMedicineRemindRule(item, true);
            });
        }

        /// <summary>
        /// Turns any exception from the action into false; true means it ran to the end.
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

        /// <summary>
        /// Loads every rule and returns the one with the given Id, or null when none matches or the
        /// list came back empty.
        /// </summary>
        public MedicineRemindRule GetMedicineRemindRuleById(int medicineRemindRuleId)
        {
            return GetMedicineRemindRules()?.FirstOrDefault(x => x.Id == medicineRemindRuleId);
        }
    }
}

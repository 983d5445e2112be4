/*
 * Stores doctor meeting reminder rules in SQLite and keeps the alarm schedule in step with each
 * change. Saves and deletes write the row first and then call IAlarmScheduleService, all inside
 * InvokeSafety, so an exception from either step becomes a false result. Reads and saves retry
 * once after CreateTable when the first attempt throws, which lets them run on a database that
 * lacks the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.Doctor
{
    public class DoctorPageService : IDoctorPageService
    {
        public IAlarmScheduleService AlarmScheduleService { get; set; }
        public ISqlService SqlService { get; set; }

        public DoctorPageService(ISqlService sqlService, IAlarmScheduleService alarmScheduleService)
        {
            SqlService = sqlService;
            AlarmScheduleService = alarmScheduleService;
        }

        /// <summary>
        /// Returns all rows, or an empty list when both query attempts throw.
        /// </summary>
        public List<DoctorMeetingRemindRule> GetDoctorMeetingRemindRules()
        {
            try
            {
                return SqlService.DbContext.Query<DoctorMeetingRemindRule>("SELECT * FROM DoctorMeetingRemindRule");
            }
            catch (Exception)
            {
                try
                {
                    SqlService.DbContext.CreateTable<DoctorMeetingRemindRule>();
                    return SqlService.DbContext.Query<DoctorMeetingRemindRule>("SELECT * FROM DoctorMeetingRemindRule");
                }
                catch (Exception)
                {
                    // swallow
                }
            }

            return new List<DoctorMeetingRemindRule>();
        }

        /// <summary>
        /// Id 0 means a new row and is inserted; any other Id is updated and the schedule is first
        /// called with true. Either way it ends with a call passing false, so an update makes two
        /// schedule calls and an insert makes one.
        /// </summary>
        public bool SaveDoctorMeetingRemindRule(DoctorMeetingRemindRule item)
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
                    AlarmScheduleService.ScheduleDoctorMeetingRemindRule(item, true);
                }

                AlarmScheduleService.ScheduleDoctorMeetingRemindRule(item, false);
            }))
            {
                return true;
            }

            // Reached only when the first attempt threw; repeats the same steps after creating the
            // table.
            return InvokeSafety(() =>
            {
                SqlService.DbContext.CreateTable<DoctorMeetingRemindRule>();

                if (item.Id == 0)
                {
                    SqlService.DbContext.Insert(item);
                }
                else
                {
                    SqlService.DbContext.Update(item);
                    AlarmScheduleService.ScheduleDoctorMeetingRemindRule(item, true);
                }

                AlarmScheduleService.ScheduleDoctorMeetingRemindRule(item, false);
            });
        }

        /// <summary>
        /// Deletes the row, then calls the schedule with true, the same flag an update passes
        /// before rescheduling; there is no table-creation retry.
        /// </summary>
        public bool DeleteDoctorMeetingRemindRule(DoctorMeetingRemindRule item)
        {
            return InvokeSafety(() =>
            {
                SqlService.DbContext.Delete(item);
                AlarmScheduleService.ScheduleDoctorMeetingRemindRule(item, true);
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
        /// Loads every rule and picks the one with the given Id; returns null when none matches,
        /// including when both query attempts failed and the list is empty.
        /// </summary>
        public DoctorMeetingRemindRule GetDoctorMeetingRemindRuleById(int doctorMeetingRemindRuleId)
        {
            return GetDoctorMeetingRemindRules()?.FirstOrDefault(x => x.Id == doctorMeetingRemindRuleId);
        }
    }
}

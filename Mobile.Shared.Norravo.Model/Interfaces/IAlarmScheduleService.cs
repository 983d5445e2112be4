/*
 * Schedules reminders for medicine rules and doctor meeting rules. A cancel flag is passed through
 * to the implementation.
 */
using Mobile.Shared.Norravo.Model.DataView;

namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IAlarmScheduleService
    {
        void ScheduleMedicineRemindRule(MedicineRemindRule medicineRemindRule, bool cancel);

        void ScheduleDoctorMeetingRemindRule(DoctorMeetingRemindRule doctorMeetingRemindRule, bool cancel);

    }
}

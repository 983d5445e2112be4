/*
 * Lists, fetches by Id, saves and deletes doctor meeting reminders. Save and delete report success
 * as a bool, and lookup uses the auto-increment Id.
 */
using System.Collections.Generic;
using Mobile.Shared.Norravo.Model.DataView;

namespace Mobile.Shared.Norravo.Model.ModuleInterfaces
{
    public interface IDoctorPageService
    {
        bool DeleteDoctorMeetingRemindRule(DoctorMeetingRemindRule item);

        List<DoctorMeetingRemindRule> GetDoctorMeetingRemindRules();

        bool SaveDoctorMeetingRemindRule(DoctorMeetingRemindRule doctorMeetingRemindRule);

        DoctorMeetingRemindRule GetDoctorMeetingRemindRuleById(int doctorMeetingRemindRuleId);
    }
}

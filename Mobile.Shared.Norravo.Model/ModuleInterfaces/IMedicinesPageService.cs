/*
 * Lists, saves, deletes and fetches medicine reminders by Id. Save and delete return a success
 * flag.
 */
using System.Collections.Generic;
using Mobile.Shared.Norravo.Model.DataView;

namespace Mobile.Shared.Norravo.Model.ModuleInterfaces
{
    public interface IMedicinesPageService
    {
        List<MedicineRemindRule> GetMedicineRemindRules();

        bool SaveMedicineRemindRule(MedicineRemindRule item);

        bool DeleteMedicineRemindRule(MedicineRemindRule item);

        MedicineRemindRule GetMedicineRemindRuleById(int medicineRemindRuleId);
    }
}

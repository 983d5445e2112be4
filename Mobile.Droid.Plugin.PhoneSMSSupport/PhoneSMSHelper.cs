/*
 * Reads the device's SMS inbox, draft and sent folders through the content resolver, turns each
 * row into a PhoneSMS, marks messages as read and sends texts. GetSMSs queries each folder in turn
 * through GetSMSsByType, which walks the cursor and passes each row to GetPhoneSms; a row that
 * throws while being mapped is skipped. MarkSMSAsRead updates rows addressed by their raw id under
 * the inbox URI. SendSms both transmits a message and records a copy in the sent folder.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.Provider;
using Android.Telephony;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using System;
using System.Collections.Generic;

namespace Mobile.Droid.Plugin.PhoneSMSSupport
{
    public static class PhoneSMSHelper
    {
        /// <summary>
        /// Content URIs of the three folders; GetSMSsByType picks one per type, and MarkSMSAsRead
        /// builds its row URIs from INBOX.
        /// </summary>
        private static String INBOX = "content://sms/inbox";
        private static String SENT = "content://sms/sent";
        private static String DRAFT = "content://sms/draft";

        /// <summary>
        /// The result holds all inbox rows, then drafts, then sent, each in provider order, with no
        /// sorting or deduplication across folders.
        /// </summary>
        public static IEnumerable<PhoneSMS> GetSMSs(this Activity activity)
        {
            var allSms = new List<PhoneSMS>();

            allSms.AddRange(GetSMSsByType(activity, PhoneSMSTypeEnum.Inbox));
            allSms.AddRange(GetSMSsByType(activity, PhoneSMSTypeEnum.Draft));
            allSms.AddRange(GetSMSsByType(activity, PhoneSMSTypeEnum.Sent));

            return allSms;
        }

        private static IEnumerable<PhoneSMS> GetSMSsByType(Activity activity, PhoneSMSTypeEnum phoneSMSTypeEnum)
        {
            var allSms = new List<PhoneSMS>();
            // The projection limits the cursor to these columns, and GetPhoneSms matches column
            // names against these exact strings, so renaming one here but not there leaves that
            // property unset.
            var fields = new string[] { "_id", "address", "body", "date", "date_sent", "read" };

            ICursor cursor = null;
            // Any enum value other than the three folders throws rather than returning an empty
            // list.
            switch (phoneSMSTypeEnum)
            {
                case PhoneSMSTypeEnum.Sent:
                    cursor = activity.ContentResolver.Query(Android.Net.Uri.Parse(SENT), fields, null, null, null);
                    break;
                case PhoneSMSTypeEnum.Inbox:
                    cursor = activity.ContentResolver.Query(Android.Net.Uri.Parse(INBOX), fields, null, null, null);
                    break;
                case PhoneSMSTypeEnum.Draft:
                    cursor = activity.ContentResolver.Query(Android.Net.Uri.Parse(DRAFT), fields, null, null, null);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(phoneSMSTypeEnum));
            }

            // MoveToFirst returns false on an empty folder, so the loop is skipped and an empty
            // list is returned.
            if (cursor.MoveToFirst())
            {
                do
                {
                    // An exception while mapping one row drops only that row, and the rest of the
                    // cursor is still read.
                    try
                    {
                        var element = GetPhoneSms(cursor, phoneSMSTypeEnum);
                        allSms.Add(element);
                    }
                    catch (Exception) { }
                } while (cursor.MoveToNext());
            }
            cursor.Close();
            return allSms;
        }

        private static PhoneSMS GetPhoneSms(ICursor cursor, PhoneSMSTypeEnum phoneSMSTypeEnum)
        {
            var newSms = new PhoneSMS();
            newSms.PhoneSMSTypeEnum = phoneSMSTypeEnum;
            // Every column is read as a string and matched by name, so the mapping does not depend
            // on column order in the projection.
            for (int idx = 0; idx < cursor.ColumnCount; idx++)
            {
                var key = cursor.GetColumnName(idx);
                var value = cursor.GetString(idx);
                if (key == "_id")
                    newSms.RawId = value;
                if (key == "address")
                    newSms.Address = value;
                if (key == "body")
                    newSms.Message = value;
                if (key == "date")
                    newSms.RawDate = value;
                if (key == "date_sent")
                {
                    newSms.RawSendDate = value;
                }
                if (key == "read")
                {
                    // The read column holds 1 or 0, so "1" gives IsUnread false, while "0" or a
                    // null value gives true.
                    newSms.IsUnread = value != "1";
                }
            }

            return newSms;
        }

        /// <summary>
        /// Each message is addressed as INBOX/RawId, so RawId must parse as an Int32. A non-numeric
        /// id throws, and the outer catch then ends the loop, leaving the later messages unchanged.
        /// </summary>
        public static void MarkSMSAsRead(Activity activity, params PhoneSMS[] smsList)
        {
            try
            {
                var contentValue = new Android.Content.ContentValues();
                // Both read and seen are set, so the row counts as opened and as already noticed.
                contentValue.Put("read", true);
                contentValue.Put("seen", true);
                foreach (var sms in smsList)
                {
                    var updateUri = Android.Content.ContentUris.WithAppendedId(Android.Net.Uri.Parse(INBOX), Convert.ToInt32(sms.RawId));
                    activity.ContentResolver.Update(updateUri, contentValue, null, null);
                    // Notifies observers of that row URI that its content changed.
                    activity.ContentResolver.NotifyChange(updateUri, null);
                }
            }
            catch (Exception) { }
        }

        public static void SendSms(Context context, string messageText, string destinationAddress)
        {
            // Sends without sent or delivery intents, so no confirmation is tracked; the insert
            // below runs once this call returns, regardless of actual delivery. A text longer
            // than one SMS is divided into parts that the receiver joins again.
            SmsManager.Default.SendMultipartTextMessage(destinationAddress, null, SmsManager.Default.DivideMessage(messageText), null, null);

            // The stored copy sets only the address and body columns.
            var values = new ContentValues();
            values.Put("address", destinationAddress);
            values.Put("body", messageText);
            context.ContentResolver.Insert(Telephony.Sms.Sent.ContentUri, values);
        }
    }
}

/*
 * Reads the device's phone contacts through the Android contacts content provider and turns each
 * phone row into a PhoneContact holding its number and display name. All three methods run the
 * same query over the phone rows, walk the cursor from its first row and close it in a finally
 * block. They differ only in what they keep: every row, the first row whose number matches one
 * number, or matches for a list of numbers.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Provider;
using Android.Telephony;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;

namespace Mobile.Droid.Plugin.PhoneContactSupport
{
    public static class PhoneContactHelper
    {
        public static IEnumerable<IPhoneContact> GetPhoneContacts(this Activity activity)
        {
            // The number is read from "data1" by name, but the display name is read through
            // projection[1], so the order of this array must stay in step with that read.
            var projection = new[]{ "data1", "display_name"};
            // The selection compares _id with itself, so it does not narrow the rows by any value.
            var where = "_id = _id";
            var phones = activity.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, projection, where, null, null);
            var returnValue = new List<IPhoneContact>();
            phones.MoveToFirst();
            try
            {
                do
                {
                    var number = phones.GetString(phones.GetColumnIndex("data1"));
                    IPhoneContact phoneContact = new PhoneContact() { DisplayName = phones.GetString(phones.GetColumnIndex(projection[1])), Number = number };
                    returnValue.Add(phoneContact);
                } while (phones.MoveToNext());
            }
            catch (Exception ex)
            {
                // Any failure while reading discards the rows already collected and returns an
                // empty list, while the finally block still closes the cursor.
                return new List<IPhoneContact>();
            }
            finally
            {
                phones.Close();
            }
            return returnValue;
        }

        public static IPhoneContact GetPhoneContactByNumber(this Activity activity, string numberArgs)
        {
            var projection = new[] { "data1", "display_name" };
            var where = "_id = _id";
            var phones = activity.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, projection, where, null, null);
            phones.MoveToFirst();
            try
            {
                do
                {
                    var number = phones.GetString(phones.GetColumnIndex("data1"));
                    // Both numbers are normalised the same way before comparing: spaces are
                    // removed, then a "+" prefix and the two characters after it are cut off when
                    // the number is longer than three characters. For example "+44 20 7946"
                    // becomes "207946", which equals "20 7946" once its spaces are removed.
                    var phNumber = number.Replace(" ", "");
                    var phNumberSearched = numberArgs.Replace(" ", "");
                    if (phNumber.StartsWith("+") && phNumber.Length > 3)
                    {
                        phNumber = phNumber.Substring(3);//remove Country code
                    }

                    if(phNumberSearched.StartsWith("+") && phNumberSearched.Length > 3)
                    {
                        phNumberSearched = phNumberSearched.Substring(3);//remove country code
                    }

                    if (phNumberSearched == phNumber)
                    {
                        // Returns at the first matching row, so when several contacts share a
                        // number, the one earliest in cursor order wins.
                        return new PhoneContact() { DisplayName = phones.GetString(phones.GetColumnIndex(projection[1])), Number = number };
                    }
                } while (phones.MoveToNext());
            }
            catch (Exception ex)
            {
                // A read failure gives null, the same result as finding no match.
                return null;
            }
            finally
            {
                phones.Close();
            }
            return null;
        }

        public static Dictionary<string, IPhoneContact> GetPhoneContactsByNumbers(Activity activity, List<string> numbers)
        {
            // The list is copied because matched numbers are removed from it as they are found,
            // which leaves the caller's list unchanged.
            var listNumbers = new List<string>(numbers);
            var returnValue = new Dictionary<string, IPhoneContact>();
            // With no numbers to look up, the provider is not queried at all.
            if (listNumbers.Count == 0)
            {
                return returnValue;
            }
            var projection = new[] { "data1", "display_name" };
            var where = "_id = _id";
            var phones = activity.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, projection,
                where, null, null);
            phones.MoveToFirst();
            try
            {
                do
                {
                    var number = phones.GetString(phones.GetColumnIndex("data1"));
                    var phNumber = number.Replace(" ", "");
                    var phNumberSearched = "";

                    foreach (var numItem in listNumbers)
                    {
                        phNumberSearched = numItem.Replace(" ", "");
                        if (returnValue.ContainsKey(phNumberSearched))
                            break;

                        if (phNumber.StartsWith("+") && phNumber.Length > 3)
                        {
                            phNumber = phNumber.Substring(3); //remove Country code
                        }

                        if (phNumberSearched.StartsWith("+") && phNumberSearched.Length > 3)
                        {
                            phNumberSearched = phNumberSearched.Substring(3); //remove country code
                        }

                        if (phNumberSearched == phNumber)
                        {
                            var phoneContact = new PhoneContact()
                                    {DisplayName = phones.GetString(phones.GetColumnIndex(projection[1])),
                                        Number = number};
                            // The key is the number exactly as the caller passed it, spaces
                            // included, not its normalised form.
                            returnValue.Add(numItem, phoneContact);
                            // Removing from the list inside the foreach works only because the
                            // break right after leaves the loop before the enumerator moves on.
                            // The outer loop also stops once every number has been found.
                            listNumbers.Remove(numItem);
                            break;
                        }
                    }

                } while (phones.MoveToNext() && listNumbers.Count > 0);
            }
            catch (Exception ex)
            {
                // Unlike the row loop's normal exit, a failure returns null instead of the matches
                // collected so far.
                return null;
            }
            finally
            {
                phones.Close();
            }

            return returnValue;
        }
    }
}

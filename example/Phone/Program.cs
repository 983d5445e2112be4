// The start of Norravo on the stand-in phone. Android is the host that loads the app, so this does
// the host's part: it boots the phone, starts the activity whose intent filter has MAIN and HOME,
// as the launcher does, and then reads the person's actions and the phone's events, one a line.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Mobile.Droid.Norravo;
using MvvmCross.Platforms.Android.Binding.Views;
using StandIn;
using Xamarin.Essentials;

namespace Norravo.Example
{
    public static class Start
    {
        public const string Commands =
            "screen | tap <view id> [list item index] | menu <item id> | back\n" +
            "contact <name> <number> | sms <from> <text> | call <number> | answer | hangup\n" +
            "alarm | notifications | open <notification index> | move <x> <y> <z> | quit";

        /// <summary>
        /// A new phone with the app on it, whose data lives in the folder, and the home key pressed.
        /// </summary>
        public static void Boot(string dataFolder)
        {
            // The app's personal folder on the phone, where it keeps Norravo.db.
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataFolder);
            Preferences.Clear();
            Accelerometer.Reset();
            Phone.Boot(typeof(Resource).Assembly, typeof(Resource), Path.Combine(AppContext.BaseDirectory, "Resources"));
            Home();
        }

        /// <summary>
        /// The home key: the launcher starts the MAIN and HOME activity.
        /// </summary>
        public static void Home()
        {
            Phone.StartActivity(new Intent(Intent.ActionMain).AddCategory(Intent.CategoryHome), null, -1);
            Phone.Idle();
        }

        /// <summary>
        /// Carries out one line and gives back what it printed, or an empty text.
        /// </summary>
        public static string Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return string.Empty;
            var rest = string.Join(" ", words.Skip(1));
            var output = string.Empty;
            switch (words[0])
            {
                case "screen":
                    break;
                case "tap":
                    Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : (int?)null);
                    break;
                case "menu":
                    if (!Phone.Menu(Phone.Resources.Value("Id", words[1])))
                        output = "no such menu item here\n";
                    break;
                case "back":
                    Phone.Back();
                    break;
                case "contact":
                    AddContact(string.Join(" ", words.Skip(1).Take(words.Length - 2)), words.Last());
                    break;
                case "sms":
                    Phone.ReceiveSms(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "call":
                    Phone.Ring(rest);
                    break;
                case "answer":
                    Phone.RemoteAnswer();
                    break;
                case "hangup":
                    Phone.RemoteHangUp();
                    break;
                case "alarm":
                    if (!Phone.Service<AlarmManager>(Context.AlarmService).FireNext())
                        output = "no alarm is waiting\n";
                    break;
                case "notifications":
                    break;
                case "open":
                    Phone.Run(() => Phone.Service<NotificationManager>(Context.NotificationService).Open(int.Parse(words[1])));
                    break;
                case "move":
                    Accelerometer.Feed(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                    break;
                default:
                    return "commands: " + Commands + "\n";
            }
            Phone.Idle();
            return output + Phone.Screen();
        }

        /// <summary>
        /// Taps the view with the id; with an index, that row of a list, or the view with the id
        /// in that row.
        /// </summary>
        public static void Tap(string id, int? index = null) => Phone.Run(() =>
        {
            var viewId = Phone.Resources.Value("Id", id);
            var views = Phone.Top?.ContentView?.Descendants().Where(v => v.Id == viewId).ToList();
            if (views == null || views.Count == 0)
                throw new InvalidOperationException($"No view {id} on this screen.");
            if (index.HasValue && views[0] is MvxListView list)
                list.ClickItem(index.Value);
            else
                views[index ?? 0].PerformClick();
        });

        public static void AddContact(string name, string number)
        {
            var values = new ContentValues();
            values.Put("display_name", name);
            values.Put("data1", number);
            Phone.ContentResolver.Insert(Android.Provider.ContactsContract.CommonDataKinds.Phone.ContentUri, values);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "norravo-phone-" + Guid.NewGuid().ToString("N"));
            Start.Boot(dataFolder);
            Console.WriteLine(Phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.WriteLine(Start.Execute(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            Phone.Shutdown();
            try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        }
    }
}

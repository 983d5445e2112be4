// Stand-in for Mono.Android: the content resolver with the phone's contacts and SMS providers,
// whose rows are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        private const string SmsAuthority = "content://sms";
        private static readonly string[] SmsBoxes = { null, "inbox", "sent", "draft" };

        private readonly object _sync = new object();
        private readonly List<Dictionary<string, object>> _contacts = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _sms = new List<Dictionary<string, object>>();
        private long _lastId;
        private int _openCursors;

        /// <summary>
        /// Cursors given out and not closed yet; each holds a window of the provider's rows.
        /// </summary>
        public int OpenCursors => _openCursors;

        /// <summary>
        /// Rows of the provider the URI names: the phone numbers of the contacts, or the SMS of one
        /// box (content://sms/inbox, sent, draft) or of all of them.
        /// </summary>
        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            lock (_sync)
            {
                Rows(uri, out _, out var id, out var selected);
                var rows = selected.Where(r => id == null || Equals(r["_id"], id)).ToList();
                var columns = projection ?? rows.SelectMany(r => r.Keys).Distinct().ToArray();
                _openCursors++;
                return new MemoryCursor(this, columns, rows.Select(r => columns.Select(c => r.TryGetValue(c, out var v) ? v : null).ToArray()).ToList());
            }
        }

        /// <summary>
        /// Adds a row with a new _id; an SMS gets its box as type and, when none is given, the
        /// current time as date, as the SMS provider does.
        /// </summary>
        public Net.Uri Insert(Net.Uri uri, ContentValues values)
        {
            lock (_sync)
            {
                var rows = Rows(uri, out var type, out _, out _);
                var row = new Dictionary<string, object>(values.Values) { ["_id"] = ++_lastId };
                if (rows == _sms)
                {
                    row["type"] = (long)Math.Max(type, 1);
                    if (!row.ContainsKey("date"))
                        row["date"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    if (!row.ContainsKey("read"))
                        row["read"] = type == 1 ? 0L : 1L;
                }
                rows.Add(row);
                return ContentUris.WithAppendedId(uri, _lastId);
            }
        }

        public int Update(Net.Uri uri, ContentValues values, string where, string[] selectionArgs)
        {
            lock (_sync)
            {
                Rows(uri, out _, out var id, out var selected);
                var rows = selected.Where(r => id == null || Equals(r["_id"], id)).ToList();
                foreach (var row in rows)
                    foreach (var value in values.Values)
                        row[value.Key] = value.Value;
                return rows.Count;
            }
        }

        public void NotifyChange(Net.Uri uri, ContentObserver observer) { }

        /// <summary>
        /// The provider's own list for the URI, and the rows of it that the URI selects.
        /// </summary>
        private List<Dictionary<string, object>> Rows(Net.Uri uri, out int type, out long? id, out IEnumerable<Dictionary<string, object>> selected)
        {
            var text = uri.ToString();
            id = long.TryParse(uri.LastPathSegment, out var parsed) ? parsed : (long?)null;
            type = 0;
            if (text.StartsWith(Provider.ContactsContract.CommonDataKinds.Phone.ContentUri.ToString()))
            {
                selected = _contacts;
                return _contacts;
            }
            if (!text.StartsWith(SmsAuthority))
                throw new ArgumentException("Unknown URI " + text);

            type = Array.IndexOf(SmsBoxes, text.Substring(SmsAuthority.Length).Trim('/').Split('/')[0]);
            var box = (long)type;
            selected = type <= 0 ? _sms : _sms.Where(r => Equals(r["type"], box));
            return _sms;
        }

        private class MemoryCursor : Java.Lang.Object, ICursor
        {
            private readonly ContentResolver _resolver;
            private readonly string[] _columns;
            private readonly List<object[]> _rows;
            private int _position = -1;
            private bool _closed;

            public MemoryCursor(ContentResolver resolver, string[] columns, List<object[]> rows)
            {
                _resolver = resolver;
                _columns = columns;
                _rows = rows;
            }

            public void Close()
            {
                lock (_resolver._sync)
                {
                    if (!_closed)
                        _resolver._openCursors--;
                    _closed = true;
                }
            }

            public int Count => _rows.Count;

            public int ColumnCount => _columns.Length;

            public bool MoveToFirst() => Move(0);

            public bool MoveToNext() => Move(_position + 1);

            public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

            public string GetColumnName(int columnIndex) => _columns[columnIndex];

            public string GetString(int columnIndex) => _rows[_position][columnIndex]?.ToString();

            private bool Move(int position)
            {
                _position = Math.Min(position, _rows.Count);
                return _position < _rows.Count;
            }
        }
    }
}

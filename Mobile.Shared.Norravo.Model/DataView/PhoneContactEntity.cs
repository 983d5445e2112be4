/*
 * A contact record stored in SQLite that implements IPhoneContact. It is built either empty or by
 * copying another IPhoneContact, and DisplayPhoneNumber joins the prefix and the number.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using SQLite;

namespace Mobile.Shared.Norravo.Model.DataView
{
    public class PhoneContactEntity : IPhoneContact
    {
        public PhoneContactEntity() : base()
        {

        }

        public PhoneContactEntity(IPhoneContact phoneContact) : this()
        {
            // Reflection reads only the properties declared on IPhoneContact itself. Each one that
            // has a setter is copied from the source into this instance, so the source must not be
            // null.
            foreach(var property in typeof(IPhoneContact).GetProperties().ToList())
            {
                if (property.SetMethod != null)
                {
                    property.SetValue(this, property.GetValue(phoneContact));
                }
            }
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string PrefixNumber { get; set; }
        public string DisplayName { get; set; }
        public string Number { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsSelected { get; set; }
        public string DrawableName { get; set; }
        public string SelectionBackground { get; set; }

        [Ignore]
        public ICommand ChangeFavouriteCommand { get; set; }

        [Ignore]
        public string DisplayPhoneNumber
        {
            get
            {
                // A prefix of "48" and a number of "600100200" give "48 600100200".
                return $"{PrefixNumber} {Number}";
            }
        }

    }
}

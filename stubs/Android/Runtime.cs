// Stand-in for Mono.Android: runtime, util and manifest names.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
        TransferGlobalRef
    }
}

namespace Android.Util
{
    /// <summary>
    /// The attributes of one element of a layout file, by name without the namespace prefix.
    /// </summary>
    public interface IAttributeSet
    {
        string GetAttributeValue(string name);
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string ReadSms = "android.permission.READ_SMS";
            public const string ReceiveSms = "android.permission.RECEIVE_SMS";
            public const string SendSms = "android.permission.SEND_SMS";
            public const string SendRespondViaMessage = "android.permission.SEND_RESPOND_VIA_MESSAGE";
        }
    }
}

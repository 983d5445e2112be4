/*
 * A binder handed out by HeadlessSmsSendService that carries a reference back to the service, so a
 * client in the same process that binds to it can reach the service object.
 */
using Android.Content;
using Android.OS;

namespace Mobile.Droid.Norravo.Services.SmsDefaultApp
{
    public class HeadlessSmsSendBinder : Binder
    {
        public HeadlessSmsSendBinder(HeadlessSmsSendService service)
        {
            Service = service;
        }

        public HeadlessSmsSendService Service { get; private set; }
    }
}

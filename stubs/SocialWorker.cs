// Stand-in of the SocialWorker plug-in (the share sheet): prints the message it would share.
using System;

namespace SWorker
{
    public enum SocialWorkerResult
    {
        Success,
        NotAvailable,
        Error
    }

    public static class SocialWorker
    {
        public static void CreateChooser(string message, string imagePath, Action<SocialWorkerResult> onResult)
        {
            Console.WriteLine("Share: " + message);
            if (onResult != null)
            {
                onResult(SocialWorkerResult.Success);
            }
        }
    }
}

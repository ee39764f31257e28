// Stand-in for the Windows Phone 7 SDK (Microsoft.Phone.Info): the device's name and unique id,
// read from this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Phone.Info
{
    public static class DeviceStatus
    {
        public static string DeviceName
        {
            get { return Environment.MachineName; }
        }
    }

    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// "DeviceUniqueId" gives 20 bytes that stay the same on this machine; other names give
        /// null.
        /// </summary>
        public static object GetValue(string propertyName)
        {
            if (propertyName != "DeviceUniqueId")
            {
                return null;
            }

            using (var sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName));
            }
        }
    }
}

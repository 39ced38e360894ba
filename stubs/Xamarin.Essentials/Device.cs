// Stand-in for the device half of Xamarin.Essentials (a device is not rebuilt): the members the
// app calls, with the package's signatures, on a phone that prints what it does.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Always Phone in this stub, unlike Xamarin.Essentials, which reports the running device's
        /// idiom.
        /// </summary>
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string name;

        DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public bool Equals(DeviceIdiom other) => name == other.name;

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Console.WriteLine("clipboard " + text);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));

            Console.WriteLine("dial " + number);
        }
    }

    /// <summary>
    /// NetworkAccess here is settable and stays as set, whereas in Xamarin.Essentials it is
    /// read-only and follows the device.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>
        /// Internet; a test may switch the device offline.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}

using System;
using System.IO;
using Xamarin.Essentials;
using Xunit;

// Xamarin.Forms keeps static state (Application.Current, DependencyService, MessagingCenter).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxleTro.Tests
{
    /// <summary>
    /// Starts App on the phone stand-in, online, and runs commands as a person at its prompt would.
    /// </summary>
    public abstract class OnThePhone : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        readonly Phone phone;

        protected OnThePhone()
        {
            Console.SetOut(output);
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            phone = Phone.Start();
        }

        /// <summary>
        /// Runs the commands and answers what they printed.
        /// </summary>
        protected string Do(params string[] commands)
        {
            var start = output.GetStringBuilder().Length;
            foreach (var command in commands)
                phone.Run(command);
            return output.ToString().Substring(start);
        }

        /// <summary>
        /// Fills the donor's details, the first of them (Nome) being input n.
        /// </summary>
        protected string Donor(int n)
        {
            return Do($"set {n} Ana Silva", $"set {n + 1} ana@example.pt", $"set {n + 2} ana@example.pt", $"set {n + 3} 912345678",
                $"set {n + 4} Rua A 1", $"set {n + 5} Lisboa", $"set {n + 6} 1000001", $"set {n + 9} 123456789");
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}

using System;

namespace NorteZa.Droid
{
    /// <summary>
    /// The start on this machine. Until App builds, it only loads the head's Resource class.
    /// </summary>
    public static class MainActivity
    {
        public static int Main(string[] args)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Resource.Style).TypeHandle);
            Console.WriteLine("NorteZa: the App does not build yet; the Android head's Resource class loaded.");
            return 0;
        }
    }
}

/*
 * Holds interlock settings (a wait time, a lock flag and two string maps keyed by name), loaded
 * and saved through Konfigurationsverwaltung under Interlock.ini with the global flag set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ControlCenterInterfaces
{
    public class InterlockKonfig : IKonfiguration
    {
        private static bool global = true;
        public const string filename = "Interlock.ini";

        public static InterlockKonfig Get
        {
            get
            {
                // A null result is logged as an error and then requested a second time; that
                // second result is returned as it is, even if it is null.
                try
                {
                    var konfig = Konfigurationsverwaltung.GibKonfig<InterlockKonfig>(filename, global);
                    if (konfig == null)
                        throw new Exception("InterlockKonf is NULL");
                    return konfig;

                }
                catch (Exception e)
                {
                    Common.DebugOut("Couldn't get InterlockKonfig", TraceLevel.Error);
                    Errorlog.WriteException(e);
                }
                return Konfigurationsverwaltung.GibKonfig<InterlockKonfig>(filename, global);
            }
        }

        public static void Save()
        {
            Konfigurationsverwaltung.SchreibeKonfig(filename, global);
        }

        public int WaitTime { get; set; }
        public int LockConfig { get; set; }

        public Dictionary<string, string> CustomNames { get; set; }
        public Dictionary<string, string> ImagePaths { get; set; }

        /// <summary>
        /// The defaults are WaitTime 5, LockConfig 1 and empty maps, so neither dictionary starts
        /// out null.
        /// </summary>
        public void Init()
        {
            WaitTime = 5;
            LockConfig = 1;

            CustomNames = new Dictionary<string, string>();
            ImagePaths = new Dictionary<string, string>();

        }
        /// <summary>
        /// The event is static, so every handler hears the Loaded call of each instance.
        /// </summary>
        public static event Action KonfigLoaded;

        public void Loaded()
        {
            KonfigLoaded?.Invoke();
        }
    }
}

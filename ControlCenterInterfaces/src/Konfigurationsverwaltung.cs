/*
 * Loads each configuration file once per process, caches the instance by its full path, and writes
 * it back on request. GibKonfig reads the text and deserializes it as INI or XML by the file's
 * extension. When the file is missing or rejected, it creates a new instance and calls Init, then
 * stores the entry and starts a watcher. SchreibeKonfig records the text it writes, so Neuladen,
 * run by the watcher, only replaces the instance for other changes. One lock guards the dictionary
 * and every entry, and Loaded runs after that lock is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace ControlCenterInterfaces
{
    /// <summary>
    /// Keeps one instance per configuration file in the app data folder (machine-wide when global,
    /// else per user). Files ending in .ini are written with IniTools, all others as XML. A change
    /// of the file by another process reloads it and calls Loaded.
    /// </summary>
    public static class Konfigurationsverwaltung
    {
        private class Eintrag
        {
            /// <summary>
            /// Replaced by Neuladen on a reload, so a caller that kept an earlier instance keeps
            /// stale values, while the static Get properties fetch the current one.
            /// </summary>
            public IKonfiguration Konfig;
            /// <summary>
            /// Last text read or written, or null when the file was missing; Neuladen skips a
            /// change whose text equals it.
            /// </summary>
            public string Text;
            public FileSystemWatcher Watcher;
        }

        /// <summary>
        /// Nothing here removes an entry, and "PCCKonfig.xml" and "pcckonfig.xml" map to the same
        /// one.
        /// </summary>
        private static readonly Dictionary<string, Eintrag> Konfigs = new Dictionary<string, Eintrag>(StringComparer.OrdinalIgnoreCase);
        private static readonly object Sperre = new object();

        /// <summary>
        /// A path must always be asked for with the same T, because a cached entry is cast to T and
        /// a different type throws InvalidCastException.
        /// </summary>
        public static T GibKonfig<T>(string dateiname, bool global) where T : IKonfiguration, new()
        {
            var pfad = GibPfad(dateiname, global);
            Eintrag eintrag;
            lock (Sperre)
            {
                if (Konfigs.TryGetValue(pfad, out eintrag))
                    return (T)eintrag.Konfig;

                eintrag = new Eintrag { Text = Lies(pfad) };
                // A missing file gives null text and skips deserializing, so the branch below
                // creates the defaults.
                eintrag.Konfig = eintrag.Text == null ? null : Deserialisiere(typeof(T), pfad, eintrag.Text);
                if (eintrag.Konfig == null)
                {
                    eintrag.Konfig = new T();
                    eintrag.Konfig.Init();
                }
                Konfigs[pfad] = eintrag;
                // Started after the entry is stored, so an event that fires at once finds the
                // entry in Konfigs.
                eintrag.Watcher = Beobachte(pfad, typeof(T));
            }
            // Only a first load reaches here; cached returns above skip Loaded.
            eintrag.Konfig.Loaded();
            return (T)eintrag.Konfig;
        }

        public static void SchreibeKonfig(string dateiname, bool global)
        {
            var pfad = GibPfad(dateiname, global);
            lock (Sperre)
            {
                Eintrag eintrag;
                // Does nothing for a file that no GibKonfig call has loaded yet.
                if (!Konfigs.TryGetValue(pfad, out eintrag))
                    return;
                try
                {
                    var text = Serialisiere(eintrag.Konfig, pfad);
                    // Remembered first, so the change event of this write does not reload it.
                    eintrag.Text = text;
                    File.WriteAllText(pfad, text);
                }
                catch (Exception e)
                {
                    // Failures are logged, not thrown, so the caller cannot tell that the file was
                    // not written.
                    Errorlog.WriteException(e);
                }
            }
        }

        private static string GibPfad(string dateiname, bool global)
        {
            return Path.Combine(Common.GetAppDataLocalDir(global).FullName, dateiname);
        }

        private static bool IstIni(string pfad)
        {
            return pfad.EndsWith(".ini", StringComparison.OrdinalIgnoreCase);
        }

        private static string Serialisiere(IKonfiguration konfig, string pfad)
        {
            if (IstIni(pfad))
                return IniTools.Serialisiere(konfig);
            var writer = new StringWriter();
            new XmlSerializer(konfig.GetType()).Serialize(writer, konfig);
            return writer.ToString();
        }

        /// <summary>
        /// Gives null for a file that can't be read or misses a value, so the caller starts with
        /// the defaults.
        /// </summary>
        private static IKonfiguration Deserialisiere(Type type, string pfad, string text)
        {
            try
            {
                var konfig = IstIni(pfad)
                    ? IniTools.Deserialisiere(type, text)
                    : new XmlSerializer(type).Deserialize(new StringReader(text));
                if (konfig == null)
                    return null;
                // Any readable, writable, non-indexed property left null rejects the whole file.
                // For example, a PCCKonfig file without EthernetDefaultNetwork keeps that property
                // null, because the XML serializer does not call Init, so all defaults return. A
                // missing bool just reads as false.
                foreach (var pi in type.GetProperties())
                {
                    if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0 && pi.GetValue(konfig, null) == null)
                        return null;
                }
                return (IKonfiguration)konfig;
            }
            catch (Exception e)
            {
                Errorlog.WriteException(e, "Konfiguration " + pfad);
                return null;
            }
        }

        /// <summary>
        /// Reads the file, retrying while another process still writes it; null if it is missing.
        /// </summary>
        private static string Lies(string pfad)
        {
            // Tries up to 11 times with 100 ms between tries, about one second in all. Only an
            // IOException is retried, and other exceptions propagate to the caller.
            for (var versuch = 0; ; versuch++)
            {
                try
                {
                    return File.Exists(pfad) ? File.ReadAllText(pfad) : null;
                }
                catch (IOException)
                {
                    if (versuch >= 10)
                        return null;
                    Thread.Sleep(100);
                }
            }
        }

        private static FileSystemWatcher Beobachte(string pfad, Type type)
        {
            try
            {
                var watcher = new FileSystemWatcher(Path.GetDirectoryName(pfad), Path.GetFileName(pfad))
                {
                    NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName
                };
                // A null watcher leaves the configuration working without reloads.
                FileSystemEventHandler handler = (o, e) => Neuladen(pfad, type);
                watcher.Changed += handler;
                watcher.Created += handler;
                watcher.Renamed += (o, e) => Neuladen(pfad, type);
                watcher.EnableRaisingEvents = true;
                return watcher;
            }
            catch (Exception e)
            {
                Errorlog.WriteException(e);
                return null;
            }
        }

        private static void Neuladen(string pfad, Type type)
        {
            IKonfiguration konfig;
            lock (Sperre)
            {
                Eintrag eintrag;
                if (!Konfigs.TryGetValue(pfad, out eintrag))
                    return;
                var text = Lies(pfad);
                // An unreadable file, or the text of this process's own write, keeps the current
                // instance.
                if (text == null || text == eintrag.Text)
                    return;
                konfig = Deserialisiere(type, pfad, text);
                // Text that is rejected also keeps the current instance, and eintrag.Text stays
                // old, so the same text is parsed again on the next event.
                if (konfig == null)
                    return;
                eintrag.Text = text;
                eintrag.Konfig = konfig;
            }
            konfig.Loaded();
        }
    }
}

/*
 * Keeps an application event log as an XML file whose root element Events holds one Event element
 * per entry, with attributes for date, minute-precision time, type, source, event id, category,
 * database and user, and the message in a CDATA child. Every write reloads the whole file, appends
 * one element and saves it again under a lock on the instance. The file and its folder are created
 * on first use, and the file is renamed to a timestamped copy once it reaches the entry limit or
 * fails to load. Reading parses the file back into LogEntry objects sorted newest first,
 * optionally filtered, and a lazily created static default log backs the static helpers.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Control;
using SBO.DataAccess;
using SBOLicense;

namespace SBO.Logging
{
    /// <summary>
    /// Represents a log.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Set once by the static constructor to EventLog.xml in the folder of the running
        /// executable.
        /// </summary>
        private static readonly string DefaultLogPath;
        /// <summary>
        /// Backing field for DefaultLog; stays null until the getter first runs or a caller assigns
        /// a log.
        /// </summary>
        private static Log _defaultLog;
        /// <summary>
        /// True while WriteEntry is recovering from a failed write, so an error raised by the
        /// recovery's own nested write is swallowed instead of starting another recovery.
        /// </summary>
        private bool _errorFailSafe;
        private readonly string _path;
        private string _source;
        private string _user;
        private string _database;
        private int _autoArchiveMaxLimit;
        /// <summary>
        /// Null until the first WriteExtendedEntry call, which stores whether the startup
        /// extended-log option is present; later calls reuse the cached answer, and the
        /// business-logic field below is cached the same way.
        /// </summary>
        private bool? _isExtendedStartupDebuggingEnabled;
        private bool? _isExtendedBusinessLogicDebuggingEnabled;
        /// <summary>
        /// Measures the time since the last enabled extended entry was written; it is started only
        /// by the first enabled extended entry.
        /// </summary>
        private readonly Stopwatch _extendedLoggingStopwatch;

        /// <summary>
        /// The file is not touched here; it and its folder are created lazily by the first write or
        /// read. Database and user start empty and the entry limit starts at 1000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Log(string name, string path, string source)
        {
            _extendedLoggingStopwatch = new Stopwatch();

            Name = name;
            _path = path;
            _source = source;
            _user = string.Empty;
            _database = string.Empty;
            _autoArchiveMaxLimit = 1000;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Log(string name, string path, string source, string database, string user)
        {
            _extendedLoggingStopwatch = new Stopwatch();

            Name = name;
            _path = path;
            _source = source;
            _user = user;
            _database = database;
            _autoArchiveMaxLimit = 1000;
        }

        public int AutoArchiveMaxLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _autoArchiveMaxLimit;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The minimum of 4 follows from auto-archiving: after a rollover the fresh file
                // already holds three entries (creation, archive note, auto-archive note) before
                // the pending message is written again, so with a limit of 3 that re-issued write
                // would find the file full and archive again without end.
                if (value <= 3)
                {
                    throw new LogException("AutoArchiveMaxLimit cannot be below 4");
                }

                _autoArchiveMaxLimit = value;
            }
        }

        public string Name { get; set; }

        public string Source
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _source;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _source = value;
            }
        }

        public string Database
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _database;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _database = value;
            }
        }

        public string User
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _user;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _user = value;
            }
        }

        /// <summary>
        /// Deletes the file and recreates it, so afterwards the log holds only the "Log-file
        /// created" entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            File.Delete(Path);
            InitializeLog();
        }

        /// <summary>
        /// Moves the current file to a timestamped name, waits 100 ms, then creates a new file,
        /// which gets the "Log-file created" entry followed by a note naming the archive path. The
        /// returned path is built even when no file existed to move.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Archive()
        {
            string archivedFile = ArchiveFile();
            Thread.Sleep(100);
            InitializeLog();
            WriteEntry("Previous log file is now archived to " + archivedFile);
            return archivedFile;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteEntry(string message)
        {
            WriteEntry(message, LogEntryType.Information, 0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteEntry(string message, LogEntryType type)
        {
            WriteEntry(message, type, 0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteEntry(string message, LogEntryType type, int eventId)
        {
            WriteEntry(message, type, eventId, 0);
        }

        /// <summary>
        /// The lock on the instance is re-entrant, which the nested WriteEntry calls made by
        /// InitializeLog, Archive and the recovery branch depend on. Writes through different Log
        /// instances are not ordered against each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteEntry(string message, LogEntryType type, int eventId, int category)
        {
            lock (this)
            {
                try
                {
                    // Ensures the file exists before it is loaded; on a new file this nests a
                    // WriteEntry for the creation entry.
                    InitializeLog();
                    DateTime now = DateTime.Now;
                    XmlDocument doc = new XmlDocument { XmlResolver = null };
                    doc.Load(Path);

                    // Automatically archive the log if it goes over the specified number of entries
                    if (doc.GetElementsByTagName("Event").Count < _autoArchiveMaxLimit || _autoArchiveMaxLimit <= 0)
                    {
                        // Reached while the file holds fewer Event elements than the limit, so
                        // with the default of 1000 a file grows to at most 1000 entries before the
                        // next write archives it.
                        XmlAttribute date = doc.CreateAttribute("Date");
                        date.Value = now.ToString("yyyy-MM-dd");

                        XmlAttribute time = doc.CreateAttribute("Time");
                        // Time is kept only to the minute, so entries written within the same
                        // minute share a timestamp and are later ordered by their position in the
                        // file.
                        time.Value = now.ToString("HH:mm");

                        XmlAttribute messageType = doc.CreateAttribute("Type");
                        // Stored as the enum name, which GetEntries matches back by name.
                        messageType.Value = type.ToString();

                        XmlAttribute messageSource = doc.CreateAttribute("Source");
                        messageSource.Value = _source;

                        XmlAttribute messageEventId = doc.CreateAttribute("EventId");
                        messageEventId.Value = eventId.ToString();

                        XmlAttribute messageCategory = doc.CreateAttribute("Category");
                        messageCategory.Value = category.ToString();

                        XmlAttribute messageUser = doc.CreateAttribute("User");
                        messageUser.Value = _user;

                        XmlAttribute messageDatabase = doc.CreateAttribute("Database");
                        messageDatabase.Value = _database;

                        XmlElement eventElement = doc.CreateElement("Event");
                        XmlElement messageElement = doc.CreateElement("Message");

                        // Strip out non XML compatible characters if we have a text
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            // Drops each UTF-16 character that XmlConvert.IsXmlChar rejects, such
                            // as most control characters, so the CDATA text can be saved. Null or
                            // whitespace-only messages are passed through unchanged.
                            message = new string(message.Where(XmlConvert.IsXmlChar).ToArray());
                        }

                        XmlCDataSection cData = doc.CreateCDataSection(message);

                        eventElement.Attributes.Append(date);
                        eventElement.Attributes.Append(time);
                        eventElement.Attributes.Append(messageType);
                        eventElement.Attributes.Append(messageSource);
                        eventElement.Attributes.Append(messageEventId);
                        eventElement.Attributes.Append(messageCategory);
                        eventElement.Attributes.Append(messageDatabase);
                        eventElement.Attributes.Append(messageUser);
                        messageElement.AppendChild(cData);
                        eventElement.AppendChild(messageElement);

                        if (doc.DocumentElement != null)
                        {
                            doc.DocumentElement.AppendChild(eventElement);
                        }

                        // Try three times
                        try
                        {
                            // Up to three save attempts, 100 ms apart. The first two failures are
                            // ignored; a failure on the third leaves this block, with an
                            // XmlException rethrown under a prefixed message, and the outer catch
                            // then handles it.
                            doc.Save(Path);
                        }
                        catch
                        {
                            Thread.Sleep(100);
                            try
                            {
                                doc.Save(Path);
                            }
                            catch
                            {
                                Thread.Sleep(100);
                                try
                                {
                                    doc.Save(Path);
                                }
                                catch (XmlException xe)
                                {
                                    throw new XmlException("Unable to write to log: " + xe.Message);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Rollover: Archive writes the creation entry and the archive note into a
                        // new file, the next line adds a third note, and the original message is
                        // then written by a recursive call that sees three entries, which is below
                        // any allowed limit.
                        Archive();
                        WriteEntry("Auto-Archive due to over " + _autoArchiveMaxLimit + " entries. Please see previous log", LogEntryType.Information);
                        WriteEntry(message, type, eventId, category);
                    }
                }
                catch (Exception e)
                {
                    // Any failure ends up here, including a file that no longer parses as XML. On
                    // the first failure, the file is renamed aside and a new one is started with a
                    // note holding the exception text; the entry being written is lost. An error
                    // inside this recovery's nested write is swallowed because the flag is set,
                    // while one thrown by ArchiveFile or InitializeLog leaves the method.
                    if (!_errorFailSafe)
                    {
                        _errorFailSafe = true;
                        try
                        {
                            string newLogPath = ArchiveFile();
                            InitializeLog();
                            WriteEntry("Previous log file was damaged (" + e + ")." + Environment.NewLine + "A copy of the file was taken (" + newLogPath + "), and this new log-file was created. Please note that the event that caused the error was not written to the eventlog.");
                        }
                        finally
                        {
                            // Cleared in finally, so later writes can recover again even if this
                            // recovery threw.
                            _errorFailSafe = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes an entry only when the option file for its category is present, appending the
        /// milliseconds since the previous enabled extended entry and storing the category number
        /// as Category. For example, two enabled calls 250 ms apart give the second message a "
        /// (250 ms)" suffix. The first enabled call gets no suffix, because its stopwatch has only
        /// just started at zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteExtendedEntry(string message, ExtendedLogCategory extendedLogCategory = ExtendedLogCategory.BusinessLogic)
        {
            if (!_isExtendedStartupDebuggingEnabled.HasValue)
            {
                var fileOptionController = new FileOptionController(FileType.ExtendedLogStartup);
                _isExtendedStartupDebuggingEnabled = fileOptionController.IsFilePresent(new FileLocation[1]);

                // Happens only when the first extended call of this instance is a Startup entry
                // and the startup option is present. The current log is then archived and the
                // limit raised to int.MaxValue, so the startup trace starts in a fresh file that
                // in practice never auto-archives.
                if (_isExtendedStartupDebuggingEnabled.Value && extendedLogCategory == ExtendedLogCategory.Startup)
                {
                    Archive();
                    AutoArchiveMaxLimit = int.MaxValue;
                }
            }

            if (!_isExtendedBusinessLogicDebuggingEnabled.HasValue)
            {
                var fileOptionController = new FileOptionController(FileType.ExtendedLogBusinessLogic);
                _isExtendedBusinessLogicDebuggingEnabled = fileOptionController.IsFilePresent(new FileLocation[1]);
            }

            bool isEnabled = false;

            // Any category other than the two handled here stays disabled.
            switch (extendedLogCategory)
            {
                case ExtendedLogCategory.Startup:
                    isEnabled = _isExtendedStartupDebuggingEnabled.Value;
                    break;
                case ExtendedLogCategory.BusinessLogic:
                    isEnabled = _isExtendedBusinessLogicDebuggingEnabled.Value;
                    break;
            }

            if (isEnabled)
            {
                if (!_extendedLoggingStopwatch.IsRunning)
                {
                    _extendedLoggingStopwatch.Start();
                }

                long elapsedTime = _extendedLoggingStopwatch.ElapsedMilliseconds;

                if (elapsedTime > 0)
                {
                    message += " (" + elapsedTime + " ms)";
                }

                WriteEntry(message, LogEntryType.Information, 0, (int)extendedLogCategory);

                // Restarted after the write, so the next interval is measured from the end of this
                // write.
                _extendedLoggingStopwatch.Reset();
                _extendedLoggingStopwatch.Start();
            }
        }

        /// <summary>
        /// Builds the archive name by inserting a millisecond timestamp before the extension, so
        /// Logs\EventLog.xml becomes Logs\EventLog.&lt;yyyyMMdd-HHmmss-fff&gt;.xml, then moves the
        /// file there if it exists. The backslash is added only when Path has a directory part, so
        /// a bare file name is archived in the current folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ArchiveFile()
        {
            string directory = System.IO.Path.GetDirectoryName(Path);

            if (!string.IsNullOrEmpty(directory))
            {
                directory += "\\";
            }

            string fileName = System.IO.Path.GetFileNameWithoutExtension(Path);
            string extension = System.IO.Path.GetExtension(Path);

            string archivedFile = directory + fileName + "." + DateTime.Now.ToString(("yyyyMMdd-HHmmss-fff")) + extension;

            if (File.Exists(Path))
            {
                File.Move(Path, archivedFile);
            }
                
            return archivedFile;
        }

        /// <summary>
        /// Creates the folder and, if the file is missing, a file holding an empty Events root
        /// whose LogName attribute is set to Name; WriteEndDocument closes the open root. Returning
        /// early when the file exists is what stops the nested WriteEntry below from recreating it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeLog()
        {
            string path = Path;
            string directory = System.IO.Path.GetDirectoryName(path);

            if (directory != null && (!Directory.Exists(directory) && directory != string.Empty))
            {
                Directory.CreateDirectory(directory);
            }

            if (File.Exists(path))
            {
                return;
            }

            XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("Events");
            writer.WriteAttributeString("LogName", Name);
            writer.WriteEndDocument();

            writer.Close();
            // Every new file therefore begins with this entry; the nested WriteEntry calls back
            // into this method, which now returns at the existence check.
            WriteEntry("Log-file created");
        }

        /// <summary>
        /// Loads every Event element into a LogEntry whose Id is its zero-based position in the
        /// file, then sorts with LogEntry.CompareTo so that the newest entry comes first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogEntryCollection GetEntries()
        {
            InitializeLog();
            LogEntryCollection entries = new LogEntryCollection();

            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(Path);
            XmlNodeList nodes = document.GetElementsByTagName("Event");

            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                string message = node.InnerText;

                string date = string.Empty;
                string time = string.Empty;
                string source = string.Empty;
                string type = string.Empty;
                string user = string.Empty;
                string database = string.Empty;

                DateTime dateTime;
                int eventId = 0;
                int category = 0;

                if (node.Attributes != null)
                {
                    for (int j = 0; j < node.Attributes.Count; j++)
                    {
                        string key = node.Attributes[j].Name;

                        switch (key)
                        {
                            case "Date":
                                date += node.Attributes[j].Value;
                                break;
                            case "Time":
                                time += node.Attributes[j].Value;
                                break;
                            case "Source":
                                source = node.Attributes[j].Value;
                                break;
                            case "Type":
                                type = node.Attributes[j].Value;
                                break;
                            case "EventId":
                                // A missing or non-numeric event id or category is read as 0.
                                Int32.TryParse(node.Attributes[j].Value, out eventId);
                                break;
                            case "Category":
                                Int32.TryParse(node.Attributes[j].Value, out category);
                                break;
                            case "User":
                                user = node.Attributes[j].Value;
                                break;
                            case "Database":
                                database = node.Attributes[j].Value;
                                break;
                        }
                    }
                }

                // Date and time are joined and parsed as "yyyy-MM-ddHH:mm". If either is missing
                // or malformed, the parse fails and the entry's time becomes DateTime.MinValue,
                // which sorts it last.
                DateTime.TryParseExact((date + time), "yyyy-MM-ddHH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateTime);
                LogEntryType eventLogType = LogEntryType.Unknown;

                // Enum.IsDefined matches only exact enum names, so a missing, misspelled or
                // numeric type becomes Unknown.
                if (Enum.IsDefined(typeof(LogEntryType), type))
                {
                    eventLogType = (LogEntryType)Enum.Parse(typeof(LogEntryType), type, true);
                }

                LogEntry entry = new LogEntry(i, dateTime, source, message, eventLogType, eventId, category, user, database);
                entries.InnerList.Add(entry);
            }

            entries.InnerList.Sort();

            return entries;
        }

        /// <summary>
        /// Keeps the entries that pass every condition, in the sorted order. DateTime.MinValue,
        /// string.Empty and -1 mean no restriction on the date, the text fields and the numbers
        /// respectively; the date is compared by calendar day only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogEntryCollection GetEntries(LogFilter filter)
        {
            LogEntryCollection entries = GetEntries();
            LogEntryCollection filteredEntries = new LogEntryCollection();

            for (int i = 0; i < entries.Count; i++)
            {
                LogEntry entry = entries[i];

                if (filter.Date != DateTime.MinValue && entry.DateTime.Date != filter.Date.Date)
                {
                    continue;
                }

                // For user, database and source, an entry with an empty value is kept only when
                // the matching IncludeNoValue flag is set, while a non-empty value must match the
                // filter exactly, including case.
                if (filter.User != string.Empty)
                {
                    if (entry.User == string.Empty)
                    {
                        if (!filter.IncludeNoValueUserEntries)
                        {
                            continue;
                        }
                    }
                    else if (entry.User != filter.User)
                    {
                        continue;
                    }
                }

                if (filter.Database != string.Empty)
                {
                    if (entry.Database == string.Empty)
                    {
                        if (!filter.IncludeNoValueDatabaseEntries)
                        {
                            continue;
                        }
                    }
                    else if (entry.Database != filter.Database)
                    {
                        continue;
                    }
                }

                if (filter.Source != string.Empty)
                {
                    if (entry.Source == string.Empty)
                    {
                        if (!filter.IncludeNoValueSourceEntries)
                        {
                            continue;
                        }
                    }
                    else if (entry.Source != filter.Source)
                    {
                        continue;
                    }
                }

                if (filter.Category != -1 && entry.Category != filter.Category)
                {
                    continue;
                }

                if (filter.EventId != -1 && entry.EventId != filter.EventId)
                {
                    continue;
                }

                // Each of the four named types is kept only when its Include flag is set; any
                // other type value is always kept.
                switch (entry.Type)
                {
                    case LogEntryType.Error:
                        if (filter.IncludeEventTypeError)
                        {
                            filteredEntries.InnerList.Add(entry);
                        }
                        break;
                    case LogEntryType.Information:
                        if (filter.IncludeEventTypeInformation)
                        {
                            filteredEntries.InnerList.Add(entry);
                        }
                        break;
                    case LogEntryType.Warning:
                        if (filter.IncludeEventTypeWarning)
                        {
                            filteredEntries.InnerList.Add(entry);
                        }
                        break;
                    case LogEntryType.Unknown:
                        if (filter.IncludeEventTypeUnknown)
                        {
                            filteredEntries.InnerList.Add(entry);
                        }
                        break;
                    default:
                        filteredEntries.InnerList.Add(entry);
                        break;
                }
            }

            return filteredEntries;
        }

        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _path; }
        }

        /// <summary>
        /// Created on first read with the name EventLog, DefaultLogPath and the source Application;
        /// assigning a log replaces the instance that every static helper writes to.
        /// </summary>
        public static Log DefaultLog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _defaultLog ?? (_defaultLog = new Log("EventLog", DefaultLogPath, "Application")); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _defaultLog = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteDefaultLogEntry(string message)
        {
            DefaultLog.WriteEntry(message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteDefaultLogEntry(string message, LogEntryType type)
        {
            DefaultLog.WriteEntry(message, type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteDefaultLogEntry(string message, LogEntryType type, int eventId)
        {
            DefaultLog.WriteEntry(message, type, eventId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteDefaultLogEntry(string message, LogEntryType type, int eventId, int category)
        {
            DefaultLog.WriteEntry(message, type, eventId, category);
        }

        /// <summary>
        /// Opens an existing log file and builds a Log named after the root's LogName attribute,
        /// with an empty source. An XmlException from loading becomes a LogException with no
        /// message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Log GetLogFromFile(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.Load(path);
                return new Log(doc.DocumentElement.Attributes["LogName"].Value, path, string.Empty);
            }
            catch (XmlException)
            {
                throw new LogException();
            }
        }

        static Log()
        {
            DefaultLogPath = $"{Application.StartupPath}\\EventLog.xml";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteExtendedDefaultLogEntry(string message, ExtendedLogCategory extendedLogCategory = ExtendedLogCategory.BusinessLogic)
        {
            DefaultLog.WriteExtendedEntry(message, extendedLogCategory);
        }
    }
}

// Stand-in for the mail client's object model (Microsoft.Office.Interop.Outlook), which no package
// registry serves here. It is a plain in-memory host: a default Calendar and a default Tasks folder,
// their subfolders and items, with only the members that the project calls, under the real API's
// names. Every Save, Move and Delete prints one line to standard output, so that a run can be read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olAppointmentItem = 1, olTaskItem = 3 }

    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderTasks = 13 }

    public enum OlUserPropertyType { olText = 1 }

    public enum OlSensitivity { olNormal = 0, olPrivate = 2 }

    /// <summary>
    /// The running mail client: one MAPI namespace and one explorer window.
    /// </summary>
    public class ApplicationClass
    {
        private NameSpace _nameSpace = new NameSpace();
        private Explorer _explorer = new Explorer();

        public object CreateItem(OlItemType itemType)
        {
            if (itemType == OlItemType.olTaskItem)
                return new TaskItem(this);
            return new AppointmentItem(this);
        }

        public NameSpace GetNamespace(String type)
        {
            return _nameSpace;
        }

        public Explorer ActiveExplorer()
        {
            return _explorer;
        }
    }

    public class Explorer
    {
        private CommandBars _commandBars = new CommandBars();

        public CommandBars CommandBars
        {
            get { return _commandBars; }
        }
    }

    /// <summary>
    /// The one message store, holding the default Calendar and Tasks folders.
    /// </summary>
    public class NameSpace
    {
        private MAPIFolder _calendar = new MAPIFolder("Calendar");
        private MAPIFolder _tasks = new MAPIFolder("Tasks");

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            return folderType == OlDefaultFolders.olFolderTasks ? _tasks : _calendar;
        }

        /// <summary>
        /// Finds a folder of this store by its EntryID; throws when there is none, as the real client does.
        /// </summary>
        public MAPIFolder GetFolderFromID(String entryIDFolder, object entryIDStore)
        {
            MAPIFolder folder = null;
            if (Equals(entryIDStore, MAPIFolder.Store))
                folder = _calendar.Find(entryIDFolder) ?? _tasks.Find(entryIDFolder);
            if (folder == null)
                throw new ArgumentException("The folder " + entryIDFolder + " does not exist in the store " + entryIDStore);
            return folder;
        }
    }

    public class MAPIFolder
    {
        internal const String Store = "0000000038A1BB1005E5101AA1BB08002B2A56C2";
        private static int _lastId;
        private String _entryId = (++_lastId).ToString("X16");
        private Items _items = new Items();
        private Folders _folders = new Folders();

        internal MAPIFolder(String name)
        {
            Name = name;
        }

        public String Name { get; set; }

        public String EntryID
        {
            get { return _entryId; }
        }

        public String StoreID
        {
            get { return Store; }
        }

        public Items Items
        {
            get { return _items; }
        }

        public Folders Folders
        {
            get { return _folders; }
        }

        internal MAPIFolder Find(String entryId)
        {
            if (_entryId == entryId)
                return this;
            foreach (MAPIFolder folder in _folders)
            {
                MAPIFolder found = folder.Find(entryId);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>
    /// The subfolders of a folder; the indexer is 1-based, as in the real client.
    /// </summary>
    public class Folders : IEnumerable
    {
        private List<MAPIFolder> _list = new List<MAPIFolder>();

        public int Count
        {
            get { return _list.Count; }
        }

        public MAPIFolder this[object Index]
        {
            get { return _list[Convert.ToInt32(Index) - 1]; }
        }

        public MAPIFolder Add(String Name, object Type = null)
        {
            MAPIFolder folder = new MAPIFolder(Name);
            _list.Add(folder);
            return folder;
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>
    /// The items of a folder; the indexer is 1-based, as in the real client.
    /// </summary>
    public class Items : IEnumerable
    {
        internal List<OutlookItem> _list = new List<OutlookItem>();

        public int Count
        {
            get { return _list.Count; }
        }

        public object this[object Index]
        {
            get { return _list[Convert.ToInt32(Index) - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    public class UserProperty
    {
        public String Name { get; internal set; }

        public object Value { get; set; }
    }

    public class UserProperties
    {
        private List<UserProperty> _list = new List<UserProperty>();

        public UserProperty Add(String Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            UserProperty property = Find(Name);
            if (property == null)
            {
                property = new UserProperty();
                property.Name = Name;
                _list.Add(property);
            }
            return property;
        }

        /// <summary>
        /// The property of that name, or null when the item has none.
        /// </summary>
        public UserProperty Find(String Name, object Custom = null)
        {
            return _list.Find(p => p.Name == Name);
        }

        public UserProperty this[object Index]
        {
            get { return Find(Convert.ToString(Index)); }
        }
    }

    /// <summary>
    /// What appointments and tasks share: a new item is saved into the default folder of its kind.
    /// </summary>
    public abstract class OutlookItem
    {
        private ApplicationClass _application;
        private UserProperties _userProperties = new UserProperties();
        private MAPIFolder _parent;

        protected OutlookItem(ApplicationClass application)
        {
            _application = application;
            Categories = String.Empty;
        }

        public ApplicationClass Application
        {
            get { return _application; }
        }

        public UserProperties UserProperties
        {
            get { return _userProperties; }
        }

        public String Subject { get; set; }

        public String Body { get; set; }

        public String Categories { get; set; }

        public bool ReminderSet { get; set; }

        public OlSensitivity Sensitivity { get; set; }

        protected abstract OlDefaultFolders DefaultFolder { get; }

        /// <summary>
        /// The item's dates, as its printed line shows them.
        /// </summary>
        protected abstract String Dates { get; }

        public void Save()
        {
            if (_parent == null)
                Put(_application.GetNamespace("MAPI").GetDefaultFolder(DefaultFolder));
            Print("Saved");
        }

        public object Move(MAPIFolder DestFldr)
        {
            _parent.Items._list.Remove(this);
            Put(DestFldr);
            Print("Moved");
            return this;
        }

        public void Delete()
        {
            Print("Deleted");
            _parent.Items._list.Remove(this);
            _parent = null;
        }

        private void Put(MAPIFolder folder)
        {
            _parent = folder;
            folder.Items._list.Add(this);
        }

        private void Print(String action)
        {
            Console.WriteLine("{0} in {1}: {2}; {3}; categories {4}; reminder {5}; {6}",
                action, _parent.Name, Subject, Dates, Categories, ReminderSet, Sensitivity);
        }
    }

    public class AppointmentItem : OutlookItem
    {
        private DateTime _start = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
        private DateTime _end;
        private bool _allDayEvent;

        internal AppointmentItem(ApplicationClass application)
            : base(application)
        {
            _end = _start.AddMinutes(30);
            ReminderSet = true;
        }

        public String Location { get; set; }

        /// <summary>
        /// Moving the start keeps the duration, as in the real client.
        /// </summary>
        public DateTime Start
        {
            get { return _start; }
            set
            {
                _end = value + (_end - _start);
                _start = value;
            }
        }

        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// An all-day event runs from the start's midnight to the next one until End is set.
        /// </summary>
        public bool AllDayEvent
        {
            get { return _allDayEvent; }
            set
            {
                _allDayEvent = value;
                if (value)
                {
                    _start = _start.Date;
                    _end = _start.AddDays(1);
                }
            }
        }

        protected override OlDefaultFolders DefaultFolder
        {
            get { return OlDefaultFolders.olFolderCalendar; }
        }

        protected override String Dates
        {
            get { return String.Format("start {0:yyyy-MM-dd HH:mm}; end {1:yyyy-MM-dd HH:mm}; all day {2}", _start, _end, _allDayEvent); }
        }

        /// <summary>
        /// A modal dialog with one text box that edits Categories; OK keeps the text.
        /// </summary>
        public void ShowCategoriesDialog()
        {
            using (Form dialog = new Form())
            {
                TextBox categories = new TextBox();
                categories.Text = Categories;
                categories.Dock = DockStyle.Top;
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                dialog.Text = "Categories";
                dialog.ClientSize = new System.Drawing.Size(300, 60);
                dialog.Controls.Add(categories);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog() == DialogResult.OK)
                    Categories = categories.Text;
            }
        }
    }

    public class TaskItem : OutlookItem
    {
        /// <summary>
        /// The date the real client stores for "none".
        /// </summary>
        private static readonly DateTime None = new DateTime(4501, 1, 1);

        internal TaskItem(ApplicationClass application)
            : base(application)
        {
            StartDate = None;
            DueDate = None;
        }

        public DateTime StartDate { get; set; }

        public DateTime DueDate { get; set; }

        protected override OlDefaultFolders DefaultFolder
        {
            get { return OlDefaultFolders.olFolderTasks; }
        }

        protected override String Dates
        {
            get { return String.Format("start {0:yyyy-MM-dd HH:mm}; due {1:yyyy-MM-dd HH:mm}", StartDate, DueDate); }
        }
    }
}

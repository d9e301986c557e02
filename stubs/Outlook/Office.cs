// Stand-in for the menu bars of the mail client's shared Office object model (Microsoft.Office.Core),
// part of the host stand-in beside Outlook.cs: menus are only held here, and a host shows them.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        private CommandBar _activeMenuBar = new CommandBar();

        public CommandBar ActiveMenuBar
        {
            get { return _activeMenuBar; }
        }
    }

    public class CommandBar
    {
        private CommandBarControls _controls = new CommandBarControls();

        public CommandBarControls Controls
        {
            get { return _controls; }
        }
    }

    /// <summary>
    /// The controls of a bar or popup; the indexer is 1-based, as in the real client.
    /// </summary>
    public class CommandBarControls
    {
        private List<CommandBarControl> _list = new List<CommandBarControl>();

        public int Count
        {
            get { return _list.Count; }
        }

        public CommandBarControl this[object Index]
        {
            get { return _list[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>
        /// Adds a button or a popup at the end.
        /// </summary>
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl control;
            if (Equals(Type, MsoControlType.msoControlPopup))
                control = new CommandBarPopup();
            else
                control = new CommandBarButton();
            _list.Add(control);
            return control;
        }
    }

    public class CommandBarControl
    {
        public String Caption { get; set; }

        public virtual void Execute()
        {
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        private CommandBarControls _controls = new CommandBarControls();

        public CommandBarControls Controls
        {
            get { return _controls; }
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>
        /// Raises Click, as a user's click on the button does.
        /// </summary>
        public override void Execute()
        {
            bool cancelDefault = false;
            if (Click != null)
                Click(this, ref cancelDefault);
        }
    }
}

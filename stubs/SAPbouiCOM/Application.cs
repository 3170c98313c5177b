// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the running client. It keeps the menu tree and the open forms, raises the menu and item events
// to the add-on, and shows its menus and status bar in a plain main window.
using System;
using System.Windows.Forms;
using System.Xml.Linq;

namespace SAPbouiCOM
{
    public class Application : IApplication
    {
        public Application()
        {
            Menus = new Menus(this);
            Forms = new Forms(this);
            // The client's own main menu, under which add-ons hang their entries.
            Menus.Add(null, "43520", "Módulos", BoMenuType.mt_POPUP);
            Menus.Add("43520", "2048", "Vendas - C/R", BoMenuType.mt_POPUP);
        }

        public Menus Menus { get; }
        public Forms Forms { get; }
        public Company Company { get; } = new Company();

        /// <summary>
        /// The last text written to the status bar.
        /// </summary>
        public string StatusBarText { get; private set; } = "";

        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        public event _IApplicationEvents_AppEventEventHandler AppEvent;

        /// <summary>
        /// Raised when the menu tree or the status bar changes, so the main window can redraw them.
        /// </summary>
        public event EventHandler Changed;

        internal void OnMenusChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A click on a menu entry: the add-on sees it before and after; a handler that clears
        /// BubbleEvent in the before phase stops it.
        /// </summary>
        public void ActivateMenuItem(string MenuUID)
        {
            var item = Menus.Item(MenuUID);
            if (!item.Enabled) throw new InvalidOperationException("Menu - Disabled  [" + MenuUID + "]");
            if (RaiseMenuEvent(MenuUID, true))
                RaiseMenuEvent(MenuUID, false);
        }

        private bool RaiseMenuEvent(string menuUid, bool beforeAction)
        {
            var bubble = true;
            var pVal = new MenuEvent { MenuUID = menuUid, BeforeAction = beforeAction };
            foreach (_IApplicationEvents_MenuEventEventHandler handler in MenuEvent?.GetInvocationList() ?? new Delegate[0])
            {
                handler(ref pVal, out var handlerBubble);
                bubble &= handlerBubble;
            }
            return bubble;
        }

        internal bool RaiseItemEvent(Form form, string itemUid, BoEventTypes type, bool beforeAction)
        {
            var bubble = true;
            var pVal = new ItemEvent
            {
                FormUID = form.UniqueID,
                FormTypeEx = form.TypeEx,
                ItemUID = itemUid,
                EventType = type,
                BeforeAction = beforeAction,
                FormMode = form.Mode
            };
            foreach (_IApplicationEvents_ItemEventEventHandler handler in ItemEvent?.GetInvocationList() ?? new Delegate[0])
            {
                handler(form.UniqueID, ref pVal, out var handlerBubble);
                bubble &= handlerBubble;
            }
            return bubble;
        }

        /// <summary>
        /// Runs the batch: &lt;Application&gt;&lt;Menus&gt;&lt;action type="remove|add"&gt;&lt;Menu .../&gt;, where a
        /// Menu may hold its own Menus block for the entries under it.
        /// </summary>
        public void LoadBatchActions(ref string XmlStr)
        {
            var document = XDocument.Parse(XmlStr);
            foreach (var menus in document.Root.Elements("Menus"))
                RunMenus(menus);
        }

        private void RunMenus(XElement menus)
        {
            foreach (var action in menus.Elements("action"))
            {
                var remove = (string)action.Attribute("type") == "remove";
                foreach (var menu in action.Elements("Menu"))
                {
                    var uid = (string)menu.Attribute("UniqueID");
                    if (remove)
                    {
                        Menus.RemoveEx(uid);
                        continue;
                    }
                    var item = Menus.Add((string)menu.Attribute("FatherUID"), uid, (string)menu.Attribute("String"),
                        (BoMenuType)((int?)menu.Attribute("Type") ?? 1));
                    item.Enabled = (string)menu.Attribute("Enabled") != "0";
                    item.Checked = (string)menu.Attribute("Checked") == "1";
                    item.Image = (string)menu.Attribute("Image");
                    foreach (var subMenus in menu.Elements("Menus"))
                        RunMenus(subMenus);
                }
            }
        }

        /// <summary>
        /// The client's main window, with its menus and status bar; closing it shuts the client down.
        /// </summary>
        public ClientWindow Window => _window ?? (_window = new ClientWindow(this));
        private ClientWindow _window;

        internal void OnShutDown() => AppEvent?.Invoke(BoAppEventTypes.aet_ShutDown);

        /// <summary>
        /// Opens the client's form of a business object (its object type) for the given key.
        /// </summary>
        public Form OpenForm(int objectType, string objectKey)
        {
            var form = Forms.Add(objectType);
            form.ObjectKey = objectKey;
            return form;
        }

        public int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "")
        {
            return ClientWindow.ShowMessage(Text, DefaultBtn, Btn1Caption, Btn2Caption, Btn3Caption);
        }

        public void SetStatusBarMessage(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Medium, bool IsError = true)
        {
            StatusBarText = Text ?? "";
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

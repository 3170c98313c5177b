// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.Collections.Generic;

namespace Nampula.UI
{
    /// <summary>
    /// Keeps the client's forms that the add-on watches and hands each item event of the client to
    /// the watched forms of the same form type.
    /// </summary>
    public class FormSystemManager
    {
        private static FormSystemManager _instance;
        private readonly List<FormSystem> _forms = new List<FormSystem>();

        private FormSystemManager()
        {
            ApplicationSAP.GetInstance().SAPApp.ItemEvent += OnItemEvent;
        }

        public static FormSystemManager Instance() => _instance ?? (_instance = new FormSystemManager());

        public void AddFormWath(FormSystem form) => _forms.Add(form);

        private void OnItemEvent(string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent)
        {
            bubbleEvent = true;
            foreach (var form in _forms)
            {
                if (form.FormType == pVal.FormTypeEx)
                    form.OnItemEvent(formUid, ref pVal, ref bubbleEvent);
            }
        }
    }
}

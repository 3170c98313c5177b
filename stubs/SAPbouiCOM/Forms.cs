// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the forms open in the client.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public class Forms
    {
        private readonly Application _application;
        private readonly List<Form> _forms = new List<Form>();
        private int _lastId;

        internal Forms(Application application)
        {
            _application = application;
        }

        public int Count => _forms.Count;

        /// <summary>
        /// Opens a form of the given type; its load is raised as item events.
        /// </summary>
        public Form Add(int type)
        {
            var form = new Form(_application, "F_" + ++_lastId, type, _forms.Count(f => f.Type == type) + 1);
            if (!_application.RaiseItemEvent(form, "", BoEventTypes.et_FORM_LOAD, true))
                throw new InvalidOperationException("Form - Load cancelled  [" + type + "]");
            _forms.Add(form);
            _application.RaiseItemEvent(form, "", BoEventTypes.et_FORM_LOAD, false);
            return form;
        }

        internal void Remove(Form form) => _forms.Remove(form);

        public Form Item(object Index)
        {
            return _forms.FirstOrDefault(f => f.UniqueID == Index?.ToString())
                   ?? throw new ArgumentException("Form - Invalid Form  [" + Index + "]");
        }

        public Form GetFormByTypeAndCount(int Type, int Count)
        {
            return _forms.FirstOrDefault(f => f.Type == Type && f.TypeCount == Count)
                   ?? throw new ArgumentException("Form - Not found  [" + Type + ", " + Count + "]");
        }
    }
}
